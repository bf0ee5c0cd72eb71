/*
 * Edits the settings for digital tax receipts, which are held in cM.arrVars, and manages the
 * signing certificates stored in ut_CFDInfo together with each certificate's folio ranges or
 * document blocks. On Load the PAC combo is refilled and init runs loadCer, then loadFolios for
 * the selected certificate, then setVarConfig, which copies the stored values into the controls,
 * and then hideControls. The mode in cM.tipoComprobanteAGenerar decides which group box, list,
 * XSLT key and validation rules apply. Aceptar runs save, which calls validate first and then
 * writes every control back into the matching configuration entry and calls update() on each
 * entry. Key filters keep the numeric boxes to digits. The form reads and writes only through cM,
 * so cM must be set before the dialog is shown.
 */
namespace CFDFunctions
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// The caller assigns cM, shows the form and reads buttonOK afterwards. Both buttons hide the
    /// form instead of closing it, so the caller must dispose it.
    /// </summary>
    public class dlgConfig : Form
    {
        /// <summary>
        /// Supplies the database connection, the configuration entries, messages, encryption and
        /// the current receipt mode. It is dereferenced in Load and in every handler, so it must be
        /// non-null before the form loads.
        /// </summary>
        public cMain cM;
        /// <summary>
        /// Becomes true only after save() succeeds, and Cerrar sets it back to false. Closing the
        /// window from its title bar leaves the value unchanged.
        /// </summary>
        public bool buttonOK = false;
        private IContainer components = null;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Label label1;
        private ListView listView1;
        private TabPage tabPage2;
        private Button btnEliminarCer;
        private Button btnEditarCer;
        private Button btnAgregarCer;
        private CheckBox chkSolicitarMail;
        private TextBox txtAsunto;
        private TextBox txtnombre;
        private TextBox txtMensaje;
        private TextBox txtCC;
        private TextBox txtSMTP;
        private Label label5;
        private Label label7;
        private Label label8;
        private Label label6;
        private Label label4;
        private TextBox txtPort;
        private TextBox txtUser;
        private Label label10;
        private Label label11;
        private Label label9;
        private TextBox txtmail;
        private TextBox txtPWD2;
        private TextBox txtTime;
        private TextBox txtPWD1;
        private Label label14;
        private Label label15;
        private Label label12;
        private Label label13;
        private Button btnAceptar;
        private Button btnCerrar;
        private TabPage tabPage3;
        private Label label2;
        private TextBox txtFmtFactura;
        private Label label16;
        private Label label17;
        private Label label18;
        private TextBox txtXSLT;
        private Label label19;
        private TextBox txtFmtNC;
        private Label label20;
        private TextBox txtFmtRecibo;
        private Label lblIm;
        private Label label22;
        private Label label21;
        private TextBox textBox2;
        private TextBox textBox1;
        private CheckBox chkActivarCFD;
        private CheckBox chkOmitirDomExpedicion;
        private GroupBox gboxCFD;
        private Button btnEliminarFolio;
        private Button btnModificarFolio;
        private Button btnAgregarFolio;
        private Label lblfolios;
        private ListView listView2;
        private GroupBox gboxCFDI;
        private Button btnEditarListaBlocks;
        private Label label23;
        private Label lblBlocksCFDI;
        private ListView lvwCFDI;
        private Label label25;
        private TextBox txtDecXML;
        private Label label24;
        private Label label28;
        private Label label27;
        private Label label26;
        private TextBox txtFmtReciboCFDI;
        private TextBox txtFmtNCrCFDI;
        private TextBox txtFmtFacturaCFDI;
        private Label label29;
        private Button btnCopia;
        private TextBox txtCopiaXML;
        private CheckBox chkCopiaXML;
        private FolderBrowserDialog folderBrowserDialog1;
        private TabPage tabTimbres;
        private Label label34;
        private Label label32;
        private Label label33;
        private Label label31;
        private TextBox txtCFDIPassword2;
        private TextBox txtCFDISucursal;
        private TextBox txtCFDIPassword;
        private TextBox txtCFDIUsuario;
        private Label label30;
        private CheckBox chkCFDI_Auto;
        private Label label36;
        private ComboBox cmbCFDI_PAC;
        private Label label35;
        private Label label37;
        private TextBox txtCadenaUnion;
        private CheckBox chkConcatenarNotas;
        private CheckBox chkUsarValretraSMTP;
        private GroupBox gboxConfigSMTP;
        private CheckBox chkSSL;
        private Label label3;
        private TextBox txtDecVolumen;
        private CheckBox chkUsarFormatoNumerico;

        /// <summary>
        /// Only the controls are built here. Data loading waits for the Load event, because cM is
        /// assigned after construction.
        /// </summary>
        public dlgConfig()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// On a failed save the dialog stays open; validate() or save() has already shown the
        /// reason.
        /// </summary>
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // save() returns false both when validation fails and when an exception is caught, and
            // in each case it has already shown a message.
            if (this.save())
            {
                // The saved values take effect only after a restart, so the dialog asks for one
                // instead of applying them at once.
                this.cM.showMsg("Por favor reinicie el sistema después de realizar algún cambio", MessageBoxIcon.Asterisk);
                this.buttonOK = true;
                // Hide rather than Close, so the caller can still read buttonOK and the instance
                // is not disposed.
                base.Hide();
            }
        }

        /// <summary>
        /// agregarCertificado returns the new record's key. Any value of zero or less is treated as
        /// cancelled or failed, and the list is then left alone.
        /// </summary>
        private void btnAgregarCer_Click(object sender, EventArgs e)
        {
            long certificado = this.cM.agregarCertificado();
            if (certificado > 0L)
            {
                // Rebuilding the list selects its first row again, which also reloads the folio or
                // block list for that certificate.
                this.loadCer();
            }
        }

        /// <summary>
        /// Only the folio list is reloaded, because adding a range leaves the certificate list
        /// unchanged. The range is not passed a certificate here, so cM decides which certificate
        /// it belongs to.
        /// </summary>
        private void btnAgregarFolio_Click(object sender, EventArgs e)
        {
            long folioRange = this.cM.agregarRangoFolios();
            if (folioRange > 0L)
            {
                this.loadFolios();
            }
        }

        private void btnCerrar_Click(object sender, EventArgs e)
        {
            // Edits are discarded because values reach arrVars only inside save(). Record changes
            // made through the add, edit and delete buttons have already gone through cM and stay
            // in place.
            this.buttonOK = false;
            base.Hide();
        }

        private void btnCopia_Click(object sender, EventArgs e)
        {
            this.SelUbicacionCopia();
        }

        /// <summary>
        /// The row's Tag holds the ut_CFDInfo Sys_PK set by loadCer. Convert.ToInt64 turns the
        /// boxed database value into the key that cM expects.
        /// </summary>
        private void btnEditarCer_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count > 0)
            {
                if (this.cM.modificarCertificado(Convert.ToInt64(this.listView1.SelectedItems[0].Tag)))
                {
                    this.loadCer();
                }
            }
            else
            {
                this.cM.showMsg("Seleccione un elemento de la lista.", MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Works on the certificate list, not on lvwCFDI. The block dialog gets the certificate's
        /// key and its displayed number.
        /// </summary>
        private void btnEditarListaBlocks_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.listView1.SelectedItems.Count < 1)
                {
                    this.cM.showMsg("Seleccione un certificado.", MessageBoxIcon.Asterisk);
                }
                else
                {
                    // The block dialog shares this form's cM, so it uses the same connection.
                    dlgBlockXCer cer = new dlgBlockXCer();
                    cer.cM = this.cM;
                    cer.setCer(Convert.ToInt64(this.listView1.SelectedItems[0].Tag), this.listView1.SelectedItems[0].Text);
                    cer.ShowDialog();
                    // Reloaded after the block dialog closes so that any block changes appear.
                    this.loadFolios();
                    cer = null;
                }
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// On success the list is rebuilt. If no certificates remain, nothing is selected, and
        /// validate() later blocks saving while activation is checked.
        /// </summary>
        private void btnEliminarCer_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count > 0)
            {
                if (this.cM.eliminarCertificado(Convert.ToInt64(this.listView1.SelectedItems[0].Tag)))
                {
                    this.loadCer();
                }
            }
            else
            {
                this.cM.showMsg("Seleccione un elemento de la lista.", MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// The Tag here is the ut_CFDFolio Sys_PK stored by loadFolios in CFD mode. In CFDI mode
        /// this list stays empty and hidden.
        /// </summary>
        private void btnEliminarFolio_Click(object sender, EventArgs e)
        {
            if (this.listView2.SelectedItems.Count > 0)
            {
                if (this.cM.eliminarRangoFolios(Convert.ToInt64(this.listView2.SelectedItems[0].Tag)))
                {
                    this.loadFolios();
                }
            }
            else
            {
                this.cM.showMsg("Seleccione un elemento de la lista", MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// The folio list is reloaded only when cM reports that the range was changed.
        /// </summary>
        private void btnModificarFolio_Click(object sender, EventArgs e)
        {
            if (this.listView2.SelectedItems.Count > 0)
            {
                if (this.cM.modificarRangoFolios(Convert.ToInt64(this.listView2.SelectedItems[0].Tag)))
                {
                    this.loadFolios();
                }
            }
            else
            {
                this.cM.showMsg("Seleccione un elemento de la lista", MessageBoxIcon.Asterisk);
            }
        }

        private void chkConcatenarNotas_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking only locks the box. save() still writes its text.
            this.txtCadenaUnion.ReadOnly = !this.chkConcatenarNotas.Checked;
        }

        private void chkCopiaXML_CheckedChanged(object sender, EventArgs e)
        {
            // The folder can be picked only while copying is checked.
            this.btnCopia.Enabled = this.chkCopiaXML.Checked;
            // The path is cleared when unchecked, and since only the path is saved, this turns the
            // option off.
            if (!this.chkCopiaXML.Checked)
            {
                this.txtCopiaXML.Text = "";
            }
        }

        private void chkUsarValretraSMTP_CheckedChanged(object sender, EventArgs e)
        {
            // When the default server is used the SMTP group is hidden, but its values are still
            // written by save(), and validate() skips checking them.
            this.gboxConfigSMTP.Visible = !this.chkUsarValretraSMTP.Checked;
        }

        /// <summary>
        /// Items and the selection are set before init, so setVarConfig can match the stored PAC
        /// against the list.
        /// </summary>
        private void dlgConfig_Load(object sender, EventArgs e)
        {
            try
            {
                // The designer has already added this entry; clearing first avoids listing it
                // twice.
                this.cmbCFDI_PAC.Items.Clear();
                this.cmbCFDI_PAC.Items.Add("psecfdi.edicom.cMain");
                this.cmbCFDI_PAC.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
            // Any failure while filling the combo is ignored so that init still runs.
            this.init();
        }

        /// <summary>
        /// Disposes the designer's component container, then the form and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Removing the tab cannot be undone within this instance. A later call in CFDI mode would
        /// not bring it back.
        /// </summary>
        private void hideControls()
        {
            // In CFD mode the stamping tab is removed from the tab control, since it applies to
            // CFDI only.
            if (this.cM.tipoComprobanteAGenerar == cMain.tipoComprobante.cCFD)
            {
                this.gboxCFD.Visible = true;
                this.gboxCFDI.Visible = false;
                this.tabControl1.TabPages.Remove(this.tabTimbres);
            }
            else
            {
                this.gboxCFD.Visible = false;
                this.gboxCFDI.Visible = true;
            }
        }

        /// <summary>
        /// Certificates must be loaded before folios, because loadFolios reads the selected
        /// certificate.
        /// </summary>
        private void init()
        {
            try
            {
                this.loadCer();
                this.loadFolios();
                // setVarConfig catches its own exceptions and returns false, so hideControls below
                // still runs when reading a setting fails.
                this.setVarConfig();
                // The two group boxes sit in the same place, and hideControls shows only one of
                // them.
                this.gboxCFDI.Top = this.gboxCFD.Top;
                this.gboxCFDI.Left = this.gboxCFD.Left;
                this.hideControls();
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Builds the four tabs and sets the designer defaults, such as port "80", timeout "240"
        /// and "2" XML decimals. setVarConfig later overwrites these. The PAC combo gets its single
        /// item here, which is why Load clears it before adding the item again.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgConfig));
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.gboxCFDI = new GroupBox();
            this.btnEditarListaBlocks = new Button();
            this.label23 = new Label();
            this.lblBlocksCFDI = new Label();
            this.lvwCFDI = new ListView();
            this.gboxCFD = new GroupBox();
            this.btnEliminarFolio = new Button();
            this.btnModificarFolio = new Button();
            this.btnAgregarFolio = new Button();
            this.lblfolios = new Label();
            this.listView2 = new ListView();
            this.btnEliminarCer = new Button();
            this.btnEditarCer = new Button();
            this.btnAgregarCer = new Button();
            this.label1 = new Label();
            this.listView1 = new ListView();
            this.tabPage2 = new TabPage();
            this.gboxConfigSMTP = new GroupBox();
            this.chkSSL = new CheckBox();
            this.txtPort = new TextBox();
            this.txtPWD2 = new TextBox();
            this.txtTime = new TextBox();
            this.txtPWD1 = new TextBox();
            this.txtUser = new TextBox();
            this.txtSMTP = new TextBox();
            this.label14 = new Label();
            this.label15 = new Label();
            this.label13 = new Label();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label4 = new Label();
            this.chkUsarValretraSMTP = new CheckBox();
            this.chkSolicitarMail = new CheckBox();
            this.txtAsunto = new TextBox();
            this.txtnombre = new TextBox();
            this.txtMensaje = new TextBox();
            this.txtCC = new TextBox();
            this.txtmail = new TextBox();
            this.label5 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.label12 = new Label();
            this.label6 = new Label();
            this.label9 = new Label();
            this.tabPage3 = new TabPage();
            this.chkUsarFormatoNumerico = new CheckBox();
            this.label37 = new Label();
            this.txtCadenaUnion = new TextBox();
            this.chkConcatenarNotas = new CheckBox();
            this.btnCopia = new Button();
            this.txtCopiaXML = new TextBox();
            this.chkCopiaXML = new CheckBox();
            this.label18 = new Label();
            this.label22 = new Label();
            this.label21 = new Label();
            this.label28 = new Label();
            this.label20 = new Label();
            this.label27 = new Label();
            this.label19 = new Label();
            this.label3 = new Label();
            this.label25 = new Label();
            this.label26 = new Label();
            this.label17 = new Label();
            this.txtXSLT = new TextBox();
            this.textBox2 = new TextBox();
            this.textBox1 = new TextBox();
            this.txtFmtReciboCFDI = new TextBox();
            this.txtFmtRecibo = new TextBox();
            this.txtFmtNCrCFDI = new TextBox();
            this.txtFmtNC = new TextBox();
            this.txtDecVolumen = new TextBox();
            this.txtDecXML = new TextBox();
            this.txtFmtFacturaCFDI = new TextBox();
            this.txtFmtFactura = new TextBox();
            this.lblIm = new Label();
            this.label16 = new Label();
            this.label24 = new Label();
            this.label29 = new Label();
            this.label2 = new Label();
            this.tabTimbres = new TabPage();
            this.chkCFDI_Auto = new CheckBox();
            this.cmbCFDI_PAC = new ComboBox();
            this.label34 = new Label();
            this.label32 = new Label();
            this.label33 = new Label();
            this.label31 = new Label();
            this.txtCFDIPassword2 = new TextBox();
            this.txtCFDISucursal = new TextBox();
            this.txtCFDIPassword = new TextBox();
            this.txtCFDIUsuario = new TextBox();
            this.label35 = new Label();
            this.label36 = new Label();
            this.label30 = new Label();
            this.btnAceptar = new Button();
            this.btnCerrar = new Button();
            this.chkActivarCFD = new CheckBox();
            this.chkOmitirDomExpedicion = new CheckBox();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.gboxCFDI.SuspendLayout();
            this.gboxCFD.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.gboxConfigSMTP.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabTimbres.SuspendLayout();
            base.SuspendLayout();
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabTimbres);
            this.tabControl1.Location = new Point(6, 5);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(0x20b, 0x164);
            this.tabControl1.TabIndex = 0;
            this.tabPage1.Controls.Add(this.gboxCFDI);
            this.tabPage1.Controls.Add(this.gboxCFD);
            this.tabPage1.Controls.Add(this.btnEliminarCer);
            this.tabPage1.Controls.Add(this.btnEditarCer);
            this.tabPage1.Controls.Add(this.btnAgregarCer);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.listView1);
            this.tabPage1.Location = new Point(4, 0x16);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(0x203, 0x14a);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.gboxCFDI.Controls.Add(this.btnEditarListaBlocks);
            this.gboxCFDI.Controls.Add(this.label23);
            this.gboxCFDI.Controls.Add(this.lblBlocksCFDI);
            this.gboxCFDI.Controls.Add(this.lvwCFDI);
            this.gboxCFDI.Location = new Point(0x3b, 0x60);
            this.gboxCFDI.Name = "gboxCFDI";
            this.gboxCFDI.Size = new Size(0x1e8, 0xb8);
            this.gboxCFDI.TabIndex = 9;
            this.gboxCFDI.TabStop = false;
            this.btnEditarListaBlocks.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnEditarListaBlocks.Location = new Point(0xea, 0x2f);
            this.btnEditarListaBlocks.Name = "btnEditarListaBlocks";
            this.btnEditarListaBlocks.Size = new Size(180, 0x1a);
            this.btnEditarListaBlocks.TabIndex = 0x11;
            this.btnEditarListaBlocks.Text = "Editar lista de blocks";
            this.btnEditarListaBlocks.UseVisualStyleBackColor = true;
            this.btnEditarListaBlocks.Click += new EventHandler(this.btnEditarListaBlocks_Click);
            this.label23.Location = new Point(0xe7, 0x4c);
            this.label23.Name = "label23";
            this.label23.Size = new Size(0xbf, 0x66);
            this.label23.TabIndex = 0x10;
            this.label23.Text = resources.GetString("label23.Text");
            this.lblBlocksCFDI.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblBlocksCFDI.Location = new Point(6, 10);
            this.lblBlocksCFDI.Name = "lblBlocksCFDI";
            this.lblBlocksCFDI.Size = new Size(0x112, 0x23);
            this.lblBlocksCFDI.TabIndex = 15;
            this.lblBlocksCFDI.Text = "Rango de folios fiscales del certificado:";
            this.lvwCFDI.FullRowSelect = true;
            this.lvwCFDI.GridLines = true;
            this.lvwCFDI.HideSelection = false;
            this.lvwCFDI.Location = new Point(7, 0x30);
            this.lvwCFDI.Name = "lvwCFDI";
            this.lvwCFDI.Size = new Size(0xd4, 130);
            this.lvwCFDI.TabIndex = 14;
            this.lvwCFDI.UseCompatibleStateImageBehavior = false;
            this.lvwCFDI.View = View.Details;
            this.gboxCFD.Controls.Add(this.btnEliminarFolio);
            this.gboxCFD.Controls.Add(this.btnModificarFolio);
            this.gboxCFD.Controls.Add(this.btnAgregarFolio);
            this.gboxCFD.Controls.Add(this.lblfolios);
            this.gboxCFD.Controls.Add(this.listView2);
            this.gboxCFD.Location = new Point(14, 0x89);
            this.gboxCFD.Name = "gboxCFD";
            this.gboxCFD.Size = new Size(0x1e8, 0xb8);
            this.gboxCFD.TabIndex = 8;
            this.gboxCFD.TabStop = false;
            this.btnEliminarFolio.Location = new Point(0x1a2, 20);
            this.btnEliminarFolio.Name = "btnEliminarFolio";
            this.btnEliminarFolio.Size = new Size(0x3e, 0x17);
            this.btnEliminarFolio.TabIndex = 15;
            this.btnEliminarFolio.Text = "Eliminar";
            this.btnEliminarFolio.UseVisualStyleBackColor = true;
            this.btnEliminarFolio.Click += new EventHandler(this.btnEliminarFolio_Click);
            this.btnModificarFolio.Location = new Point(0x162, 20);
            this.btnModificarFolio.Name = "btnModificarFolio";
            this.btnModificarFolio.Size = new Size(0x3e, 0x17);
            this.btnModificarFolio.TabIndex = 14;
            this.btnModificarFolio.Text = "Modificar";
            this.btnModificarFolio.UseVisualStyleBackColor = true;
            this.btnModificarFolio.Click += new EventHandler(this.btnModificarFolio_Click);
            this.btnAgregarFolio.Location = new Point(0x121, 20);
            this.btnAgregarFolio.Name = "btnAgregarFolio";
            this.btnAgregarFolio.Size = new Size(0x3e, 0x17);
            this.btnAgregarFolio.TabIndex = 12;
            this.btnAgregarFolio.Text = "Agregar";
            this.btnAgregarFolio.UseVisualStyleBackColor = true;
            this.btnAgregarFolio.Click += new EventHandler(this.btnAgregarFolio_Click);
            this.lblfolios.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblfolios.Location = new Point(4, 8);
            this.lblfolios.Name = "lblfolios";
            this.lblfolios.Size = new Size(0x112, 0x23);
            this.lblfolios.TabIndex = 11;
            this.lblfolios.Text = "Rango de folios fiscales del certificado:";
            this.listView2.FullRowSelect = true;
            this.listView2.GridLines = true;
            this.listView2.HideSelection = false;
            this.listView2.Location = new Point(5, 0x34);
            this.listView2.Name = "listView2";
            this.listView2.Size = new Size(0x1db, 130);
            this.listView2.TabIndex = 13;
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = View.Details;
            this.btnEliminarCer.Location = new Point(0x1b0, 6);
            this.btnEliminarCer.Name = "btnEliminarCer";
            this.btnEliminarCer.Size = new Size(0x3e, 0x17);
            this.btnEliminarCer.TabIndex = 3;
            this.btnEliminarCer.Text = "Eliminar";
            this.btnEliminarCer.UseVisualStyleBackColor = true;
            this.btnEliminarCer.Click += new EventHandler(this.btnEliminarCer_Click);
            this.btnEditarCer.Location = new Point(0x170, 6);
            this.btnEditarCer.Name = "btnEditarCer";
            this.btnEditarCer.Size = new Size(0x3e, 0x17);
            this.btnEditarCer.TabIndex = 2;
            this.btnEditarCer.Text = "Modificar";
            this.btnEditarCer.UseVisualStyleBackColor = true;
            this.btnEditarCer.Click += new EventHandler(this.btnEditarCer_Click);
            this.btnAgregarCer.Location = new Point(0x130, 6);
            this.btnAgregarCer.Name = "btnAgregarCer";
            this.btnAgregarCer.Size = new Size(0x3e, 0x17);
            this.btnAgregarCer.TabIndex = 1;
            this.btnAgregarCer.Text = "Agregar";
            this.btnAgregarCer.UseVisualStyleBackColor = true;
            this.btnAgregarCer.Click += new EventHandler(this.btnAgregarCer_Click);
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label1.Location = new Point(0x12, 0x10);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x9e, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Certificado de sello digital:";
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new Point(0x15, 0x20);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(0x1d9, 0x61);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            this.listView1.SelectedIndexChanged += new EventHandler(this.listView1_SelectedIndexChanged);
            this.tabPage2.Controls.Add(this.gboxConfigSMTP);
            this.tabPage2.Controls.Add(this.chkUsarValretraSMTP);
            this.tabPage2.Controls.Add(this.chkSolicitarMail);
            this.tabPage2.Controls.Add(this.txtAsunto);
            this.tabPage2.Controls.Add(this.txtnombre);
            this.tabPage2.Controls.Add(this.txtMensaje);
            this.tabPage2.Controls.Add(this.txtCC);
            this.tabPage2.Controls.Add(this.txtmail);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.label12);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Location = new Point(4, 0x16);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(0x203, 0x14a);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Envio por eMail";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.gboxConfigSMTP.Controls.Add(this.chkSSL);
            this.gboxConfigSMTP.Controls.Add(this.txtPort);
            this.gboxConfigSMTP.Controls.Add(this.txtPWD2);
            this.gboxConfigSMTP.Controls.Add(this.txtTime);
            this.gboxConfigSMTP.Controls.Add(this.txtPWD1);
            this.gboxConfigSMTP.Controls.Add(this.txtUser);
            this.gboxConfigSMTP.Controls.Add(this.txtSMTP);
            this.gboxConfigSMTP.Controls.Add(this.label14);
            this.gboxConfigSMTP.Controls.Add(this.label15);
            this.gboxConfigSMTP.Controls.Add(this.label13);
            this.gboxConfigSMTP.Controls.Add(this.label10);
            this.gboxConfigSMTP.Controls.Add(this.label11);
            this.gboxConfigSMTP.Controls.Add(this.label4);
            this.gboxConfigSMTP.Location = new Point(6, 0xc4);
            this.gboxConfigSMTP.Name = "gboxConfigSMTP";
            this.gboxConfigSMTP.Size = new Size(0x1e4, 0x83);
            this.gboxConfigSMTP.TabIndex = 0x16;
            this.gboxConfigSMTP.TabStop = false;
            this.gboxConfigSMTP.Text = "Configuración de servidor de correo";
            this.gboxConfigSMTP.Visible = false;
            this.chkSSL.Location = new Point(0x103, 0x59);
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.Size = new Size(0xc1, 0x24);
            this.chkSSL.TabIndex = 0x15;
            this.chkSSL.Text = "Este servidor precisa una conexión cifrada SSL";
            this.chkSSL.UseVisualStyleBackColor = true;
            this.txtPort.Location = new Point(0x12f, 20);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new Size(0x33, 20);
            this.txtPort.TabIndex = 15;
            this.txtPort.Text = "80";
            this.txtPort.TextAlign = HorizontalAlignment.Right;
            this.txtPort.KeyPress += new KeyPressEventHandler(this.txtPort_KeyPress);
            this.txtPWD2.Location = new Point(0x80, 0x62);
            this.txtPWD2.Name = "txtPWD2";
            this.txtPWD2.PasswordChar = '*';
            this.txtPWD2.Size = new Size(0x7a, 20);
            this.txtPWD2.TabIndex = 0x12;
            this.txtTime.Location = new Point(0x176, 0x3b);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new Size(0x30, 20);
            this.txtTime.TabIndex = 0x13;
            this.txtTime.Text = "240";
            this.txtTime.TextAlign = HorizontalAlignment.Right;
            this.txtTime.KeyPress += new KeyPressEventHandler(this.txtTime_KeyPress);
            this.txtPWD1.Location = new Point(0x80, 0x48);
            this.txtPWD1.Name = "txtPWD1";
            this.txtPWD1.PasswordChar = '*';
            this.txtPWD1.Size = new Size(0x7a, 20);
            this.txtPWD1.TabIndex = 0x11;
            this.txtUser.Location = new Point(0x58, 0x2e);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(0xa2, 20);
            this.txtUser.TabIndex = 0x10;
            this.txtSMTP.Location = new Point(0x58, 20);
            this.txtSMTP.Name = "txtSMTP";
            this.txtSMTP.Size = new Size(0xa2, 20);
            this.txtSMTP.TabIndex = 14;
            this.label14.AutoSize = true;
            this.label14.Location = new Point(12, 0x65);
            this.label14.Name = "label14";
            this.label14.Size = new Size(110, 13);
            this.label14.TabIndex = 1;
            this.label14.Text = "Confirmar contraseña:";
            this.label15.Location = new Point(0x100, 0x35);
            this.label15.Name = "label15";
            this.label15.Size = new Size(0x74, 0x23);
            this.label15.TabIndex = 1;
            this.label15.Text = "Tiempo de espera del servidor (segundos):";
            this.label13.AutoSize = true;
            this.label13.Location = new Point(0x3a, 0x4b);
            this.label13.Name = "label13";
            this.label13.Size = new Size(0x40, 13);
            this.label13.TabIndex = 1;
            this.label13.Text = "Contraseña:";
            this.label10.AutoSize = true;
            this.label10.Location = new Point(0x100, 0x17);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x29, 13);
            this.label10.TabIndex = 1;
            this.label10.Text = "Puerto:";
            this.label11.AutoSize = true;
            this.label11.Location = new Point(0x24, 0x31);
            this.label11.Name = "label11";
            this.label11.Size = new Size(0x2e, 13);
            this.label11.TabIndex = 1;
            this.label11.Text = "Usuario:";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(0, 20);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x52, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Servidor SMTP:";
            this.chkUsarValretraSMTP.AutoSize = true;
            this.chkUsarValretraSMTP.Checked = true;
            this.chkUsarValretraSMTP.CheckState = CheckState.Checked;
            this.chkUsarValretraSMTP.Location = new Point(8, 0xb2);
            this.chkUsarValretraSMTP.Name = "chkUsarValretraSMTP";
            this.chkUsarValretraSMTP.Size = new Size(0xd2, 0x11);
            this.chkUsarValretraSMTP.TabIndex = 0x15;
            this.chkUsarValretraSMTP.Text = "Usar servidor de envío predeterminado";
            this.chkUsarValretraSMTP.UseVisualStyleBackColor = true;
            this.chkUsarValretraSMTP.CheckedChanged += new EventHandler(this.chkUsarValretraSMTP_CheckedChanged);
            this.chkSolicitarMail.AutoSize = true;
            this.chkSolicitarMail.Location = new Point(8, 0x9b);
            this.chkSolicitarMail.Name = "chkSolicitarMail";
            this.chkSolicitarMail.Size = new Size(270, 0x11);
            this.chkSolicitarMail.TabIndex = 13;
            this.chkSolicitarMail.Text = "Solicitar siempre dirección de correo del destinatario";
            this.chkSolicitarMail.UseVisualStyleBackColor = true;
            this.txtAsunto.Location = new Point(0xfd, 0x37);
            this.txtAsunto.Name = "txtAsunto";
            this.txtAsunto.Size = new Size(0xee, 20);
            this.txtAsunto.TabIndex = 11;
            this.txtAsunto.Text = "Factura electrónica";
            this.txtnombre.Location = new Point(0x13b, 0x1d);
            this.txtnombre.Name = "txtnombre";
            this.txtnombre.Size = new Size(0xb0, 20);
            this.txtnombre.TabIndex = 9;
            this.txtMensaje.Location = new Point(10, 0x63);
            this.txtMensaje.Multiline = true;
            this.txtMensaje.Name = "txtMensaje";
            this.txtMensaje.Size = new Size(0x1e1, 0x33);
            this.txtMensaje.TabIndex = 12;
            this.txtCC.Location = new Point(0x26, 0x37);
            this.txtCC.Name = "txtCC";
            this.txtCC.Size = new Size(0xa9, 20);
            this.txtCC.TabIndex = 10;
            this.txtmail.Location = new Point(0x26, 0x1a);
            this.txtmail.Name = "txtmail";
            this.txtmail.Size = new Size(0xa9, 20);
            this.txtmail.TabIndex = 8;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(0xcd, 0x1d);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x6c, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Nombre para mostrar:";
            this.label7.AutoSize = true;
            this.label7.Location = new Point(0xd5, 0x3a);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0x2b, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Asunto:";
            this.label8.AutoSize = true;
            this.label8.Location = new Point(7, 0x53);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x7e, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "Mensaje predeterminado:";
            this.label12.AutoSize = true;
            this.label12.Location = new Point(6, 0x1a);
            this.label12.Name = "label12";
            this.label12.Size = new Size(0x23, 13);
            this.label12.TabIndex = 1;
            this.label12.Text = "eMail:";
            this.label6.AutoSize = true;
            this.label6.Location = new Point(0x11, 0x3a);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x18, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "CC:";
            this.label9.AutoSize = true;
            this.label9.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label9.Location = new Point(6, 9);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x96, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Información del remitente";
            this.tabPage3.Controls.Add(this.chkUsarFormatoNumerico);
            this.tabPage3.Controls.Add(this.label37);
            this.tabPage3.Controls.Add(this.txtCadenaUnion);
            this.tabPage3.Controls.Add(this.chkConcatenarNotas);
            this.tabPage3.Controls.Add(this.btnCopia);
            this.tabPage3.Controls.Add(this.txtCopiaXML);
            this.tabPage3.Controls.Add(this.chkCopiaXML);
            this.tabPage3.Controls.Add(this.label18);
            this.tabPage3.Controls.Add(this.label22);
            this.tabPage3.Controls.Add(this.label21);
            this.tabPage3.Controls.Add(this.label28);
            this.tabPage3.Controls.Add(this.label20);
            this.tabPage3.Controls.Add(this.label27);
            this.tabPage3.Controls.Add(this.label19);
            this.tabPage3.Controls.Add(this.label3);
            this.tabPage3.Controls.Add(this.label25);
            this.tabPage3.Controls.Add(this.label26);
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.txtXSLT);
            this.tabPage3.Controls.Add(this.textBox2);
            this.tabPage3.Controls.Add(this.textBox1);
            this.tabPage3.Controls.Add(this.txtFmtReciboCFDI);
            this.tabPage3.Controls.Add(this.txtFmtRecibo);
            this.tabPage3.Controls.Add(this.txtFmtNCrCFDI);
            this.tabPage3.Controls.Add(this.txtFmtNC);
            this.tabPage3.Controls.Add(this.txtDecVolumen);
            this.tabPage3.Controls.Add(this.txtDecXML);
            this.tabPage3.Controls.Add(this.txtFmtFacturaCFDI);
            this.tabPage3.Controls.Add(this.txtFmtFactura);
            this.tabPage3.Controls.Add(this.lblIm);
            this.tabPage3.Controls.Add(this.label16);
            this.tabPage3.Controls.Add(this.label24);
            this.tabPage3.Controls.Add(this.label29);
            this.tabPage3.Controls.Add(this.label2);
            this.tabPage3.Location = new Point(4, 0x16);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new Size(0x203, 0x14a);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Adicionales";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.chkUsarFormatoNumerico.AutoSize = true;
            this.chkUsarFormatoNumerico.Location = new Point(0xd3, 0x1f);
            this.chkUsarFormatoNumerico.Name = "chkUsarFormatoNumerico";
            this.chkUsarFormatoNumerico.Size = new Size(160, 0x11);
            this.chkUsarFormatoNumerico.TabIndex = 0x23;
            this.chkUsarFormatoNumerico.Text = "Establecer formato numérico";
            this.chkUsarFormatoNumerico.UseVisualStyleBackColor = true;
            this.label37.AutoSize = true;
            this.label37.Location = new Point(0x30, 0x135);
            this.label37.Name = "label37";
            this.label37.Size = new Size(0x5b, 13);
            this.label37.TabIndex = 0x22;
            this.label37.Text = "Cadena de unión:";
            this.txtCadenaUnion.Location = new Point(0x8d, 0x133);
            this.txtCadenaUnion.Name = "txtCadenaUnion";
            this.txtCadenaUnion.Size = new Size(0x34, 20);
            this.txtCadenaUnion.TabIndex = 0x21;
            this.txtCadenaUnion.Text = " ";
            this.chkConcatenarNotas.AutoSize = true;
            this.chkConcatenarNotas.Location = new Point(13, 0x123);
            this.chkConcatenarNotas.Name = "chkConcatenarNotas";
            this.chkConcatenarNotas.Size = new Size(0x16a, 0x11);
            this.chkConcatenarNotas.TabIndex = 0x20;
            this.chkConcatenarNotas.Text = "Concatenar notas de la partida en descripción del concepto en el XML.";
            this.chkConcatenarNotas.UseVisualStyleBackColor = true;
            this.chkConcatenarNotas.CheckedChanged += new EventHandler(this.chkConcatenarNotas_CheckedChanged);
            this.btnCopia.Enabled = false;
            this.btnCopia.Location = new Point(270, 0xc1);
            this.btnCopia.Name = "btnCopia";
            this.btnCopia.Size = new Size(0x19, 0x16);
            this.btnCopia.TabIndex = 30;
            this.btnCopia.Text = "...";
            this.btnCopia.UseVisualStyleBackColor = true;
            this.btnCopia.Click += new EventHandler(this.btnCopia_Click);
            this.txtCopiaXML.Location = new Point(0x19, 0xc3);
            this.txtCopiaXML.Name = "txtCopiaXML";
            this.txtCopiaXML.ReadOnly = true;
            this.txtCopiaXML.Size = new Size(0xf4, 20);
            this.txtCopiaXML.TabIndex = 0x1d;
            this.chkCopiaXML.AutoSize = true;
            this.chkCopiaXML.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.chkCopiaXML.Location = new Point(14, 0xad);
            this.chkCopiaXML.Name = "chkCopiaXML";
            this.chkCopiaXML.Size = new Size(0xcc, 0x11);
            this.chkCopiaXML.TabIndex = 0x1c;
            this.chkCopiaXML.Text = "Guardar copia del comprobante";
            this.chkCopiaXML.UseVisualStyleBackColor = true;
            this.chkCopiaXML.CheckedChanged += new EventHandler(this.chkCopiaXML_CheckedChanged);
            this.label18.AutoSize = true;
            this.label18.Location = new Point(0x13, 0xf3);
            this.label18.Name = "label18";
            this.label18.Size = new Size(0x11b, 13);
            this.label18.TabIndex = 3;
            this.label18.Text = "Ubicación del archivo para generación de cadena original:";
            this.label22.AutoSize = true;
            this.label22.Location = new Point(0x17f, 0x109);
            this.label22.Name = "label22";
            this.label22.Size = new Size(0x3e, 13);
            this.label22.TabIndex = 3;
            this.label22.Text = "Impuesto 2:";
            this.label22.Visible = false;
            this.label21.AutoSize = true;
            this.label21.Location = new Point(0x17f, 0xef);
            this.label21.Name = "label21";
            this.label21.Size = new Size(0x3e, 13);
            this.label21.TabIndex = 3;
            this.label21.Text = "Impuesto 1:";
            this.label21.Visible = false;
            this.label28.AutoSize = true;
            this.label28.Location = new Point(270, 0x8b);
            this.label28.Name = "label28";
            this.label28.Size = new Size(0x2c, 13);
            this.label28.TabIndex = 3;
            this.label28.Text = "Recibo:";
            this.label20.AutoSize = true;
            this.label20.Location = new Point(0x13, 0x8b);
            this.label20.Name = "label20";
            this.label20.Size = new Size(0x2c, 13);
            this.label20.TabIndex = 3;
            this.label20.Text = "Recibo:";
            this.label27.AutoSize = true;
            this.label27.Location = new Point(270, 0x71);
            this.label27.Name = "label27";
            this.label27.Size = new Size(0x53, 13);
            this.label27.TabIndex = 3;
            this.label27.Text = "Nota de crédito:";
            this.label19.AutoSize = true;
            this.label19.Location = new Point(0x13, 0x71);
            this.label19.Name = "label19";
            this.label19.Size = new Size(0x53, 13);
            this.label19.TabIndex = 3;
            this.label19.Text = "Nota de crédito:";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0x172, 0x20);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x3e, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Volúmenes:";
            this.label25.AutoSize = true;
            this.label25.Location = new Point(0x2a, 0x20);
            this.label25.Name = "label25";
            this.label25.Size = new Size(0x2d, 13);
            this.label25.TabIndex = 3;
            this.label25.Text = "Montos:";
            this.label26.AutoSize = true;
            this.label26.Location = new Point(270, 0x57);
            this.label26.Name = "label26";
            this.label26.Size = new Size(0x65, 13);
            this.label26.TabIndex = 3;
            this.label26.Text = "Factura electrónica:";
            this.label17.AutoSize = true;
            this.label17.Location = new Point(0x13, 0x57);
            this.label17.Name = "label17";
            this.label17.Size = new Size(0x65, 13);
            this.label17.TabIndex = 3;
            this.label17.Text = "Factura electrónica:";
            this.txtXSLT.Location = new Point(0x16, 0x103);
            this.txtXSLT.Name = "txtXSLT";
            this.txtXSLT.ReadOnly = true;
            this.txtXSLT.Size = new Size(0x161, 20);
            this.txtXSLT.TabIndex = 0x1f;
            this.txtXSLT.Text = @"$AppResource$\CFD\xslt\cadenaoriginal_2_0.xslt";
            this.textBox2.Location = new Point(0x1b7, 0x106);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new Size(70, 20);
            this.textBox2.TabIndex = 0x19;
            this.textBox2.Text = "IEPS";
            this.textBox2.Visible = false;
            this.textBox1.Location = new Point(0x1b7, 0xec);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new Size(70, 20);
            this.textBox1.TabIndex = 0x18;
            this.textBox1.Text = "IVA";
            this.textBox1.Visible = false;
            this.txtFmtReciboCFDI.Location = new Point(0x176, 0x88);
            this.txtFmtReciboCFDI.Name = "txtFmtReciboCFDI";
            this.txtFmtReciboCFDI.Size = new Size(120, 20);
            this.txtFmtReciboCFDI.TabIndex = 0x1b;
            this.txtFmtReciboCFDI.Text = "Recibo.cfdi";
            this.txtFmtRecibo.Location = new Point(0x7b, 0x88);
            this.txtFmtRecibo.Name = "txtFmtRecibo";
            this.txtFmtRecibo.Size = new Size(120, 20);
            this.txtFmtRecibo.TabIndex = 0x18;
            this.txtFmtRecibo.Text = "Recibo.e";
            this.txtFmtNCrCFDI.Location = new Point(0x176, 0x6e);
            this.txtFmtNCrCFDI.Name = "txtFmtNCrCFDI";
            this.txtFmtNCrCFDI.Size = new Size(120, 20);
            this.txtFmtNCrCFDI.TabIndex = 0x1a;
            this.txtFmtNCrCFDI.Text = "Nota de credito.cfdi";
            this.txtFmtNC.Location = new Point(0x7b, 0x6e);
            this.txtFmtNC.Name = "txtFmtNC";
            this.txtFmtNC.Size = new Size(120, 20);
            this.txtFmtNC.TabIndex = 0x17;
            this.txtFmtNC.Text = "Nota de credito.e";
            this.txtDecVolumen.Location = new Point(0x1b4, 0x1d);
            this.txtDecVolumen.Name = "txtDecVolumen";
            this.txtDecVolumen.Size = new Size(0x3a, 20);
            this.txtDecVolumen.TabIndex = 0x15;
            this.txtDecVolumen.Text = "0";
            this.txtDecVolumen.TextAlign = HorizontalAlignment.Right;
            this.txtDecVolumen.KeyPress += new KeyPressEventHandler(this.txtDecVolumen_KeyPress);
            this.txtDecXML.Location = new Point(0x5d, 0x1d);
            this.txtDecXML.Name = "txtDecXML";
            this.txtDecXML.Size = new Size(0x3a, 20);
            this.txtDecXML.TabIndex = 0x15;
            this.txtDecXML.Text = "2";
            this.txtDecXML.TextAlign = HorizontalAlignment.Right;
            this.txtDecXML.KeyPress += new KeyPressEventHandler(this.txtDecXML_KeyPress);
            this.txtFmtFacturaCFDI.Location = new Point(0x176, 0x54);
            this.txtFmtFacturaCFDI.Name = "txtFmtFacturaCFDI";
            this.txtFmtFacturaCFDI.Size = new Size(120, 20);
            this.txtFmtFacturaCFDI.TabIndex = 0x19;
            this.txtFmtFacturaCFDI.Text = "Factura.cfdi";
            this.txtFmtFactura.Location = new Point(0x7b, 0x54);
            this.txtFmtFactura.Name = "txtFmtFactura";
            this.txtFmtFactura.Size = new Size(120, 20);
            this.txtFmtFactura.TabIndex = 0x16;
            this.txtFmtFactura.Text = "Factura.e";
            this.lblIm.AutoSize = true;
            this.lblIm.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblIm.Location = new Point(0x173, 0xd6);
            this.lblIm.Name = "lblIm";
            this.lblIm.Size = new Size(0x40, 13);
            this.lblIm.TabIndex = 1;
            this.lblIm.Text = "Impuestos";
            this.lblIm.Visible = false;
            this.label16.AutoSize = true;
            this.label16.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label16.Location = new Point(12, 0xe0);
            this.label16.Name = "label16";
            this.label16.Size = new Size(0xb5, 13);
            this.label16.TabIndex = 1;
            this.label16.Text = "Generación de cadena original";
            this.label24.AutoSize = true;
            this.label24.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label24.Location = new Point(11, 11);
            this.label24.Name = "label24";
            this.label24.Size = new Size(290, 13);
            this.label24.TabIndex = 0;
            this.label24.Text = "Decimales de precisión para la formación del XML";
            this.label29.AutoSize = true;
            this.label29.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label29.Location = new Point(270, 0x3b);
            this.label29.Name = "label29";
            this.label29.Size = new Size(0xa5, 13);
            this.label29.TabIndex = 0;
            this.label29.Text = "Formatos de impresión CFDI";
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label2.Location = new Point(12, 0x3b);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0xa1, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Formatos de impresión CFD";
            this.tabTimbres.Controls.Add(this.chkCFDI_Auto);
            this.tabTimbres.Controls.Add(this.cmbCFDI_PAC);
            this.tabTimbres.Controls.Add(this.label34);
            this.tabTimbres.Controls.Add(this.label32);
            this.tabTimbres.Controls.Add(this.label33);
            this.tabTimbres.Controls.Add(this.label31);
            this.tabTimbres.Controls.Add(this.txtCFDIPassword2);
            this.tabTimbres.Controls.Add(this.txtCFDISucursal);
            this.tabTimbres.Controls.Add(this.txtCFDIPassword);
            this.tabTimbres.Controls.Add(this.txtCFDIUsuario);
            this.tabTimbres.Controls.Add(this.label35);
            this.tabTimbres.Controls.Add(this.label36);
            this.tabTimbres.Controls.Add(this.label30);
            this.tabTimbres.Location = new Point(4, 0x16);
            this.tabTimbres.Name = "tabTimbres";
            this.tabTimbres.Padding = new Padding(3);
            this.tabTimbres.Size = new Size(0x203, 0x14a);
            this.tabTimbres.TabIndex = 3;
            this.tabTimbres.Text = "Timbres CFDI";
            this.tabTimbres.UseVisualStyleBackColor = true;
            this.chkCFDI_Auto.AutoSize = true;
            this.chkCFDI_Auto.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.chkCFDI_Auto.Location = new Point(0x19, 0xda);
            this.chkCFDI_Auto.Name = "chkCFDI_Auto";
            this.chkCFDI_Auto.Size = new Size(0x1a2, 0x11);
            this.chkCFDI_Auto.TabIndex = 0x25;
            this.chkCFDI_Auto.Text = "Crear timbre fiscal digital después de haber sido sellado por el emisor";
            this.chkCFDI_Auto.UseVisualStyleBackColor = true;
            this.cmbCFDI_PAC.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCFDI_PAC.FormattingEnabled = true;
            this.cmbCFDI_PAC.Items.AddRange(new object[] { "psecfdi.edicom.cMain" });
            this.cmbCFDI_PAC.Location = new Point(0x19, 0xa8);
            this.cmbCFDI_PAC.Name = "cmbCFDI_PAC";
            this.cmbCFDI_PAC.Size = new Size(0xe4, 0x15);
            this.cmbCFDI_PAC.TabIndex = 0x24;
            this.label34.AutoSize = true;
            this.label34.Location = new Point(0xe5, 0x6a);
            this.label34.Name = "label34";
            this.label34.Size = new Size(100, 13);
            this.label34.TabIndex = 0x16;
            this.label34.Text = "Repetir contraseña:";
            this.label32.AutoSize = true;
            this.label32.Location = new Point(0x19, 0x6b);
            this.label32.Name = "label32";
            this.label32.Size = new Size(0x41, 13);
            this.label32.TabIndex = 0x16;
            this.label32.Text = "ID Sucursal:";
            this.label33.AutoSize = true;
            this.label33.Location = new Point(0xe5, 80);
            this.label33.Name = "label33";
            this.label33.Size = new Size(0x40, 13);
            this.label33.TabIndex = 0x16;
            this.label33.Text = "Contraseña:";
            this.label31.AutoSize = true;
            this.label31.Location = new Point(0x19, 0x51);
            this.label31.Name = "label31";
            this.label31.Size = new Size(0x2e, 13);
            this.label31.TabIndex = 0x16;
            this.label31.Text = "Usuario:";
            this.txtCFDIPassword2.Location = new Point(0x14c, 100);
            this.txtCFDIPassword2.Name = "txtCFDIPassword2";
            this.txtCFDIPassword2.PasswordChar = '*';
            this.txtCFDIPassword2.Size = new Size(120, 20);
            this.txtCFDIPassword2.TabIndex = 0x23;
            this.txtCFDISucursal.Location = new Point(0x60, 0x68);
            this.txtCFDISucursal.Name = "txtCFDISucursal";
            this.txtCFDISucursal.Size = new Size(120, 20);
            this.txtCFDISucursal.TabIndex = 0x21;
            this.txtCFDIPassword.Location = new Point(0x14c, 0x4a);
            this.txtCFDIPassword.Name = "txtCFDIPassword";
            this.txtCFDIPassword.PasswordChar = '*';
            this.txtCFDIPassword.Size = new Size(120, 20);
            this.txtCFDIPassword.TabIndex = 0x22;
            this.txtCFDIUsuario.Location = new Point(0x60, 0x4e);
            this.txtCFDIUsuario.Name = "txtCFDIUsuario";
            this.txtCFDIUsuario.Size = new Size(120, 20);
            this.txtCFDIUsuario.TabIndex = 0x20;
            this.label35.AutoSize = true;
            this.label35.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label35.Location = new Point(0x19, 0x92);
            this.label35.Name = "label35";
            this.label35.Size = new Size(430, 13);
            this.label35.TabIndex = 0;
            this.label35.Text = "Componente de conexión con PAC (Proveedor Autorizado de Certificación)";
            this.label36.AutoSize = true;
            this.label36.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label36.ForeColor = Color.FromArgb(0, 0, 0xc0);
            this.label36.Location = new Point(0x19, 13);
            this.label36.Name = "label36";
            this.label36.Size = new Size(0x107, 13);
            this.label36.TabIndex = 0;
            this.label36.Text = "CONFIGURACION UNICAMENTE PARA CFDI";
            this.label30.AutoSize = true;
            this.label30.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label30.Location = new Point(0x19, 0x2e);
            this.label30.Name = "label30";
            this.label30.Size = new Size(0xfe, 13);
            this.label30.TabIndex = 0;
            this.label30.Text = "Usuario para obtener el timbre fiscal digital:";
            this.btnAceptar.Location = new Point(0x17f, 0x179);
            this.btnAceptar.Name = "btnAceptar";
            this.btnAceptar.Size = new Size(0x44, 30);
            this.btnAceptar.TabIndex = 0x1d;
            this.btnAceptar.Text = "&Aceptar";
            this.btnAceptar.UseVisualStyleBackColor = true;
            this.btnAceptar.Click += new EventHandler(this.btnAceptar_Click);
            this.btnCerrar.Location = new Point(0x1c9, 0x179);
            this.btnCerrar.Name = "btnCerrar";
            this.btnCerrar.Size = new Size(0x44, 30);
            this.btnCerrar.TabIndex = 30;
            this.btnCerrar.Text = "&Cerrar";
            this.btnCerrar.UseVisualStyleBackColor = true;
            this.btnCerrar.Click += new EventHandler(this.btnCerrar_Click);
            this.chkActivarCFD.AutoSize = true;
            this.chkActivarCFD.Checked = true;
            this.chkActivarCFD.CheckState = CheckState.Checked;
            this.chkActivarCFD.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.chkActivarCFD.Location = new Point(6, 0x16f);
            this.chkActivarCFD.Name = "chkActivarCFD";
            this.chkActivarCFD.Size = new Size(0x160, 0x11);
            this.chkActivarCFD.TabIndex = 0x1b;
            this.chkActivarCFD.Text = "Activar la generación de Comprobantes Fiscales Digitales";
            this.chkActivarCFD.UseVisualStyleBackColor = true;
            this.chkOmitirDomExpedicion.AutoSize = true;
            this.chkOmitirDomExpedicion.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chkOmitirDomExpedicion.Location = new Point(6, 0x186);
            this.chkOmitirDomExpedicion.Name = "chkOmitirDomExpedicion";
            this.chkOmitirDomExpedicion.Size = new Size(0xa4, 0x11);
            this.chkOmitirDomExpedicion.TabIndex = 0x1c;
            this.chkOmitirDomExpedicion.Text = "Omitir domicilio de expedición";
            this.chkOmitirDomExpedicion.UseVisualStyleBackColor = true;
            this.chkOmitirDomExpedicion.Visible = false;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(0x218, 0x19e);
            base.Controls.Add(this.chkOmitirDomExpedicion);
            base.Controls.Add(this.chkActivarCFD);
            base.Controls.Add(this.btnCerrar);
            base.Controls.Add(this.btnAceptar);
            base.Controls.Add(this.tabControl1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "dlgConfig";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Configuración de comprobantes fiscales digitales";
            base.Load += new EventHandler(this.dlgConfig_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.gboxCFDI.ResumeLayout(false);
            this.gboxCFD.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.gboxConfigSMTP.ResumeLayout(false);
            this.gboxConfigSMTP.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabTimbres.ResumeLayout(false);
            this.tabTimbres.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// KeyPress filter: backspace passes, a '.' is blocked when decs is false or the box
        /// already holds one, and any other character outside ".0123456789" is cancelled by setting
        /// '\0'. Pasted text bypasses this.
        /// </summary>
        private void justNum(object sender, KeyPressEventArgs e, bool decs)
        {
            // Backspace must pass through, or the user could not delete characters.
            if (e.KeyChar == '\b')
            {
                return;
            }
            else if (!decs && (e.KeyChar.ToString() == "."))
            {
                // Both callers pass decs as false, so in practice '.' is always cancelled. For
                // example, typing "2.5" produces "25".
                e.KeyChar = '\0';
            }
            else if (e.KeyChar.ToString() == "." && ((TextBox)sender).Text.Contains("."))
            {
                // Only reachable when decs is true. It stops a second decimal point from being
                // typed.
                e.KeyChar = '\0';
            }
            else
            {
                // The '.' in this set matters only when decs is true, because otherwise it was
                // rejected by an earlier branch.
                string NumericAllowedChars = ".0123456789";
                if (!NumericAllowedChars.Contains(e.KeyChar.ToString()))
                {
                    e.KeyChar = '\0';
                }
            }
        }

        /// <summary>
        /// Allows only digits and backspace; used for port and timeout, so no '.' can be typed.
        /// </summary>
        private void justNumbers(KeyPressEventArgs e)
        {
            // Any character not listed, including letters, '-' and '.', falls through to the
            // cancel below.
            switch (e.KeyChar)
            {
                case '\b':
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    return;
            }
            e.KeyChar = '\0';
        }

        /// <summary>
        /// This also fires when the selection is cleared. loadFolios then empties both lists and
        /// returns early.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.loadFolios();
        }

        /// <summary>
        /// Rebuilds the certificate list, storing each row's Sys_PK in Tag for the edit, delete and
        /// block actions. Selecting the first row fires SelectedIndexChanged, which in turn reloads
        /// the folio lists.
        /// </summary>
        private bool loadCer()
        {
            OleDbDataReader sqlDataReader = null;
            try
            {
                this.listView1.Items.Clear();
                this.listView1.Columns.Clear();
                // A single column as wide as the list, minus a small margin, shows only the
                // certificate number.
                this.listView1.Columns.Add("Número de certificado", this.listView1.Width - 10);
                OleDbCommand cmd = this.cM.connection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                // Results are sorted by certificate number, so the first row, which is selected
                // automatically, is the lowest number, not the most recent one.
                cmd.CommandText = "SELECT Sys_PK, uf_noCertificado FROM ut_CFDInfo ORDER BY uf_noCertificado";
                sqlDataReader = cmd.ExecuteReader();
                if (sqlDataReader != null)
                {
                    while (sqlDataReader.Read())
                    {
                        ListViewItem row = this.listView1.Items.Add(sqlDataReader.GetValue(1).ToString());
                        // The key is kept as an untyped value. Callers convert it with
                        // Convert.ToInt64 or pass it straight on as a query parameter.
                        row.Tag = sqlDataReader.GetValue(0);
                    }
                    // The reader is closed before the first row is selected, because that
                    // selection runs loadFolios, which runs its own command on the same
                    // connection.
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                    sqlDataReader = null;
                    if (this.listView1.Items.Count > 0)
                    {
                        this.listView1.Items[0].Selected = true;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception exception)
            {
                // The reader is closed only if it is still open, so the connection can be used
                // again after a failed read.
                if ((sqlDataReader != null) && !sqlDataReader.IsClosed)
                {
                    sqlDataReader.Close();
                    sqlDataReader = null;
                }
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Fills either the CFD folio list or the CFDI block list for the selected certificate,
        /// according to tipoComprobanteAGenerar. With no selection, both lists are left empty and
        /// false is returned.
        /// </summary>
        private bool loadFolios()
        {
            // Both lists are rebuilt from scratch on every call, so repeated selection changes
            // never duplicate rows.
            OleDbDataReader sqlDataReader = null;
            try
            {
                this.listView2.Items.Clear();
                this.lvwCFDI.Items.Clear();
                // Clearing happens before this return, so deselecting a certificate also empties
                // both lists.
                if (this.listView1.SelectedItems.Count < 1)
                {
                    return false;
                }
                // Both labels are updated whatever the mode, but only the one in the visible group
                // box is seen.
                this.lblfolios.Text = "Rango de folios fiscales del certificado: " + this.listView1.SelectedItems[0].Text;
                this.lblBlocksCFDI.Text = "Blocks asignados al certificado: " + this.listView1.SelectedItems[0].Text;
                OleDbCommand cmd = this.cM.connection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                if (this.cM.tipoComprobanteAGenerar == cMain.tipoComprobante.cCFD)
                {
                    // Columns are cleared and added again on each call. Without this, each reload
                    // would append five more columns.
                    this.listView2.Columns.Clear();
                    this.listView2.Columns.Add("Serie", 100);
                    this.listView2.Columns.Add("Folio inicial", 100);
                    this.listView2.Columns.Add("Folio Final", 100);
                    this.listView2.Columns.Add("No. aprobación", 100);
                    this.listView2.Columns.Add("Año aprobación", 100);
                    // OleDb binds '?' placeholders by position, so the parameter name below is
                    // only a label.
                    cmd.CommandText = "SELECT Sys_PK,uf_Serie,uf_FolioInicial,uf_FolioFinal,uf_noAprobacion,uf_anoAprobacion FROM ut_CFDFolio WHERE uf_CFDInfo=? ORDER BY uf_Serie,uf_FolioInicial";
                    // The certificate's Sys_PK from its Tag limits the rows to that certificate's
                    // folio ranges.
                    cmd.Parameters.AddWithValue("@uf_CFDInfo", this.listView1.SelectedItems[0].Tag);
                    sqlDataReader = cmd.ExecuteReader();
                    if (sqlDataReader == null)
                    {
                        return false;
                    }
                    while (sqlDataReader.Read())
                    {
                        ListViewItem item = this.listView2.Items.Add(sqlDataReader.GetValue(1).ToString());
                        item.Tag = sqlDataReader.GetValue(0);
                        item.SubItems.Add(sqlDataReader.GetValue(2).ToString());
                        item.SubItems.Add(sqlDataReader.GetValue(3).ToString());
                        item.SubItems.Add(sqlDataReader.GetValue(4).ToString());
                        item.SubItems.Add(sqlDataReader.GetValue(5).ToString());
                    }
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                    sqlDataReader = null;
                }
                else
                {
                    this.lvwCFDI.Columns.Clear();
                    this.lvwCFDI.Columns.Add("Block", 100);
                    this.lvwCFDI.Columns.Add("Serie", 100);
                    // The inner join drops any block whose Documento has no matching cDocumento
                    // row, so such blocks are never listed.
                    cmd.CommandText = "SELECT BlockDocumentos.Sys_PK,BlockDocumentos.Serie,cDocumento.Const AS Descripcion FROM BlockDocumentos INNER JOIN cDocumento ON BlockDocumentos.Documento=cDocumento.ID WHERE BlockDocumentos.uf_CFDI_Info=? ORDER BY BlockDocumentos.Serie";
                    cmd.Parameters.AddWithValue("@uf_CFDI_Info", this.listView1.SelectedItems[0].Tag);
                    sqlDataReader = cmd.ExecuteReader();
                    if (sqlDataReader == null)
                    {
                        return false;
                    }
                    while (sqlDataReader.Read())
                    {
                        // The block's document description goes in the first column and the series
                        // in the second; Tag keeps the BlockDocumentos Sys_PK.
                        ListViewItem item = this.lvwCFDI.Items.Add(sqlDataReader.GetValue(2).ToString());
                        item.Tag = sqlDataReader.GetValue(0);
                        item.SubItems.Add(sqlDataReader.GetValue(1).ToString());
                    }
                    sqlDataReader.Close();
                    sqlDataReader.Dispose();
                    sqlDataReader = null;
                }
                return true;
            }
            catch (Exception exception)
            {
                // This is the same cleanup as in loadCer, so the connection is left without an
                // open reader.
                if ((sqlDataReader != null) && !sqlDataReader.IsClosed)
                {
                    sqlDataReader.Close();
                    sqlDataReader = null;
                }
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Cancelling the folder picker leaves the previous path in place.
        /// </summary>
        private void SelUbicacionCopia()
        {
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.txtCopiaXML.Text = this.folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Controls are filled in order. An exception stops the rest, so later controls keep their
        /// designer defaults and false is returned after the message.
        /// </summary>
        private bool setVarConfig()
        {
            try
            {
                // Flags are read as booleans, while text values are read as strings. The mapping
                // from stored value to bool is up to cM.
                this.chkActivarCFD.Checked = this.cM.getVarBoolValue(cVars.varCFDActivo());
                this.chkOmitirDomExpedicion.Checked = this.cM.getVarBoolValue(cVars.varOmitirDomicilioExpedicion());
                this.txtmail.Text = this.cM.getVarStrValue(cVars.varMail());
                this.txtnombre.Text = this.cM.getVarStrValue(cVars.varMailNombrePMostrar());
                this.txtCC.Text = this.cM.getVarStrValue(cVars.varMailCC());
                this.txtAsunto.Text = this.cM.getVarStrValue(cVars.varMailAsunto());
                this.txtMensaje.Text = this.cM.getVarStrValue(cVars.varMailMensaje());
                this.chkSolicitarMail.Checked = this.cM.getVarBoolValue(cVars.varMailSolicitarCorreo());
                this.txtSMTP.Text = this.cM.getVarStrValue(cVars.varMailSMPT());
                this.txtPort.Text = this.cM.getVarStrValue(cVars.varMailPort());
                this.txtTime.Text = this.cM.getVarStrValue(cVars.varMailRemainingTime());
                this.chkSSL.Checked = this.cM.getVarBoolValue(cVars.varMailSSL());
                this.txtUser.Text = this.cM.getVarStrValue(cVars.varMailUser());
                this.txtPWD1.Text = this.cM.getVarStrValue(cVars.varMailPWD());
                // The confirmation box copies the stored text here. It is overwritten again after
                // decryption below.
                this.txtPWD2.Text = this.txtPWD1.Text;
                // Compared to the string "1" rather than read through getVarBoolValue as the other
                // flags are.
                if (this.cM.getVarStrValue(cVars.varMailUsarValretraSMTP()) == "1")
                {
                    this.chkUsarValretraSMTP.Checked = true;
                    this.gboxConfigSMTP.Visible = false;
                }
                else
                {
                    this.chkUsarValretraSMTP.Checked = false;
                    this.gboxConfigSMTP.Visible = true;
                }
                // The SMTP password is stored encrypted and is decrypted only when non-empty, so
                // an empty stored value stays empty. The confirmation box is refilled after
                // decrypting so both boxes match and validate() passes without retyping.
                if (this.txtPWD1.Text != "")
                {
                    this.txtPWD1.Text = this.cM.DecryptString(this.txtPWD1.Text);
                    this.txtPWD2.Text = this.txtPWD1.Text;
                }
                this.txtFmtFactura.Text = this.cM.getVarStrValue(cVars.varAdicFormatoFactura());
                this.txtFmtNC.Text = this.cM.getVarStrValue(cVars.varAdicFormatoNotaCredito());
                this.txtFmtRecibo.Text = this.cM.getVarStrValue(cVars.varAdicFormatoRecibo());
                // txtXSLT is read-only, and save() writes neither XSLT key, so this value is for
                // display only.
                if (this.cM.tipoComprobanteAGenerar == cMain.tipoComprobante.cCFD)
                {
                    this.txtXSLT.Text = this.cM.getVarStrValue(cVars.varAdicXSLT());
                }
                else
                {
                    this.txtXSLT.Text = this.cM.getVarStrValue(cVars.varAdicXSLT_CFDI());
                }
                // The stored text goes straight into the box. validate() converts it to a number
                // only at save time.
                this.txtDecXML.Text = this.cM.getVarStrValue(cVars.varAdicDecimalesPrecisionXML());
                this.txtFmtFacturaCFDI.Text = this.cM.getVarStrValue(cVars.varAdicFormatoFacturaCFDI());
                this.txtFmtNCrCFDI.Text = this.cM.getVarStrValue(cVars.varAdicFormatoNotaCreditoCFDI());
                this.txtFmtReciboCFDI.Text = this.cM.getVarStrValue(cVars.varAdicFormatoReciboCFDI());
                this.txtCopiaXML.Text = this.cM.getVarStrValue(cVars.varAdicCopiaComprobante());
                // The copy option is treated as on exactly when a folder path is stored; no
                // separate flag is kept.
                this.chkCopiaXML.Checked = this.txtCopiaXML.Text.Trim() != "";
                this.chkConcatenarNotas.Checked = this.cM.getVarBoolValue(cVars.varAdicConcatenarNotas());
                // This is loaded before ReadOnly is set, so the box shows its value even while it
                // is locked.
                this.txtCadenaUnion.Text = this.cM.getVarStrValue(cVars.varAdicCadenaUnion());
                this.txtCadenaUnion.ReadOnly = !this.chkConcatenarNotas.Checked;
                this.txtCFDIUsuario.Text = this.cM.getVarStrValue(cVars.varTimbresUsuario());
                // This box receives the stored value as is, not decrypted, unlike the mail
                // password; save() compares it to the stored value to decide whether to hash
                // again.
                this.txtCFDIPassword.Text = this.cM.getVarStrValue(cVars.varTimbresPWD());
                this.txtCFDIPassword2.Text = this.txtCFDIPassword.Text;
                this.txtCFDISucursal.Text = this.cM.getVarStrValue(cVars.varTimbresIDSucursal());
                // Selection matches ignoring case. If the stored value matches no item, the index
                // set in dlgConfig_Load stays in place, and saving will then overwrite the stored
                // value with that item.
                string pac = this.cM.getVarStrValue(cVars.varTimbresPAC());
                // The combo holds only strings, so each item can be compared as a string.
                foreach (string item in this.cmbCFDI_PAC.Items)
                {
                    if (item.ToLower() == pac.ToLower())
                    {
                        this.cmbCFDI_PAC.SelectedItem = item;
                        break;
                    }
                }
                this.chkCFDI_Auto.Checked = this.cM.getVarBoolValue(cVars.varTimbresGeneracionAutomatica());
                this.chkUsarFormatoNumerico.Checked = this.cM.getVarBoolValue(cVars.varAdicActivarFormatoNumericoObligatorioXML());
                // The volume decimals are loaded last. An exception in an earlier step leaves the
                // designer default "0" here.
                this.txtDecVolumen.Text = this.cM.getVarStrValue(cVars.varAdicDecimalesPrecisionXML_volumenes());
                return true;
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Nothing is written unless validate() passes. After that, the entries are changed in
        /// arrVars and update() is called on each one in turn.
        /// </summary>
        private bool save()
        {
            try
            {
                if (!this.validate())
                {
                    return false;
                }
                // Every configuration entry is visited and update() is called on each one,
                // including entries this dialog does not edit. Each entry matches at most one
                // name, so the order of the checks does not matter.
                foreach (EDOInvoice.Configuracion var in this.cM.arrVars)
                {
                    if (var.Nombre == cVars.varCFDActivo())
                    {
                        // Check boxes are stored as "1" or "0".
                        var.Valor = this.chkActivarCFD.Checked ? "1" : "0";
                    }
                    if (var.Nombre == cVars.varOmitirDomicilioExpedicion())
                    {
                        var.Valor = this.chkOmitirDomExpedicion.Checked ? "1" : "0";
                    }
                    if (var.Nombre == cVars.varMail())
                    {
                        // Most text values are trimmed before storing. The join string, the volume
                        // decimals and both passwords are kept exactly as typed.
                        var.Valor = this.txtmail.Text.Trim();
                    }
                    if (var.Nombre == cVars.varMailNombrePMostrar())
                    {
                        var.Valor = this.txtnombre.Text.Trim();
                    }
                    if (var.Nombre == cVars.varMailCC())
                    {
                        var.Valor = this.txtCC.Text.Trim();
                    }
                    if (var.Nombre == cVars.varMailAsunto())
                    {
                        var.Valor = this.txtAsunto.Text.Trim();
                    }
                    if (var.Nombre == cVars.varMailMensaje())
                    {
                        var.Valor = this.txtMensaje.Text.Trim();
                    }
                    if (var.Nombre == cVars.varMailSolicitarCorreo())
                    {
                        var.Valor = this.chkSolicitarMail.Checked ? "1" : "0";
                    }
                    if (var.Nombre == cVars.varMailSMPT())
                    {
                        var.Valor = this.txtSMTP.Text.Trim();
                    }
                    if (var.Nombre == cVars.varMailRemainingTime())
                    {
                        // The timeout and port are stored as typed digits. Only the key filter
                        // restricts them, and validate() checks only that the port is not empty.
                        var.Valor = this.txtTime.Text.Trim();
                    }
                    if (var.Nombre == cVars.varMailPort())
                    {
                        var.Valor = this.txtPort.Text.Trim();
                    }
                    if (var.Nombre == cVars.varMailUser())
                    {
                        var.Valor = this.txtUser.Text.Trim();
                    }
                    if (var.Nombre == cVars.varMailPWD())
                    {
                        // Stored encrypted, matching the DecryptString call in setVarConfig; the
                        // untrimmed text is used, so leading or trailing spaces are part of the
                        // password.
                        var.Valor = this.cM.EncrytString(this.txtPWD1.Text);
                    }
                    if (var.Nombre == cVars.varMailSSL())
                    {
                        var.Valor = this.chkSSL.Checked ? "1" : "0";
                    }
                    if (var.Nombre == cVars.varMailUsarValretraSMTP())
                    {
                        // Stored as "1" or "0", which matches the string comparison with "1" in
                        // setVarConfig.
                        var.Valor = this.chkUsarValretraSMTP.Checked ? "1" : "0";
                    }
                    if (var.Nombre == cVars.varAdicFormatoFactura())
                    {
                        var.Valor = this.txtFmtFactura.Text.Trim();
                    }
                    if (var.Nombre == cVars.varAdicFormatoNotaCredito())
                    {
                        var.Valor = this.txtFmtNC.Text.Trim();
                    }
                    if (var.Nombre == cVars.varAdicFormatoRecibo())
                    {
                        var.Valor = this.txtFmtRecibo.Text.Trim();
                    }
                    if (var.Nombre == cVars.varAdicDecimalesPrecisionXML())
                    {
                        var.Valor = this.txtDecXML.Text.Trim();
                    }
                    if (var.Nombre == cVars.varAdicFormatoFacturaCFDI())
                    {
                        var.Valor = this.txtFmtFacturaCFDI.Text.Trim();
                    }
                    if (var.Nombre == cVars.varAdicFormatoNotaCreditoCFDI())
                    {
                        var.Valor = this.txtFmtNCrCFDI.Text.Trim();
                    }
                    if (var.Nombre == cVars.varAdicFormatoReciboCFDI())
                    {
                        var.Valor = this.txtFmtReciboCFDI.Text.Trim();
                    }
                    if (var.Nombre == cVars.varAdicCopiaComprobante())
                    {
                        // Stores an empty string when copying was unchecked, because that handler
                        // cleared the path.
                        var.Valor = this.txtCopiaXML.Text.Trim();
                    }
                    if (var.Nombre == cVars.varAdicConcatenarNotas())
                    {
                        var.Valor = this.chkConcatenarNotas.Checked ? "1" : "0";
                    }
                    if (var.Nombre == cVars.varAdicCadenaUnion())
                    {
                        // Not trimmed, because the join string may be only whitespace (the
                        // designer default is a single space).
                        var.Valor = this.txtCadenaUnion.Text;
                    }
                    if (var.Nombre == cVars.varTimbresUsuario())
                    {
                        var.Valor = this.txtCFDIUsuario.Text.Trim();
                    }
                    // Guards re-hashing: setVarConfig loads the stored hash into the box, so an
                    // untouched box equals var.Valor and is kept; any edited text is replaced by
                    // its MD5 via getMD5. This relies on the loop reaching this check before any
                    // other branch changes var.Valor for the same entry.
                    if ((var.Nombre == cVars.varTimbresPWD()) && (this.txtCFDIPassword.Text != var.Valor))
                    {
                        // For example, with a stored hash H loaded into the box and left
                        // untouched, the text equals H and nothing changes. If "abc" is typed, the
                        // text differs from H, so the MD5 of "abc" is stored.
                        var.Valor = this.cM.proccess.getMD5(this.txtCFDIPassword.Text);
                    }
                    if (var.Nombre == cVars.varTimbresIDSucursal())
                    {
                        var.Valor = this.txtCFDISucursal.Text.Trim();
                    }
                    if (var.Nombre == cVars.varTimbresPAC())
                    {
                        // Throws NullReferenceException if nothing is selected; dlgConfig_Load
                        // sets index 0 first, and the exception is caught below and shown as a
                        // message.
                        var.Valor = this.cmbCFDI_PAC.SelectedItem.ToString();
                    }
                    if (var.Nombre == cVars.varTimbresGeneracionAutomatica())
                    {
                        var.Valor = this.chkCFDI_Auto.Checked ? "1" : "0";
                    }
                    if (var.Nombre == cVars.varAdicActivarFormatoNumericoObligatorioXML())
                    {
                        var.Valor = this.chkUsarFormatoNumerico.Checked ? "1" : "0";
                    }
                    if (var.Nombre == cVars.varAdicDecimalesPrecisionXML_volumenes())
                    {
                        // Not trimmed, unlike the other text values. validate() checks only
                        // txtDecXML's range, so any digit string typed here is saved as entered.
                        var.Valor = this.txtDecVolumen.Text;
                    }
                    // update() runs after each entry gets its value. An exception here stops the
                    // loop, so earlier entries have been updated and later ones have not.
                    var.update();
                }
                // Reached only when every entry has been visited without an exception.
                return true;
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Decimals are whole numbers, so '.' is not allowed.
        /// </summary>
        private void txtDecXML_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.justNum(sender, e, false);
        }

        /// <summary>
        /// Uses the same integer-only filter as the XML decimals box.
        /// </summary>
        private void txtDecVolumen_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.justNum(sender, e, false);
        }

        /// <summary>
        /// The port and timeout use the stricter filter, which has no decimal-point case at all.
        /// </summary>
        private void txtPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.justNumbers(e);
        }

        private void txtTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.justNumbers(e);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure returns false. Mail failures also move
        /// focus to the field at fault.
        /// </summary>
        private bool validate()
        {
            // SMTP checks run only if a sender address or server is given; with both empty, mail
            // settings are skipped entirely. Server, port, user and password-match checks are
            // skipped when the default server is used.
            if ((this.txtmail.Text.Trim() != "") || (this.txtSMTP.Text.Trim() != ""))
            {
                // Reached when only a server is given. A sender address is then required even
                // though the server was supplied.
                if (this.txtmail.Text.Trim() == "")
                {
                    this.cM.showMsg("Falta la dirección de correo del remitente.", MessageBoxIcon.Asterisk);
                    this.txtmail.Focus();
                    return false;
                }
                if (this.txtnombre.Text.Trim() == "")
                {
                    this.cM.showMsg("Falta el nombre del remitente (nombre para mostrar)", MessageBoxIcon.Asterisk);
                    this.txtnombre.Focus();
                    return false;
                }
                if ((this.txtSMTP.Text.Trim() == "") && !this.chkUsarValretraSMTP.Checked)
                {
                    this.cM.showMsg("Falta el nombre del servidor SMTP", MessageBoxIcon.Asterisk);
                    this.txtSMTP.Focus();
                    return false;
                }
                if ((this.txtPort.Text.Trim() == "") && !this.chkUsarValretraSMTP.Checked)
                {
                    this.cM.showMsg("Falta el número de puerto para el envío de correo electrónico", MessageBoxIcon.Asterisk);
                    this.txtPort.Focus();
                    return false;
                }
                if ((this.txtUser.Text.Trim() == "") && !this.chkUsarValretraSMTP.Checked)
                {
                    this.cM.showMsg("Falta el nombre de usuario para el envío de correo electrónico", MessageBoxIcon.Asterisk);
                    this.txtUser.Focus();
                    return false;
                }
                // Passwords are compared without trimming, matching how save() encrypts the
                // untrimmed text.
                if ((this.txtPWD1.Text != this.txtPWD2.Text) && !this.chkUsarValretraSMTP.Checked)
                {
                    this.cM.showMsg("La contraseña de confirmación no coincide.", MessageBoxIcon.Asterisk);
                    this.txtPWD2.Focus();
                    return false;
                }
            }
            // Activation needs at least one certificate. Turning activation off skips this check
            // and the two list checks below.
            if (this.chkActivarCFD.Checked && (this.listView1.Items.Count < 1))
            {
                this.cM.showMsg("La casilla para activar la generación de CFD se encuentra marcada pero aún no ha configurado un certificado de sello digital.", MessageBoxIcon.Asterisk);
                return false;
            }
            // Folio ranges are required only for CFD, and document blocks only for CFDI or
            // CFDI_CBB. Both lists show only the selected certificate, so only that certificate is
            // checked.
            if (this.chkActivarCFD.Checked && ((this.listView2.Items.Count < 1) && (this.cM.tipoComprobanteAGenerar == cMain.tipoComprobante.cCFD)))
            {
                this.cM.showMsg("Por favor asigne un rango de folios para el certificado selecionado", MessageBoxIcon.Asterisk);
                return false;
            }
            if (this.chkActivarCFD.Checked && ((this.lvwCFDI.Items.Count < 1) && ((this.cM.tipoComprobanteAGenerar == cMain.tipoComprobante.cCFDI) || (this.cM.tipoComprobanteAGenerar == cMain.tipoComprobante.cCFDI_CBB))))
            {
                this.cM.showMsg("Por favor asigne un block de documentos para el certificado selecionado", MessageBoxIcon.Asterisk);
                return false;
            }
            // This covers both CFDI modes, since every mode other than CFD needs the stamping
            // account.
            if (this.cM.tipoComprobanteAGenerar != cMain.tipoComprobante.cCFD)
            {
                // An untouched pair holds the same stored hash in both boxes, so it passes.
                // Editing only one box fails this check.
                if (this.txtCFDIPassword.Text != this.txtCFDIPassword2.Text)
                {
                    this.cM.showMsg("La contraseña de la cuenta para timbrar no coincide con la confirmación.", MessageBoxIcon.Asterisk);
                    return false;
                }
                // An empty stamping user is allowed if the user answers Yes; No cancels the save.
                if ((this.txtCFDIUsuario.Text.Trim() == "") && (MessageBox.Show("Aun no agregado una cuenta de usuario para timbrar un cfdi.¿Está seguro que desea continuar sin configurar este campo?", this.cM.applicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No))
                {
                    return false;
                }
            }
            try
            {
                // Convert.ToInt32 throws on an empty or overflowing value, and that is caught
                // below and shown. Allowed range is 0..6, e.g. "2" passes and "7" is rejected. The
                // key filter blocks '-', so the < 0 branch is reachable only through pasted text.
                if (Convert.ToInt32(this.txtDecXML.Text) > 6)
                {
                    this.cM.showMsg("El número máximo para redondeo de decimales es 6", MessageBoxIcon.Asterisk);
                    return false;
                }
                if (Convert.ToInt32(this.txtDecXML.Text) < 0)
                {
                    this.cM.showMsg("Valor incorrecto en número de decimales para redondeo.", MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            catch (Exception exception)
            {
                this.cM.showMsg(exception.Message, MessageBoxIcon.Exclamation);
                return false;
            }
            // All checks passed, so save() may write the values.
            return true;
        }
    }
}
