/*
 * Document line in the DComprobante table, as typed properties over eTable fields that read null
 * as 0 or an empty string.
 */
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A line of a document (FKComprobante).</summary>
    public class DComprobante : eTable
    {
        public DComprobante() : base("DComprobante") { }

        /// <summary>
        /// Key of the Producto record; reads 0 when the column is null.
        /// </summary>
        public long IProducto { get { return getLong("IProducto"); } set { field("IProducto").value = value; } }
        /// <summary>
        /// Quantity and price are kept separately; this class keeps no line total.
        /// </summary>
        public double Cantidad { get { return getDouble("Cantidad"); } set { field("Cantidad").value = value; } }
        public string Unidad { get { return getString("Unidad"); } set { field("Unidad").value = value; } }
        public double Precio { get { return getDouble("Precio"); } set { field("Precio").value = value; } }
        public double Impuesto1 { get { return getDouble("Impuesto1"); } set { field("Impuesto1").value = value; } }
        public double RetencionISR { get { return getDouble("RetencionISR"); } set { field("RetencionISR").value = value; } }
        public double RetencionIVA { get { return getDouble("RetencionIVA"); } set { field("RetencionIVA").value = value; } }
        public string Notas { get { return getString("Notas"); } set { field("Notas").value = value; } }
    }
}
