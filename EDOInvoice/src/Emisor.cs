/*
 * Issuer row of the Emisor table, with its RFC, fiscal name and one flag.
 */
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>The issuer: the company that makes the documents.</summary>
    public class Emisor : eTable
    {
        public Emisor() : base("Emisor") { }

        public string RFC { get { return getString("RFC"); } set { field("RFC").value = value; } }
        public string NombreFiscal { get { return getString("NombreFiscal"); } set { field("NombreFiscal").value = value; } }
        /// <summary>
        /// Reads false when the column is null.
        /// </summary>
        public bool DFiscalComoDExpedicion { get { return getBool("DFiscalComoDExpedicion"); } set { field("DFiscalComoDExpedicion").value = value; } }
    }
}
