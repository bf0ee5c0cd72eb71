/*
 * Lists the CBB folio ranges of blocks that have neither uf_CFDFolio nor uf_CFDI_Info set, and
 * opens dlgRangoFoliosCBB to add a range or edit one. The controls are built in code. The Load
 * event fills the list through cargar. Every edit path goes through editar, which shows the dialog
 * modally and then reloads the list so it shows what was saved. The caller must set cM before the
 * form loads, because both cargar and editar read cM.connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace CFDFunctions
{
    /// <summary>
    /// Rangos de folios para CBB de los blocks sin configuración de CFD ni CFDI: se agregan y
    /// modifican con dlgRangoFoliosCBB.
    /// </summary>
    public class frmFoliosCBB : Form
    {
        public cMain cM;
        private ListView lvwRangos = new ListView();
        private Button btnAgregar = new Button();
        private Button btnModificar = new Button();
        private Button btnCerrar = new Button();

        public frmFoliosCBB()
        {
            this.Text = "Rangos de folios para CBB";
            this.ClientSize = new Size(560, 300);
            this.StartPosition = FormStartPosition.CenterScreen;
            lvwRangos.View = View.Details;
            lvwRangos.FullRowSelect = true;
            lvwRangos.MultiSelect = false;
            lvwRangos.HideSelection = false;
            // Five columns of 105 pixels each. Their order must match what cargar adds: Serie as
            // the item text, then the values of columns 2 to 5 of the query.
            foreach (string c in new string[] { "Serie", "Folio inicial", "Folio final", "No. aprobación", "Fecha aprobación" }) lvwRangos.Columns.Add(c, 105);
            lvwRangos.Location = new Point(12, 12);
            lvwRangos.Size = new Size(536, 240);
            // A double-click edits the selected row, the same as Modificar.
            lvwRangos.DoubleClick += (s, e) => editar(false);
            btnAgregar.Text = "&Agregar";
            btnAgregar.Location = new Point(311, 264);
            btnAgregar.Click += (s, e) => editar(true);
            btnModificar.Text = "&Modificar";
            btnModificar.Location = new Point(392, 264);
            btnModificar.Click += (s, e) => editar(false);
            btnCerrar.Text = "&Cerrar";
            btnCerrar.Location = new Point(473, 264);
            btnCerrar.Click += (s, e) => this.Close();
            this.Controls.AddRange(new Control[] { lvwRangos, btnAgregar, btnModificar, btnCerrar });
            this.Load += (s, e) => cargar();
        }

        private void cargar()
        {
            lvwRangos.Items.Clear();
            OleDbCommand cmd = cM.connection.CreateCommand();
            // The iif(isnull(...),0,...) turns a null block setting into 0, so blocks with no CFD
            // or CFDI configuration at all also count as CBB blocks.
            cmd.CommandText = "SELECT ut_FoliosCBB.Sys_PK, ut_FoliosCBB.uf_Serie, ut_FoliosCBB.uf_FolioInicial, ut_FoliosCBB.uf_FolioFinal, ut_FoliosCBB.uf_NumAprobacion, ut_FoliosCBB.uf_FechaAprobacion FROM ut_FoliosCBB INNER JOIN BlockDocumentos ON ut_FoliosCBB.uf_BlockDoc=BlockDocumentos.Sys_PK "
                + "WHERE iif(isnull(BlockDocumentos.uf_CFDFolio),0,BlockDocumentos.uf_CFDFolio)=0 AND iif(isnull(BlockDocumentos.uf_CFDI_Info),0,BlockDocumentos.uf_CFDI_Info)=0 ORDER BY ut_FoliosCBB.uf_Serie, ut_FoliosCBB.uf_FolioInicial";
            DataTable dt = new DataTable();
            new OleDbDataAdapter(cmd).Fill(dt);
            foreach (DataRow r in dt.Rows)
            {
                ListViewItem item = lvwRangos.Items.Add(r["uf_Serie"].ToString());
                // Columns 2 to 5 of the SELECT are folio inicial, folio final, número de
                // aprobación and fecha. Only a DateTime value is shortened to a date, so a null
                // fecha shows as empty text.
                for (int c = 2; c < 6; c++) item.SubItems.Add(r[c] is DateTime ? ((DateTime)r[c]).ToShortDateString() : r[c].ToString());
                // The key is kept in Tag so editar can load the record without another lookup.
                item.Tag = r["Sys_PK"];
            }
        }

        private void editar(bool nuevo)
        {
            // Modifying needs a selected row; adding does not.
            if (!nuevo && lvwRangos.SelectedItems.Count == 0)
            {
                cM.showMsg("Seleccione un elemento de la lista.", MessageBoxIcon.Asterisk);
                return;
            }
            dlgRangoFoliosCBB dlg = new dlgRangoFoliosCBB();
            dlg.connection = cM.connection;
            if (nuevo) dlg.addNew();
            else if (!dlg.load(Convert.ToInt64(lvwRangos.SelectedItems[0].Tag))) return;
            dlg.ShowDialog();
            dlg.Dispose();
            // The list is reloaded whether the dialog was accepted or cancelled, because its
            // result is not checked.
            cargar();
        }
    }
}
