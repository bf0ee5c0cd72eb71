/*
 * Dialog that assigns document blocks to one certificate. setCer must run before the dialog is
 * shown: it stores the certificate key and fills the checked list with blocks that are free or
 * already assigned to it, checking the assigned ones. save writes the certificate key into each
 * checked block and clears it on each unchecked one.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using EDOInvoice;

namespace CFDFunctions
{
    /// <summary>
    /// Blocks de documentos que sellan con un certificado (CFDI): los marcados quedan asignados
    /// al certificado; los que se desmarcan dejan de estarlo.
    /// </summary>
    public class dlgBlockXCer : dlgEdicion
    {
        private long pkCFDInfo;
        private CheckedListBox lstBlocks;

        public dlgBlockXCer() : base("Blocks del certificado")
        {
            lstBlocks = row("Blocks:", new CheckedListBox(), 280, 200);
            lstBlocks.CheckOnClick = true;
            buttons();
        }

        /// <summary>Lista los blocks que no usa otro certificado y marca los de éste.</summary>
        public void setCer(long pkCFDInfo, string noCertificado)
        {
            this.pkCFDInfo = pkCFDInfo;
            this.Text = "Blocks del certificado " + noCertificado;
            OleDbCommand cmd = cM.connection.CreateCommand();
            // A null uf_CFDI_Info is read as 0, so the list holds blocks with no certificate plus
            // those of this certificate. Blocks of another certificate are not listed, and save
            // cannot change them. Each entry shows the document constant and the series joined by
            // a hyphen.
            cmd.CommandText = "SELECT BlockDocumentos.Sys_PK, cDocumento.Const, BlockDocumentos.Serie, BlockDocumentos.uf_CFDI_Info FROM BlockDocumentos INNER JOIN cDocumento ON BlockDocumentos.Documento=cDocumento.ID "
                + "WHERE iif(isnull(BlockDocumentos.uf_CFDI_Info),0,BlockDocumentos.uf_CFDI_Info) IN (0,?) ORDER BY BlockDocumentos.Documento, BlockDocumentos.Serie";
            cmd.Parameters.AddWithValue("?", pkCFDInfo);
            DataTable dt = new DataTable();
            new OleDbDataAdapter(cmd).Fill(dt);
            lstBlocks.Items.Clear();
            foreach (DataRow r in dt.Rows)
                lstBlocks.Items.Add(new cFieldValue(Convert.ToInt64(r["Sys_PK"]), r["Const"] + "-" + r["Serie"]), !(r["uf_CFDI_Info"] is DBNull) && Convert.ToInt64(r["uf_CFDI_Info"]) == pkCFDInfo);
        }

        protected override bool save()
        {
            for (int i = 0; i < lstBlocks.Items.Count; i++)
            {
                BlockDocumentos b = new BlockDocumentos();
                b.connection = cM.connection;
                // A block that no longer loads is skipped. The first failed update stops the loop
                // with false, and blocks updated before it keep their new value.
                if (!b.loadBySys_PK(Convert.ToInt64(((cFieldValue)lstBlocks.Items[i]).key))) continue;
                // Unchecked items get DBNull, which releases the block; the cast to object lets
                // the conditional mix a long with DBNull.
                b.field("uf_CFDI_Info").value = lstBlocks.GetItemChecked(i) ? (object)pkCFDInfo : DBNull.Value;
                if (!b.update())
                {
                    cM.showMsg("Error al guardar. " + b.lastError, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }
    }
}
