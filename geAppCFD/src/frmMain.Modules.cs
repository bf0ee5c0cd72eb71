/*
 * Runs the main window's company and list handling. At start-up it asks the user to pick a company
 * listed in appcfg.sys. It then opens that company's database.dge over OLE DB and hands the one
 * connection to the helper objects (functions, reports, catalogues, templates, import). The
 * `loading` flag stays true while the filters are refilled, so the list builders and the selection
 * handler return at once. openCompany clears the flag only just before the home panel shows. Each
 * show method sets currModule, arranges the panes through onModuleClick and refills the single
 * list lvwRecords, storing each record's Sys_PK in its item's Tag. update, selectedRecordKey and
 * showPreview read those keys back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace geAppCFD
{
    public partial class frmMain
    {
        /// <summary>While true the lists are not rebuilt (the filters are being filled).</summary>
        private bool loading = true;
        /// <summary>
        /// Picks what update rebuilds and what a selection change shows; only the show methods
        /// change it.
        /// </summary>
        private enumModule currModule = enumModule.Facturas;
        /// <summary>
        /// Null until openCompany opens one and again after breakConnection closes it; every query
        /// in this file runs on it.
        /// </summary>
        private OleDbConnection connection;
        /// <summary>
        /// openCompany replaces this with a new instance for each company, so the previous
        /// company's state on the old object is not reused.
        /// </summary>
        private CFDFunctions.cMain CFDFunct = new CFDFunctions.cMain();
        private UIInformes.cMain Informes = new UIInformes.cMain();
        private UIInvoice.cMain Catalogos = new UIInvoice.cMain();
        private dsgnTemplateTXTC.cMain Plantillas = new dsgnTemplateTXTC.cMain();
        private cImport import = new cImport();
        /// <summary>
        /// As a custom numeric format this pads to six digits: 42 becomes "000042".
        /// </summary>
        private string folioFormat = "000000";
        /// <summary>
        /// loadAppVars overwrites this and currencyFormat only when the company's setting is not
        /// empty.
        /// </summary>
        private string dateFormat = "dd/MM/yyyy";
        private string currencyFormat = "$ #,0.00";
        private CFDFunctions.cInfoEmisor infoEmisor = new CFDFunctions.cInfoEmisor();
        /// <summary>The user's data folder; the program's folder (applicationFolderName) is inside it.</summary>
        private string rootResourcePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        private string applicationFolderName = "FactuDesk";
        private string helpCHMFile = Path.Combine(Application.StartupPath, "ayuda.chm");
        private EDAS.eMSAccess.eTable currUser;
        private string applicationName = "Comprobantes fiscales digitales";
        private Form fw = new Form();
        /// <summary>The open company's folder name, as appcfg.sys lists it.</summary>
        private string company = "";

        /// <summary>
        /// Each company is a subfolder here, holding its database.dge and its Templates folder.
        /// </summary>
        private string dataFolder { get { return Path.Combine(rootResourcePath, applicationFolderName); } }

        /// <summary>
        /// Every message box gets applicationName as its caption and a single OK button.
        /// </summary>
        private void msg(string text, MessageBoxIcon icon)
        {
            MessageBox.Show(text, applicationName, MessageBoxButtons.OK, icon);
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Builds the small fixed tool window with its wait label once, before any company is
            // opened.
            fw.Text = applicationName;
            fw.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            fw.StartPosition = FormStartPosition.CenterScreen;
            fw.ClientSize = new Size(260, 50);
            fw.Controls.Add(new Label() { Text = "Espere un momento...", Location = new Point(20, 18), AutoSize = true });
            // With no company the program ends, once its window has started.
            if (!breakConnection()) BeginInvoke(new MethodInvoker(EndApp));
        }

        /// <summary>The companies registered in appcfg.sys (one "NAME|" a line).</summary>
        private List<string> companies()
        {
            List<string> list = new List<string>();
            string cfg = Path.Combine(dataFolder, "appcfg.sys");
            // With no appcfg.sys the list is empty, so chooseCompany offers nothing and returns
            // "".
            if (!File.Exists(cfg)) return list;
            // Splitting on both CR and LF and dropping empty entries accepts CRLF or LF endings
            // and blank lines.
            foreach (string line in File.ReadAllText(cfg).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only the text before the first '|' counts, trimmed: the line "Norte|x" gives
                // "Norte".
                string name = line.Split('|')[0].Trim();
                // A name is listed only when its folder holds database.dge; repeated names are
                // kept as they appear.
                if (name != "" && File.Exists(Path.Combine(Path.Combine(dataFolder, name), "database.dge"))) list.Add(name);
            }
            return list;
        }

        /// <summary>Asks which company to open; "" when none is chosen.</summary>
        private string chooseCompany()
        {
            Form dlg = new Form();
            dlg.Text = "Seleccione la empresa";
            dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            dlg.StartPosition = FormStartPosition.CenterScreen;
            dlg.ClientSize = new Size(300, 230);
            ListBox lst = new ListBox() { Location = new Point(12, 12), Size = new Size(276, 170) };
            foreach (string c in companies()) lst.Items.Add(c);
            // The first company is preselected, so Enter opens it at once.
            if (lst.Items.Count > 0) lst.SelectedIndex = 0;
            Button ok = new Button() { Text = "&Abrir", DialogResult = DialogResult.OK, Location = new Point(132, 194) };
            Button cancel = new Button() { Text = "&Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(213, 194) };
            // Setting DialogResult on a modal form closes it, so a double-click acts like Abrir.
            lst.DoubleClick += (s, e) => { dlg.DialogResult = DialogResult.OK; };
            dlg.Controls.AddRange(new Control[] { lst, ok, cancel });
            dlg.AcceptButton = ok;
            dlg.CancelButton = cancel;
            // OK with nothing selected (an empty list) still yields "", the same as Cancel.
            string chosen = dlg.ShowDialog() == DialogResult.OK && lst.SelectedItem != null ? lst.SelectedItem.ToString() : "";
            dlg.Dispose();
            return chosen;
        }

        /// <summary>
        /// Closes the open company and opens the one the user chooses; false when none is chosen.
        /// </summary>
        private bool breakConnection()
        {
            // The old connection is closed before asking, so a cancelled choice leaves no company
            // open; frmMain_Load then ends the program.
            if (connection != null) connection.Close();
            connection = null;
            string chosen = chooseCompany();
            if (chosen == "") return false;
            return openCompany(chosen);
        }

        private bool openCompany(string name)
        {
            try
            {
                // Keeps list rebuilding and selection handling off while the new company's objects
                // and filters are only partly set.
                loading = true;
                string folder = Path.Combine(dataFolder, name);
                OleDbConnectionStringBuilder b = new OleDbConnectionStringBuilder();
                b.Provider = "Microsoft.Jet.OLEDB.4.0";
                // The company database is database.dge inside its folder, opened through the Jet
                // OLE DB provider.
                b.DataSource = Path.Combine(folder, "database.dge");
                connection = new OleDbConnection(b.ConnectionString);
                connection.Open();
                // Set only after Open succeeds, so a failed open raises before the company name
                // changes.
                company = name;
                CFDFunct = new CFDFunctions.cMain();
                CFDFunct.applicationName = applicationName;
                // A false result returns without a message; the catch below reports only
                // exceptions.
                if (!CFDFunct.setObjects(connection, dataFolder, folder)) return false;
                infoEmisor = CFDFunct.infoEmisor;
                // These read settings through CFDFunct, so they must follow setObjects.
                // loadAppVars also sets tipoComprobanteAGenerar, which the documents list and the
                // preview read later.
                loadSystemAccount();
                loadAppVars();
                Informes.setObjects(connection);
                Catalogos.connection = connection;
                Catalogos.applicationName = applicationName;
                Plantillas.connection = connection;
                // Template files are kept per company, under its Templates folder.
                Plantillas.valueTemplatePath = Path.Combine(folder, "Templates");
                import.connection = connection;
                // No log-in: the current user is the database's only user row.
                currUser = new EDAS.eMSAccess.eTable("Usuario");
                currUser.connection = connection;
                currUser.load("1=1");
                // Runs while loading is still true, so setting each combo's selection rebuilds no
                // list.
                fillFilters();
                this.Text = applicationName + " - " + name;
                // Nothing of the company closed stays on screen.
                sLogo.Image = null;
                sLogo.Visible = true;
                lblCustomerName.Text = "";
                lvwCustomerInfo.Items.Clear();
                lblCustomerSumInvoice.Text = "";
                lblSumInvoice.Text = "";
                textControl.Text = "";
                // Cleared before showHome so the module lists can be built from here on.
                loading = false;
                showHome();
                return true;
            }
            catch (Exception e)
            {
                // The message names the company and carries the exception text; the caller gets
                // false.
                msg("No se pudo abrir la empresa " + name + ". " + e.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// The fixed entries come first, then one cFieldValue per query row, with column 0 as the
        /// value and column 1 as the text. With sql null only the fixed entries appear.
        /// </summary>
        private void fillCombo(ToolStripComboBox cmb, string sql, params cFieldValue[] first)
        {
            cmb.Items.Clear();
            cmb.Items.AddRange(first);
            if (sql != null)
            {
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = sql;
                DataTable dt = new DataTable();
                new OleDbDataAdapter(cmd).Fill(dt);
                foreach (DataRow r in dt.Rows) cmb.Items.Add(new cFieldValue(r[0], r[1].ToString()));
            }
            if (cmb.Items.Count > 0) cmb.SelectedIndex = 0;
        }

        /// <summary>Fills the documents' and the customer pane's filters from the database.</summary>
        private void fillFilters()
        {
            // Values 1 to 3 match the Documento values that showPreview maps to the invoice,
            // credit-note and receipt formats.
            cFieldValue[] documentos = { new cFieldValue(0, "Todos"), new cFieldValue(1, "Facturas"), new cFieldValue(2, "Notas de crédito"), new cFieldValue(3, "Recibos") };
            fillCombo(tsCmbInvoiceType, null, documentos);
            fillCombo(tsCustomerCmbDocument, null, documentos);
            fillCombo(tsCmbDivisa, "SELECT Sys_PK, Codigo FROM Divisa ORDER BY Sys_PK");
            fillCombo(tsCmbStatus, "SELECT ID, Const FROM cStatus ORDER BY ID", new cFieldValue(-1, "Todos"));
            fillCombo(tsCustomerStatus, "SELECT ID, Const FROM cStatus ORDER BY ID", new cFieldValue(-1, "Todos"));
            fillCombo(tsCmbTipo, null, new cFieldValue(0, "Todos"), new cFieldValue(2, "CFD"), new cFieldValue(3, "CFDI"));
            foreach (ToolStripComboBox m in new ToolStripComboBox[] { tsCmbMonth, tsCustomerMoth })
            {
                m.Items.Clear();
                for (int i = 1; i <= 12; i++) m.Items.Add(CultureInfo.GetCultureInfo("es-MX").DateTimeFormat.GetMonthName(i));
                m.Items.Add("Todos");
                // The current month is preselected: in March the index is 2.
                m.SelectedIndex = DateTime.Now.Month - 1;
            }
            foreach (ToolStripComboBox y in new ToolStripComboBox[] { tsCmbYear, tsCustomerYear })
            {
                y.Items.Clear();
                // For current year Y this lists Y-5 through Y+1, seven entries; the current year
                // is then selected by its text.
                for (int i = DateTime.Now.Year - 5; i <= DateTime.Now.Year + 1; i++) y.Items.Add(i.ToString());
                y.Text = DateTime.Now.Year.ToString();
            }
        }

        private void EndApp()
        {
            // Closes the database only when it is open, then ends the message loop.
            if (connection != null && connection.State == ConnectionState.Open) connection.Close();
            Application.Exit();
        }

        /// <summary>Shows the list of the module in view with the tools and panes it uses.</summary>
        private void onModuleClick()
        {
            // Invoices, credit notes and receipts share the document tools and the preview pane.
            bool documentos = currModule == enumModule.Facturas || currModule == enumModule.NotaCredito || currModule == enumModule.Recibos;
            panelPrincipal.Visible = false;
            splitContainerMain.Visible = true;
            splitContainerMain.BringToFront();
            toolStripFilters.Visible = true;
            // The document filters and tools are hidden for every other module.
            foreach (ToolStripItem t in new ToolStripItem[] { tsCmbInvoiceType, tsCmbDivisa, tsCmbMonth, tsCmbYear, tsCmbStatus, tsCmbTipo, tsCreateCFD, tsCreateTFD, tsSendMail, tsOpenNewWin, tsZoom })
                t.Visible = documentos;
            panelCustomer.Visible = currModule == enumModule.Clientes;
            textControl.Visible = documentos;
            // The second pane is collapsed for any module that is neither a document list nor
            // Clientes, such as Productos.
            splitContainerMain.Panel2Collapsed = !(documentos || currModule == enumModule.Clientes);
        }

        private void showHome()
        {
            // Hides the list area and the filter bar so the home panel shows in front.
            Inicio();
            panel.Visible = true;
            splitContainerMain.Visible = false;
            toolStripFilters.Visible = false;
            panelPrincipal.BringToFront();
            loadsLogo();
        }

        private bool showLVW_Customer()
        {
            try
            {
                // Nothing is built while a company is being opened.
                if (loading) return false;
                currModule = enumModule.Clientes;
                lblModule.Text = "Clientes";
                onModuleClick();
                lvwRecords.Items.Clear();
                lvwRecords.Columns.Clear();
                lvwRecords.Columns.Add("Código", 90, System.Windows.Forms.HorizontalAlignment.Left);
                lvwRecords.Columns.Add("Nombre", 250, System.Windows.Forms.HorizontalAlignment.Left);
                lvwRecords.Columns.Add("RFC", 110, System.Windows.Forms.HorizontalAlignment.Left);
                lvwRecords.Columns.Add("Teléfono", 100, System.Windows.Forms.HorizontalAlignment.Left);
                lvwRecords.Columns.Add("Correo", 160, System.Windows.Forms.HorizontalAlignment.Left);
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = "SELECT Sys_PK, Codigo, NombreFiscal, RFC, Telefono, eMail FROM Cliente ORDER BY NombreFiscal";
                using (OleDbDataReader rd = cmd.ExecuteReader())
                    while (rd.Read())
                    {
                        ListViewItem item = lvwRecords.Items.Add(rd["Codigo"].ToString());
                        // Query columns 2 to 5 (NombreFiscal, RFC, Telefono, eMail) fill the
                        // columns after Código, in order.
                        for (int i = 2; i < 6; i++) item.SubItems.Add(rd[i].ToString());
                        // selectedRecordKey and update read this Sys_PK back.
                        item.Tag = rd["Sys_PK"];
                    }
                // The first customer is selected whenever the list has any.
                if (lvwRecords.Items.Count > 0) lvwRecords.Items[0].Selected = true;
                return true;
            }
            catch (Exception e)
            {
                // Any failure shows its message and returns false, leaving the list as far as it
                // was filled.
                msg(e.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        private bool showLVW_Invoice()
        {
            // A key of 0 asks that no record be reselected.
            return showLVW_Invoice(0);
        }

        /// <summary>The documents list: CFD or CFDI columns by the kind of document the company issues.</summary>
        private bool showLVW_Invoice(long currSelectedKey)
        {
            // Only cCFD gets the CFD columns; every other kind uses the CFDI list.
            if (CFDFunct.tipoComprobanteAGenerar == CFDFunctions.cMain.tipoComprobante.cCFD) return InvoiceCFD(currSelectedKey);
            return InvoiceCFDI(currSelectedKey);
        }

        private bool showLVW_Template()
        {
            try
            {
                if (loading) return false;
                currModule = enumModule.Plantillas;
                lblModule.Text = "Plantillas";
                onModuleClick();
                // Undone after onModuleClick: templates have neither a preview pane nor filters.
                splitContainerMain.Panel2Collapsed = true;
                toolStripFilters.Visible = false;
                lvwRecords.Items.Clear();
                lvwRecords.Columns.Clear();
                lvwRecords.Columns.Add("Nombre", 220, System.Windows.Forms.HorizontalAlignment.Left);
                lvwRecords.Columns.Add("Archivo", 320, System.Windows.Forms.HorizontalAlignment.Left);
                OleDbCommand cmd = connection.CreateCommand();
                cmd.CommandText = "SELECT Sys_PK, Nombre, Archivo FROM Plantilla ORDER BY Nombre";
                using (OleDbDataReader rd = cmd.ExecuteReader())
                    while (rd.Read())
                    {
                        // Unlike the customers list, no row is selected after the fill.
                        ListViewItem item = lvwRecords.Items.Add(rd["Nombre"].ToString());
                        item.SubItems.Add(rd["Archivo"].ToString());
                        item.Tag = rd["Sys_PK"];
                    }
                return true;
            }
            catch (Exception e)
            {
                msg(e.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>Rebuilds the list in view, keeping the selected record.</summary>
        private void update()
        {
            // Read before the rebuild, since the rebuild clears the items. Only the product and
            // document lists are given it back; the customers list reselects its first row.
            long key = selectedRecordKey(false);
            switch (currModule)
            {
                case enumModule.Clientes: showLVW_Customer(); break;
                case enumModule.Productos: showLVW_Product(key); break;
                case enumModule.Plantillas: showLVW_Template(); break;
                // Covers the three document modules and any other value.
                default: showLVW_Invoice(key); break;
            }
        }

        private void onRecordsSelectedIndexChage()
        {
            // The item being deselected raises it too.
            if (loading || lvwRecords.SelectedItems.Count < 1) return;
            // A customer selection fills the customer pane; a document selection fills the preview
            // pane.
            if (currModule == enumModule.Clientes) ShowInvoiceCustomer();
            else if (currModule == enumModule.Facturas || currModule == enumModule.NotaCredito || currModule == enumModule.Recibos) showPreview(false);
        }

        private long selectedRecordKey(bool alert)
        {
            try
            {
                if (lvwRecords.SelectedItems.Count < 1)
                {
                    // alert decides whether an empty selection warns the user; either way 0 means
                    // none.
                    if (alert) { msg("Seleccione un elemento de la lista.", MessageBoxIcon.Asterisk); }
                    return 0;
                }
                // A null Tag converts to 0; a Tag that cannot convert is caught and also yields 0.
                return Convert.ToInt64(lvwRecords.SelectedItems[0].Tag);
            }
            catch (Exception) { return 0; }
        }

        private void ShowInvoiceCustomer()
        {
            ShowInvoiceCustomer(customerSelectedRecordKey(false));
        }

        private void showPreview(bool newWindow)
        {
            // newWindow doubles as alert: opening a window with nothing selected warns, while the
            // pane preview stays silent.
            showPreview(selectedRecordKey(newWindow), newWindow);
        }

        /// <summary>
        /// The document filled in its template (by its kind and the format settings), in the
        /// preview pane or in a window of its own.
        /// </summary>
        private void showPreview(long sysPK, bool newWindow)
        {
            // Sys_PK values below 1 mean no record, as selectedRecordKey returns 0.
            if (sysPK < 1) return;
            object documento = CFDFunct.valorCampo("SELECT Documento FROM Comprobante WHERE Sys_PK=?", "Documento", sysPK);
            // A missing row or a null Documento leaves the preview as it was.
            if (documento == null || Convert.IsDBNull(documento)) return;
            bool cfd = CFDFunct.tipoComprobanteAGenerar == CFDFunctions.cMain.tipoComprobante.cCFD;
            // The format settings are indexed by Documento minus one. Documento 2 reads the
            // credit-note format, in its CFD or CFDI variant by the company's kind.
            string[] formatos = cfd
                ? new string[] { CFDFunctions.cVars.varAdicFormatoFactura(), CFDFunctions.cVars.varAdicFormatoNotaCredito(), CFDFunctions.cVars.varAdicFormatoRecibo() }
                : new string[] { CFDFunctions.cVars.varAdicFormatoFacturaCFDI(), CFDFunctions.cVars.varAdicFormatoNotaCreditoCFDI(), CFDFunctions.cVars.varAdicFormatoReciboCFDI() };
            int d = Convert.ToInt32(documento);
            // Values outside 1 to 3 have no format, so nothing is shown.
            if (d < 1 || d > 3) return;
            // The setting's value names the template to fill.
            string plantilla = CFDFunct.getVarStrValue(formatos[d - 1]);
            // A separate window shows it; otherwise the template is filled into textControl.
            if (newWindow) Plantillas.showPreview(plantilla, sysPK);
            else Plantillas.fillTemplate(textControl, plantilla, sysPK);
        }

        private void showBrwBlocks()
        {
            UIInvoice.frmBlockDocumentos frm = new UIInvoice.frmBlockDocumentos();
            // Each catalogue dialog gets its helper object before it is shown modally and is
            // disposed once closed.
            frm.cM = Catalogos;
            frm.ShowDialog();
            frm.Dispose();
        }

        private void showBrwCity()
        {
            UIInvoice.frmCiudades frm = new UIInvoice.frmCiudades();
            frm.cM = Catalogos;
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>The currency catalogue; the documents' filter then lists the currencies anew.</summary>
        private void showBrwDivisa()
        {
            frmDivisas frm = new frmDivisas();
            frm.cM = CFDFunct;
            frm.ShowDialog();
            frm.Dispose();
            // Refilled so added or removed currencies show; the selection returns to the first
            // currency.
            fillCombo(tsCmbDivisa, "SELECT Sys_PK, Codigo FROM Divisa ORDER BY Sys_PK");
        }

        private void showCFDConfig()
        {
            CFDFunctions.dlgConfig dlg = new CFDFunctions.dlgConfig();
            // The dialog works on the current company's CFDFunct, so its changes apply to the open
            // company.
            dlg.cM = CFDFunct;
            dlg.ShowDialog();
            dlg.Dispose();
        }

        private void showCBBConfig()
        {
            CFDFunctions.frmFoliosCBB frm = new CFDFunctions.frmFoliosCBB();
            frm.cM = CFDFunct;
            frm.ShowDialog();
            frm.Dispose();
        }
    }
}
