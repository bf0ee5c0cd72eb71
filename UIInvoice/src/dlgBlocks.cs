/*
 * Edits one BlockDocumentos record, a series plus the last folio used for one document type. The
 * caller sets cM, calls load with an existing Sys_PK or addNew with a document ID, shows the
 * dialog modally and then reads buttonOK. Aceptar hides the form only after validate and save
 * succeed; Cancelar hides it with buttonOK false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EDOInvoice;

namespace UIInvoice
{
    public class dlgBlocks : Form
    {
        private void InitializeComponent()
        {
            this.btnCancelar = new Button();
            this.btnAceptar = new Button();
            this.label2 = new Label();
            this.txtSerie = new TextBox();
            this.label3 = new Label();
            this.txtFolioUltimo = new TextBox();
            base.SuspendLayout();
            this.btnCancelar.DialogResult = DialogResult.Cancel;
            this.btnCancelar.Location = new Point(0x9e, 0x5e);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new Size(0x4b, 0x17);
            this.btnCancelar.TabIndex = 12;
            this.btnCancelar.Text = "&Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new EventHandler(this.btnCancelar_Click);
            this.btnAceptar.Location = new Point(0x4d, 0x5e);
            this.btnAceptar.Name = "btnAceptar";
            this.btnAceptar.Size = new Size(0x4b, 0x17);
            this.btnAceptar.TabIndex = 11;
            this.btnAceptar.Text = "&Aceptar";
            this.btnAceptar.UseVisualStyleBackColor = true;
            this.btnAceptar.Click += new EventHandler(this.btnAceptar_Click);
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label2.Location = new Point(15, 0x18);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x24, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Serie";
            this.txtSerie.Location = new Point(0x56, 0x15);
            this.txtSerie.MaxLength = 10;
            this.txtSerie.Name = "txtSerie";
            this.txtSerie.Size = new Size(0x99, 20);
            this.txtSerie.TabIndex = 14;
            this.txtSerie.KeyPress += new KeyPressEventHandler(this.txtSerie_KeyPress);
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label3.Location = new Point(15, 50);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x4b, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Folio último:";
            this.txtFolioUltimo.Location = new Point(0x56, 0x2f);
            this.txtFolioUltimo.Name = "txtFolioUltimo";
            this.txtFolioUltimo.Size = new Size(0x51, 20);
            this.txtFolioUltimo.TabIndex = 14;
            this.txtFolioUltimo.Text = "0";
            this.txtFolioUltimo.TextAlign = HorizontalAlignment.Right;
            this.txtFolioUltimo.KeyPress += new KeyPressEventHandler(this.txtFolioUltimo_KeyPress);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(0xf5, 0x7e);
            base.Controls.Add(this.txtFolioUltimo);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.txtSerie);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.btnCancelar);
            base.Controls.Add(this.btnAceptar);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "dlgBlocks";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Block de documento";
            base.Load += new EventHandler(this.dlgBlocks_Load);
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

        private Button btnAceptar;
        private Button btnCancelar;
        private IContainer components = null;
        /// <summary>
        /// The record being edited. load and addNew give it cM's connection first, so cM must be
        /// set before either call.
        /// </summary>
        public BlockDocumentos block = new BlockDocumentos();
        public cMain cM;
        /// <summary>
        /// True only after a successful save. The buttons hide the form rather than close it, so
        /// the caller can still read this flag after ShowDialog returns.
        /// </summary>
        public bool buttonOK = false;
        private Label label2;
        private Label label3;
        private TextBox txtFolioUltimo;
        private TextBox txtSerie;

        public dlgBlocks()
        {
            this.InitializeComponent();
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            if (this.save())
            {
                this.buttonOK = true;
                base.Hide();
            }
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.buttonOK = false;
            base.Hide();
        }

        private void dlgBlocks_Load(object sender, EventArgs e)
        {
        }
        


        /// <summary>
        /// Fills the boxes from the record with Sys_PK pk, or shows lastError and returns false.
        /// When cM.blockEnUso reports the block in use, both boxes and Aceptar are disabled,
        /// leaving only Cancelar.
        /// </summary>
        public bool load(long pk)
        {
            
            block.connection = this.cM.connection;
            if (!block.loadBySys_PK(pk))
            {
                this.cM.showMsg("Error al cargar. " + block.lastError, MessageBoxIcon.Exclamation);
                return false;
            }
            else
            {

                this.txtSerie.Text = block.Serie;
                this.txtFolioUltimo.Text = block.FUltimo.ToString();
                if (this.cM.blockEnUso(pk))
                {
                    this.txtSerie.Enabled = false;
                    this.txtFolioUltimo.Enabled = false;
                    this.btnAceptar.Enabled = false;
                }
                return true;
                
            }

        }

        /// <summary>
        /// Starts a new record for document doc with an empty series and folio 0.
        /// </summary>
        public void addNew(long doc)
        {
            
            block.connection = this.cM.connection;
            block.addNew();
            block.Documento = doc;
            this.txtFolioUltimo.Text = "0";
            this.txtSerie.Text = "";
        }

        /// <summary>
        /// Drops a key by setting KeyChar to '\0'. Backspace always passes. A '.' passes only when
        /// decs is true and the box holds no '.' yet. Anything else must be a digit, so with decs
        /// false only digits get through.
        /// </summary>
        private void justNum(object sender, KeyPressEventArgs e, bool decs)
        {
            if (e.KeyChar != '\b')
            {
                if (!decs && e.KeyChar.ToString() == ".")
                {
                    e.KeyChar = '\0';
                    return;
                }
                if (e.KeyChar.ToString() == "." && ((TextBox)sender).Text.Contains("."))
                {
                    e.KeyChar = '\0';
                    return;
                }
                string s = ".0123456789";
                if (!s.Contains(e.KeyChar.ToString()))
                {
                    e.KeyChar = '\0';
                }
            }
        }

        private void txtFolioUltimo_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.justNum(sender, e, false);
        }

        /// <summary>
        /// Keeps letters only, Ñ included. The key is upper-cased just for the test, so 'a' stays
        /// 'a' in the box until save upper-cases the series.
        /// </summary>
        private void txtSerie_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != '\b')
            {
                string str = "ABCDEFGHIJKLMNÑOPQRSTUVWXYZ";
                if (!str.Contains(e.KeyChar.ToString().ToUpper()))
                {
                    e.KeyChar = '\0';
                }
            }
        }

        /// <summary>
        /// Checks stop at the first failure, showing a message and focusing the box to fix: blank
        /// series, blank folio, negative folio, then a duplicate series for the same document.
        /// </summary>
        private bool validate()
        {
            if (this.txtSerie.Text.Trim() == "")
            {
                this.cM.showMsg("Escriba una serie para este block.", MessageBoxIcon.Asterisk);
                this.txtSerie.Focus();
                return false;
            }
            else
            {
                if (this.txtFolioUltimo.Text.Trim() == "")
                {
                    this.cM.showMsg("Falta el folio último. Si desea iniciar con el folio 1 deje este campo con el valor 0", MessageBoxIcon.Asterisk);
                    this.txtFolioUltimo.Focus();
                    return false;
                }
                else
                {
                    if (Convert.ToInt64(this.txtFolioUltimo.Text) < 0L)
                    {
                        this.cM.showMsg("Folio incorrecto. Debe indicar un número mayor o igual a cero", MessageBoxIcon.Asterisk);
                        this.txtFolioUltimo.Focus();
                        return false;
                    }
                    // A separate object runs the search so block is not overwritten, and a
                    // successful load means a clash. For example, series 'a' for document 3 while
                    // editing Sys_PK 7 looks for Serie='A', Documento=3 and a Sys_PK other than 7.
                    BlockDocumentos documentos = new BlockDocumentos();
                    documentos.connection = this.cM.connection;
                    // Single quotes are doubled to keep the value inside the quoted literal. The
                    // series is upper-cased to match the form save writes. The block edited is
                    // not its own duplicate.
                    if (documentos.load("Serie='" + this.txtSerie.Text.Trim().ToUpper().Replace("'", "''") + "' AND Documento=" + block.Documento + " AND Sys_PK<>?", block.sys_PK))
                    {
                        this.cM.showMsg("Serie incorrecta. Ya existe un registo para el documento seleccionado con la misma serie.", MessageBoxIcon.Asterisk);
                        this.txtSerie.Focus();
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        private bool save()
        {
            if (!this.validate())
            {
                return false;
            }
            block.Serie = this.txtSerie.Text.Trim().ToUpper();
            block.FUltimo = Convert.ToInt64(this.txtFolioUltimo.Text);
            if (block.update())
            {
                return true;
            }
            this.cM.showMsg("Error al guardar. " + block.lastError, MessageBoxIcon.Exclamation);
            return false;
        }
    }
}
