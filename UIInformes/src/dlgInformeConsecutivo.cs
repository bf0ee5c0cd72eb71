using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace UIInformes
{
    public class dlgInformeConsecutivo : Form
    {
//Atributos de la clase
        private ListView lvwDatos;
        private ColumnHeader clmFecha;
        private ColumnHeader clmSubtotal;
        private ColumnHeader clmDescuentos;
        private ColumnHeader clmIVA;
        private ColumnHeader colTotal;
        private ColumnHeader colRetencion;
        private ColumnHeader colRetencionISR;
        private ToolStrip toolStrip3;
        private ToolStripButton tsCustomerExport;
        private GroupBox gbFiltro;
        private TextBox txtCliente;
        private Button btnBuscar;
        private RadioButton rbTodos;
        private Button btnEjecutar;
        private RadioButton rbEgreso;
        private RadioButton rbIngreso;
        private ComboBox cmbSerie;
        private Label lblSerie;
        private Label lblCliente;
        private CheckBox chkCliente;
        private DateTimePicker dtFInicial;
        private Label lblFFinal;
        private DateTimePicker dtFFinal;
        private Label lblFInicial;
        private Label lblRangoFinal;
        private TextBox txtRInicial;
        private Label lblRangoI;
        private TextBox txtRFinal;
        private ComboBox cmbTipoDocumento;
        private Label lblTipoDocumento;
        private ColumnHeader colReferencia;
        private ColumnHeader colFormaPago;
        private ColumnHeader colStatus;
        private Button btnCerrar;
        private Label lblTipo;
        /// <summary>
        /// Starts true and is cleared only at the end of the Load handler, so the document-type
        /// change handler ignores the selection made while the combos are first filled.
        /// </summary>
        private bool loadControls = true;
        /// <summary>
        /// All queries in this form run on this connection, and it is never opened or closed here.
        /// The data adapters open and close it around each Fill when it is closed.
        /// </summary>
        public OleDbConnection connection;
        /// <summary>
        /// Supplies the reference text, the currency format string and the Excel export used by the
        /// report and the toolbar button.
        /// </summary>
        public cMain main;
        private ColumnHeader colCliente;
        private IContainer components = null;

        //Constructor de la clase
        public dlgInformeConsecutivo()
        {
            // The designer code builds the controls but leaves both combos empty. They are filled
            // in the Load handler.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // This is the usual dispose pattern. Designer components are released only on an
            // explicit dispose, and the base form then frees its own controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }       

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgInformeConsecutivo));
            this.lvwDatos = new System.Windows.Forms.ListView();
            this.clmFecha = new System.Windows.Forms.ColumnHeader();
            this.colReferencia = new System.Windows.Forms.ColumnHeader();
            this.clmSubtotal = new System.Windows.Forms.ColumnHeader();
            this.clmDescuentos = new System.Windows.Forms.ColumnHeader();
            this.clmIVA = new System.Windows.Forms.ColumnHeader();
            this.colTotal = new System.Windows.Forms.ColumnHeader();
            this.colRetencion = new System.Windows.Forms.ColumnHeader();
            this.colRetencionISR = new System.Windows.Forms.ColumnHeader();
            this.colFormaPago = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.tsCustomerExport = new System.Windows.Forms.ToolStripButton();
            this.gbFiltro = new System.Windows.Forms.GroupBox();
            this.lblTipo = new System.Windows.Forms.Label();
            this.cmbTipoDocumento = new System.Windows.Forms.ComboBox();
            this.lblTipoDocumento = new System.Windows.Forms.Label();
            this.lblRangoFinal = new System.Windows.Forms.Label();
            this.txtRFinal = new System.Windows.Forms.TextBox();
            this.txtRInicial = new System.Windows.Forms.TextBox();
            this.lblRangoI = new System.Windows.Forms.Label();
            this.txtCliente = new System.Windows.Forms.TextBox();
            this.btnBuscar = new System.Windows.Forms.Button();
            this.rbTodos = new System.Windows.Forms.RadioButton();
            this.btnEjecutar = new System.Windows.Forms.Button();
            this.rbEgreso = new System.Windows.Forms.RadioButton();
            this.rbIngreso = new System.Windows.Forms.RadioButton();
            this.cmbSerie = new System.Windows.Forms.ComboBox();
            this.lblSerie = new System.Windows.Forms.Label();
            this.lblCliente = new System.Windows.Forms.Label();
            this.chkCliente = new System.Windows.Forms.CheckBox();
            this.dtFInicial = new System.Windows.Forms.DateTimePicker();
            this.lblFFinal = new System.Windows.Forms.Label();
            this.dtFFinal = new System.Windows.Forms.DateTimePicker();
            this.lblFInicial = new System.Windows.Forms.Label();
            this.btnCerrar = new System.Windows.Forms.Button();
            this.colCliente = new System.Windows.Forms.ColumnHeader();
            this.toolStrip3.SuspendLayout();
            this.gbFiltro.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvwDatos
            // 
            this.lvwDatos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmFecha,
            this.colReferencia,
            this.colCliente,
            this.clmSubtotal,
            this.clmDescuentos,
            this.clmIVA,
            this.colTotal,
            this.colRetencion,
            this.colRetencionISR,
            this.colFormaPago,
            this.colStatus});
            this.lvwDatos.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvwDatos.FullRowSelect = true;
            this.lvwDatos.GridLines = true;
            this.lvwDatos.HideSelection = false;
            this.lvwDatos.Location = new System.Drawing.Point(0, 202);
            this.lvwDatos.MultiSelect = false;
            this.lvwDatos.Name = "lvwDatos";
            this.lvwDatos.Size = new System.Drawing.Size(789, 324);
            this.lvwDatos.TabIndex = 13;
            this.lvwDatos.UseCompatibleStateImageBehavior = false;
            this.lvwDatos.View = System.Windows.Forms.View.Details;
            // 
            // clmFecha
            // 
            this.clmFecha.Text = "Fecha";
            this.clmFecha.Width = 80;
            // 
            // colReferencia
            // 
            this.colReferencia.Text = "Referencia";
            this.colReferencia.Width = 120;
            // 
            // clmSubtotal
            // 
            this.clmSubtotal.Text = "SubTotal";
            this.clmSubtotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.clmSubtotal.Width = 100;
            // 
            // clmDescuentos
            //  
            this.clmDescuentos.Text = "Descuentos";
            this.clmDescuentos.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.clmDescuentos.Width = 100;
            // 
            // clmIVA
            // 
            this.clmIVA.Text = "IVA";
            this.clmIVA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.clmIVA.Width = 100;
            // 
            // colTotal
            // 
            this.colTotal.Text = "Total";
            this.colTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colTotal.Width = 100;
            // 
            // colRetencion
            // 
            this.colRetencion.Text = "Retención IVA";
            this.colRetencion.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colRetencion.Width = 100;
            // 
            // colRetencionISR
            // 
            this.colRetencionISR.Text = "Retención ISR";
            this.colRetencionISR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colRetencionISR.Width = 100;
            // 
            // colFormaPago
            // 
            this.colFormaPago.Text = "Forma de pago";
            this.colFormaPago.Width = 100;
            // 
            // colStatus
            // 
            this.colStatus.Text = "Status";
            this.colStatus.Width = 100;
            // 
            // toolStrip3
            // 
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsCustomerExport});
            this.toolStrip3.Location = new System.Drawing.Point(0, 175);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(789, 27);
            this.toolStrip3.TabIndex = 17;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // tsCustomerExport
            // 
            this.tsCustomerExport.Enabled = false;
            this.tsCustomerExport.Image = ((System.Drawing.Image)(resources.GetObject("tsCustomerExport.Image")));
            this.tsCustomerExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsCustomerExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsCustomerExport.Name = "tsCustomerExport";
            this.tsCustomerExport.Size = new System.Drawing.Size(73, 24);
            this.tsCustomerExport.Text = "Exportar";
            this.tsCustomerExport.Click += new System.EventHandler(this.tsCustomerExport_Click);
            // 
            // gbFiltro
            // 
            this.gbFiltro.Controls.Add(this.lblTipo);
            this.gbFiltro.Controls.Add(this.cmbTipoDocumento);
            this.gbFiltro.Controls.Add(this.lblTipoDocumento);
            this.gbFiltro.Controls.Add(this.lblRangoFinal);
            this.gbFiltro.Controls.Add(this.txtRFinal);
            this.gbFiltro.Controls.Add(this.txtRInicial);
            this.gbFiltro.Controls.Add(this.lblRangoI);
            this.gbFiltro.Controls.Add(this.txtCliente);
            this.gbFiltro.Controls.Add(this.btnBuscar);
            this.gbFiltro.Controls.Add(this.rbTodos);
            this.gbFiltro.Controls.Add(this.btnEjecutar);
            this.gbFiltro.Controls.Add(this.rbEgreso);
            this.gbFiltro.Controls.Add(this.rbIngreso);
            this.gbFiltro.Controls.Add(this.cmbSerie);
            this.gbFiltro.Controls.Add(this.lblSerie);
            this.gbFiltro.Controls.Add(this.lblCliente);
            this.gbFiltro.Controls.Add(this.chkCliente);
            this.gbFiltro.Controls.Add(this.dtFInicial);
            this.gbFiltro.Controls.Add(this.lblFFinal);
            this.gbFiltro.Controls.Add(this.dtFFinal);
            this.gbFiltro.Controls.Add(this.lblFInicial);
            this.gbFiltro.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbFiltro.Location = new System.Drawing.Point(0, 0);
            this.gbFiltro.Name = "gbFiltro";
            this.gbFiltro.Size = new System.Drawing.Size(789, 175);
            this.gbFiltro.TabIndex = 1;
            this.gbFiltro.TabStop = false;
            this.gbFiltro.Text = "Criterios de selección";
            // 
            // lblTipo
            // 
            this.lblTipo.AutoSize = true;
            this.lblTipo.Location = new System.Drawing.Point(538, 28);
            this.lblTipo.Name = "lblTipo";
            this.lblTipo.Size = new System.Drawing.Size(99, 13);
            this.lblTipo.TabIndex = 17;
            this.lblTipo.Text = "Tipo de movimiento";
            // 
            // cmbTipoDocumento
            // 
            this.cmbTipoDocumento.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoDocumento.FormattingEnabled = true;
            this.cmbTipoDocumento.Location = new System.Drawing.Point(125, 110);
            this.cmbTipoDocumento.Name = "cmbTipoDocumento";
            this.cmbTipoDocumento.Size = new System.Drawing.Size(155, 21);
            this.cmbTipoDocumento.TabIndex = 5;
            this.cmbTipoDocumento.SelectedIndexChanged += new System.EventHandler(this.cmbTipoDocumento_SelectedIndexChanged);
            // 
            // lblTipoDocumento
            // 
            this.lblTipoDocumento.AutoSize = true;
            this.lblTipoDocumento.Location = new System.Drawing.Point(17, 113);
            this.lblTipoDocumento.Name = "lblTipoDocumento";
            this.lblTipoDocumento.Size = new System.Drawing.Size(102, 13);
            this.lblTipoDocumento.TabIndex = 15;
            this.lblTipoDocumento.Text = "Tipo de documento:";
            // 
            // lblRangoFinal
            // 
            this.lblRangoFinal.AutoSize = true;
            this.lblRangoFinal.Location = new System.Drawing.Point(160, 143);
            this.lblRangoFinal.Name = "lblRangoFinal";
            this.lblRangoFinal.Size = new System.Drawing.Size(64, 13);
            this.lblRangoFinal.TabIndex = 14;
            this.lblRangoFinal.Text = "Rango final:";
            // 
            // txtRFinal
            // 
            this.txtRFinal.Location = new System.Drawing.Point(230, 140);
            this.txtRFinal.Name = "txtRFinal";
            this.txtRFinal.Size = new System.Drawing.Size(62, 20);
            this.txtRFinal.TabIndex = 8;
            this.txtRFinal.Text = "0";
            this.txtRFinal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtRFinal.Click += new System.EventHandler(this.txtRFinal_Click);
            this.txtRFinal.Leave += new System.EventHandler(this.txtRFinal_Leave);
            this.txtRFinal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRFinal_KeyPress);
            // 
            // txtRInicial
            // 
            this.txtRInicial.Location = new System.Drawing.Point(92, 140);
            this.txtRInicial.Name = "txtRInicial";
            this.txtRInicial.Size = new System.Drawing.Size(62, 20);
            this.txtRInicial.TabIndex = 7;
            this.txtRInicial.Text = "0";
            this.txtRInicial.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtRInicial.Click += new System.EventHandler(this.txtRInicial_Click);
            this.txtRInicial.Leave += new System.EventHandler(this.txtRInicial_Leave);
            this.txtRInicial.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRInicial_KeyPress);
            // 
            // lblRangoI
            // 
            this.lblRangoI.AutoSize = true;
            this.lblRangoI.Location = new System.Drawing.Point(17, 143);
            this.lblRangoI.Name = "lblRangoI";
            this.lblRangoI.Size = new System.Drawing.Size(71, 13);
            this.lblRangoI.TabIndex = 12;
            this.lblRangoI.Text = "Rango inicial:";
            // 
            // txtCliente
            // 
            this.txtCliente.Location = new System.Drawing.Point(125, 75);
            this.txtCliente.Name = "txtCliente";
            this.txtCliente.ReadOnly = true;
            this.txtCliente.Size = new System.Drawing.Size(309, 20);
            this.txtCliente.TabIndex = 15;
            this.txtCliente.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCliente_KeyPress);
            // 
            // btnBuscar
            // 
            this.btnBuscar.Enabled = false;
            this.btnBuscar.Image = ((System.Drawing.Image)(resources.GetObject("btnBuscar.Image")));
            this.btnBuscar.Location = new System.Drawing.Point(440, 73);
            this.btnBuscar.Name = "btnBuscar";
            this.btnBuscar.Size = new System.Drawing.Size(23, 23);
            this.btnBuscar.TabIndex = 4;
            this.btnBuscar.UseVisualStyleBackColor = true;
            this.btnBuscar.Click += new System.EventHandler(this.btnBuscar_Click);
            // 
            // rbTodos
            // 
            this.rbTodos.AutoSize = true;
            this.rbTodos.Checked = true;
            this.rbTodos.Location = new System.Drawing.Point(541, 95);
            this.rbTodos.Name = "rbTodos";
            this.rbTodos.Size = new System.Drawing.Size(55, 17);
            this.rbTodos.TabIndex = 11;
            this.rbTodos.TabStop = true;
            this.rbTodos.Text = "Todos";
            this.rbTodos.UseVisualStyleBackColor = true;
            // 
            // btnEjecutar
            // 
            this.btnEjecutar.Location = new System.Drawing.Point(662, 143);
            this.btnEjecutar.Name = "btnEjecutar";
            this.btnEjecutar.Size = new System.Drawing.Size(106, 23);
            this.btnEjecutar.TabIndex = 12;
            this.btnEjecutar.Text = "&Ejecutar reporte";
            this.btnEjecutar.UseVisualStyleBackColor = true;
            this.btnEjecutar.Click += new System.EventHandler(this.btnEjecutar_Click);
            // 
            // rbEgreso
            // 
            this.rbEgreso.AutoSize = true;
            this.rbEgreso.Location = new System.Drawing.Point(541, 72);
            this.rbEgreso.Name = "rbEgreso";
            this.rbEgreso.Size = new System.Drawing.Size(58, 17);
            this.rbEgreso.TabIndex = 10;
            this.rbEgreso.Text = "Egreso";
            this.rbEgreso.UseVisualStyleBackColor = true;
            // 
            // rbIngreso
            // 
            this.rbIngreso.AutoSize = true;
            this.rbIngreso.Location = new System.Drawing.Point(541, 47);
            this.rbIngreso.Name = "rbIngreso";
            this.rbIngreso.Size = new System.Drawing.Size(60, 17);
            this.rbIngreso.TabIndex = 9;
            this.rbIngreso.Text = "Ingreso";
            this.rbIngreso.UseVisualStyleBackColor = true;
            // 
            // cmbSerie
            // 
            this.cmbSerie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSerie.FormattingEnabled = true;
            this.cmbSerie.Location = new System.Drawing.Point(326, 110);
            this.cmbSerie.Name = "cmbSerie";
            this.cmbSerie.Size = new System.Drawing.Size(137, 21);
            this.cmbSerie.TabIndex = 6;
            // 
            // lblSerie
            // 
            this.lblSerie.AutoSize = true;
            this.lblSerie.Location = new System.Drawing.Point(286, 113);
            this.lblSerie.Name = "lblSerie";
            this.lblSerie.Size = new System.Drawing.Size(34, 13);
            this.lblSerie.TabIndex = 7;
            this.lblSerie.Text = "Serie:";
            // 
            // lblCliente
            // 
            this.lblCliente.AutoSize = true;
            this.lblCliente.Location = new System.Drawing.Point(17, 78);
            this.lblCliente.Name = "lblCliente";
            this.lblCliente.Size = new System.Drawing.Size(100, 13);
            this.lblCliente.TabIndex = 6;
            this.lblCliente.Text = "Seleccionar cliente:";
            // 
            // chkCliente
            // 
            this.chkCliente.AutoSize = true;
            this.chkCliente.Location = new System.Drawing.Point(20, 51);
            this.chkCliente.Name = "chkCliente";
            this.chkCliente.Size = new System.Drawing.Size(116, 17);
            this.chkCliente.TabIndex = 3;
            this.chkCliente.Text = "Seleccionar cliente";
            this.chkCliente.UseVisualStyleBackColor = true;
            this.chkCliente.CheckedChanged += new System.EventHandler(this.chkCliente_CheckedChanged);
            // 
            // dtFInicial
            // 
            this.dtFInicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtFInicial.Location = new System.Drawing.Point(92, 25);
            this.dtFInicial.Name = "dtFInicial";
            this.dtFInicial.Size = new System.Drawing.Size(150, 20);
            this.dtFInicial.TabIndex = 1;
            // 
            // lblFFinal
            // 
            this.lblFFinal.AutoSize = true;
            this.lblFFinal.Location = new System.Drawing.Point(245, 28);
            this.lblFFinal.Name = "lblFFinal";
            this.lblFFinal.Size = new System.Drawing.Size(62, 13);
            this.lblFFinal.TabIndex = 4;
            this.lblFFinal.Text = "Fecha final:";
            // 
            // dtFFinal
            // 
            this.dtFFinal.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtFFinal.Location = new System.Drawing.Point(313, 25);
            this.dtFFinal.Name = "dtFFinal";
            this.dtFFinal.Size = new System.Drawing.Size(150, 20);
            this.dtFFinal.TabIndex = 2;
            // 
            // lblFInicial
            // 
            this.lblFInicial.AutoSize = true;
            this.lblFInicial.Location = new System.Drawing.Point(17, 28);
            this.lblFInicial.Name = "lblFInicial";
            this.lblFInicial.Size = new System.Drawing.Size(69, 13);
            this.lblFInicial.TabIndex = 3;
            this.lblFInicial.Text = "Fecha inicial:";
            // 
            // btnCerrar
            // 
            this.btnCerrar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCerrar.Location = new System.Drawing.Point(675, 532);
            this.btnCerrar.Name = "btnCerrar";
            this.btnCerrar.Size = new System.Drawing.Size(102, 23);
            this.btnCerrar.TabIndex = 14;
            this.btnCerrar.Text = "Cerrar ventana";
            this.btnCerrar.UseVisualStyleBackColor = true;
            this.btnCerrar.Click += new System.EventHandler(this.btnCerrar_Click);
            // 
            // colCliente
            // 
            this.colCliente.Text = "Código de cliente";
            this.colCliente.Width = 100;
            // 
            // dlgInformeConsecutivo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.btnCerrar;
            this.ClientSize = new System.Drawing.Size(789, 568);
            this.Controls.Add(this.btnCerrar);
            this.Controls.Add(this.lvwDatos);
            this.Controls.Add(this.toolStrip3);
            this.Controls.Add(this.gbFiltro);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgInformeConsecutivo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Consecutivo de documentos";
            this.Load += new System.EventHandler(this.dlgInformeConsecutivo_Load);
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.gbFiltro.ResumeLayout(false);
            this.gbFiltro.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Checked del check box de cliente
        /// </summary>
        private void chkCliente_CheckedChanged(object sender, EventArgs e)
        {
            // The search button can be used only while filtering by customer is switched on.
            btnBuscar.Enabled = chkCliente.Checked;
            if (!chkCliente.Checked)
            {
                // The shown name is cleared together with the key, so an unchecked box never keeps
                // a stale customer.
                txtCliente.Text = "";
                // Tag 0 is the "no customer" value that validarCampos and the report check for.
                txtCliente.Tag = 0;
            }
        }

        /// <summary>
        /// Evento al hacer click sobre el boton buscar
        /// </summary>
        private void btnBuscar_Click(object sender, EventArgs e)
        {
            buscarCliente();
        }

        /// <summary>
        /// Metodo que busca un cliente 
        /// </summary>
        /// <returns>Verdadero o falso</returns>
        private bool buscarCliente()
        {            
            dlgBusqueda dlgUi;
            bool blnDevolver = false;

            try
            {
                // A new search dialog is created for each search and is given this form's
                // connection for its queries.
                dlgUi = new dlgBusqueda();
                dlgUi.Text = "Buscar cliente";
                dlgUi.connection = connection;

                // Any text already in the box is passed to the search dialog as its starting
                // search.
                if (txtCliente.Text.Trim() != "")
                {
                    dlgUi.findTxt(txtCliente.Text.Trim());
                }

                // Only OK updates the box. Cancel keeps the previous name and key.
                if (dlgUi.ShowDialog() == DialogResult.OK)
                {
                    txtCliente.Text = dlgUi.NomCliente;
                    // PKCliente is stored in Tag, and the report filters on it rather than on the
                    // shown name.
                    txtCliente.Tag = dlgUi.PKCliente; 
                    blnDevolver = true;
                }

                // The dialog is disposed here after it has returned its values.
                dlgUi.Dispose();
                dlgUi = null;
                return blnDevolver;
            }
            catch (Exception ex)
            {
                // The message is shown here, so callers only see false and need no message of
                // their own.
                msg("Error al realizar búsqueda del cliente. " + ex.Message,
                        MessageBoxIcon.Exclamation);

                return false;
            }
        }

        /// <summary>
        /// Evento KeyPress sobre la caja de texto para escribir el cliente
        /// </summary>
        private void txtCliente_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (13) opens the customer search. The box itself is read-only.
            if (e.KeyChar == 13)
            {
                buscarCliente();
            }
        }

        /// <summary>
        /// Metodo que despliega el mensaje en pantalla
        /// </summary>
        private void msg(String mensaje, MessageBoxIcon icon)
        {
            // Every message uses the form's title as its caption and has a single OK button.
            MessageBox.Show(mensaje, this.Text, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Evento click del boton exportar a excel
        /// </summary>
        private void tsCustomerExport_Click(object sender, EventArgs e)
        {
            // On failure, a message is shown only when main.message holds text.
            if (main.exportToExcel(lvwDatos, ""))
            {
                // The list is passed to main.exportToExcel as it stands, including the blank
                // separator row and the totals row.
                msg("Archivo exportado correctamente.", MessageBoxIcon.Asterisk);
            }
            else
            {
                if (main.message != "")
                {
                    msg("Error al exportar archivo a excel. " + main.message,
                        MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Evento load del formulario
        /// </summary>
        private void dlgInformeConsecutivo_Load(object sender, EventArgs e)
        {
            // This flag is set before the combos are filled so that the SelectedIndexChanged
            // handler does not react to the load itself.
            loadControls = true;
            // The series list is filled first, so the full list is in place even though the
            // document-type selection fires its change event during load.
            loadSerie();
            // Selecting the first document type inside loadDocs fires SelectedIndexChanged, which
            // loadControls suppresses at this point.
            loadDocs();
            // From here on, every change of document type reloads the series combo.
            loadControls = false;
        }

        /// <summary>
        /// Metodo que carga el combo box de tipos de documentos
        /// </summary>
        /// <returns>Verdadero o falso</returns>
        private bool loadDocs()
        {
            try
            {
                OleDbCommand oCmd;
                OleDbDataAdapter oDA;
                DataSet oDs;

                cmbTipoDocumento.Items.Clear();
                cmbTipoDocumento.Items.Add(new cFieldValue(0, "<Todos>"));

                oCmd = connection.CreateCommand();
                oCmd.CommandText = "SELECT ID,Const FROM cDocumento ORDER BY ID";
                oCmd.CommandType = CommandType.Text;

                oDA = new OleDbDataAdapter(oCmd);
                oDs = new DataSet();

                // The rows come from cDocumento ordered by ID. Each ID becomes the item key and
                // Const becomes the shown text.
                oDA.Fill(oDs);
                foreach (DataRow row in oDs.Tables[0].Rows)
                {
                    cmbTipoDocumento.Items.Add(new cFieldValue(Convert.ToInt64(row["ID"]), row["Const"].ToString()));
                }

                if (cmbTipoDocumento.Items.Count > 0)
                {
                    cmbTipoDocumento.SelectedItem = cmbTipoDocumento.Items[0];
                }

                oDs.Dispose();
                oDs = null;
                oDA = null;
                oCmd = null;

                return true;
            }
            catch (Exception ex)
            {
                msg(ex.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Metodo que carga el combo box de serie
        /// </summary>
        /// <returns>Verdadero o falso</returns>
        private bool loadSerie()
        {
            try
            {
                OleDbCommand oCmd;
                OleDbDataAdapter oDA;
                DataSet oDs;

                cmbSerie.Items.Clear();
                // Key 0 here means no series filter, and ejecutarReporte then falls back to the
                // movement-type radio buttons.
                cmbSerie.Items.Add(new cFieldValue(0, "<Todos>"));

                oCmd = connection.CreateCommand();
                // This lists every block of every document type ordered by Sys_PK, while
                // loadBlocks filters by document and orders by Serie.
                oCmd.CommandText = "Select Sys_PK, Serie from BlockDocumentos Order By Sys_PK";
                oCmd.CommandType = CommandType.Text;

                oDA = new OleDbDataAdapter(oCmd);
                oDs = new DataSet();

                oDA.Fill(oDs);
                foreach (DataRow row in oDs.Tables[0].Rows)
                {
                    cmbSerie.Items.Add(new cFieldValue(Convert.ToInt64(row["Sys_PK"]), 
                        row["Serie"].ToString()));
                }

                if (cmbSerie.Items.Count > 0)
                {
                    cmbSerie.SelectedItem = cmbSerie.Items[0];
                }

                oDs.Dispose();
                oDs = null;
                oDA = null;
                oCmd = null;

                return true;
            }
            catch (Exception ex)
            {
                msg(ex.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Cambio de casilla en el combo box de tipos de documento
        /// </summary>
        private void cmbTipoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While the form is loading, this skips reloading the series list, because loadSerie
            // fills it before any document type is selected.
            if (!loadControls)
            {
                if (cmbTipoDocumento.SelectedItem != null)
                {
                    if (Convert.ToInt64(((cFieldValue)cmbTipoDocumento.SelectedItem).key) == 0)
                    {
                        loadSerie();
                    }
                    else
                    {
                        loadBlocks();
                    }
                }
            }
        }
      
        /// <summary>
        /// Se valida que solo se ingresen números
        /// </summary>
        private void onlyNumber(KeyPressEventArgs e)
        {
            // Backspace (8) is let through so digits can be deleted.
            if (e.KeyChar == 8)
            {
                return;
            }

            // Only the ten ASCII digits are accepted. Minus signs, separators and spaces are all
            // dropped.
            string s = "0123456789";

            if (!s.Contains(e.KeyChar.ToString()))
            {
                // Setting KeyChar to the null character drops any key that is not a digit.
                e.KeyChar = new char();
            }
        }

        /// <summary>
        /// Metodo que carga los block
        /// </summary>
        /// <returns>Verdadero o Falso</returns>
        private bool loadBlocks()
        {
            try
            {
                // With no document type selected, the series combo is left unchanged.
                if (cmbTipoDocumento.SelectedItem == null)
                {
                    return false; 
                }

                Int64 documento = Convert.ToInt64(((cFieldValue)cmbTipoDocumento.SelectedItem).key);
                cmbSerie.Items.Clear();
                cmbSerie.Items.Add(new cFieldValue(0, "<Todos>"));

                OleDbCommand oCmd = connection.CreateCommand();
                // The document key comes from the combo item filled from cDocumento.
                oCmd.CommandText = "SELECT Sys_PK,Serie FROM BlockDocumentos WHERE Documento=" +
                   documento + " ORDER BY Serie";
                oCmd.CommandType = CommandType.Text;

                OleDbDataAdapter oDA = new OleDbDataAdapter(oCmd);
                DataSet oDs = new DataSet();

                // For example, choosing document key 2 runs the query with "Documento=2" and lists
                // only the blocks of that document.
                oDA.Fill(oDs);
                foreach (DataRow row in oDs.Tables[0].Rows)
                {
                    cmbSerie.Items.Add(new cFieldValue(Convert.ToInt64(row["Sys_PK"]), 
                        row["Serie"].ToString()));
                }

                if (cmbSerie.Items.Count > 0)
                {
                    cmbSerie.SelectedItem = cmbSerie.Items[0];
                }

                oDs.Dispose();
                oDs = null;
                oDA = null;
                oCmd = null;

                return true;
            }
            catch (Exception ex)
            {
                msg(ex.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Evento KeyPress del control de rango inicial
        /// </summary>
        private void txtRInicial_KeyPress(object sender, KeyPressEventArgs e)
        {
            onlyNumber(e);
        }

        /// <summary>
        /// Evento KeyPress del control de rango final
        /// </summary>
        private void txtRFinal_KeyPress(object sender, KeyPressEventArgs e)
        {
            onlyNumber(e);
        }

        /// <summary>
        /// Evento click del boton ejecutar
        /// </summary>
        private void btnEjecutar_Click(object sender, EventArgs e)
        {
            // validarCampos shows its own message and moves the focus, so the click just stops
            // here.
            if (!validarCampos())
            { return; }

            ejecutarReporte();
        }

        /// <summary>
        /// Metodo que ejecuta el reporte
        /// </summary>
        /// <returns>Verdadero o falso</returns>
        private bool ejecutarReporte()
        {
            // The check is repeated here so the report cannot run with invalid filters when it is
            // called other than from the button.
            if (!validarCampos())
            {
                return false;
            }

            // The previous results are removed before the query runs, so any failure below leaves
            // an empty or partial list rather than old data.
            lvwDatos.Items.Clear();
            // Export stays disabled until a run completes, so a failed or empty run cannot be
            // exported.
            tsCustomerExport.Enabled = false;

            string where = "";
            int FechaInicio = 0;
            int FechaFin = 0;
            string s = "";
            bool bolNC;
            DataSet oDs;
            // The first seven variables hold the current row's amounts, which are signed for
            // credit notes. ST, DT, IT, TT, RT, RTISR and RTT are the running sums for the totals
            // row.
            double subtotal, descuento, iva, total, retencion, retencionISR, totalRetenido, ST = 0, DT = 0, IT = 0, TT = 0, RT = 0, RTISR = 0, RTT = 0;

            where = "";
            // Dates are packed as yyyymmdd integers so only the calendar day is compared and the
            // time of day is ignored; for example 15 March 2024 becomes 2024*10000 + 3*100 + 15 =
            // 20240315.
            FechaInicio = dtFInicial.Value.Year * 10000 + dtFInicial.Value.Month * 100 + dtFInicial.Value.Day;
            // The end date is inclusive, because the filter uses <= on the packed day value.
            FechaFin = dtFFinal.Value.Year * 10000 + dtFFinal.Value.Month * 100 + dtFFinal.Value.Day;

            where = " AND ((Year(comprobante.fechahora) * 10000) + (Month(comprobante.fechahora) * 100) + Day(comprobante.fechahora)) >= " + FechaInicio +
                    " AND ((Year(comprobante.fechahora) * 10000) + (Month(comprobante.fechahora) * 100) + Day(comprobante.fechahora)) <= " + FechaFin;

            // Tag holds the customer key from the search dialog, and 0 means no customer is
            // chosen. Filtering needs both the checkbox and a positive key.
            if (chkCliente.Checked && Convert.ToInt32(txtCliente.Tag) > 0)
            {
                where += " AND comprobante.Cliente = " + txtCliente.Tag;
            }

            // Only keys 1, 2 and 3 add a document filter. Any other positive key passes through
            // the switch with no condition added.
            if (Convert.ToInt32(((cFieldValue)cmbTipoDocumento.SelectedItem).key) > 0)
            {
                switch (Convert.ToInt32(((cFieldValue)cmbTipoDocumento.SelectedItem).key))
                {
                    case 1:
                        where += " AND comprobante.Documento = 1";
                        break;
                    case 2:
                        where += " AND comprobante.Documento = 2";
                        break;
                    case 3:
                        where += " AND comprobante.Documento = 3";
                        break;
                }
            }
            if (Convert.ToInt32(((cFieldValue)cmbSerie.SelectedItem).key) > 0)
            {
                where += " AND comprobante.block = " + Convert.ToInt32(((cFieldValue)cmbSerie.SelectedItem).key);
            }
            else
            {
                // Movement type "Ingreso" covers documents 1 and 3, and "Egreso" covers document
                // 2. Document 2 is also the type negated further down.
                if (rbIngreso.Checked)
                {
                    where += " AND (comprobante.Documento = 1 OR comprobante.Documento = 3)";
                }

                if (rbEgreso.Checked)
                {
                    where += " AND comprobante.Documento = 2";
                }
            }

            // The folio range applies only when the final value is above zero. For example, 0 to 0
            // applies no folio filter, and 5 to 20 keeps folios 5 through 20.
            if (Convert.ToInt64(txtRFinal.Text.Trim()) > 0)
            {
                where = where + " AND comprobante.folio >= " + Convert.ToInt64(txtRInicial.Text.Trim()) +
                        " AND comprobante.folio <= " + Convert.ToInt64(txtRFinal.Text.Trim());
            }


            // Total is computed in SQL as subtotal + impuesto1 + impuesto2 - descuentos. For
            // example, 100 + 16 + 0 - 10 gives 106. IVA here is impuesto1 + impuesto2.
            s = "SELECT comprobante.fechahora as Fecha, comprobante.folio, blockdocumentos.serie, " +
                "comprobante.Subtotal, comprobante.Descuentos, comprobante.impuesto1 + comprobante.impuesto2 " +
                "as IVA, (Comprobante.Subtotal + comprobante.impuesto1 + comprobante.impuesto2 - comprobante.descuentos) " +
                "as Total, comprobante.retencionIVA as retencionIVA, comprobante.retencionISR as retencionISR, " +
                "(comprobante.retencionIVA + comprobante.retencionISR) as Total_Retenido, " +
                "cliente.sys_pk as PKCliente, cliente.codigo as CCodigo, cliente.nombrefiscal as Cliente, cstatus.Const, " +
                "comprobante.formapago, Comprobante.Documento from " +
                "((comprobante inner join cliente on comprobante.cliente = cliente.sys_pk) inner " +
                "join blockdocumentos on comprobante.block = blockdocumentos.sys_pk) inner join cstatus on " +
                "comprobante.status = cstatus.ID " + where + " ORDER BY blockdocumentos.Serie, comprobante.sys_pk";


            bolNC = false;

            try
            {
                // obtenerDataset has already shown any query error when it returns null.
                oDs = obtenerDataset(s);
                
                if (oDs == null) 
                { 
                    return false; 
                }
                
                // An empty result leaves the list cleared and the export button disabled.
                if (oDs.Tables[0].Rows.Count<1)
                {
                    // An empty result shows a message and returns false, with no blank or totals
                    // row added.
                    msg("No se encontró ningún registro.", MessageBoxIcon.Asterisk);
                    return false;
                }

                // The index of the next list item. It starts at 0 because the list was cleared
                // above.
                int row = 0;
                
                subtotal = 0;
                descuento = 0;
                iva = 0;
                total = 0;
                retencion = 0;
                retencionISR = 0;
                totalRetenido = 0;
                ST = 0;
                DT = 0;
                IT = 0;
                TT = 0;
                RT = 0;
                RTISR = 0;
                RTT = 0;

                // Each row is added at index row and its subitems are reached through Items[row],
                // so the counter must stay in step with the number of items added.
                foreach (DataRow oDr in oDs.Tables[0].Rows)
                {
                    // The flag is reset on every row so that a credit note does not carry its sign
                    // over to the next record.
                    bolNC = false;
                    // Documents of type 2 are shown and summed with every amount negated. For
                    // example, a type 2 with subtotal 50 adds -50 to ST.
                    if (Convert.ToInt16(oDr["Documento"]) == (int)cMain.TipoDocumento.NotaCredito) { bolNC = true; }
                    if (!bolNC)
                    {
                        // For example, a normal row with SubTotal 100, Descuentos 10 and IVA 16
                        // adds 100, 10, 16 and 106 to ST, DT, IT and TT.
                        subtotal = Convert.ToDouble(oDr["SubTotal"]);
                        ST += subtotal;
                        descuento = Convert.ToDouble(oDr["Descuentos"]);
                        DT += descuento;
                        iva = Convert.ToDouble(oDr["IVA"]);
                        IT += iva;
                        total = Convert.ToDouble(oDr["Total"]);
                        TT += total;
                        retencion = Convert.ToDouble(oDr["RetencionIVA"]);
                        RT += retencion;
                        retencionISR = Convert.ToDouble(oDr["RetencionISR"]);
                        RTISR += retencionISR;
                        totalRetenido = Convert.ToDouble(oDr["Total_Retenido"]);
                        RTT += totalRetenido;
                    }
                    else
                    {
                        subtotal = -Convert.ToDouble(oDr["SubTotal"]);
                        ST += subtotal;
                        descuento = -Convert.ToDouble(oDr["Descuentos"]);
                        DT += descuento;
                        iva = -Convert.ToDouble(oDr["IVA"]);
                        IT += iva;
                        total = -Convert.ToDouble(oDr["Total"]);
                        TT += total;
                        retencion = -Convert.ToDouble(oDr["RetencionIVA"]);
                        RT += retencion;
                        retencionISR = -Convert.ToDouble(oDr["RetencionISR"]);
                        RTISR += retencionISR;
                        totalRetenido = -Convert.ToDouble(oDr["Total_Retenido"]);
                        RTT += totalRetenido;
                    }

                    // The subitems must be added in the same order as the column headers: date,
                    // reference, customer code, amounts, payment method, status.
                    lvwDatos.Items.Add(((DateTime)oDr["Fecha"]).ToShortDateString());
                    // main.referencia builds the reference text from the folio number and the
                    // series.
                    lvwDatos.Items[row].SubItems.Add(main.referencia(Convert.ToInt32(oDr["folio"]), 
                        oDr["serie"].ToString()));
                    lvwDatos.Items[row].SubItems.Add(oDr["CCodigo"].ToString());
                    // Amounts are formatted with main.currencyFormat. For credit notes these are
                    // the negated values, so they show as negative.
                    lvwDatos.Items[row].SubItems.Add(subtotal.ToString(main.currencyFormat));
                    lvwDatos.Items[row].SubItems.Add(descuento.ToString(main.currencyFormat));
                    lvwDatos.Items[row].SubItems.Add(iva.ToString(main.currencyFormat));
                    lvwDatos.Items[row].SubItems.Add(total.ToString(main.currencyFormat));
                    lvwDatos.Items[row].SubItems.Add(retencion.ToString(main.currencyFormat));
                    lvwDatos.Items[row].SubItems.Add(retencionISR.ToString(main.currencyFormat));
                    
                    s = "";
                    // Only codes 1 and 2 get a label. Any other payment code leaves the cell empty
                    // so the column count stays the same.
                    switch (Convert.ToInt32(oDr["formapago"]))
                    {
                        // Payment code 1 is shown as cash.
                        case 1:
                            s = "Efectivo";
                            break;
                        // Payment code 2 is shown as credit.
                        case 2:
                            s = "Crédito";
                            break;
                    }

                    // The payment text is always added, even when it is empty, so the status lands
                    // in the last column.
                    lvwDatos.Items[row].SubItems.Add(s);
                    // Status text comes from cstatus.Const through the join on comprobante.status.
                    lvwDatos.Items[row].SubItems.Add(oDr["Const"].ToString());
                    // row is advanced only after all eleven cells are written, so it keeps
                    // matching lvwDatos.Items.Count.
                    row++;
                }

                // A blank separator row goes before the totals, so row must move past it before
                // the totals row is written.
                addLine(lvwDatos, row);
                row++;
             
                // The totals row uses the running sums, which already include the negated type 2
                // documents. The total-withheld sum RTT has no column in the list.
                lvwDatos.Items.Add("Totales");
                // The reference and customer-code cells are left blank on the totals row.
                lvwDatos.Items[row].SubItems.Add("");
                lvwDatos.Items[row].SubItems.Add("");
                // For example, a normal row with subtotal 100 and a credit note with subtotal 50
                // give ST = 100 + (-50) = 50.
                lvwDatos.Items[row].SubItems.Add(ST.ToString(main.currencyFormat));
                lvwDatos.Items[row].SubItems.Add(DT.ToString(main.currencyFormat));
                lvwDatos.Items[row].SubItems.Add(IT.ToString(main.currencyFormat));
                lvwDatos.Items[row].SubItems.Add(TT.ToString(main.currencyFormat));
                lvwDatos.Items[row].SubItems.Add(RT.ToString(main.currencyFormat));
                lvwDatos.Items[row].SubItems.Add(RTISR.ToString(main.currencyFormat));
                // The payment and status cells are blank, which keeps the totals row at eleven
                // cells like the data rows.
                lvwDatos.Items[row].SubItems.Add("");
                lvwDatos.Items[row].SubItems.Add("");

                // Export is enabled only after a full successful run, so it always exports a list
                // that ends with the totals row.
                tsCustomerExport.Enabled = true;
                return true;
            }
            catch (Exception ex)
            {
                // On any error while filling the list, the rows written so far stay and export
                // stays disabled.
                msg("Error al ejecutar reporte." + ex.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// Metodo que añade una linea
        /// </summary>
        /// <param name="lv">ListView</param>
        /// <param name="row">Fila</param>
        private void addLine(ListView lv, int row)
        {
            // The blank row gets one subitem fewer than the column count because the item text
            // fills the first column. Any error here is ignored.
            try
            {
                int j = 0;

                // The new empty item becomes the first column. The loop below adds blanks for the
                // remaining columns, which is ten with the current eleven headers.
                lv.Items.Add("");
                // The row parameter must be the index that lv.Items.Add has just used.
                for (j = 0; j < lv.Columns.Count-1; j++)
                {
                    lv.Items[row].SubItems.Add("");
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Metodo que devuelve un dataset con la consulta indicada
        /// </summary>
        /// <param name="sql">Query a ejecutar</param>
        /// <returns>Dataset</returns>
        private DataSet obtenerDataset(string sql)
        {
            try
            {
                OleDbCommand oCmd;
                OleDbDataAdapter oDA;
                DataSet oDs;

                // This is a shared helper that runs the given text as a plain command on the
                // form's connection and returns every result table in one DataSet.
                oCmd = connection.CreateCommand();
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = sql;

                oDA = new OleDbDataAdapter(oCmd);
                oDs = new DataSet();

                // Fill opens the connection if it is closed and closes it again afterwards.
                oDA.Fill(oDs);
                return oDs;
            }
            catch (Exception ex)
            {
                // A null return tells the caller that the error message has already been shown.
                msg("Error al ejecutar consulta. " + ex.Message, MessageBoxIcon.Exclamation);
                return null;
            }
        }

        /// <summary>
        /// Metodo que valida campos
        /// </summary>
        /// <returns>Verdadero o falso</returns>
        private bool validarCampos()
        {
            try
            {
                if (chkCliente.Checked)
                {
                    // Convert.ToInt64 returns 0 for a null Tag, so a checked box with no search
                    // done yet counts as no customer chosen.
                    if (Convert.ToInt64(txtCliente.Tag) == 0)
                    {
                        msg("No se ha seleccionado ningún cliente", MessageBoxIcon.Asterisk);
                        // The focus goes to the search button, which is the only way to fill the
                        // read-only customer box.
                        btnBuscar.Focus();
                        return false;
                    }
                }

                // The order check only runs when either bound is nonzero. A non-numeric value
                // makes Convert throw, and the catch tells the user and returns false.
                if (Convert.ToInt64(txtRInicial.Text) != 0 || Convert.ToInt64(txtRFinal.Text) != 0)
                {
                    // For example, 0 to 5 passes, 20 to 5 is rejected, and 5 to 0 is also
                    // rejected, because a final value of 0 does not turn the check off once the
                    // initial value is nonzero.
                    if (Convert.ToInt64(txtRInicial.Text) > Convert.ToInt64(txtRFinal.Text))
                    {
                        msg("El rango final debe ser superior al rango inicial.", MessageBoxIcon.Asterisk);
                        txtRFinal.Focus();
                        // This selects the whole final value so the user can type over it.
                        this.txtFocus(txtRFinal);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                msg("Rango inválido. " + ex.Message, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Se ponen seleccionado el texto de un control de text box
        /// </summary>
        private void txtFocus(TextBox t)
        {
            // Selecting the whole text lets a click or a failed check be followed by typing a new
            // value over it.
            t.SelectionStart = 0;
            t.SelectionLength = t.Text.Length;
        }

        /// <summary>
        /// Evento click del control de rango initial
        /// </summary>
        private void txtRInicial_Click(object sender, EventArgs e)
        {
            txtFocus(txtRInicial);
        }

        /// <summary>
        /// Evento click del control de rango final
        /// </summary>
        private void txtRFinal_Click(object sender, EventArgs e)
        {
            txtFocus(txtRFinal);
        }

        /// <summary>
        /// Evento leave del control de rango inicial
        /// </summary>
        private void txtRInicial_Leave(object sender, EventArgs e)
        {
            // Leaving the field empty resets it to "0", so the later Convert.ToInt64 calls see a
            // number.
            if (txtRInicial.Text.Trim() == "")
            {
                txtRInicial.Text = "0";
            }
        }

        /// <summary>
        /// Evento leave del control de rango final
        /// </summary>
        private void txtRFinal_Leave(object sender, EventArgs e)
        {
            // This does the same as the initial-range handler: an empty final range becomes "0",
            // which ejecutarReporte reads as no folio filter.
            if (txtRFinal.Text.Trim() == "")
            {
                txtRFinal.Text = "0";
            }
        }
        
        /// <summary>
        /// Evento click del boton cerrar
        /// </summary>
        private void btnCerrar_Click(object sender, EventArgs e)
        {
            // The button also has DialogResult Cancel and is the form's CancelButton, so Escape
            // goes through this handler too. The form is disposed before Close is called.
            this.Dispose();
            this.Close();
        }
    }
}
