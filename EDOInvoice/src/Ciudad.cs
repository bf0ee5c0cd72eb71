using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A city of a state (Estado).</summary>
    public class Ciudad : eTable
    {
        public Ciudad() : base("Ciudad") { }

        public string Nombre { get { return getString("Nombre"); } set { field("Nombre").value = value; } }
    }
}
