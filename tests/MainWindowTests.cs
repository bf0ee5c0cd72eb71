/*
 * Drives the program's main window through reflection, on a company copied from the sample one
 * with two documents inserted, so each test starts from its own database. Handlers are called by
 * name with Support.Call and private members read with Support.Get. ModalAnswer answers every
 * modal window, with a fixed result or through a handler that fills the form, and records the
 * messages shown as "caption: text". The rows and get helpers read lists and controls back, and
 * the file, editor and document factories build answers for dialogs.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>The main window as the program starts it, on a company made from the sample one.</summary>
[Collection("ui")]
public class MainWindowTests : IDisposable
{
    /// <summary>
    /// The window under test, created after the configuration folder is redirected, so its
    /// application data folder lies in the test's temporary folder.
    /// </summary>
    private readonly geAppCFD.frmMain frm;
    private readonly string company;
    /// <summary>
    /// A second connection to the company's database, used to set up rows and to check what the
    /// window wrote; closed in Dispose.
    /// </summary>
    private readonly OleDbConnection c;
    /// <summary>
    /// Keys of the two documents the constructor inserts: uno of kind 1, nota of kind 2, which the
    /// document list shows as a credit note.
    /// </summary>
    private readonly long uno, nota;

    public MainWindowTests()
    {
        // On Unix, Environment.GetFolderPath(ApplicationData) follows XDG_CONFIG_HOME, so this has
        // to come before the window and the data path below are built.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Support.TempFolder());
        frm = new geAppCFD.frmMain();
        // The program's data folder is named by the window's applicationFolderName field; the
        // company folder inside it takes the sample folder's name.
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), (string)Support.Get(frm, "applicationFolderName"));
        string sample = Path.GetDirectoryName(Support.SampleDatabase);
        company = Path.Combine(data, Path.GetFileName(sample));
        // The empty name creates the company folder itself; the others are the per-document
        // folders, whose files the series test renames.
        foreach (string d in new[] { "", "Templates", "Factura", "NCredito", "Recibo" }) Directory.CreateDirectory(Path.Combine(company, d));
        foreach (string f in Directory.GetFiles(Path.Combine(sample, "Templates"))) File.Copy(f, Path.Combine(company, "Templates", Path.GetFileName(f)));
        File.Copy(Support.SampleDatabase, Path.Combine(company, "database.dge"));
        // The shared appcfg.sys goes in the data folder itself, beside the company folders.
        File.Copy(Path.Combine(Support.Resources, "appcfg.sys"), Path.Combine(data, "appcfg.sys"));
        // The folders every company shares, as the install command copies them.
        foreach (string x in Directory.GetFiles(Support.Resources, "*.xslt", SearchOption.AllDirectories))
        {
            // Each .xslt keeps its path relative to Resources; the +1 skips the separator after
            // the Resources path.
            string to = Path.Combine(data, x.Substring(Support.Resources.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(x, to);
        }
        c = Support.Open(Path.Combine(company, "database.dge"));
        uno = Support.InsertDocument(c, 1);
        nota = Support.InsertDocument(c, 2);
        // The credit note gets round numbers, 100 plus 16 of tax, and no local taxes, so the list
        // totals below can be worked out.
        Support.Scalar(c, "UPDATE Comprobante SET Subtotal=100, Impuesto1=16 WHERE Sys_PK=?", nota);
        Support.Scalar(c, "DELETE FROM OtrosImpuestosLocales WHERE FK_Comprobante=?", nota);
        // A certificate record is created and linked to every block of documents, so sealing finds
        // certificate data.
        long info = Support.Insert(c, "ut_CFDInfo", "uf_noCertificado", "20001000000300000001");
        Support.Scalar(c, "UPDATE BlockDocumentos SET uf_CFDI_Info=?", info);
        // Showing the window may open modal windows; each is answered OK.
        using (new ModalAnswer(DialogResult.OK))
            frm.Show();
    }

    public void Dispose()
    {
        // The connection is closed before the form is disposed.
        c.Close();
        frm.Dispose();
    }

    /// <summary>
    /// Messages shown by modal windows during click and some tests, gathered over the whole test
    /// for later asserts.
    /// </summary>
    private readonly List<string> seen = new List<string>();

    /// <summary>Runs a handler as the user's click does, answering what it asks with OK.</summary>
    private void click(string handler)
    {
        using (ModalAnswer m = new ModalAnswer(DialogResult.OK))
        {
            // The handler gets the window as sender and empty event arguments, as a menu or
            // toolbar click passes them.
            Support.Call(frm, handler, frm, EventArgs.Empty);
            seen.AddRange(m.Seen);
        }
    }
    /// <summary>
    /// Reads a private member of the window by name and casts it to the expected type.
    /// </summary>
    private T get<T>(string name) { return (T)Support.Get(frm, name); }

    private List<string> rows(string list, int columns)
    {
        // Each item becomes its first columns' texts joined by '|', e.g.
        // "Factura|F000007|15/03/2026" for three columns; later columns are dropped.
        return get<ListView>(list).Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(columns).Select(s => s.Text))).ToList();
    }

    private void march2026()
    {
        // Year is typed as text and month picked by index 2; the tests expect both sample
        // documents, dated 15/03/2026, after this call.
        get<ToolStripComboBox>("tsCmbYear").Text = "2026";
        get<ToolStripComboBox>("tsCmbMonth").SelectedIndex = 2;
    }

    [Fact]
    public void TheCompanyOpensOnTheHomePanelAndCanBeChanged()
    {
        // The title ends with the company folder's name.
        Assert.EndsWith(" - " + Path.GetFileName(company), frm.Text);
        Assert.True(get<Panel>("panelPrincipal").Visible);
        // A company opened (here the same one, its logo since removed) shows nothing of the one before.
        System.IO.MemoryStream png = new System.IO.MemoryStream();
        // A 20×10 PNG is stored as the issuer's logo and loaded, so the logo box has an image to
        // lose later.
        using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(20, 10)) b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
        Support.Scalar(c, "UPDATE Emisor SET uf_Logo=?", png.ToArray());
        Support.Call(frm, "loadsLogo");
        Assert.NotNull(get<PictureBox>("sLogo").Image);
        // A selected customer and a previewed document give both panels content that reopening
        // must clear.
        click("tsClientes_Click");
        Assert.NotEqual("", get<Label>("lblCustomerName").Text);
        Support.Call(frm, "showPreview", uno, false);
        Assert.NotEqual("", get<TXTextControl.TextControl>("textControl").Text);
        // The logo is removed from the database first, so any logo left in the box could only come
        // from the company before.
        Support.Scalar(c, "UPDATE Emisor SET uf_Logo=NULL");
        using (ModalAnswer m = new ModalAnswer(DialogResult.OK))
        {
            // This menu item reopens a company; the only question asked is the company choice,
            // answered OK.
            get<ToolStripMenuItem>("toolStripMenuItem1").PerformClick();
            seen.AddRange(m.Seen);
        }
        Assert.Equal(new[] { "Seleccione la empresa: " }, seen);
        Assert.EndsWith(" - " + Path.GetFileName(company), frm.Text);
        Assert.Null(get<PictureBox>("sLogo").Image);
        Assert.Equal("", get<Label>("lblCustomerName").Text);
        Assert.Equal("", get<TXTextControl.TextControl>("textControl").Text);
    }

    [Fact]
    public void DocumentsAreListedWithFiltersTotalsAndPreview()
    {
        click("tsComprobantes_Click");
        using (new ModalAnswer(DialogResult.OK))
            march2026();
        Assert.Equal(new[] { "Factura|F000007|15/03/2026", "Nota Crédito|NC000007|15/03/2026" }, rows("lvwRecords", 3));
        // The credit note is negated and the local withholdings are taken off the total.
        Assert.EndsWith("<OtrasRetenciones>: $ 45.00 <Total:> $ 1,579.00", get<ToolStripStatusLabel>("lblSumInvoice").Text);
        // 1,400 is the invoice's 1,500 less the credit note's 100; the total 1,579 plus the 45 of
        // withholdings is 1,624, that is 224 of net tax on top of 1,400.
        Assert.StartsWith("<Subt>: $ 1,400.00 ", get<ToolStripStatusLabel>("lblSumInvoice").Text);

        // The kind of CFD keeps the documents sealed as such (and the unsealed ones); a status
        // no document has leaves the list empty.
        Support.Insert(c, "ut_CFD", "uf_IVenta", uno, "uf_Tipo", 3);
        // With the invoice recorded as type 3, kind index 1 drops it and keeps the credit note,
        // which has no ut_CFD row.
        ToolStripComboBox tipo = get<ToolStripComboBox>("tsCmbTipo");
        using (new ModalAnswer(DialogResult.OK))
            tipo.SelectedIndex = 1;
        Assert.Equal(new[] { "Nota Crédito" }, rows("lvwRecords", 1));
        // Status index 2 matches neither document.
        using (new ModalAnswer(DialogResult.OK))
            get<ToolStripComboBox>("tsCmbStatus").SelectedIndex = 2;
        Assert.Empty(rows("lvwRecords", 1));
        using (new ModalAnswer(DialogResult.OK))
            get<ToolStripComboBox>("tsCmbStatus").SelectedIndex = 0;
        // Kind back to index 0 and month index 12 bring both documents back.
        using (new ModalAnswer(DialogResult.OK))
        {
            tipo.SelectedIndex = 0;
            get<ToolStripComboBox>("tsCmbMonth").SelectedIndex = 12;
        }
        Assert.Equal(2, rows("lvwRecords", 1).Count);

        // Selecting a document fills the preview with its data.
        using (new ModalAnswer(DialogResult.OK))
            get<ListView>("lvwRecords").Items[0].Selected = true;
        // The preview shows fields as "Name: «value»", here the fiscal name of the selected
        // invoice's customer.
        string customer = (string)Support.Scalar(c, "SELECT NombreFiscal FROM Cliente WHERE Sys_PK=(SELECT Cliente FROM Comprobante WHERE Sys_PK=?)", uno);
        TXTextControl.TextControl preview = get<TXTextControl.TextControl>("textControl");
        Assert.Contains("NombreFiscal: «" + customer + "»", preview.Text);
        // The zoom scales what the preview shows.
        float size = preview.Font.Size;
        // Zoom 200 doubles the preview's font size once setTextControlZoom applies it.
        get<ToolStripComboBox>("tsZoom").Text = "200";
        Support.Call(frm, "setTextControlZoom");
        Assert.Equal(size * 2, preview.Font.Size);

        // The CFD list hides the local-tax columns; totals and status show.
        get<CFDFunctions.cMain>("CFDFunct").tipoComprobanteAGenerar = CFDFunctions.cMain.tipoComprobante.cCFD;
        click("tsComprobantes_Click");
        Assert.Equal(2, rows("lvwRecords", 1).Count);
        Assert.Equal(new[] { "OtrosTralados", "OtrasRetenciones" }, get<ListView>("lvwRecords").Columns.Cast<ColumnHeader>().Where(h => h.Width == 0).Select(h => h.Text));
    }

    [Fact]
    public void CustomersProductsAndTemplatesAreListed()
    {
        // Sample catalogue sizes: two products, fifteen templates, two customers.
        click("tsConceptos_Click");
        Assert.Equal(2, rows("lvwRecords", 1).Count);
        click("tsPlantillas_Click");
        Assert.Equal(15, rows("lvwRecords", 1).Count);
        click("tsClientes_Click");
        ListView list = get<ListView>("lvwRecords");
        Assert.Equal(2, list.Items.Count);
        Assert.StartsWith("Cliente ", list.Items[0].SubItems[1].Text);
        // The customer year and month (index 12) filters reload the pane; the selected customer's
        // name and one document line then show.
        using (new ModalAnswer(DialogResult.OK))
        {
            get<ToolStripComboBox>("tsCustomerYear").Text = "2026";
            get<ToolStripComboBox>("tsCustomerMoth").SelectedIndex = 12;
        }
        using (new ModalAnswer(DialogResult.OK))
            list.Items[0].Selected = true;
        Assert.Equal(list.Items[0].SubItems[1].Text, get<Label>("lblCustomerName").Text);
        Assert.Single(get<ListView>("lvwCustomerInfo").Items);
    }

    /// <summary>Answers a file dialog (Mono's) with the given file.</summary>
    private static Func<Form, bool> file(FileDialog fd, string path)
    {
        // Any other form gives false, so only the dialog's own window is answered here.
        return f =>
        {
            // The dialog's internal form field identifies its window; the path goes into the file
            // name box and the open/save button is clicked.
            if (f != Support.Get(fd, "form")) return false;
            ((ComboBox)Support.Get(fd, "fileNameComboBox")).Text = path;
            ((Button)Support.Get(fd, "openSaveButton")).PerformClick();
            return true;
        };
    }

    [Fact]
    public void TheListIsExportedAndCustomersAreImportedWithTheirLog()
    {
        click("tsConceptos_Click");
        // Exporting to the chosen .xls path writes tab-separated text: a header plus one line per
        // product, three non-blank lines for two products.
        string export = Path.Combine(Support.TempFolder(), "conceptos.xls");
        using (new ModalAnswer(DialogResult.OK, file(get<SaveFileDialog>("saveFileDialog"), export)))
            Support.Call(frm, "tsExport_Click", frm, EventArgs.Empty);
        string[] lines = File.ReadAllLines(export);
        Assert.StartsWith("Código\tDescripción", lines[0]);
        Assert.Equal(3, lines.Count(l => l.Trim() != ""));

        string data = Path.Combine(Support.TempFolder(), "clientes.txt");
        File.WriteAllLines(data, new[] {
            "Codigo\tNombre\tComercial\tRFC\tCURP\tContacto\teMail\tTelefono\tFax\tCalle\tNoExt\tNoInt\tColonia\tCP\tNotas\tCiudad\tNotas",
            "IMP1\tImportado Uno\t\tXAXX010101000\t\t\t\t\t\tCalle 1\t1\t\tCentro\t06000\t\tMEX-DF\t",
            "IMP2\tImportado Dos\t\tXAXX010101000\t\t\t\t\t\tCalle 2\t2\t\tCentro\t06000\t\tNO-EXISTE\t" });
        string log = null;
        click("tsClientes_Click");
        using (new ModalAnswer(DialogResult.OK, f =>
        {
            // The result dialog's text is taken as the log; every other window goes to the
            // file-dialog answer.
            if (f is geAppCFD.dlgResult) { log = ((TextBox)Support.Get(f, "txtResultado")).Text; return false; }
            return file(get<OpenFileDialog>("openFileDialog1"), data)(f);
        }))
            Support.Call(frm, "mnuImportarClientes_Click", frm, EventArgs.Empty);
        Assert.StartsWith("Registros importados correctamente: 1", log);
        Assert.Contains("Error en línea:3. Error al obtener ciudad.", log);
        Assert.Contains("Importado Uno", rows("lvwRecords", 2).Select(r => r.Split('|')[1]));

        // The same importer, later without its progress window, still imports.
        File.WriteAllLines(data, new[] { "Codigo", "IMP3\tImportado Tres\t\tXAXX010101000\t\t\t\t\t\tCalle 3\t3\t\tCentro\t06000\t\tMEX-DF\t" });
        // importClient is called directly on the window's importer with both flags false.
        get<geAppCFD.cImport>("import").importClient(data, false, false);
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM Cliente WHERE Codigo='IMP3'")));
    }

    [Fact]
    public void TheMenusOpenEveryModulesWindows()
    {
        foreach (string h in new[] { "informePorDíaToolStripMenuItem_Click", "informePorClienteToolStripMenuItem_Click", "consecutivoDeDocumentosToolStripMenuItem_Click",
            "blockDeDocumentosToolStripMenuItem_Click", "ciudadesEstadosYPaisesToolStripMenuItem_Click", "mnuConfigCFD_Click", "mnuConfigCBB_Click",
            "mnuReportCFD_Click", "mnuShowReports_Click", "mnuExportCFD_Click" })
        {
            // Each handler opens its window, answered Cancel; the caption of the first message,
            // the text before ':', is recorded after the handler's name.
            using (ModalAnswer m = new ModalAnswer(DialogResult.Cancel))
            {
                Support.Call(frm, h, frm, EventArgs.Empty);
                seen.Add(h + " " + (m.Seen.Count > 0 ? m.Seen[0].Split(':')[0] : ""));
            }
        }
        // Substring drops the handler name and its space, leaving the captions in menu order; the
        // export item opens a folder browser.
        Assert.Equal(new[] { "Ingresos por día", "Ingresos por cliente", "Consecutivo de documentos", "Block de documentos", "Catálogo de ciudades",
            "Configuración de comprobantes fiscales digitales", "Rangos de folios para CBB", "Informe mensual al SAT", "Informes mensuales", "Browse For Folder" },
            seen.Select(s => s.Substring(s.IndexOf(' ') + 1)));
    }

    /// <summary>Fills an editor's text boxes (by field name) and accepts it; a refused one is cancelled.</summary>
    private static Func<Form, bool> editor<T>(Dictionary<string, string> values) where T : Form
    {
        return f =>
        {
            if (!(f is T)) return false;
            foreach (var v in values) ((TextBox)Support.Get(f, v.Key)).Text = v.Value;
            ((Button)Support.Get(f, "btnAceptar")).PerformClick();
            // A refused entry leaves the editor open after Aceptar, so Cancelar closes it and the
            // modal call returns.
            if (f.Visible) ((Button)Support.Get(f, "btnCancelar")).PerformClick();
            return true;
        };
    }

    [Fact]
    public void CustomersAndProductsAreAddedEditedAndKeptWhileUsed()
    {
        click("tsClientes_Click");
        // The RFC is typed in lower case; the saved customer has it upper case and an address in
        // city 1.
        using (ModalAnswer m = new ModalAnswer(DialogResult.OK, editor<geAppCFD.dlgCliente>(new Dictionary<string, string> { { "txtCodigo", "NUEVO" }, { "txtNombreFiscal", "Cliente Nuevo SA" }, { "txtRFC", "xaxx010101000" }, { "txteMail", "nuevo@ejemplo.mx" } })))
            Support.Call(frm, "tsAdd_Click", frm, EventArgs.Empty);
        Assert.Equal("XAXX010101000", Support.Scalar(c, "SELECT RFC FROM Cliente WHERE Codigo=?", "NUEVO"));
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT ICiudad FROM Domicilio WHERE Sys_PK=(SELECT Domicilio1 FROM Cliente WHERE Codigo=?)", "NUEVO")));
        Assert.Contains("Cliente Nuevo SA", rows("lvwRecords", 2).Select(r => r.Split('|')[1]));

        ModalAnswer duplicate;
        // The same code again: the editor refuses it with a message and is then cancelled.
        using (duplicate = new ModalAnswer(DialogResult.OK, editor<geAppCFD.dlgCliente>(new Dictionary<string, string> { { "txtCodigo", "NUEVO" }, { "txtNombreFiscal", "Otro" } })))
            Support.Call(frm, "tsAdd_Click", frm, EventArgs.Empty);
        Assert.Contains("Comprobantes fiscales digitales: Ya existe un cliente con el código NUEVO.", duplicate.Seen);

        // A customer with documents is kept; one without is deleted.
        ListView list = get<ListView>("lvwRecords");
        // The invoice's customer has documents, so delete gives false even with Yes to every
        // question.
        long conDocumentos = Convert.ToInt64(Support.Scalar(c, "SELECT Cliente FROM Comprobante WHERE Sys_PK=?", uno));
        using (ModalAnswer kept = new ModalAnswer(DialogResult.Yes))
        {
            Assert.False((bool)Support.Call(frm, "delete", conDocumentos, Support.Get(frm, "currModule")));
            Assert.Equal(new[] { "Comprobantes fiscales digitales: No se puede eliminar el cliente porque tiene comprobantes relacionados." }, kept.Seen);
        }
        long nuevo = Convert.ToInt64(Support.Scalar(c, "SELECT Sys_PK FROM Cliente WHERE Codigo=?", "NUEVO"));
        // On failure the assert message lists the messages seen.
        using (ModalAnswer yes = new ModalAnswer(DialogResult.Yes))
            Assert.True((bool)Support.Call(frm, "delete", nuevo, Support.Get(frm, "currModule")), string.Join("/", yes.Seen));
        Assert.Equal(0L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM Cliente WHERE Codigo=?", "NUEVO")));

        click("tsConceptos_Click");
        // A product entered with only code, description and price gets tax 16 and unit Pieza.
        using (new ModalAnswer(DialogResult.OK, editor<geAppCFD.dlgProducto>(new Dictionary<string, string> { { "txtCodigo", "SERV" }, { "txtDescripcion", "Servicio nuevo" }, { "txtPrecio", "250.5" } })))
            Support.Call(frm, "tsAdd_Click", frm, EventArgs.Empty);
        Assert.Equal(16.0, Convert.ToDouble(Support.Scalar(c, "SELECT Impuesto1 FROM Producto WHERE Codigo=?", "SERV")));
        Assert.Equal("Pieza", Support.Scalar(c, "SELECT Unidad FROM Producto WHERE Codigo=?", "SERV"));
        // The product on the invoice's line is refused deletion the same way.
        long usado = Convert.ToInt64(Support.Scalar(c, "SELECT IProducto FROM DComprobante WHERE FKComprobante=?", uno));
        using (ModalAnswer kept = new ModalAnswer(DialogResult.Yes))
        {
            Assert.False((bool)Support.Call(frm, "delete", usado, Support.Get(frm, "currModule")));
            Assert.Equal(new[] { "Comprobantes fiscales digitales: No se puede eliminar el concepto porque está en comprobantes." }, kept.Seen);
        }
    }

    [Fact]
    public void DocumentsAreSealedStampedMailedAndCancelled()
    {
        // The sample's test certificate, key and password; the password is saved encrypted by
        // EncrytString, and a PFX is built from it.
        string certificates = Path.Combine(Path.GetDirectoryName(Support.SampleDatabase), "cer_digital_ejemplo_SAT");
        string password = File.ReadAllText(Path.Combine(certificates, "Contraseña de Clave Privada.txt"));
        CFDFunctions.cMain cfd = (CFDFunctions.cMain)Support.Get(frm, "CFDFunct");
        Support.Scalar(c, "UPDATE ut_CFDInfo SET uf_Certificado=?, uf_LLavePrivada=?, uf_Clave=?, uf_PFX=?", Path.Combine(certificates, "aaa010101aaa_CSD_01.cer"), Path.Combine(certificates, "aaa010101aaa_CSD_01.key"), cfd.EncrytString(password), CFDITests.pfx(password));
        // Automatic stamping off, so sealing and stamping are two separate actions: the seal
        // leaves the document pending its fiscal digital stamp.
        cfd.arrVars.Find(v => v.Nombre == CFDFunctions.cVars.varTimbresGeneracionAutomatica()).Valor = "0";
        click("tsComprobantes_Click");
        march2026();
        // The row is selected again before each action that works on the selected document.
        get<ListView>("lvwRecords").Items[0].Selected = true;
        click("tsCreateCFD_Click");
        Assert.Contains("Comprobantes fiscales digitales: Comprobante guardado correctamente. PENDIENTE TIMBRE FISCAL DIGITAL", seen);
        get<ListView>("lvwRecords").Items[0].Selected = true;
        click("tsCreateTFD_Click");
        Assert.Contains("Comprobantes fiscales digitales: Comprobante CFDI generado correctamente", seen);
        // Stamping writes the SAT folio into ut_CFD.
        Assert.NotEqual(DBNull.Value, Support.Scalar(c, "SELECT uf_FolioSAT FROM ut_CFD WHERE uf_IVenta=?", uno));

        // Mailed to the customer over the SMTP server of the settings, here a listener on this machine.
        System.Net.Sockets.TcpListener server = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        // Port 0 lets the system pick a free port, read back from the endpoint and written into
        // the mail settings.
        server.Start();
        int port = ((System.Net.IPEndPoint)server.LocalEndpoint).Port;
        string received = null;
        // The listener runs on its own thread, since sending the mail blocks the test thread until
        // the exchange ends.
        System.Threading.Thread smtp = new System.Threading.Thread(() => received = Support.SmtpReceive(server));
        smtp.Start();
        // The customer gets an address, and the sender, server, port and subject settings are
        // changed in memory through arrVars.
        Support.Scalar(c, "UPDATE Cliente SET eMail=? WHERE Sys_PK=(SELECT Cliente FROM Comprobante WHERE Sys_PK=?)", "cliente@ejemplo.mx", uno);
        foreach (var v in new Dictionary<string, string> { { CFDFunctions.cVars.varMail(), "facturas@ejemplo.mx" }, { CFDFunctions.cVars.varMailSMPT(), "127.0.0.1" }, { CFDFunctions.cVars.varMailPort(), port.ToString() }, { CFDFunctions.cVars.varMailAsunto(), "Su factura" } })
            cfd.arrVars.Find(x => x.Nombre == v.Key).Valor = v.Value;
        get<ListView>("lvwRecords").Items[0].Selected = true;
        click("tsSendMail_Click");
        // Waits up to 10 seconds for the exchange, then stops the listener; the text received
        // holds the recipient, the subject and the CFDI attachment's file name.
        smtp.Join(10000);
        server.Stop();
        Assert.Contains("RCPT TO:<cliente@ejemplo.mx>", received);
        Assert.Contains("Subject: Su factura", received);
        Assert.Contains(".cfdi.xml", received);

        // Deleting a stamped document cancels it at the provider and marks it cancelled.
        using (ModalAnswer cancel = new ModalAnswer(DialogResult.Yes))
            Assert.True((bool)Support.Call(frm, "delete", uno, Support.Get(frm, "currModule")), string.Join("/", cancel.Seen));
        Assert.Equal(99L, Convert.ToInt64(Support.Scalar(c, "SELECT Status FROM Comprobante WHERE Sys_PK=?", uno)));
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT uf_CanceladoSAT FROM ut_CFD WHERE uf_IVenta=?", uno)));
        // An unsealed document goes away with its lines.
        using (new ModalAnswer(DialogResult.Yes))
            Assert.True((bool)Support.Call(frm, "delete", nota, Support.Get(frm, "currModule")));
        Assert.Equal(0L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM DComprobante WHERE FKComprobante=?", nota)));
    }

    [Fact]
    public void TemplatesAreOpenedInTheDesignerAndDeletedWithTheirSources()
    {
        click("tsPlantillas_Click");
        ListView list = get<ListView>("lvwRecords");
        list.Items[0].Selected = true;
        // The template's key is taken from the row's Tag to check its detail rows after deletion.
        long pk = Convert.ToInt64(list.Items[0].Tag);
        // Other windows are answered No; the designer is closed through its FormClosing handler
        // and disposed, as a user closing it would.
        using (ModalAnswer m = new ModalAnswer(DialogResult.No, f =>
        {
            if (!(f is dsgnTemplateTXTC.dlgTemplate)) return false;
            Support.Call(f, "dlgTemplate_FormClosing", f, new FormClosingEventArgs(CloseReason.UserClosing, false));
            f.Dispose();
            return true;
        }))
            Support.Call(frm, "tsEdit_Click", frm, EventArgs.Empty);
        list.Items[0].Selected = true;
        // Deleting, confirmed Yes, removes the template's DPlantilla rows and its list row, 15
        // down to 14.
        using (new ModalAnswer(DialogResult.Yes))
            Support.Call(frm, "tsDel_Click", frm, EventArgs.Empty);
        Assert.Equal(0L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM DPlantilla WHERE IPlantilla=?", pk)));
        Assert.Equal(14, list.Items.Count);
    }

    /// <summary>Fills the document editor: the first customer, the lines (product, quantity) and its extra fields.</summary>
    private static Func<Form, bool> document(long[][] lines, Dictionary<string, string> fields, Func<Form, bool> locales = null)
    {
        return f =>
        {
            // The locales handler is tried first, since the local-taxes dialog opens from inside
            // this editor when btnLocales is clicked.
            if (locales != null && locales(f)) return true;
            if (!(f is UIInvoice.dlgComprobante)) return false;
            DataGridView grid = (DataGridView)Support.Get(f, "dgLineas");
            foreach (long[] l in lines)
            {
                // The product is picked in the new row's list, which fills the line.
                int r = grid.NewRowIndex;
                // Editing the new row's first cell gives a ComboBox of data rows; the product is
                // chosen by its Sys_PK, then productoElegido fills the line.
                grid.CurrentCell = grid.Rows[r].Cells[0];
                grid.BeginEdit(false);
                ComboBox list = (ComboBox)grid.EditingControl;
                list.SelectedIndex = list.Items.Cast<System.Data.DataRowView>().ToList().FindIndex(p => Convert.ToInt64(p["Sys_PK"]) == l[0]);
                Support.Call(f, "productoElegido", list, EventArgs.Empty);
                // DoEvents lets the grid finish updating before the quantity, which choosing a
                // product sets to 1, is replaced.
                Application.DoEvents();
                Assert.Equal("1", grid.Rows[r].Cells["Cantidad"].Value);
                grid.Rows[r].Cells["Cantidad"].Value = l[1].ToString();
            }
            foreach (var v in fields) ((TextBox)Support.Get(f, v.Key)).Text = v.Value;
            if (locales != null) ((Button)Support.Get(f, "btnLocales")).PerformClick();
            ((Button)Support.Get(f, "btnAceptar")).PerformClick();
            // A refused document leaves the editor open; Cancelar ends its modal loop.
            if (f.Visible) ((Button)Support.Get(f, "btnCancelar")).PerformClick();
            return true;
        };
    }

    [Fact]
    public void DocumentsAreEnteredWithLinesTaxesAndFolio()
    {
        long p1 = Convert.ToInt64(Support.Scalar(c, "SELECT MIN(Sys_PK) FROM Producto"));
        // A second product at 200 with no tax, so the totals tell taxed and untaxed lines apart.
        long p2 = Support.Insert(c, "Producto", "Codigo", "LIB", "Descripcion", "Libro", "Unidad", "Pieza", "Precio", 200.0, "Impuesto1", 0.0);
        click("tsComprobantes_Click");
        // Last folio of block 1 before entry; the new document takes before + 1 and the block
        // moves to it.
        long before = Convert.ToInt64(Support.Scalar(c, "SELECT FUltimo FROM BlockDocumentos WHERE Sys_PK=1"));
        // Answers the local-taxes dialog with one withholding, ISN at 2% for 20, which is saved as
        // -20.
        Func<Form, bool> isn = f =>
        {
            if (!(f is UIInvoice.dlgOtrosImpuestosLocales)) return false;
            DataGridView g = (DataGridView)Support.Get(f, "dGrid");
            g.Rows[0].Cells["Nombre"].Value = "ISN";
            g.Rows[0].Cells["Tasa"].Value = 2.0;
            g.Rows[0].Cells["Importe"].Value = 20.0;
            g.Rows[0].Cells["TipoImpuesto"].Value = "1. Retención";
            Support.Call(f, "btnAceptar_Click", f, EventArgs.Empty);
            return true;
        };
        using (new ModalAnswer(DialogResult.OK, document(new[] { new[] { p1, 2L }, new[] { p2, 1L } }, new Dictionary<string, string> { { "txtMetodoPago", "Efectivo" } }, isn)))
            Support.Call(frm, "tsAddFacturaD_Click", frm, EventArgs.Empty);
        long doc = Convert.ToInt64(Support.Scalar(c, "SELECT MAX(Sys_PK) FROM Comprobante"));
        Assert.Equal(before + 1, Convert.ToInt64(Support.Scalar(c, "SELECT Folio FROM Comprobante WHERE Sys_PK=?", doc)));
        Assert.Equal(before + 1, Convert.ToInt64(Support.Scalar(c, "SELECT FUltimo FROM BlockDocumentos WHERE Sys_PK=1")));
        // 2 × p1 + 1 × 200 gives 2,200, so p1 is 1,000; the tax of 320 is 16% of the 2,000 of the
        // taxed line only.
        Assert.Equal(2200.0, Convert.ToDouble(Support.Scalar(c, "SELECT Subtotal FROM Comprobante WHERE Sys_PK=?", doc)));
        Assert.Equal(320.0, Convert.ToDouble(Support.Scalar(c, "SELECT Impuesto1 FROM Comprobante WHERE Sys_PK=?", doc)));
        Assert.Equal(0.0, Convert.ToDouble(Support.Scalar(c, "SELECT RetencionISR FROM Comprobante WHERE Sys_PK=?", doc)));
        Assert.Equal(2L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM DComprobante WHERE FKComprobante=?", doc)));
        Assert.Equal(-20.0, Convert.ToDouble(Support.Scalar(c, "SELECT Importe FROM OtrosImpuestosLocales WHERE FK_Comprobante=?", doc)));

        // The customer pane lists it, paid cash (the editor's first choice); moving from customer to customer asks nothing.
        click("tsClientes_Click");
        ListView customers = get<ListView>("lvwRecords");
        ModalAnswer asked;
        // Moving between customers must ask nothing, so the answerer's Seen stays empty.
        using (asked = new ModalAnswer(DialogResult.OK))
        {
            customers.Items[1].Selected = true;
            long cliente = Convert.ToInt64(Support.Scalar(c, "SELECT Cliente FROM Comprobante WHERE Sys_PK=?", doc));
            customers.Items.Cast<ListViewItem>().Single(i => Convert.ToInt64(i.Tag) == cliente).Selected = true;
        }
        Assert.Empty(asked.Seen);
        Assert.EndsWith("|Contado", rows("lvwCustomerInfo", 12).Single());
        click("tsComprobantes_Click");

        // A rent receipt needs its predial account and carries the withholdings, the sum of its lines'.
        ModalAnswer refused;
        // Without a predial account the rent receipt is refused and then cancelled.
        using (refused = new ModalAnswer(DialogResult.OK, document(new[] { new[] { p2, 5L } }, new Dictionary<string, string>())))
            Support.Call(frm, "tsAddReciboArrendamiento_Click", frm, EventArgs.Empty);
        Assert.Contains("Comprobantes fiscales digitales: Escriba el número de cuenta predial del inmueble.", refused.Seen);
        // Two lines of 5 × 200 = 1,000 each; each carries 100 of ISR and 106.67 of IVA withheld,
        // summing to 200 and 213.34; the receipt is stored as document kind 3.
        using (new ModalAnswer(DialogResult.OK, document(new[] { new[] { p2, 5L }, new[] { p2, 5L } }, new Dictionary<string, string> { { "txtPredial", "PRED-9" } })))
            Support.Call(frm, "tsAddReciboArrendamiento_Click", frm, EventArgs.Empty);
        long renta = Convert.ToInt64(Support.Scalar(c, "SELECT MAX(Sys_PK) FROM Comprobante"));
        Assert.Equal(3L, Convert.ToInt64(Support.Scalar(c, "SELECT Documento FROM Comprobante WHERE Sys_PK=?", renta)));
        Assert.Equal("PRED-9", Support.Scalar(c, "SELECT NumeroCuentaPredial FROM Comprobante WHERE Sys_PK=?", renta));
        Assert.Equal(200.0, Convert.ToDouble(Support.Scalar(c, "SELECT RetencionISR FROM Comprobante WHERE Sys_PK=?", renta)));
        Assert.Equal(213.34, Convert.ToDouble(Support.Scalar(c, "SELECT RetencionIVA FROM Comprobante WHERE Sys_PK=?", renta)));
    }

    [Fact]
    public void ConstanciasTotalTheWithholdingsByCustomerAndCloseBackToTheMainView()
    {
        // Two invoices with withholdings of 100/106.67 and 50/0; the last row sums them to 150 and
        // 106.67 and has an empty third column.
        Support.Scalar(c, "UPDATE Comprobante SET RetencionISR=100, RetencionIVA=106.67 WHERE Sys_PK=?", uno);
        long otro = Support.InsertDocument(c, 1);
        Support.Scalar(c, "UPDATE Comprobante SET RetencionISR=50, RetencionIVA=0 WHERE Sys_PK=?", otro);
        click("tsConstancias_Click");
        // The constancias window opens as the only MDI child and hides the home panel until it is
        // closed.
        Form child = frm.MdiChildren.Single();
        ((DateTimePicker)child.Controls["dtDesde"]).Value = new DateTime(2026, 3, 1);
        ((DateTimePicker)child.Controls["dtHasta"]).Value = new DateTime(2026, 3, 31);
        ((Button)child.Controls["btnConsultar"]).PerformClick();
        // Amounts are compared in the window's own currencyFormat, and the first two rows without
        // regard to their order.
        string money = get<string>("currencyFormat");
        List<string> listed = ((ListView)child.Controls["lvwRetenciones"]).Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text + "|" + i.SubItems[4].Text + "|" + i.SubItems[5].Text).ToList();
        Assert.Equal(new[] { "1|" + 100.0.ToString(money) + "|" + 106.67.ToString(money), "1|" + 50.0.ToString(money) + "|" + 0.0.ToString(money) }.OrderBy(x => x), listed.Take(2).OrderBy(x => x));
        Assert.Equal("|" + 150.0.ToString(money) + "|" + 106.67.ToString(money), listed.Last());
        Assert.False(get<Control>("panelPrincipal").Visible);
        ((Button)child.Controls["btnCerrar"]).PerformClick();
        Assert.True(get<Control>("panelPrincipal").Visible);
        Assert.Empty(frm.MdiChildren);
    }

    [Fact]
    public void ABlocksSeriesChangeRenamesItsDocumentsFiles()
    {
        // A second block with series FB for document 1, so typing fb collides once it is
        // upper-cased.
        Support.Insert(c, "BlockDocumentos", "Serie", "FB", "Documento", 1L, "FUltimo", 0L);
        // Files for the invoice's folio F000007, as .xml and .cfdi.xml, to be renamed with the new
        // series.
        foreach (string x in new[] { ".xml", ".cfdi.xml" }) File.WriteAllText(Path.Combine(company, "Factura", "F000007" + x), "<x/>");
        ModalAnswer m;
        using (m = new ModalAnswer(DialogResult.OK, f =>
        {
            // Three tries: empty series, then fb, refused as FB is taken, then g, stored as G.
            if (!(f is geAppCFD.dlgChgBlok)) return false;
            ((Button)Support.Get(f, "btnAceptar")).PerformClick();
            ((TextBox)Support.Get(f, "txtSerie")).Text = "fb";
            ((Button)Support.Get(f, "btnAceptar")).PerformClick();
            ((TextBox)Support.Get(f, "txtSerie")).Text = "g";
            ((Button)Support.Get(f, "btnAceptar")).PerformClick();
            return true;
        }))
            Support.Call(frm, "cambiarLaSerieDeBlockToolStripMenuItem_Click", frm, EventArgs.Empty);
        Assert.Contains("Cambiar la serie de un block: Escriba una serie para este block.", m.Seen);
        Assert.Contains("Cambiar la serie de un block: Serie incorrecta. Ya existe un registo para el documento seleccionado con la misma serie.", m.Seen);
        Assert.Equal("G", Support.Scalar(c, "SELECT Serie FROM BlockDocumentos WHERE Sys_PK=1"));
        // Both files are renamed from F000007 to G000007.
        Assert.Equal(new[] { "G000007.cfdi.xml", "G000007.xml" }, Directory.GetFiles(Path.Combine(company, "Factura"), "?0000*").Select(Path.GetFileName).OrderBy(x => x));
    }

    [Fact]
    public void TheUsersDataIsEditedAndAnEmptyFieldRefused()
    {
        ModalAnswer m;
        using (m = new ModalAnswer(DialogResult.OK, f =>
        {
            if (!(f is geAppCFD.dlgUserProp)) return false;
            // The accept button is found by its caption.
            Button ok = f.Controls.OfType<Button>().First(b => b.Text == "&Aceptar");
            ((TextBox)Support.Get(f, "txtNombre")).Text = " ";
            ok.PerformClick();
            ((TextBox)Support.Get(f, "txtCodigo")).Text = "ana";
            ((TextBox)Support.Get(f, "txtNombre")).Text = "Ana López";
            ok.PerformClick();
            return true;
        }))
            Support.Call(frm, "tsDatosUsuario_Click", frm, EventArgs.Empty);
        Assert.Contains("Datos del usuario: Escriba el código y el nombre del usuario.", m.Seen);
        Assert.Equal("ANA|Ana López", Support.Scalar(c, "SELECT Codigo & '|' & Nombre FROM Usuario"));
        Assert.Equal("ANA", get<EDAS.eMSAccess.eTable>("currUser").field("Codigo").value);
    }

    [Fact]
    public void TheAccountIsReadFromItsSettingAndTheServiceRefusesTheCheck()
    {
        click("tsInformacion_Click");
        Assert.Contains(seen, s => s.Contains("Versión del ejecutable"));
        // With this setting at '1' and the company reopened, the same handler opens the account
        // dialog instead of the version information.
        Support.Scalar(c, "UPDATE Configuracion SET Valor='1' WHERE Nombre='VEXE0015'");
        Support.Call(frm, "openCompany", Path.GetFileName(company));
        ModalAnswer m;
        using (m = new ModalAnswer(DialogResult.OK, f =>
        {
            // A check with no user is refused; with user and password the account service is
            // unreachable; Cancel then leaves the setting as it was.
            if (!(f is geAppCFD.dlgInitAccount)) return false;
            ((Button)Support.Get(f, "btnCheckAcc")).PerformClick();
            ((TextBox)Support.Get(f, "txtUser")).Text = "ana";
            ((TextBox)Support.Get(f, "txtPWD")).Text = "secreta";
            ((Button)Support.Get(f, "btnCheckAcc")).PerformClick();
            ((Button)Support.Get(f, "btnCancel")).PerformClick();
            return true;
        }))
            Support.Call(frm, "tsInformacion_Click", frm, EventArgs.Empty);
        Assert.Contains(m.Seen, s => s.EndsWith(": Escriba el nombre de usuario."));
        Assert.Contains(m.Seen, s => s.EndsWith(": No fue posible verificar la cuenta: el servicio de cuentas no está disponible."));
        Assert.Equal("1", Support.Scalar(c, "SELECT Valor FROM Configuracion WHERE Nombre='VEXE0015'"));
    }

    [Fact]
    public void TheIssuersDataIsSavedWithItsExpeditionAddressRegimesAndLogo()
    {
        string logo = Path.Combine(company, "logo.png");
        using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(20, 10)) b.Save(logo, System.Drawing.Imaging.ImageFormat.Png);
        ModalAnswer m;
        using (m = new ModalAnswer(DialogResult.OK, f =>
        {
            if (!(f is geAppCFD.dlgEmisor)) return false;
            Button ok = f.Controls.OfType<Button>().First(b => b.Text == "&Aceptar");
            ((TextBox)Support.Get(f, "txtRFC")).Text = "";
            ok.PerformClick();
            ((TextBox)Support.Get(f, "txtRFC")).Text = "bbb020202bbb";
            ((CheckBox)Support.Get(f, "chkMismoDomicilio")).Checked = false;
            ((TextBox[])Support.Get(f, "dirExpedicion"))[0].Text = "Sucursal Norte";
            ((TextBox)Support.Get(f, "txtRegimenes")).Text = "Régimen A\r\nRégimen B";
            ((TextBox)Support.Get(f, "txtLogo")).Text = logo;
            ok.PerformClick();
            return true;
        }))
            Support.Call(frm, "tsInformacionEmpresa_Click", frm, EventArgs.Empty);
        Assert.Contains(m.Seen, s => s.EndsWith(": Escriba el nombre fiscal y el RFC del emisor."));
        Assert.Equal("BBB020202BBB|0|Sucursal Norte", Support.Scalar(c, "SELECT Emisor.RFC & '|' & Emisor.DFiscalComoDExpedicion & '|' & Domicilio.DirCalle FROM Emisor INNER JOIN Domicilio ON Emisor.DomicilioExpedicion=Domicilio.Sys_PK"));
        Assert.Equal(2L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM RegimenEmisor")));
        Assert.Equal(File.ReadAllBytes(logo), (byte[])Support.Scalar(c, "SELECT uf_Logo FROM Emisor"));
        Assert.NotNull(get<PictureBox>("sLogo").Image);
        // The saved issuer reaches CFDFunct's issuer data too.
        Assert.Equal("BBB020202BBB", get<CFDFunctions.cMain>("CFDFunct").infoEmisor.Emisor.RFC);
    }

    [Fact]
    public void AnOptionChangesTheListsDateFormatAndABadNumberIsRefused()
    {
        ModalAnswer m;
        using (m = new ModalAnswer(DialogResult.OK, f =>
        {
            if (!(f is geAppCFD.dlgOpciones)) return false;
            // The options dialog keeps its editors in valores, keyed by setting name.
            Dictionary<string, Control> v = (Dictionary<string, Control>)Support.Get(f, "valores");
            Button ok = f.Controls.OfType<Button>().First(b => b.Text == "&Aceptar");
            // "x" is refused; 8 is then saved, and the date format given to VEXE0004 is the one
            // the document list uses.
            v["VEXE0007"].Text = "x";
            ok.PerformClick();
            v["VEXE0007"].Text = "8";
            v["VEXE0004"].Text = "yyyy-MM-dd";
            ok.PerformClick();
            return true;
        }))
            Support.Call(frm, "tsOpciones_Click", frm, EventArgs.Empty);
        Assert.Contains(m.Seen, s => s.EndsWith(": Escriba un número mayor o igual a cero."));
        Assert.Equal("8", Support.Scalar(c, "SELECT Valor FROM Configuracion WHERE Nombre='VEXE0007'"));
        click("tsComprobantes_Click");
        march2026();
        Assert.Equal("Factura|F000007|2026-03-15", rows("lvwRecords", 3)[0]);
    }

    [Fact]
    public void TheWizardStoresTheKindOfDocumentAndGoesThroughTheSetUpDialogs()
    {
        List<Type> opened = new List<Type>();
        // Every window is recorded and answered Cancel, except the wizard's first step.
        using (new ModalAnswer(DialogResult.Cancel, f =>
        {
            opened.Add(f.GetType());
            // The wizard is a plain Form told apart by its caption; kind index 2 and Siguiente
            // store "2" and switch the generator to cCFDI_CBB.
            if (f.Text != "Asistente de configuración") return false;
            ((ComboBox)f.Controls["cmbTipo"]).SelectedIndex = 2;
            ((Button)f.Controls["btnSiguiente"]).PerformClick();
            return true;
        }))
            Support.Call(frm, "btnAsistente_Click", frm, EventArgs.Empty);
        Assert.Equal("2", Support.Scalar(c, "SELECT Valor FROM Configuracion WHERE Nombre='VEXE0012'"));
        Assert.Equal(CFDFunctions.cMain.tipoComprobante.cCFDI_CBB, get<CFDFunctions.cMain>("CFDFunct").tipoComprobanteAGenerar);
        // Distinct keeps the order of first opening: wizard, issuer, CFD settings, CBB folio
        // ranges, blocks.
        Assert.Equal(new[] { typeof(Form), typeof(geAppCFD.dlgEmisor), typeof(CFDFunctions.dlgConfig), typeof(CFDFunctions.frmFoliosCBB), typeof(UIInvoice.frmBlockDocumentos) }, opened.Distinct());
    }

    [Fact]
    public void TheDatabaseWindowListsTablesAndTheirRows()
    {
        click("mnuDataBase_Click");
        // The database window is still open after the click returns, so it is found among the open
        // forms and disposed at the end.
        geAppCFD.frmDataBase db = Application.OpenForms.Cast<Form>().OfType<geAppCFD.frmDataBase>().Single();
        ComboBox tables = (ComboBox)Support.Get(db, "cmbTablas");
        // The table list includes stored queries; selecting Cliente counts its two rows.
        Assert.Contains("qrySumOtrosImpuestosLocales", tables.Items.Cast<object>().Select(t => t.ToString()));
        tables.SelectedItem = "Cliente";
        Assert.Equal("2 registros", ((Label)Support.Get(db, "lblRegistros")).Text);
        db.Dispose();
    }

    [Fact]
    public void CurrenciesAreAddedAndOneInUseIsKept()
    {
        List<string> listed = null;
        ModalAnswer m;
        using (m = new ModalAnswer(DialogResult.Yes, f =>
        {
            // The editor opened by btnAgregar is filled with usd at 17.5; the currency window then
            // lists codes with rates to four decimals, refuses to delete MXN, and is closed.
            if (f is geAppCFD.dlgDivisa)
                return editor<geAppCFD.dlgDivisa>(new Dictionary<string, string> { { "txtCodigo", "usd" }, { "txtDescripcion", "Dólar" }, { "txtTipoCambio", "17.5" } })(f);
            if (!(f is geAppCFD.frmDivisas)) return false;
            ((Button)f.Controls["btnAgregar"]).PerformClick();
            ListView l = (ListView)Support.Get(f, "lvwDivisas");
            listed = l.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[2].Text).ToList();
            l.Items.Cast<ListViewItem>().First(i => i.Text == "MXN").Selected = true;
            ((Button)f.Controls["btnEliminar"]).PerformClick();
            f.Close();
            return true;
        }))
            Support.Call(frm, "divisasToolStripMenuItem_Click", frm, EventArgs.Empty);
        Assert.Equal(new[] { "MXN|1.0000", "USD|17.5000" }, listed);
        Assert.Contains("Comprobantes fiscales digitales: No se puede eliminar la divisa porque hay comprobantes en ella.", m.Seen);
        // The toolbar's currency combo is refreshed with the new code.
        Assert.Equal(new[] { "MXN", "USD" }, get<ToolStripComboBox>("tsCmbDivisa").Items.Cast<object>().Select(o => o.ToString()));
    }
    [Fact]
    public void F1AndTheHelpButtonsHandTheProgramFoldersHelpFileToTheSystem()
    {
        // By default the help file is ayuda.chm in the program's folder.
        Assert.Equal(Path.Combine(Application.StartupPath, "ayuda.chm"), get<string>("helpCHMFile"));
        // Mono's shell-execute opens no documents or addresses (it never reaches xdg-open), but it runs an
        // executable file itself; so the help file here is a script that writes down each time it is opened.
        string help = Path.Combine(Support.TempFolder(), "ayuda.chm"), log = help + ".log";
        Support.Set(frm, "helpCHMFile", help);
        File.WriteAllText(help, "#!/bin/sh\necho opened >> \"$0.log\"\n");
        System.Diagnostics.Process.Start("chmod", "+x \"" + help + "\"").WaitForExit();
        Support.Call(frm, "frmMain_KeyDown", frm, new KeyEventArgs(Keys.F1));
        click("tsUIAyuda_Click");
        click("btnAyuda_Click");
        // The script runs apart from the test, so this waits up to 50 × 100 ms for the three lines
        // written by F1 and the two help buttons.
        for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 3); i++) System.Threading.Thread.Sleep(100);
        Assert.Equal(3, File.ReadAllLines(log).Length);
    }
}
