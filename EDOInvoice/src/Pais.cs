/*
 * Country row of the Pais table. Nombre reads a null column as an empty string.
 */
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A country.</summary>
    public class Pais : eTable
    {
        public Pais() : base("Pais") { }

        public string Nombre { get { return getString("Nombre"); } set { field("Nombre").value = value; } }
    }
}
