namespace dsgnTemplateTXTC
{
    partial class dlgTemplate
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgTemplate));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.imprimirToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.cortarToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.copiarToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.pegarToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripFormat = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.tsConfigPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripCmbDTemplate = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripCmbFields = new System.Windows.Forms.ToolStripComboBox();
            this.toolAddField = new System.Windows.Forms.ToolStripButton();
            this.toolStripEliminarCampo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolFormat = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripSplitButton();
            this.incluirImagenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.incluirReferenciaAImagenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripTable = new System.Windows.Forms.ToolStripDropDownButton();
            this.insertarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tablaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listaDeRegistrosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.columnaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnaALaDerechaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.filaArribaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filaAbajoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eliminarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tablaToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.columnaToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.filaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.propiedadesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSystem = new System.Windows.Forms.ToolStripDropDownButton();
            this.fechaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.horaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fechaHoraToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textControl = new TXTextControl.TextControl();
            this.rulerBar2 = new TXTextControl.RulerBar();
            this.rulerBar1 = new TXTextControl.RulerBar();
            this.buttonBar1 = new TXTextControl.ButtonBar();
            this.statusBar1 = new TXTextControl.StatusBar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStripFormat.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Controls.Add(this.toolStripFormat);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(950, 51);
            this.panel1.TabIndex = 6;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.imprimirToolStripButton,
            this.toolStripSeparator,
            this.cortarToolStripButton,
            this.copiarToolStripButton,
            this.pegarToolStripButton,
            this.toolStripSeparator2});
            this.toolStrip1.Location = new System.Drawing.Point(0, 25);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(950, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // imprimirToolStripButton
            // 
            this.imprimirToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.imprimirToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("imprimirToolStripButton.Image")));
            this.imprimirToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.imprimirToolStripButton.Name = "imprimirToolStripButton";
            this.imprimirToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.imprimirToolStripButton.Text = "&Imprimir";
            this.imprimirToolStripButton.Click += new System.EventHandler(this.imprimirToolStripButton_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // cortarToolStripButton
            // 
            this.cortarToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cortarToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("cortarToolStripButton.Image")));
            this.cortarToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cortarToolStripButton.Name = "cortarToolStripButton";
            this.cortarToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.cortarToolStripButton.Text = "Cort&ar";
            this.cortarToolStripButton.Click += new System.EventHandler(this.cortarToolStripButton_Click);
            // 
            // copiarToolStripButton
            // 
            this.copiarToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copiarToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("copiarToolStripButton.Image")));
            this.copiarToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copiarToolStripButton.Name = "copiarToolStripButton";
            this.copiarToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.copiarToolStripButton.Text = "&Copiar";
            this.copiarToolStripButton.Click += new System.EventHandler(this.copiarToolStripButton_Click);
            // 
            // pegarToolStripButton
            // 
            this.pegarToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pegarToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("pegarToolStripButton.Image")));
            this.pegarToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pegarToolStripButton.Name = "pegarToolStripButton";
            this.pegarToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.pegarToolStripButton.Text = "&Pegar";
            this.pegarToolStripButton.Click += new System.EventHandler(this.pegarToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripFormat
            // 
            this.toolStripFormat.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.tsConfigPage,
            this.toolStripButton3,
            this.toolStripButton7,
            this.toolStripSeparator4,
            this.toolStripCmbDTemplate,
            this.toolStripButton4,
            this.toolStripButton2,
            this.toolStripButton5,
            this.toolStripCmbFields,
            this.toolAddField,
            this.toolStripEliminarCampo,
            this.toolStripSeparator1,
            this.toolFormat,
            this.toolStripButton6,
            this.toolStripSeparator3,
            this.toolStripTable,
            this.toolStripSeparator5,
            this.toolStripSystem});
            this.toolStripFormat.Location = new System.Drawing.Point(0, 0);
            this.toolStripFormat.Name = "toolStripFormat";
            this.toolStripFormat.Size = new System.Drawing.Size(950, 25);
            this.toolStripFormat.TabIndex = 1;
            this.toolStripFormat.Text = "Formato";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Guardar";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // tsConfigPage
            // 
            this.tsConfigPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsConfigPage.Image = ((System.Drawing.Image)(resources.GetObject("tsConfigPage.Image")));
            this.tsConfigPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsConfigPage.Name = "tsConfigPage";
            this.tsConfigPage.Size = new System.Drawing.Size(23, 22);
            this.tsConfigPage.Text = "Configuración de página";
            this.tsConfigPage.Click += new System.EventHandler(this.tsConfigPage_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "Vista previa";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton7.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton7.Image")));
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton7.Text = "Propiedades";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripCmbDTemplate
            // 
            this.toolStripCmbDTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripCmbDTemplate.Name = "toolStripCmbDTemplate";
            this.toolStripCmbDTemplate.Size = new System.Drawing.Size(121, 25);
            this.toolStripCmbDTemplate.SelectedIndexChanged += new System.EventHandler(this.toolStripCmbDTemplate_SelectedIndexChanged);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton4.Text = "Agregar origen de registro";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "Editar origen de registro";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton5.Text = "Eliminar";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // toolStripCmbFields
            // 
            this.toolStripCmbFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripCmbFields.Name = "toolStripCmbFields";
            this.toolStripCmbFields.Size = new System.Drawing.Size(121, 25);
            // 
            // toolAddField
            // 
            this.toolAddField.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolAddField.Image = ((System.Drawing.Image)(resources.GetObject("toolAddField.Image")));
            this.toolAddField.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolAddField.Name = "toolAddField";
            this.toolAddField.Size = new System.Drawing.Size(23, 22);
            this.toolAddField.Text = "Agregar campo";
            this.toolAddField.Click += new System.EventHandler(this.toolAddField_Click);
            // 
            // toolStripEliminarCampo
            // 
            this.toolStripEliminarCampo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripEliminarCampo.Image = ((System.Drawing.Image)(resources.GetObject("toolStripEliminarCampo.Image")));
            this.toolStripEliminarCampo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripEliminarCampo.Name = "toolStripEliminarCampo";
            this.toolStripEliminarCampo.Size = new System.Drawing.Size(23, 22);
            this.toolStripEliminarCampo.Text = "Eliminar campo";
            this.toolStripEliminarCampo.Click += new System.EventHandler(this.toolStripEliminarCampo_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolFormat
            // 
            this.toolFormat.Image = ((System.Drawing.Image)(resources.GetObject("toolFormat.Image")));
            this.toolFormat.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolFormat.Name = "toolFormat";
            this.toolFormat.Size = new System.Drawing.Size(67, 22);
            this.toolFormat.Text = "Formato";
            this.toolFormat.Click += new System.EventHandler(this.toolFormat_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.incluirImagenToolStripMenuItem,
            this.incluirReferenciaAImagenToolStripMenuItem});
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(32, 22);
            this.toolStripButton6.Text = "Imagen";
            // 
            // incluirImagenToolStripMenuItem
            // 
            this.incluirImagenToolStripMenuItem.Name = "incluirImagenToolStripMenuItem";
            this.incluirImagenToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.incluirImagenToolStripMenuItem.Text = "Incluir imagen";
            this.incluirImagenToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // incluirReferenciaAImagenToolStripMenuItem
            // 
            this.incluirReferenciaAImagenToolStripMenuItem.Name = "incluirReferenciaAImagenToolStripMenuItem";
            this.incluirReferenciaAImagenToolStripMenuItem.Size = new System.Drawing.Size(212, 22);
            this.incluirReferenciaAImagenToolStripMenuItem.Text = "Incluir referencia a imagen";
            this.incluirReferenciaAImagenToolStripMenuItem.Click += new System.EventHandler(this.incluirReferenciaAImagenToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripTable
            // 
            this.toolStripTable.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertarToolStripMenuItem,
            this.eliminarToolStripMenuItem,
            this.toolStripMenuItem4,
            this.propiedadesToolStripMenuItem});
            this.toolStripTable.Image = ((System.Drawing.Image)(resources.GetObject("toolStripTable.Image")));
            this.toolStripTable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripTable.Name = "toolStripTable";
            this.toolStripTable.Size = new System.Drawing.Size(67, 22);
            this.toolStripTable.Text = "Tablas";
            // 
            // insertarToolStripMenuItem
            // 
            this.insertarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tablaToolStripMenuItem,
            this.listaDeRegistrosToolStripMenuItem,
            this.toolStripMenuItem2,
            this.columnaToolStripMenuItem,
            this.columnaALaDerechaToolStripMenuItem,
            this.toolStripMenuItem1,
            this.filaArribaToolStripMenuItem,
            this.filaAbajoToolStripMenuItem});
            this.insertarToolStripMenuItem.Name = "insertarToolStripMenuItem";
            this.insertarToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.insertarToolStripMenuItem.Text = "Insertar";
            this.insertarToolStripMenuItem.Click += new System.EventHandler(this.insertarToolStripMenuItem_Click);
            // 
            // tablaToolStripMenuItem
            // 
            this.tablaToolStripMenuItem.Name = "tablaToolStripMenuItem";
            this.tablaToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.tablaToolStripMenuItem.Text = "Tabla";
            this.tablaToolStripMenuItem.Click += new System.EventHandler(this.tablaToolStripMenuItem_Click);
            // 
            // listaDeRegistrosToolStripMenuItem
            // 
            this.listaDeRegistrosToolStripMenuItem.Name = "listaDeRegistrosToolStripMenuItem";
            this.listaDeRegistrosToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.listaDeRegistrosToolStripMenuItem.Text = "Lista de registros";
            this.listaDeRegistrosToolStripMenuItem.Click += new System.EventHandler(this.listaDeRegistrosToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(189, 6);
            // 
            // columnaToolStripMenuItem
            // 
            this.columnaToolStripMenuItem.Name = "columnaToolStripMenuItem";
            this.columnaToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.columnaToolStripMenuItem.Text = "Columna a la izquierda";
            this.columnaToolStripMenuItem.Click += new System.EventHandler(this.columnaToolStripMenuItem_Click);
            // 
            // columnaALaDerechaToolStripMenuItem
            // 
            this.columnaALaDerechaToolStripMenuItem.Name = "columnaALaDerechaToolStripMenuItem";
            this.columnaALaDerechaToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.columnaALaDerechaToolStripMenuItem.Text = "Columna a la derecha";
            this.columnaALaDerechaToolStripMenuItem.Click += new System.EventHandler(this.columnaALaDerechaToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(189, 6);
            // 
            // filaArribaToolStripMenuItem
            // 
            this.filaArribaToolStripMenuItem.Name = "filaArribaToolStripMenuItem";
            this.filaArribaToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.filaArribaToolStripMenuItem.Text = "Fila arriba";
            this.filaArribaToolStripMenuItem.Click += new System.EventHandler(this.filaArribaToolStripMenuItem_Click);
            // 
            // filaAbajoToolStripMenuItem
            // 
            this.filaAbajoToolStripMenuItem.Name = "filaAbajoToolStripMenuItem";
            this.filaAbajoToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.filaAbajoToolStripMenuItem.Text = "Fila abajo";
            this.filaAbajoToolStripMenuItem.Click += new System.EventHandler(this.filaAbajoToolStripMenuItem_Click);
            // 
            // eliminarToolStripMenuItem
            // 
            this.eliminarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tablaToolStripMenuItem1,
            this.toolStripMenuItem3,
            this.columnaToolStripMenuItem1,
            this.filaToolStripMenuItem});
            this.eliminarToolStripMenuItem.Name = "eliminarToolStripMenuItem";
            this.eliminarToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.eliminarToolStripMenuItem.Text = "Eliminar";
            // 
            // tablaToolStripMenuItem1
            // 
            this.tablaToolStripMenuItem1.Name = "tablaToolStripMenuItem1";
            this.tablaToolStripMenuItem1.Size = new System.Drawing.Size(126, 22);
            this.tablaToolStripMenuItem1.Text = "Tabla";
            this.tablaToolStripMenuItem1.Click += new System.EventHandler(this.tablaToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(123, 6);
            // 
            // columnaToolStripMenuItem1
            // 
            this.columnaToolStripMenuItem1.Name = "columnaToolStripMenuItem1";
            this.columnaToolStripMenuItem1.Size = new System.Drawing.Size(126, 22);
            this.columnaToolStripMenuItem1.Text = "Columna";
            this.columnaToolStripMenuItem1.Click += new System.EventHandler(this.columnaToolStripMenuItem1_Click);
            // 
            // filaToolStripMenuItem
            // 
            this.filaToolStripMenuItem.Name = "filaToolStripMenuItem";
            this.filaToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.filaToolStripMenuItem.Text = "Fila";
            this.filaToolStripMenuItem.Click += new System.EventHandler(this.filaToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(141, 6);
            // 
            // propiedadesToolStripMenuItem
            // 
            this.propiedadesToolStripMenuItem.Name = "propiedadesToolStripMenuItem";
            this.propiedadesToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.propiedadesToolStripMenuItem.Text = "Propiedades";
            this.propiedadesToolStripMenuItem.Click += new System.EventHandler(this.propiedadesToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSystem
            // 
            this.toolStripSystem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripSystem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fechaToolStripMenuItem,
            this.horaToolStripMenuItem,
            this.fechaHoraToolStripMenuItem});
            this.toolStripSystem.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSystem.Image")));
            this.toolStripSystem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSystem.Name = "toolStripSystem";
            this.toolStripSystem.Size = new System.Drawing.Size(129, 22);
            this.toolStripSystem.Text = "Parámetros de sistema";
            // 
            // fechaToolStripMenuItem
            // 
            this.fechaToolStripMenuItem.Name = "fechaToolStripMenuItem";
            this.fechaToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.fechaToolStripMenuItem.Text = "Fecha";
            this.fechaToolStripMenuItem.Click += new System.EventHandler(this.fechaToolStripMenuItem_Click);
            // 
            // horaToolStripMenuItem
            // 
            this.horaToolStripMenuItem.Name = "horaToolStripMenuItem";
            this.horaToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.horaToolStripMenuItem.Text = "Hora";
            this.horaToolStripMenuItem.Click += new System.EventHandler(this.horaToolStripMenuItem_Click);
            // 
            // fechaHoraToolStripMenuItem
            // 
            this.fechaHoraToolStripMenuItem.Name = "fechaHoraToolStripMenuItem";
            this.fechaHoraToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.fechaHoraToolStripMenuItem.Text = "Fecha/Hora";
            this.fechaHoraToolStripMenuItem.Click += new System.EventHandler(this.fechaHoraToolStripMenuItem_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textControl);
            this.panel2.Controls.Add(this.rulerBar2);
            this.panel2.Controls.Add(this.rulerBar1);
            this.panel2.Controls.Add(this.buttonBar1);
            this.panel2.Controls.Add(this.statusBar1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 51);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(950, 404);
            this.panel2.TabIndex = 7;
            // 
            // textControl
            // 
            this.textControl.AllowDrag = true;
            this.textControl.AllowDrop = true;
            this.textControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textControl.Font = new System.Drawing.Font("Arial", 10F);
            this.textControl.Location = new System.Drawing.Point(25, 53);
            this.textControl.Name = "textControl";
            this.textControl.PageMargins.Bottom = 79;
            this.textControl.PageMargins.Left = 79;
            this.textControl.PageMargins.Right = 79;
            this.textControl.PageMargins.Top = 79;
            this.textControl.Size = new System.Drawing.Size(925, 332);
            this.textControl.TabIndex = 7;
            this.textControl.ViewMode = TXTextControl.ViewMode.PageView;
            this.textControl.Click += new System.EventHandler(this.textControl_Click);
            this.textControl.TextFieldChanged += new TXTextControl.TextFieldEventHandler(this.textControl_TextFieldChanged);
            this.textControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textControl_KeyDown);
            this.textControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textControl_KeyPress);
            this.textControl.TextFieldDoubleClicked += new TXTextControl.TextFieldEventHandler(this.textControl_TextFieldDoubleClicked);
            // 
            // rulerBar2
            // 
            this.rulerBar2.Alignment = TXTextControl.RulerBarAlignment.Left;
            this.rulerBar2.Dock = System.Windows.Forms.DockStyle.Left;
            this.rulerBar2.Location = new System.Drawing.Point(0, 53);
            this.rulerBar2.Name = "rulerBar2";
            this.rulerBar2.Size = new System.Drawing.Size(25, 332);
            this.rulerBar2.TabIndex = 8;
            this.rulerBar2.Text = "rulerBar2";
            // 
            // rulerBar1
            // 
            this.rulerBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.rulerBar1.Location = new System.Drawing.Point(0, 28);
            this.rulerBar1.Name = "rulerBar1";
            this.rulerBar1.Size = new System.Drawing.Size(950, 25);
            this.rulerBar1.TabIndex = 9;
            this.rulerBar1.Text = "rulerBar1";
            // 
            // buttonBar1
            // 
            this.buttonBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonBar1.Location = new System.Drawing.Point(0, 0);
            this.buttonBar1.Name = "buttonBar1";
            this.buttonBar1.Size = new System.Drawing.Size(950, 28);
            this.buttonBar1.TabIndex = 6;
            this.buttonBar1.Text = "buttonBar1";
            // 
            // statusBar1
            // 
            this.statusBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusBar1.Location = new System.Drawing.Point(0, 385);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(950, 19);
            this.statusBar1.TabIndex = 10;
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog1";
            // 
            // dlgTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(950, 455);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "dlgTemplate";
            this.Text = "Plantilla para impresión";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.dlgTemplate_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgTemplate_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripFormat.ResumeLayout(false);
            this.toolStripFormat.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip toolStripFormat;
        private System.Windows.Forms.Panel panel2;
        private TXTextControl.RulerBar rulerBar2;
        private TXTextControl.RulerBar rulerBar1;
        private TXTextControl.ButtonBar buttonBar1;
        private TXTextControl.StatusBar statusBar1;
        private TXTextControl.TextControl textControl;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripComboBox toolStripCmbDTemplate;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripComboBox toolStripCmbFields;
        private System.Windows.Forms.ToolStripButton toolAddField;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripDropDownButton toolStripTable;
        private System.Windows.Forms.ToolStripDropDownButton toolStripSystem;
        private System.Windows.Forms.ToolStripMenuItem fechaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem horaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fechaHoraToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolFormat;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem insertarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tablaToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem columnaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem columnaALaDerechaToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem filaArribaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem filaAbajoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eliminarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tablaToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem columnaToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem filaToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem propiedadesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listaDeRegistrosToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton imprimirToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        private System.Windows.Forms.ToolStripButton cortarToolStripButton;
        private System.Windows.Forms.ToolStripButton copiarToolStripButton;
        private System.Windows.Forms.ToolStripButton pegarToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripButton toolStripEliminarCampo;
        private System.Windows.Forms.ToolStripButton tsConfigPage;
        private System.Windows.Forms.ToolStripSplitButton toolStripButton6;
        private System.Windows.Forms.ToolStripMenuItem incluirImagenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem incluirReferenciaAImagenToolStripMenuItem;
    }
}
