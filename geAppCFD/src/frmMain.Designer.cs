namespace geAppCFD
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        public frmMain()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.mnuArchivo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMainWiz = new System.Windows.Forms.ToolStripMenuItem();
            this.tsInformacionEmpresa = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDatosUsuario = new System.Windows.Forms.ToolStripMenuItem();
            this.tsOpciones = new System.Windows.Forms.ToolStripMenuItem();
            this.cambiarLaSerieDeBlockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataBase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportarClientes = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportarConceptos = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSalir = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCatalogos = new System.Windows.Forms.ToolStripMenuItem();
            this.blockDeDocumentosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ciudadesEstadosYPaisesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.divisasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsPlantilla = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCFD = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuConfigCFD = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuConfigCBB = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReportCFD = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowReports = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportCFD = new System.Windows.Forms.ToolStripMenuItem();
            this.cFDIDeRetencionesYPagosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInformes = new System.Windows.Forms.ToolStripMenuItem();
            this.informePorDíaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.informePorClienteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.consecutivoDeDocumentosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAyuda = new System.Windows.Forms.ToolStripMenuItem();
            this.tsUIAyuda = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAyuda = new System.Windows.Forms.ToolStripMenuItem();
            this.tsInformacion = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsClientes = new System.Windows.Forms.ToolStripButton();
            this.tsComprobantes = new System.Windows.Forms.ToolStripButton();
            this.tsConceptos = new System.Windows.Forms.ToolStripButton();
            this.tsPlantillas = new System.Windows.Forms.ToolStripButton();
            this.tsConstancias = new System.Windows.Forms.ToolStripButton();
            this.tsAddFacturaD = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAddFacturaR = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAddRecibo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAddReciboArrendamiento = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAddNCreditoD = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAddNCreditoR = new System.Windows.Forms.ToolStripMenuItem();
            this.facturaContadorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAdd = new System.Windows.Forms.ToolStripSplitButton();
            this.tsEdit = new System.Windows.Forms.ToolStripButton();
            this.tsDel = new System.Windows.Forms.ToolStripButton();
            this.tsUpdate = new System.Windows.Forms.ToolStripButton();
            this.tsCreateCFD = new System.Windows.Forms.ToolStripButton();
            this.tsCreateTFD = new System.Windows.Forms.ToolStripButton();
            this.tsSendMail = new System.Windows.Forms.ToolStripButton();
            this.tsExport = new System.Windows.Forms.ToolStripButton();
            this.tsOpenNewWin = new System.Windows.Forms.ToolStripButton();
            this.tsZoom = new System.Windows.Forms.ToolStripComboBox();
            this.lblModule = new System.Windows.Forms.ToolStripLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsCmbInvoiceType = new System.Windows.Forms.ToolStripComboBox();
            this.tsCmbDivisa = new System.Windows.Forms.ToolStripComboBox();
            this.tsCmbMonth = new System.Windows.Forms.ToolStripComboBox();
            this.tsCmbYear = new System.Windows.Forms.ToolStripComboBox();
            this.tsCmbStatus = new System.Windows.Forms.ToolStripComboBox();
            this.tsCmbTipo = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripFilters = new System.Windows.Forms.ToolStrip();
            this.lblSumInvoice = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lvwRecords = new System.Windows.Forms.ListView();
            this.tsCustomerUpdate = new System.Windows.Forms.ToolStripButton();
            this.tsCustomerAdd = new System.Windows.Forms.ToolStripButton();
            this.tsCustomerEdit = new System.Windows.Forms.ToolStripButton();
            this.tsCustomerDel = new System.Windows.Forms.ToolStripButton();
            this.tsCustomerExport = new System.Windows.Forms.ToolStripButton();
            this.tsCustomerDocPreview = new System.Windows.Forms.ToolStripButton();
            this.tsCustomerCmbDocument = new System.Windows.Forms.ToolStripComboBox();
            this.tsCustomerMoth = new System.Windows.Forms.ToolStripComboBox();
            this.tsCustomerYear = new System.Windows.Forms.ToolStripComboBox();
            this.tsCustomerStatus = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripCustomer = new System.Windows.Forms.ToolStrip();
            this.lblCustomerName = new System.Windows.Forms.Label();
            this.lvwCustomerInfo = new System.Windows.Forms.ListView();
            this.lblCustomerSumInvoice = new System.Windows.Forms.Label();
            this.panelCustomer = new System.Windows.Forms.Panel();
            this.textControl = new TXTextControl.TextControl();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.btnComprobante = new System.Windows.Forms.Button();
            this.btnClientes = new System.Windows.Forms.Button();
            this.btnConceptos = new System.Windows.Forms.Button();
            this.btnConstanciasIncio = new System.Windows.Forms.Button();
            this.btnAsistente = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnAyuda = new System.Windows.Forms.Button();
            this.btnDescargar = new System.Windows.Forms.Button();
            this.bnCambiarE = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.sLogo = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.panel = new System.Windows.Forms.Panel();
            this.panelPrincipal = new System.Windows.Forms.Panel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // mnuArchivo
            // 
            this.mnuArchivo.Name = "mnuArchivo";
            this.mnuArchivo.Text = "&Archivo";
            // 
            // mnuMainWiz
            // 
            this.mnuMainWiz.Name = "mnuMainWiz";
            this.mnuMainWiz.Text = "Asistente de configuración";
            this.mnuMainWiz.Click += new System.EventHandler(this.mnuMainWiz_Click);
            // 
            // tsInformacionEmpresa
            // 
            this.tsInformacionEmpresa.Name = "tsInformacionEmpresa";
            this.tsInformacionEmpresa.Text = "Información de la empresa";
            this.tsInformacionEmpresa.Click += new System.EventHandler(this.tsInformacionEmpresa_Click);
            // 
            // tsDatosUsuario
            // 
            this.tsDatosUsuario.Name = "tsDatosUsuario";
            this.tsDatosUsuario.Text = "Datos del usuario";
            this.tsDatosUsuario.Click += new System.EventHandler(this.tsDatosUsuario_Click);
            // 
            // tsOpciones
            // 
            this.tsOpciones.Name = "tsOpciones";
            this.tsOpciones.Text = "Opciones";
            this.tsOpciones.Click += new System.EventHandler(this.tsOpciones_Click);
            // 
            // cambiarLaSerieDeBlockToolStripMenuItem
            // 
            this.cambiarLaSerieDeBlockToolStripMenuItem.Name = "cambiarLaSerieDeBlockToolStripMenuItem";
            this.cambiarLaSerieDeBlockToolStripMenuItem.Text = "Cambiar la serie de block";
            this.cambiarLaSerieDeBlockToolStripMenuItem.Click += new System.EventHandler(this.cambiarLaSerieDeBlockToolStripMenuItem_Click);
            // 
            // mnuDataBase
            // 
            this.mnuDataBase.Name = "mnuDataBase";
            this.mnuDataBase.Text = "Base de datos";
            this.mnuDataBase.Click += new System.EventHandler(this.mnuDataBase_Click);
            // 
            // mnuImportarClientes
            // 
            this.mnuImportarClientes.Name = "mnuImportarClientes";
            this.mnuImportarClientes.Text = "Importar clientes";
            this.mnuImportarClientes.Click += new System.EventHandler(this.mnuImportarClientes_Click);
            // 
            // mnuImportarConceptos
            // 
            this.mnuImportarConceptos.Name = "mnuImportarConceptos";
            this.mnuImportarConceptos.Text = "Importar conceptos";
            this.mnuImportarConceptos.Click += new System.EventHandler(this.mnuImportarConceptos_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Text = "Cambiar empresa";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.bnCambiarE_Click);
            // 
            // btnSalir
            // 
            this.btnSalir.Name = "btnSalir";
            this.btnSalir.Text = "Salir";
            this.btnSalir.Click += new System.EventHandler(this.btnSalir_Click);
            // 
            // mnuCatalogos
            // 
            this.mnuCatalogos.Name = "mnuCatalogos";
            this.mnuCatalogos.Text = "&Catálogos";
            // 
            // blockDeDocumentosToolStripMenuItem
            // 
            this.blockDeDocumentosToolStripMenuItem.Name = "blockDeDocumentosToolStripMenuItem";
            this.blockDeDocumentosToolStripMenuItem.Text = "Block de documentos";
            this.blockDeDocumentosToolStripMenuItem.Click += new System.EventHandler(this.blockDeDocumentosToolStripMenuItem_Click);
            // 
            // ciudadesEstadosYPaisesToolStripMenuItem
            // 
            this.ciudadesEstadosYPaisesToolStripMenuItem.Name = "ciudadesEstadosYPaisesToolStripMenuItem";
            this.ciudadesEstadosYPaisesToolStripMenuItem.Text = "Ciudades, estados y países";
            this.ciudadesEstadosYPaisesToolStripMenuItem.Click += new System.EventHandler(this.ciudadesEstadosYPaisesToolStripMenuItem_Click);
            // 
            // divisasToolStripMenuItem
            // 
            this.divisasToolStripMenuItem.Name = "divisasToolStripMenuItem";
            this.divisasToolStripMenuItem.Text = "Divisas";
            this.divisasToolStripMenuItem.Click += new System.EventHandler(this.divisasToolStripMenuItem_Click);
            // 
            // tsPlantilla
            // 
            this.tsPlantilla.Name = "tsPlantilla";
            this.tsPlantilla.Text = "Plantillas";
            this.tsPlantilla.Click += new System.EventHandler(this.tsPlantilla_Click);
            // 
            // mnuCFD
            // 
            this.mnuCFD.Name = "mnuCFD";
            this.mnuCFD.Text = "C&FD";
            // 
            // mnuConfigCFD
            // 
            this.mnuConfigCFD.Name = "mnuConfigCFD";
            this.mnuConfigCFD.Text = "Configuración CFD";
            this.mnuConfigCFD.Click += new System.EventHandler(this.mnuConfigCFD_Click);
            // 
            // mnuConfigCBB
            // 
            this.mnuConfigCBB.Name = "mnuConfigCBB";
            this.mnuConfigCBB.Text = "Configuración CBB";
            this.mnuConfigCBB.Click += new System.EventHandler(this.mnuConfigCBB_Click);
            // 
            // mnuReportCFD
            // 
            this.mnuReportCFD.Name = "mnuReportCFD";
            this.mnuReportCFD.Text = "Informe mensual";
            this.mnuReportCFD.Click += new System.EventHandler(this.mnuReportCFD_Click);
            // 
            // mnuShowReports
            // 
            this.mnuShowReports.Name = "mnuShowReports";
            this.mnuShowReports.Text = "Ver informes";
            this.mnuShowReports.Click += new System.EventHandler(this.mnuShowReports_Click);
            // 
            // mnuExportCFD
            // 
            this.mnuExportCFD.Name = "mnuExportCFD";
            this.mnuExportCFD.Text = "Exportar CFD";
            this.mnuExportCFD.Click += new System.EventHandler(this.mnuExportCFD_Click);
            // 
            // cFDIDeRetencionesYPagosToolStripMenuItem
            // 
            this.cFDIDeRetencionesYPagosToolStripMenuItem.Name = "cFDIDeRetencionesYPagosToolStripMenuItem";
            this.cFDIDeRetencionesYPagosToolStripMenuItem.Text = "CFDI de retenciones y pagos";
            this.cFDIDeRetencionesYPagosToolStripMenuItem.Click += new System.EventHandler(this.cFDIDeRetencionesYPagosToolStripMenuItem_Click);
            // 
            // mnuInformes
            // 
            this.mnuInformes.Name = "mnuInformes";
            this.mnuInformes.Text = "&Informes";
            // 
            // informePorDíaToolStripMenuItem
            // 
            this.informePorDíaToolStripMenuItem.Name = "informePorDíaToolStripMenuItem";
            this.informePorDíaToolStripMenuItem.Text = "Ingresos por día";
            this.informePorDíaToolStripMenuItem.Click += new System.EventHandler(this.informePorDíaToolStripMenuItem_Click);
            // 
            // informePorClienteToolStripMenuItem
            // 
            this.informePorClienteToolStripMenuItem.Name = "informePorClienteToolStripMenuItem";
            this.informePorClienteToolStripMenuItem.Text = "Ingresos por cliente";
            this.informePorClienteToolStripMenuItem.Click += new System.EventHandler(this.informePorClienteToolStripMenuItem_Click);
            // 
            // consecutivoDeDocumentosToolStripMenuItem
            // 
            this.consecutivoDeDocumentosToolStripMenuItem.Name = "consecutivoDeDocumentosToolStripMenuItem";
            this.consecutivoDeDocumentosToolStripMenuItem.Text = "Consecutivo de documentos";
            this.consecutivoDeDocumentosToolStripMenuItem.Click += new System.EventHandler(this.consecutivoDeDocumentosToolStripMenuItem_Click);
            // 
            // mnuAyuda
            // 
            this.mnuAyuda.Name = "mnuAyuda";
            this.mnuAyuda.Text = "A&yuda";
            // 
            // tsUIAyuda
            // 
            this.tsUIAyuda.Name = "tsUIAyuda";
            this.tsUIAyuda.Text = "Ayuda";
            this.tsUIAyuda.Click += new System.EventHandler(this.tsUIAyuda_Click);
            // 
            // tsAyuda
            // 
            this.tsAyuda.Name = "tsAyuda";
            this.tsAyuda.Text = "Inicio";
            this.tsAyuda.Click += new System.EventHandler(this.tsAyuda_Click);
            // 
            // tsInformacion
            // 
            this.tsInformacion.Name = "tsInformacion";
            this.tsInformacion.Text = "Información";
            this.tsInformacion.Click += new System.EventHandler(this.tsInformacion_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuArchivo, this.mnuCatalogos, this.mnuCFD, this.mnuInformes, this.mnuAyuda });
            this.mnuArchivo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuMainWiz, this.tsInformacionEmpresa, this.tsDatosUsuario, this.tsOpciones, this.cambiarLaSerieDeBlockToolStripMenuItem, this.mnuDataBase, this.mnuImportarClientes, this.mnuImportarConceptos, this.toolStripMenuItem1, this.btnSalir });
            this.mnuCatalogos.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.blockDeDocumentosToolStripMenuItem, this.ciudadesEstadosYPaisesToolStripMenuItem, this.divisasToolStripMenuItem, this.tsPlantilla });
            this.mnuCFD.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuConfigCFD, this.mnuConfigCBB, this.mnuReportCFD, this.mnuShowReports, this.mnuExportCFD, this.cFDIDeRetencionesYPagosToolStripMenuItem });
            this.mnuInformes.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.informePorDíaToolStripMenuItem, this.informePorClienteToolStripMenuItem, this.consecutivoDeDocumentosToolStripMenuItem });
            this.mnuAyuda.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsUIAyuda, this.tsAyuda, this.tsInformacion });
            // 
            // tsClientes
            // 
            this.tsClientes.Name = "tsClientes";
            this.tsClientes.Text = "Clientes";
            this.tsClientes.Click += new System.EventHandler(this.tsClientes_Click);
            // 
            // tsComprobantes
            // 
            this.tsComprobantes.Name = "tsComprobantes";
            this.tsComprobantes.Text = "Comprobantes";
            this.tsComprobantes.Click += new System.EventHandler(this.tsComprobantes_Click);
            // 
            // tsConceptos
            // 
            this.tsConceptos.Name = "tsConceptos";
            this.tsConceptos.Text = "Conceptos";
            this.tsConceptos.Click += new System.EventHandler(this.tsConceptos_Click);
            // 
            // tsPlantillas
            // 
            this.tsPlantillas.Name = "tsPlantillas";
            this.tsPlantillas.Text = "Plantillas";
            this.tsPlantillas.Click += new System.EventHandler(this.tsPlantillas_Click);
            // 
            // tsConstancias
            // 
            this.tsConstancias.Name = "tsConstancias";
            this.tsConstancias.Text = "Constancias";
            this.tsConstancias.Click += new System.EventHandler(this.tsConstancias_Click);
            // 
            // tsAddFacturaD
            // 
            this.tsAddFacturaD.Name = "tsAddFacturaD";
            this.tsAddFacturaD.Text = "Factura";
            this.tsAddFacturaD.Click += new System.EventHandler(this.tsAddFacturaD_Click);
            // 
            // tsAddFacturaR
            // 
            this.tsAddFacturaR.Name = "tsAddFacturaR";
            this.tsAddFacturaR.Text = "Factura (retenciones)";
            this.tsAddFacturaR.Click += new System.EventHandler(this.tsAddFacturaR_Click);
            // 
            // tsAddRecibo
            // 
            this.tsAddRecibo.Name = "tsAddRecibo";
            this.tsAddRecibo.Text = "Recibo de honorarios";
            this.tsAddRecibo.Click += new System.EventHandler(this.tsAddRecibo_Click);
            // 
            // tsAddReciboArrendamiento
            // 
            this.tsAddReciboArrendamiento.Name = "tsAddReciboArrendamiento";
            this.tsAddReciboArrendamiento.Text = "Recibo de arrendamiento";
            this.tsAddReciboArrendamiento.Click += new System.EventHandler(this.tsAddReciboArrendamiento_Click);
            // 
            // tsAddNCreditoD
            // 
            this.tsAddNCreditoD.Name = "tsAddNCreditoD";
            this.tsAddNCreditoD.Text = "Nota de crédito";
            this.tsAddNCreditoD.Click += new System.EventHandler(this.tsAddNCreditoD_Click);
            // 
            // tsAddNCreditoR
            // 
            this.tsAddNCreditoR.Name = "tsAddNCreditoR";
            this.tsAddNCreditoR.Text = "Nota de crédito (retenciones)";
            this.tsAddNCreditoR.Click += new System.EventHandler(this.tsAddNCreditoR_Click);
            // 
            // facturaContadorToolStripMenuItem
            // 
            this.facturaContadorToolStripMenuItem.Name = "facturaContadorToolStripMenuItem";
            this.facturaContadorToolStripMenuItem.Text = "Factura contador";
            this.facturaContadorToolStripMenuItem.Click += new System.EventHandler(this.facturaContadorToolStripMenuItem_Click);
            // 
            // tsAdd
            // 
            this.tsAdd.Name = "tsAdd";
            this.tsAdd.Text = "Agregar";
            this.tsAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsAddFacturaD, this.tsAddFacturaR, this.tsAddRecibo, this.tsAddReciboArrendamiento, this.tsAddNCreditoD, this.tsAddNCreditoR, this.facturaContadorToolStripMenuItem });
            this.tsAdd.ButtonClick += new System.EventHandler(this.tsAdd_Click);
            // 
            // tsEdit
            // 
            this.tsEdit.Name = "tsEdit";
            this.tsEdit.Text = "Modificar";
            this.tsEdit.Click += new System.EventHandler(this.tsEdit_Click);
            // 
            // tsDel
            // 
            this.tsDel.Name = "tsDel";
            this.tsDel.Text = "Eliminar";
            this.tsDel.Click += new System.EventHandler(this.tsDel_Click);
            // 
            // tsUpdate
            // 
            this.tsUpdate.Name = "tsUpdate";
            this.tsUpdate.Text = "Actualizar";
            this.tsUpdate.Click += new System.EventHandler(this.tsUpdate_Click);
            // 
            // tsCreateCFD
            // 
            this.tsCreateCFD.Name = "tsCreateCFD";
            this.tsCreateCFD.Text = "Crear CFD";
            this.tsCreateCFD.Click += new System.EventHandler(this.tsCreateCFD_Click);
            // 
            // tsCreateTFD
            // 
            this.tsCreateTFD.Name = "tsCreateTFD";
            this.tsCreateTFD.Text = "Timbrar";
            this.tsCreateTFD.Click += new System.EventHandler(this.tsCreateTFD_Click);
            // 
            // tsSendMail
            // 
            this.tsSendMail.Name = "tsSendMail";
            this.tsSendMail.Text = "Enviar por correo";
            this.tsSendMail.Click += new System.EventHandler(this.tsSendMail_Click);
            // 
            // tsExport
            // 
            this.tsExport.Name = "tsExport";
            this.tsExport.Text = "Exportar";
            this.tsExport.Click += new System.EventHandler(this.tsExport_Click);
            // 
            // tsOpenNewWin
            // 
            this.tsOpenNewWin.Name = "tsOpenNewWin";
            this.tsOpenNewWin.Text = "Abrir en nueva ventana";
            this.tsOpenNewWin.Click += new System.EventHandler(this.tsOpenNewWin_Click);
            // 
            // tsZoom
            // 
            this.tsZoom.Name = "tsZoom";
            this.tsZoom.Size = new System.Drawing.Size(60, 25);
            this.tsZoom.Items.AddRange(new object[] { "50", "75", "100", "125", "150", "200" });
            this.tsZoom.Text = "100";
            this.tsZoom.SelectedIndexChanged += new System.EventHandler(this.tsZoom_SelectedIndexChanged);
            this.tsZoom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tsZoom_KeyPress);
            // 
            // lblModule
            // 
            this.lblModule.Name = "lblModule";
            this.lblModule.Text = "";
            this.lblModule.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsClientes, this.tsComprobantes, this.tsConceptos, this.tsPlantillas, this.tsConstancias, this.tsAdd, this.tsEdit, this.tsDel, this.tsUpdate, this.tsCreateCFD, this.tsCreateTFD, this.tsSendMail, this.tsExport, this.tsOpenNewWin, this.tsZoom });
            // 
            // tsCmbInvoiceType
            // 
            this.tsCmbInvoiceType.Name = "tsCmbInvoiceType";
            this.tsCmbInvoiceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsCmbInvoiceType.Size = new System.Drawing.Size(130, 25);
            this.tsCmbInvoiceType.SelectedIndexChanged += new System.EventHandler(this.tsCmbInvoiceType_SelectedIndexChanged);
            // 
            // tsCmbDivisa
            // 
            this.tsCmbDivisa.Name = "tsCmbDivisa";
            this.tsCmbDivisa.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsCmbDivisa.Size = new System.Drawing.Size(90, 25);
            this.tsCmbDivisa.SelectedIndexChanged += new System.EventHandler(this.tsCmbDivisa_SelectedIndexChanged);
            // 
            // tsCmbMonth
            // 
            this.tsCmbMonth.Name = "tsCmbMonth";
            this.tsCmbMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsCmbMonth.Size = new System.Drawing.Size(100, 25);
            this.tsCmbMonth.SelectedIndexChanged += new System.EventHandler(this.tsCmbMonth_SelectedIndexChanged);
            // 
            // tsCmbYear
            // 
            this.tsCmbYear.Name = "tsCmbYear";
            this.tsCmbYear.Size = new System.Drawing.Size(70, 25);
            this.tsCmbYear.SelectedIndexChanged += new System.EventHandler(this.tsCmbYear_SelectedIndexChanged);
            // 
            // tsCmbStatus
            // 
            this.tsCmbStatus.Name = "tsCmbStatus";
            this.tsCmbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsCmbStatus.Size = new System.Drawing.Size(100, 25);
            this.tsCmbStatus.SelectedIndexChanged += new System.EventHandler(this.tsCmbStatus_SelectedIndexChanged);
            // 
            // tsCmbTipo
            // 
            this.tsCmbTipo.Name = "tsCmbTipo";
            this.tsCmbTipo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsCmbTipo.Size = new System.Drawing.Size(80, 25);
            this.tsCmbTipo.SelectedIndexChanged += new System.EventHandler(this.tsCmbTipo_SelectedIndexChanged);
            // 
            // toolStripFilters
            // 
            this.toolStripFilters.Name = "toolStripFilters";
            this.toolStripFilters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblModule, this.tsCmbInvoiceType, this.tsCmbDivisa, this.tsCmbMonth, this.tsCmbYear, this.tsCmbStatus, this.tsCmbTipo });
            // 
            // lblSumInvoice
            // 
            this.lblSumInvoice.Name = "lblSumInvoice";
            this.lblSumInvoice.Text = "";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblSumInvoice });
            // 
            // lvwRecords
            // 
            this.lvwRecords.Name = "lvwRecords";
            this.lvwRecords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwRecords.View = System.Windows.Forms.View.Details;
            this.lvwRecords.FullRowSelect = true;
            this.lvwRecords.MultiSelect = false;
            this.lvwRecords.HideSelection = false;
            this.lvwRecords.SelectedIndexChanged += new System.EventHandler(this.lvwRecords_SelectedIndexChanged);
            // 
            // tsCustomerUpdate
            // 
            this.tsCustomerUpdate.Name = "tsCustomerUpdate";
            this.tsCustomerUpdate.Text = "Actualizar";
            this.tsCustomerUpdate.Click += new System.EventHandler(this.tsCustomerUpdate_Click);
            // 
            // tsCustomerAdd
            // 
            this.tsCustomerAdd.Name = "tsCustomerAdd";
            this.tsCustomerAdd.Text = "Agregar";
            this.tsCustomerAdd.Click += new System.EventHandler(this.tsCustomerAdd_Click);
            // 
            // tsCustomerEdit
            // 
            this.tsCustomerEdit.Name = "tsCustomerEdit";
            this.tsCustomerEdit.Text = "Modificar";
            this.tsCustomerEdit.Click += new System.EventHandler(this.tsCustomerEdit_Click);
            // 
            // tsCustomerDel
            // 
            this.tsCustomerDel.Name = "tsCustomerDel";
            this.tsCustomerDel.Text = "Eliminar";
            this.tsCustomerDel.Click += new System.EventHandler(this.tsCustomerDel_Click);
            // 
            // tsCustomerExport
            // 
            this.tsCustomerExport.Name = "tsCustomerExport";
            this.tsCustomerExport.Text = "Exportar";
            this.tsCustomerExport.Click += new System.EventHandler(this.tsCustomerExport_Click);
            // 
            // tsCustomerDocPreview
            // 
            this.tsCustomerDocPreview.Name = "tsCustomerDocPreview";
            this.tsCustomerDocPreview.Text = "Vista previa";
            this.tsCustomerDocPreview.Click += new System.EventHandler(this.tsCustomerDocPreview_Click);
            // 
            // tsCustomerCmbDocument
            // 
            this.tsCustomerCmbDocument.Name = "tsCustomerCmbDocument";
            this.tsCustomerCmbDocument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsCustomerCmbDocument.Size = new System.Drawing.Size(110, 25);
            this.tsCustomerCmbDocument.SelectedIndexChanged += new System.EventHandler(this.tsCustomerCmbDocument_SelectedIndexChanged);
            // 
            // tsCustomerMoth
            // 
            this.tsCustomerMoth.Name = "tsCustomerMoth";
            this.tsCustomerMoth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsCustomerMoth.Size = new System.Drawing.Size(90, 25);
            this.tsCustomerMoth.SelectedIndexChanged += new System.EventHandler(this.tsCustomerMoth_SelectedIndexChanged);
            // 
            // tsCustomerYear
            // 
            this.tsCustomerYear.Name = "tsCustomerYear";
            this.tsCustomerYear.Size = new System.Drawing.Size(60, 25);
            this.tsCustomerYear.SelectedIndexChanged += new System.EventHandler(this.tsCustomerYear_SelectedIndexChanged);
            // 
            // tsCustomerStatus
            // 
            this.tsCustomerStatus.Name = "tsCustomerStatus";
            this.tsCustomerStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsCustomerStatus.Size = new System.Drawing.Size(90, 25);
            this.tsCustomerStatus.SelectedIndexChanged += new System.EventHandler(this.tsCustomerStatus_SelectedIndexChanged);
            // 
            // toolStripCustomer
            // 
            this.toolStripCustomer.Name = "toolStripCustomer";
            this.toolStripCustomer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsCustomerCmbDocument, this.tsCustomerMoth, this.tsCustomerYear, this.tsCustomerStatus, this.tsCustomerUpdate, this.tsCustomerAdd, this.tsCustomerEdit, this.tsCustomerDel, this.tsCustomerExport, this.tsCustomerDocPreview });
            // 
            // lblCustomerName
            // 
            this.lblCustomerName.Name = "lblCustomerName";
            this.lblCustomerName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCustomerName.Height = 20;
            this.lblCustomerName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            // 
            // lvwCustomerInfo
            // 
            this.lvwCustomerInfo.Name = "lvwCustomerInfo";
            this.lvwCustomerInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwCustomerInfo.View = System.Windows.Forms.View.Details;
            this.lvwCustomerInfo.FullRowSelect = true;
            this.lvwCustomerInfo.MultiSelect = false;
            this.lvwCustomerInfo.HideSelection = false;
            this.lvwCustomerInfo.DoubleClick += new System.EventHandler(this.lvwCustomerInfo_DoubleClick);
            // 
            // lblCustomerSumInvoice
            // 
            this.lblCustomerSumInvoice.Name = "lblCustomerSumInvoice";
            this.lblCustomerSumInvoice.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCustomerSumInvoice.Height = 20;
            // 
            // panelCustomer
            // 
            this.panelCustomer.Name = "panelCustomer";
            this.panelCustomer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCustomer.Visible = false;
            this.panelCustomer.Controls.Add(this.lvwCustomerInfo);
            this.panelCustomer.Controls.Add(this.lblCustomerSumInvoice);
            this.panelCustomer.Controls.Add(this.toolStripCustomer);
            this.panelCustomer.Controls.Add(this.lblCustomerName);
            // 
            // textControl
            // 
            this.textControl.Name = "textControl";
            this.textControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textControl.Font = new System.Drawing.Font("Courier New", 9F);
            this.textControl.EditMode = TXTextControl.EditMode.ReadAndSelect;
            this.textControl.Zoomed += new System.EventHandler(this.textControl_Zoomed);
            this.textControl.MouseHover += new System.EventHandler(this.textControl_MouseHover);
            this.textControl.MouseLeave += new System.EventHandler(this.textControl_MouseLeave);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.SplitterDistance = 420;
            this.splitContainerMain.Panel1.Controls.Add(this.lvwRecords);
            this.splitContainerMain.Panel2.Controls.Add(this.textControl);
            this.splitContainerMain.Panel2.Controls.Add(this.panelCustomer);
            this.splitContainerMain.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainerMain_Panel2_Paint);
            // 
            // btnComprobante
            // 
            this.btnComprobante.Name = "btnComprobante";
            this.btnComprobante.Text = "Comprobantes";
            this.btnComprobante.Location = new System.Drawing.Point(20, 140);
            this.btnComprobante.Size = new System.Drawing.Size(160, 40);
            this.btnComprobante.Click += new System.EventHandler(this.btnComprobante_Click);
            // 
            // btnClientes
            // 
            this.btnClientes.Name = "btnClientes";
            this.btnClientes.Text = "Clientes";
            this.btnClientes.Location = new System.Drawing.Point(200, 140);
            this.btnClientes.Size = new System.Drawing.Size(160, 40);
            this.btnClientes.Click += new System.EventHandler(this.btnClientes_Click);
            // 
            // btnConceptos
            // 
            this.btnConceptos.Name = "btnConceptos";
            this.btnConceptos.Text = "Conceptos";
            this.btnConceptos.Location = new System.Drawing.Point(380, 140);
            this.btnConceptos.Size = new System.Drawing.Size(160, 40);
            this.btnConceptos.Click += new System.EventHandler(this.btnConceptos_Click);
            // 
            // btnConstanciasIncio
            // 
            this.btnConstanciasIncio.Name = "btnConstanciasIncio";
            this.btnConstanciasIncio.Text = "Constancias";
            this.btnConstanciasIncio.Location = new System.Drawing.Point(560, 140);
            this.btnConstanciasIncio.Size = new System.Drawing.Size(160, 40);
            this.btnConstanciasIncio.Click += new System.EventHandler(this.btnConstanciasIncio_Click);
            // 
            // btnAsistente
            // 
            this.btnAsistente.Name = "btnAsistente";
            this.btnAsistente.Text = "Asistente";
            this.btnAsistente.Location = new System.Drawing.Point(20, 200);
            this.btnAsistente.Size = new System.Drawing.Size(160, 40);
            this.btnAsistente.Click += new System.EventHandler(this.btnAsistente_Click);
            // 
            // button2
            // 
            this.button2.Name = "button2";
            this.button2.Text = "Configurar";
            this.button2.Location = new System.Drawing.Point(200, 200);
            this.button2.Size = new System.Drawing.Size(160, 40);
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnAyuda
            // 
            this.btnAyuda.Name = "btnAyuda";
            this.btnAyuda.Text = "Ayuda";
            this.btnAyuda.Location = new System.Drawing.Point(380, 200);
            this.btnAyuda.Size = new System.Drawing.Size(160, 40);
            this.btnAyuda.Click += new System.EventHandler(this.btnAyuda_Click);
            // 
            // btnDescargar
            // 
            this.btnDescargar.Name = "btnDescargar";
            this.btnDescargar.Text = "Descargar";
            this.btnDescargar.Location = new System.Drawing.Point(560, 200);
            this.btnDescargar.Size = new System.Drawing.Size(160, 40);
            this.btnDescargar.Click += new System.EventHandler(this.btnDescargar_Click);
            // 
            // bnCambiarE
            // 
            this.bnCambiarE.Name = "bnCambiarE";
            this.bnCambiarE.Text = "Cambiar empresa";
            this.bnCambiarE.Location = new System.Drawing.Point(200, 260);
            this.bnCambiarE.Size = new System.Drawing.Size(160, 40);
            this.bnCambiarE.Click += new System.EventHandler(this.bnCambiarE_Click);
            // 
            // btnExit
            // 
            this.btnExit.Name = "btnExit";
            this.btnExit.Text = "Salir";
            this.btnExit.Location = new System.Drawing.Point(380, 260);
            this.btnExit.Size = new System.Drawing.Size(160, 40);
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // sLogo
            // 
            this.sLogo.Name = "sLogo";
            this.sLogo.Location = new System.Drawing.Point(20, 10);
            this.sLogo.Size = new System.Drawing.Size(200, 110);
            this.sLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Location = new System.Drawing.Point(560, 10);
            this.pictureBox7.Size = new System.Drawing.Size(160, 110);
            this.pictureBox7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox7.Click += new System.EventHandler(this.pictureBox7_Click);
            // 
            // panel
            // 
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(740, 320);
            this.panel.Controls.Add(this.sLogo);
            this.panel.Controls.Add(this.pictureBox7);
            this.panel.Controls.Add(this.btnComprobante);
            this.panel.Controls.Add(this.btnClientes);
            this.panel.Controls.Add(this.btnConceptos);
            this.panel.Controls.Add(this.btnConstanciasIncio);
            this.panel.Controls.Add(this.btnAsistente);
            this.panel.Controls.Add(this.button2);
            this.panel.Controls.Add(this.btnAyuda);
            this.panel.Controls.Add(this.btnDescargar);
            this.panel.Controls.Add(this.bnCambiarE);
            this.panel.Controls.Add(this.btnExit);
            // 
            // panelPrincipal
            // 
            this.panelPrincipal.Name = "panelPrincipal";
            this.panelPrincipal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPrincipal.BackColor = System.Drawing.Color.White;
            this.panelPrincipal.Controls.Add(this.panel);
            this.panelPrincipal.Resize += new System.EventHandler(this.panelPrincipal_Resize);
            this.panelPrincipal.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPrincipal_Paint);
            // 
            // saveFileDialog
            // 
            // 
            // openFileDialog1
            // 
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 680);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.Text = "Comprobantes fiscales digitales";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.panelPrincipal);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStripFilters);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStripMenuItem mnuArchivo;
        private System.Windows.Forms.ToolStripMenuItem mnuMainWiz;
        private System.Windows.Forms.ToolStripMenuItem tsInformacionEmpresa;
        private System.Windows.Forms.ToolStripMenuItem tsDatosUsuario;
        private System.Windows.Forms.ToolStripMenuItem tsOpciones;
        private System.Windows.Forms.ToolStripMenuItem cambiarLaSerieDeBlockToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuDataBase;
        private System.Windows.Forms.ToolStripMenuItem mnuImportarClientes;
        private System.Windows.Forms.ToolStripMenuItem mnuImportarConceptos;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem btnSalir;
        private System.Windows.Forms.ToolStripMenuItem mnuCatalogos;
        private System.Windows.Forms.ToolStripMenuItem blockDeDocumentosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ciudadesEstadosYPaisesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem divisasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsPlantilla;
        private System.Windows.Forms.ToolStripMenuItem mnuCFD;
        private System.Windows.Forms.ToolStripMenuItem mnuConfigCFD;
        private System.Windows.Forms.ToolStripMenuItem mnuConfigCBB;
        private System.Windows.Forms.ToolStripMenuItem mnuReportCFD;
        private System.Windows.Forms.ToolStripMenuItem mnuShowReports;
        private System.Windows.Forms.ToolStripMenuItem mnuExportCFD;
        private System.Windows.Forms.ToolStripMenuItem cFDIDeRetencionesYPagosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuInformes;
        private System.Windows.Forms.ToolStripMenuItem informePorDíaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem informePorClienteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem consecutivoDeDocumentosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuAyuda;
        private System.Windows.Forms.ToolStripMenuItem tsUIAyuda;
        private System.Windows.Forms.ToolStripMenuItem tsAyuda;
        private System.Windows.Forms.ToolStripMenuItem tsInformacion;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripButton tsClientes;
        private System.Windows.Forms.ToolStripButton tsComprobantes;
        private System.Windows.Forms.ToolStripButton tsConceptos;
        private System.Windows.Forms.ToolStripButton tsPlantillas;
        private System.Windows.Forms.ToolStripButton tsConstancias;
        private System.Windows.Forms.ToolStripMenuItem tsAddFacturaD;
        private System.Windows.Forms.ToolStripMenuItem tsAddFacturaR;
        private System.Windows.Forms.ToolStripMenuItem tsAddRecibo;
        private System.Windows.Forms.ToolStripMenuItem tsAddReciboArrendamiento;
        private System.Windows.Forms.ToolStripMenuItem tsAddNCreditoD;
        private System.Windows.Forms.ToolStripMenuItem tsAddNCreditoR;
        private System.Windows.Forms.ToolStripMenuItem facturaContadorToolStripMenuItem;
        private System.Windows.Forms.ToolStripSplitButton tsAdd;
        private System.Windows.Forms.ToolStripButton tsEdit;
        private System.Windows.Forms.ToolStripButton tsDel;
        private System.Windows.Forms.ToolStripButton tsUpdate;
        private System.Windows.Forms.ToolStripButton tsCreateCFD;
        private System.Windows.Forms.ToolStripButton tsCreateTFD;
        private System.Windows.Forms.ToolStripButton tsSendMail;
        private System.Windows.Forms.ToolStripButton tsExport;
        private System.Windows.Forms.ToolStripButton tsOpenNewWin;
        private System.Windows.Forms.ToolStripComboBox tsZoom;
        private System.Windows.Forms.ToolStripLabel lblModule;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox tsCmbInvoiceType;
        private System.Windows.Forms.ToolStripComboBox tsCmbDivisa;
        private System.Windows.Forms.ToolStripComboBox tsCmbMonth;
        private System.Windows.Forms.ToolStripComboBox tsCmbYear;
        private System.Windows.Forms.ToolStripComboBox tsCmbStatus;
        private System.Windows.Forms.ToolStripComboBox tsCmbTipo;
        private System.Windows.Forms.ToolStrip toolStripFilters;
        private System.Windows.Forms.ToolStripStatusLabel lblSumInvoice;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ListView lvwRecords;
        private System.Windows.Forms.ToolStripButton tsCustomerUpdate;
        private System.Windows.Forms.ToolStripButton tsCustomerAdd;
        private System.Windows.Forms.ToolStripButton tsCustomerEdit;
        private System.Windows.Forms.ToolStripButton tsCustomerDel;
        private System.Windows.Forms.ToolStripButton tsCustomerExport;
        private System.Windows.Forms.ToolStripButton tsCustomerDocPreview;
        private System.Windows.Forms.ToolStripComboBox tsCustomerCmbDocument;
        private System.Windows.Forms.ToolStripComboBox tsCustomerMoth;
        private System.Windows.Forms.ToolStripComboBox tsCustomerYear;
        private System.Windows.Forms.ToolStripComboBox tsCustomerStatus;
        private System.Windows.Forms.ToolStrip toolStripCustomer;
        private System.Windows.Forms.Label lblCustomerName;
        private System.Windows.Forms.ListView lvwCustomerInfo;
        private System.Windows.Forms.Label lblCustomerSumInvoice;
        private System.Windows.Forms.Panel panelCustomer;
        private TXTextControl.TextControl textControl;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.Button btnComprobante;
        private System.Windows.Forms.Button btnClientes;
        private System.Windows.Forms.Button btnConceptos;
        private System.Windows.Forms.Button btnConstanciasIncio;
        private System.Windows.Forms.Button btnAsistente;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnAyuda;
        private System.Windows.Forms.Button btnDescargar;
        private System.Windows.Forms.Button bnCambiarE;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.PictureBox sLogo;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Panel panelPrincipal;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
