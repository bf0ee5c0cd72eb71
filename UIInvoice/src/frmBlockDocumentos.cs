/*
 * Lists the blocks of one document type and opens dlgBlocks to add or change them. On Load,
 * loadDocs fills the combo from cDocumento and selects the first entry, which raises
 * SelectedIndexChanged and so runs loadBlocks for it. Each ListView item shows the series and last
 * folio and keeps the record's Sys_PK in Tag, which edit and delete read back. addNew, edit and
 * delete return true only when something was saved or removed, and only then is the list reloaded.
 * cM must be set before the form is shown, since every query uses its connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EDOInvoice;
using System.Data;
using System.Data.OleDb;

namespace UIInvoice
{
    public class frmBlockDocumentos : Form
    {
        private void InitializeComponent()
        {
            this.cmbDocs = new ComboBox();
            this.label1 = new Label();
            this.lvwBlocks = new ListView();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.btnAdd = new Button();
            this.btnEdit = new Button();
            this.btnDel = new Button();
            this.btnClose = new Button();
            base.SuspendLayout();
            this.cmbDocs.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDocs.FormattingEnabled = true;
            this.cmbDocs.Location = new Point(0x73, 14);
            this.cmbDocs.Name = "cmbDocs";
            this.cmbDocs.Size = new Size(180, 21);
            this.cmbDocs.TabIndex = 0;
            this.cmbDocs.SelectedIndexChanged += new EventHandler(this.cmbDocs_SelectedIndexChanged);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 0x11);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x66, 13);
            this.label1.TabIndex = 1;
            
            this.label1.Text = "Tipo de documento:";
            
            
            this.lvwBlocks.Columns.AddRange(new ColumnHeader[] { this.columnHeader2, this.columnHeader3 });
            this.lvwBlocks.FullRowSelect = true;
            this.lvwBlocks.GridLines = true;
            this.lvwBlocks.HideSelection = false;
            this.lvwBlocks.Location = new Point(12, 0x2f);
            this.lvwBlocks.Name = "lvwBlocks";
            this.lvwBlocks.Size = new Size(0x11b, 0xd3);
            this.lvwBlocks.TabIndex = 2;
            this.lvwBlocks.UseCompatibleStateImageBehavior = false;
            this.lvwBlocks.View = View.Details;
            this.lvwBlocks.DoubleClick += new EventHandler(this.lvwBlocks_DoubleClick);
            this.columnHeader2.Text = "Serie";
            this.columnHeader2.Width = 0xae;
            this.columnHeader3.Text = "Folio último";
            this.columnHeader3.Width = 0x66;
            this.btnAdd.Location = new Point(0x12d, 0x2f);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(0x4b, 0x17);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "Agregar";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnEdit.Location = new Point(0x12d, 0x4c);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(0x4b, 0x17);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Text = "Modificar";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            this.btnDel.Location = new Point(0x12d, 0x69);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new Size(0x4b, 0x17);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "Eliminar";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new EventHandler(this.btnDel_Click);
            this.btnClose.Location = new Point(0x12d, 0xeb);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(0x4b, 0x17);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Cerrar";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(0x17d, 0x10a);
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.btnDel);
            base.Controls.Add(this.btnEdit);
            base.Controls.Add(this.btnAdd);
            base.Controls.Add(this.lvwBlocks);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.cmbDocs);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmBlockDocumentos";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Block de documentos";
            base.Load += new EventHandler(this.frmBlockDocumentos_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private ComboBox cmbDocs;
        private IContainer components = null;
        private Button btnAdd;
        private Button btnClose;
        private Button btnDel;
        private Button btnEdit;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Label label1;
        /// <summary>
        /// Supplies the connection, messages, application name and the in-use test, and is handed
        /// on to each dlgBlocks.
        /// </summary>
        public cMain cM;
        private ListView lvwBlocks;

        public frmBlockDocumentos()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Opens a blank dialog for the selected document type and returns its buttonOK. The dialog
        /// hides itself to end ShowDialog, so its flag is still readable before Close. With no
        /// document selected, the cast yields null and reading key throws; the catch then shows the
        /// message and returns false.
        /// </summary>
        private bool addNew()
        {
            bool saved;
            try
            {
                dlgBlocks blocks = new dlgBlocks();
                blocks.cM = this.cM;
                blocks.addNew(Convert.ToInt64(((cFieldValue)this.cmbDocs.SelectedItem).key));
                blocks.ShowDialog();
                saved = blocks.buttonOK;
                blocks.Close();
                blocks = null;
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                saved = false;
            }
            return saved;
        }

        /// <summary>
        /// Each button handler reloads only on success, so a cancelled dialog or a refused delete
        /// keeps the current list and selection.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (this.addNew())
            {
                this.loadBlocks();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            if (this.delete())
            {
                this.loadBlocks();
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (this.edit())
            {
                this.loadBlocks();
            }
        }

        /// <summary>
        /// Reloads the list for the newly chosen document type; a null selection leaves the list as
        /// it is.
        /// </summary>
        private void cmbDocs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbDocs.SelectedItem != null)
            {
                this.loadBlocks();
            }
        }

        /// <summary>
        /// Deletes the selected block after four checks in order: a row is selected, cM.blockEnUso
        /// does not report it in use, the user answers Yes, and the record loads by the Sys_PK in
        /// the row's Tag. Any refusal or failure shows a message and returns false, so the list is
        /// not reloaded.
        /// </summary>
        private bool delete()
        {
            BlockDocumentos documentos;
            bool deleted;
            try
            {
                if (this.lvwBlocks.SelectedItems.Count >= 1)
                {
                    if (!this.cM.blockEnUso(Convert.ToInt64(this.lvwBlocks.SelectedItems[0].Tag)))
                    {
                        string text;
                        // A No answer returns before anything is read from the database.
                        if (MessageBox.Show("¿Está seguro que desea elimianr el block seleccionado?", this.cM.applicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            deleted = false;
                        }
                        else
                        {
                            documentos = new BlockDocumentos();
                            documentos.connection = this.cM.connection;
                            if (!documentos.loadBySys_PK(Convert.ToInt64(this.lvwBlocks.SelectedItems[0].Tag)))
                            {
                                text = "Error al cargar registro. " + documentos.lastError;
                                this.cM.showMsg(text, MessageBoxIcon.Exclamation);
                                documentos = null;
                                deleted = false;
                            }
                            else
                            {
                                if (!documentos.delete())
                                {
                                    text = "Error al eliminar registro. " + documentos.lastError;
                                    this.cM.showMsg(text, MessageBoxIcon.Exclamation);
                                    documentos = null;
                                    deleted = false;
                                }
                                else
                                {
                                    documentos = null;
                                    deleted = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        this.cM.showMsg("No se puede eliminar el folio porque existe un comprobante relacionado o está configurado para la generación de cfd, cfdi o cbb.", MessageBoxIcon.Exclamation);
                        deleted = false;
                    }
                }
                else
                {
                    this.cM.showMsg("Seleccione un registro.", MessageBoxIcon.Asterisk);
                    deleted = false;
                }
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                deleted = false;
            }
            return deleted;
        }

        /// <summary>
        /// Opens the dialog on the selected row's Sys_PK. For a block in use the dialog disables
        /// saving, so buttonOK stays false and the list is not reloaded.
        /// </summary>
        private bool edit()
        {
            bool saved;
            try
            {
                if (this.lvwBlocks.SelectedItems.Count >= 1)
                {
                    dlgBlocks blocks = new dlgBlocks();
                    blocks.cM = this.cM;
                    blocks.load(Convert.ToInt64(this.lvwBlocks.SelectedItems[0].Tag));
                    blocks.ShowDialog();
                    saved = blocks.buttonOK;
                    blocks.Close();
                    blocks = null;
                }
                else
                {
                    this.cM.showMsg("Seleccione un registro.", MessageBoxIcon.Asterisk);
                    saved = false;
                }
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                saved = false;
            }
            return saved;
        }

        private void frmBlockDocumentos_Load(object sender, EventArgs e)
        {
            this.loadDocs();
        }

        /// <summary>
        /// Rebuilds the list for the selected document type, ordered by series, and selects the
        /// first row so Modificar and Eliminar work without a click. Returns false without touching
        /// the list when no type is selected.
        /// </summary>
        private bool loadBlocks()
        {
            bool loaded;
            try
            {
                if (this.cmbDocs.SelectedItem != null)
                {
                    // key holds the cDocumento ID that loadDocs stored in each combo entry.
                    long documento = Convert.ToInt64(((cFieldValue)this.cmbDocs.SelectedItem).key);
                    this.lvwBlocks.Items.Clear();
                    OleDbCommand command = this.cM.connection.CreateCommand();
                    // documento is a long, so only digits are concatenated into the filter, e.g. "WHERE
                    // Documento=3".
                    command.CommandText = "SELECT Sys_PK,Serie,FUltimo FROM BlockDocumentos WHERE Documento=" + documento + " ORDER BY Serie";
                    command.CommandType = CommandType.Text;
                    OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                    DataSet dataSet = new DataSet();
                    adapter.Fill(dataSet);
                    
                    

                    // Each row becomes an item whose text is Serie and whose single subitem is
                    // FUltimo, matching the two columns.
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        ListViewItem item = this.lvwBlocks.Items.Add(row["Serie"].ToString());
                        // Kept as the raw database value; edit and delete turn it back into a long
                        // with Convert.ToInt64.
                        item.Tag = row["Sys_PK"];
                        item.SubItems.Add(row["FUltimo"].ToString());
                    }
                    if (this.lvwBlocks.Items.Count > 0)
                    {
                        this.lvwBlocks.Items[0].Selected = true;
                    }
                    dataSet.Dispose();
                    dataSet = null;
                    adapter = null;
                    command = null;
                    loaded = true;
                }
                else
                {
                    loaded = false;
                }
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                loaded = false;
            }
            return loaded;
        }

        /// <summary>
        /// Fills the combo with one cFieldValue per cDocumento row, ordered by ID, with the ID as
        /// key and Const as text. Selecting item 0 triggers loadBlocks; an empty table leaves both
        /// the combo and the list empty. If the query fails, the message is shown and the method
        /// returns false.
        /// </summary>
        private bool loadDocs()
        {
            bool loaded;
            try
            {
                this.cmbDocs.Items.Clear();
                OleDbCommand command = this.cM.connection.CreateCommand();
                command.CommandText = "SELECT ID,Const FROM cDocumento ORDER BY ID";
                command.CommandType = CommandType.Text;
                OleDbDataAdapter adapter = new OleDbDataAdapter(command);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    this.cmbDocs.Items.Add(new cFieldValue(Convert.ToInt64(row["ID"]), row["Const"].ToString()));
                }

                if (this.cmbDocs.Items.Count > 0)
                {
                    this.cmbDocs.SelectedItem = this.cmbDocs.Items[0];
                }
                dataSet.Dispose();
                dataSet = null;
                adapter = null;
                command = null;
                loaded = true;
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                loaded = false;
            }
            return loaded;
        }

        /// <summary>
        /// Double-clicking a row acts like Modificar.
        /// </summary>
        private void lvwBlocks_DoubleClick(object sender, EventArgs e)
        {
            if (this.edit())
            {
                this.loadBlocks();
            }
        }
    }
}
