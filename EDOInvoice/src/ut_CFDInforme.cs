/*
 * Monthly report row of ut_CFDInforme, as typed properties over eTable fields. Month and year are
 * ints that read null as 0, and uf_Fecha reads null as DateTime.MinValue.
 */
using System;
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A monthly report to the SAT: its name, content, month and year.</summary>
    public class ut_CFDInforme : eTable
    {
        public ut_CFDInforme() : base("ut_CFDInforme") { }

        public string uf_Nombre { get { return getString("uf_Nombre"); } set { field("uf_Nombre").value = value; } }
        /// <summary>
        /// Holds the full report text, which frmInformesMensuales shows and saves.
        /// </summary>
        public string uf_Contenido { get { return getString("uf_Contenido"); } set { field("uf_Contenido").value = value; } }
        public int uf_Mes { get { return getInt("uf_Mes"); } set { field("uf_Mes").value = value; } }
        public int uf_Anio { get { return getInt("uf_Anio"); } set { field("uf_Anio").value = value; } }
        public DateTime uf_Fecha { get { return getDate("uf_Fecha"); } set { field("uf_Fecha").value = value; } }
    }
}
