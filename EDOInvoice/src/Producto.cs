/*
 * Product row of the Producto table, as typed properties over eTable fields. Numbers read a null
 * column as 0, text reads it as an empty string, and Uf_Complemento reads it as false.
 */
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A product; Impuesto1 is its IVA rate in %.</summary>
    public class Producto : eTable
    {
        public Producto() : base("Producto") { }

        public string Codigo { get { return getString("Codigo"); } set { field("Codigo").value = value; } }
        public string Descripcion { get { return getString("Descripcion"); } set { field("Descripcion").value = value; } }
        public string Unidad { get { return getString("Unidad"); } set { field("Unidad").value = value; } }
        public double Precio { get { return getDouble("Precio"); } set { field("Precio").value = value; } }
        public double Impuesto1 { get { return getDouble("Impuesto1"); } set { field("Impuesto1").value = value; } }
        public double Impuesto2 { get { return getDouble("Impuesto2"); } set { field("Impuesto2").value = value; } }
        public string Notas { get { return getString("Notas"); } set { field("Notas").value = value; } }
        public string CA1 { get { return getString("CA1"); } set { field("CA1").value = value; } }
        public string CA2 { get { return getString("CA2"); } set { field("CA2").value = value; } }
        public string CA3 { get { return getString("CA3"); } set { field("CA3").value = value; } }
        /// <summary>
        /// Column names are matched without regard to case, so Uf_Complemento also finds a column
        /// spelled uf_Complemento.
        /// </summary>
        public bool Uf_Complemento { get { return getBool("Uf_Complemento"); } set { field("Uf_Complemento").value = value; } }
    }
}
