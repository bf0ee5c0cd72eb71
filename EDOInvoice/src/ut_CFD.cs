/*
 * Stamp data of a sealed sale document in the ut_CFD table, as typed properties over eTable
 * fields. The chains, seals and folio are text. uf_FechaHoraCerSAT reads a null column as
 * DateTime.MinValue, and the numbers read it as 0.
 */
using System;
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>The sealed document of a sale (uf_IVenta): uf_Tipo 2 CFD, 3 CFDI; the stamp data.</summary>
    public class ut_CFD : eTable
    {
        public ut_CFD() : base("ut_CFD") { }

        public long uf_IVenta { get { return getLong("uf_IVenta"); } set { field("uf_IVenta").value = value; } }
        public int uf_Tipo { get { return getInt("uf_Tipo"); } set { field("uf_Tipo").value = value; } }
        public long uf_CFDI_Info { get { return getLong("uf_CFDI_Info"); } set { field("uf_CFDI_Info").value = value; } }
        public string uf_CadenaOriginal { get { return getString("uf_CadenaOriginal"); } set { field("uf_CadenaOriginal").value = value; } }
        public string uf_SelloDigital { get { return getString("uf_SelloDigital"); } set { field("uf_SelloDigital").value = value; } }
        /// <summary>
        /// An int value that reads 0 when the column is null.
        /// </summary>
        public int uf_CanceladoSAT { get { return getInt("uf_CanceladoSAT"); } set { field("uf_CanceladoSAT").value = value; } }
        public string uf_CadenaOriginalSAT { get { return getString("uf_CadenaOriginalSAT"); } set { field("uf_CadenaOriginalSAT").value = value; } }
        public string uf_SelloDigitalSAT { get { return getString("uf_SelloDigitalSAT"); } set { field("uf_SelloDigitalSAT").value = value; } }
        public string uf_FolioSAT { get { return getString("uf_FolioSAT"); } set { field("uf_FolioSAT").value = value; } }
        public string uf_NoCertificadoSAT { get { return getString("uf_NoCertificadoSAT"); } set { field("uf_NoCertificadoSAT").value = value; } }
        public DateTime uf_FechaHoraCerSAT { get { return getDate("uf_FechaHoraCerSAT"); } set { field("uf_FechaHoraCerSAT").value = value; } }
        /// <summary>
        /// Returned untyped, exactly as stored: DBNull when the column is empty. Callers must check
        /// for that before casting the value.
        /// </summary>
        public object uf_CBB { get { return field("uf_CBB").value; } set { field("uf_CBB").value = value; } }
    }
}
