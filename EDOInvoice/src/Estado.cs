using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A state of a country (IPais).</summary>
    public class Estado : eTable
    {
        public Estado() : base("EdoProv") { }

        public string Nombre { get { return getString("Nombre"); } set { field("Nombre").value = value; } }
    }
}
