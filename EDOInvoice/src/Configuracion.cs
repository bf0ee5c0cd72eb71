/*
 * Name and value setting row of the Configuracion table. Both properties read a null column as an
 * empty string.
 */
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A setting: its name (Nombre) and value.</summary>
    public class Configuracion : eTable
    {
        public Configuracion() : base("Configuracion") { }

        public string Nombre { get { return getString("Nombre"); } set { field("Nombre").value = value; } }
        public string Valor { get { return getString("Valor"); } set { field("Valor").value = value; } }
    }
}
