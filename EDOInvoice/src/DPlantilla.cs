using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A record source of a template: a named query with the @pPrimaryKey macro.</summary>
    public class DPlantilla : eTable
    {
        public DPlantilla() : base("DPlantilla") { }

        public long IPlantilla { get { return getLong("IPlantilla"); } set { field("IPlantilla").value = value; } }
        public string Nombre { get { return getString("Nombre"); } set { field("Nombre").value = value; } }
        public string SqlInfo { get { return getString("SqlInfo"); } set { field("SqlInfo").value = value; } }
    }
}
