/*
 * Document header of the Comprobante table, as typed properties over eTable fields. Amounts are
 * doubles that read a null column as 0, and a null FechaHora reads as DateTime.MinValue. Setters
 * change only the in-memory value; nothing reaches the database until update.
 */
using System;
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A document: factura, nota de crédito or recibo (Documento 1, 2, 3).</summary>
    public class Comprobante : eTable
    {
        public Comprobante() : base("Comprobante") { }

        /// <summary>
        /// Read through getInt, so a null column reads as 0, which is none of the three document
        /// kinds.
        /// </summary>
        public int Documento { get { return getInt("Documento"); } set { field("Documento").value = value; } }
        public int Status { get { return getInt("Status"); } set { field("Status").value = value; } }
        public long Block { get { return getLong("Block"); } set { field("Block").value = value; } }
        /// <summary>
        /// The full DateTime is stored as set. update truncates only the Sys_ timestamps.
        /// </summary>
        public DateTime FechaHora { get { return getDate("FechaHora"); } set { field("FechaHora").value = value; } }
        public long Folio { get { return getLong("Folio"); } set { field("Folio").value = value; } }
        public double Subtotal { get { return getDouble("Subtotal"); } set { field("Subtotal").value = value; } }
        public double Descuentos { get { return getDouble("Descuentos"); } set { field("Descuentos").value = value; } }
        public double Impuesto1 { get { return getDouble("Impuesto1"); } set { field("Impuesto1").value = value; } }
        public double Impuesto2 { get { return getDouble("Impuesto2"); } set { field("Impuesto2").value = value; } }
        public double IEPS { get { return getDouble("IEPS"); } set { field("IEPS").value = value; } }
        public double ISH { get { return getDouble("ISH"); } set { field("ISH").value = value; } }
        public double RetencionIVA { get { return getDouble("RetencionIVA"); } set { field("RetencionIVA").value = value; } }
        public double RetencionISR { get { return getDouble("RetencionISR"); } set { field("RetencionISR").value = value; } }
    }
}
