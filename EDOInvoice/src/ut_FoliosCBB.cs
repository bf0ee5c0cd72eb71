/*
 * One CBB folio range in ut_FoliosCBB, linked to its block through uf_BlockDoc, as typed
 * properties over eTable fields. A null column reads as 0, as an empty string, or as
 * DateTime.MinValue for the approval date.
 */
using System;
using EDAS.eMSAccess;

namespace EDOInvoice
{
    /// <summary>A range of CBB folios of a block, with its approval and its CBB image.</summary>
    public class ut_FoliosCBB : eTable
    {
        public ut_FoliosCBB() : base("ut_FoliosCBB") { }

        public string uf_Serie { get { return getString("uf_Serie"); } set { field("uf_Serie").value = value; } }
        public long uf_NumAprobacion { get { return getLong("uf_NumAprobacion"); } set { field("uf_NumAprobacion").value = value; } }
        public long uf_FolioInicial { get { return getLong("uf_FolioInicial"); } set { field("uf_FolioInicial").value = value; } }
        public long uf_FolioFinal { get { return getLong("uf_FolioFinal"); } set { field("uf_FolioFinal").value = value; } }
        public long uf_BlockDoc { get { return getLong("uf_BlockDoc"); } set { field("uf_BlockDoc").value = value; } }
        public DateTime uf_FechaAprobacion { get { return getDate("uf_FechaAprobacion"); } set { field("uf_FechaAprobacion").value = value; } }
        /// <summary>
        /// Returned untyped, exactly as stored, so an empty column comes back as DBNull and callers
        /// must check before casting.
        /// </summary>
        public object uf_CBB { get { return field("uf_CBB").value; } set { field("uf_CBB").value = value; } }
    }
}
