/*
 * Builds a modal editor for one catalog row at run time from two parallel arrays, one of column
 * names and one of labels, with one labeled text box per column and the buttons beneath. A
 * subclass passes its eTable record and these arrays to the protected constructor. The caller then
 * sets cM and calls addNew or load, which puts the shared record into the state that update later
 * saves. Aceptar copies the trimmed box texts into the record in column order and calls update.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EDAS.eMSAccess;

namespace UIInvoice
{
    /// <summary>
    /// Editor modal de un registro de catálogo (dlgPais, dlgEstado, dlgCiudad): un cuadro de
    /// texto por columna, el primero el nombre, que es obligatorio. Como dlgBlocks, los botones
    /// ocultan la ventana y buttonOK es verdadero sólo después de guardar.
    /// </summary>
    public class dlgCatalogo : Form
    {
        /// <summary>
        /// Must be assigned before addNew or load, since both read its connection.
        /// </summary>
        public cMain cM;
        public bool buttonOK = false;
        /// <summary>
        /// Shared by addNew, load and the Aceptar handler; update saves it in whatever state addNew
        /// or load left it.
        /// </summary>
        private eTable record;
        private string[] columns;
        private TextBox[] boxes;
        private Button btnAceptar;
        private Button btnCancelar;

        /// <summary>
        /// labels needs at least as many entries as columns, or labels[i] throws. Example with
        /// three columns: the boxes sit at y 12, 40 and 68, top is 104, and the client area is 139
        /// pixels high.
        /// </summary>
        protected dlgCatalogo(string title, eTable record, string[] columns, string[] labels)
        {
            this.record = record;
            this.columns = columns;
            this.boxes = new TextBox[columns.Length];
            base.SuspendLayout();
            for (int i = 0; i < columns.Length; i++)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Location = new Point(12, 15 + i * 28);
                label.Text = labels[i];
                this.boxes[i] = new TextBox();
                this.boxes[i].Location = new Point(130, 12 + i * 28);
                this.boxes[i].Size = new Size(220, 20);
                this.boxes[i].TabIndex = i;
                base.Controls.Add(label);
                base.Controls.Add(this.boxes[i]);
            }
            int top = 20 + columns.Length * 28;
            this.btnAceptar = new Button();
            this.btnAceptar.Location = new Point(194, top);
            this.btnAceptar.Size = new Size(75, 23);
            this.btnAceptar.TabIndex = columns.Length;
            this.btnAceptar.Text = "&Aceptar";
            this.btnAceptar.Click += new EventHandler(this.btnAceptar_Click);
            this.btnCancelar = new Button();
            this.btnCancelar.DialogResult = DialogResult.Cancel;
            this.btnCancelar.Location = new Point(275, top);
            this.btnCancelar.Size = new Size(75, 23);
            this.btnCancelar.TabIndex = columns.Length + 1;
            this.btnCancelar.Text = "&Cancelar";
            this.btnCancelar.Click += new EventHandler(this.btnCancelar_Click);
            // Enter goes through btnAceptar_Click and its name check; Esc runs Cancelar.
            base.AcceptButton = this.btnAceptar;
            base.CancelButton = this.btnCancelar;
            base.ClientSize = new Size(362, top + 35);
            base.Controls.Add(this.btnAceptar);
            base.Controls.Add(this.btnCancelar);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = title;
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Inicia un registro nuevo; parentColumn, si se indica, recibe la clave del registro
        /// padre.
        /// </summary>
        protected void addNew(string parentColumn, long parent)
        {
            record.connection = this.cM.connection;
            record.addNew();
            // With a null parentColumn no parent field is written.
            if (parentColumn != null)
            {
                record.field(parentColumn).value = parent;
            }
            // Empties the boxes so no text from an earlier load remains.
            foreach (TextBox box in boxes)
            {
                box.Text = "";
            }
        }

        public bool load(long pk)
        {
            record.connection = this.cM.connection;
            // On failure the boxes keep their earlier text and false is returned, so the caller
            // can skip showing the dialog.
            if (!record.loadBySys_PK(pk))
            {
                this.cM.showMsg("Error al cargar. " + record.lastError, MessageBoxIcon.Exclamation);
                return false;
            }
            for (int i = 0; i < columns.Length; i++)
            {
                boxes[i].Text = record.field(columns[i]).value.ToString();
            }
            return true;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // Only the first box is required; text that is only whitespace counts as empty, and
            // focus goes back to that box.
            if (boxes[0].Text.Trim() == "")
            {
                this.cM.showMsg("Escriba el nombre.", MessageBoxIcon.Asterisk);
                boxes[0].Focus();
                return;
            }
            // Every column is written as a trimmed string, empty ones included, in the same order
            // as the boxes.
            for (int i = 0; i < columns.Length; i++)
            {
                record.field(columns[i]).value = boxes[i].Text.Trim();
            }
            // On a failed update the dialog stays visible and buttonOK stays false, so the entry
            // can be corrected and saved again.
            if (!record.update())
            {
                this.cM.showMsg("Error al guardar. " + record.lastError, MessageBoxIcon.Exclamation);
                return;
            }
            this.buttonOK = true;
            base.Hide();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.buttonOK = false;
            base.Hide();
        }
    }
}
