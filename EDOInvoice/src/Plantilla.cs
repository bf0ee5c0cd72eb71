using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A print template: its name and its .tdf file ($TemplatePath$\...).</summary>
    public class Plantilla : eTable
    {
        public Plantilla() : base("Plantilla") { }

        public string Nombre { get { return getString("Nombre"); } set { field("Nombre").value = value; } }
        public string Archivo { get { return getString("Archivo"); } set { field("Archivo").value = value; } }
    }
}
