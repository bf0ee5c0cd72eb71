/*
 * Shows the monthly reports stored in ut_CFDInforme, latest year and month first, with the
 * selected report's text in a read-only box. The user can save that text to a file or delete the
 * report. cargar reads every row with its full content and keeps the content in each item's Tag,
 * so mostrar and guardar work from the list without another query. Deletion goes through
 * cM.EliminarInformeMensual by month and year, followed by a reload. The owner calls setOptions to
 * enable the two actions, and must set cM before the form loads.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CFDFunctions
{
    /// <summary>Informes mensuales guardados: se ven, se guardan en archivo y se eliminan.</summary>
    public class frmInformesMensuales : Form
    {
        public cMain cM;
        private ListView lvwInformes = new ListView();
        private TextBox txtContenido = new TextBox();
        private Button btnGuardar = new Button();
        private Button btnEliminar = new Button();
        private Button btnCerrar = new Button();

        public frmInformesMensuales()
        {
            this.Text = "Informes mensuales";
            this.ClientSize = new Size(560, 420);
            this.StartPosition = FormStartPosition.CenterScreen;
            lvwInformes.View = View.Details;
            lvwInformes.FullRowSelect = true;
            lvwInformes.MultiSelect = false;
            lvwInformes.HideSelection = false;
            lvwInformes.Columns.Add("Informe", 200);
            lvwInformes.Columns.Add("Mes", 60);
            lvwInformes.Columns.Add("Año", 60);
            lvwInformes.Columns.Add("Fecha", 150);
            lvwInformes.Location = new Point(12, 12);
            lvwInformes.Size = new Size(536, 150);
            // This event fires when an item is deselected as well as when one is selected, so
            // mostrar must handle an empty selection.
            lvwInformes.SelectedIndexChanged += (s, e) => mostrar();
            txtContenido.Multiline = true;
            txtContenido.ReadOnly = true;
            txtContenido.ScrollBars = ScrollBars.Both;
            txtContenido.Location = new Point(12, 170);
            txtContenido.Size = new Size(536, 200);
            btnGuardar.Text = "&Guardar";
            btnGuardar.Location = new Point(311, 382);
            btnGuardar.Click += (s, e) => guardar();
            btnEliminar.Text = "&Eliminar";
            btnEliminar.Location = new Point(392, 382);
            btnEliminar.Click += (s, e) => eliminar();
            btnCerrar.Text = "&Cerrar";
            btnCerrar.Location = new Point(473, 382);
            btnCerrar.Click += (s, e) => this.Close();
            this.Controls.AddRange(new Control[] { lvwInformes, txtContenido, btnGuardar, btnEliminar, btnCerrar });
            this.Load += (s, e) => cargar();
        }

        /// <summary>
        /// Only changes the Enabled state of Eliminar and Guardar. It can be called before or after
        /// the form is shown.
        /// </summary>
        public void setOptions(bool puedeEliminar, bool puedeExportar)
        {
            btnEliminar.Enabled = puedeEliminar;
            btnGuardar.Enabled = puedeExportar;
        }

        private void cargar()
        {
            lvwInformes.Items.Clear();
            txtContenido.Text = "";
            OleDbCommand cmd = cM.connection.CreateCommand();
            // Reads uf_Contenido for every report at once. The ORDER BY puts the latest period at
            // the top.
            cmd.CommandText = "SELECT Sys_PK, uf_Nombre, uf_Mes, uf_Anio, uf_Fecha, uf_Contenido FROM ut_CFDInforme ORDER BY uf_Anio DESC, uf_Mes DESC";
            DataTable dt = new DataTable();
            new OleDbDataAdapter(cmd).Fill(dt);
            foreach (DataRow r in dt.Rows)
            {
                ListViewItem item = lvwInformes.Items.Add(r["uf_Nombre"].ToString());
                item.SubItems.Add(r["uf_Mes"].ToString());
                item.SubItems.Add(r["uf_Anio"].ToString());
                item.SubItems.Add(r["uf_Fecha"].ToString());
                // The whole report text lives in Tag. A null content becomes an empty string here.
                item.Tag = r["uf_Contenido"].ToString();
            }
            // Selecting the first row raises SelectedIndexChanged, which fills txtContenido.
            if (lvwInformes.Items.Count > 0) lvwInformes.Items[0].Selected = true;
        }

        private void mostrar()
        {
            // When the selection moves, the old item is deselected first, so this briefly clears
            // the box before the new text is shown.
            txtContenido.Text = lvwInformes.SelectedItems.Count > 0 ? lvwInformes.SelectedItems[0].Tag.ToString() : "";
        }

        private void guardar()
        {
            if (lvwInformes.SelectedItems.Count == 0)
            {
                cM.showMsg("Seleccione un informe.", MessageBoxIcon.Asterisk);
                return;
            }
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Informe mensual (*.txt)|*.txt";
            // Suggests the report name plus .txt as the file name.
            dlg.FileName = lvwInformes.SelectedItems[0].Text + ".txt";
            if (dlg.ShowDialog() != DialogResult.OK) return;
            // Writes the Tag text, which is the content read at load time. File.WriteAllText
            // overwrites an existing file of that name.
            File.WriteAllText(dlg.FileName, lvwInformes.SelectedItems[0].Tag.ToString());
        }

        private void eliminar()
        {
            if (lvwInformes.SelectedItems.Count == 0)
            {
                cM.showMsg("Seleccione un informe.", MessageBoxIcon.Asterisk);
                return;
            }
            ListViewItem item = lvwInformes.SelectedItems[0];
            // Month and year are read back from the text of subitems 1 and 2, so that text must
            // stay numeric. The list is reloaded only when EliminarInformeMensual returns true.
            if (cM.EliminarInformeMensual(Convert.ToInt32(item.SubItems[1].Text), Convert.ToInt32(item.SubItems[2].Text), null, true)) cargar();
        }
    }
}
