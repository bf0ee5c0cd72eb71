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
    private readonly geAppCFD.frmMain frm;
    private readonly string company;
    private readonly OleDbConnection c;
    private readonly long uno, nota;

    public MainWindowTests()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Support.TempFolder());
        frm = new geAppCFD.frmMain();
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), (string)Support.Get(frm, "applicationFolderName"));
        string sample = Path.GetDirectoryName(Support.SampleDatabase);
        company = Path.Combine(data, Path.GetFileName(sample));
        foreach (string d in new[] { "", "Templates", "Factura", "NCredito", "Recibo" }) Directory.CreateDirectory(Path.Combine(company, d));
        foreach (string f in Directory.GetFiles(Path.Combine(sample, "Templates"))) File.Copy(f, Path.Combine(company, "Templates", Path.GetFileName(f)));
        File.Copy(Support.SampleDatabase, Path.Combine(company, "database.dge"));
        File.Copy(Path.Combine(Support.Resources, "appcfg.sys"), Path.Combine(data, "appcfg.sys"));
        c = Support.Open(Path.Combine(company, "database.dge"));
        uno = Support.InsertDocument(c, 1);
        nota = Support.InsertDocument(c, 2);
        Support.Scalar(c, "UPDATE Comprobante SET Subtotal=100, Impuesto1=16 WHERE Sys_PK=?", nota);
        Support.Scalar(c, "DELETE FROM OtrosImpuestosLocales WHERE FK_Comprobante=?", nota);
        long info = Support.Insert(c, "ut_CFDInfo", "uf_noCertificado", "20001000000300000001");
        Support.Scalar(c, "UPDATE BlockDocumentos SET uf_CFDI_Info=?", info);
        using (new ModalAnswer(DialogResult.OK))
            frm.Show();
    }

    public void Dispose()
    {
        c.Close();
        frm.Dispose();
    }

    private readonly List<string> seen = new List<string>();

    /// <summary>Runs a handler as the user's click does, answering what it asks with OK.</summary>
    private void click(string handler)
    {
        using (ModalAnswer m = new ModalAnswer(DialogResult.OK))
        {
            Support.Call(frm, handler, frm, EventArgs.Empty);
            seen.AddRange(m.Seen);
        }
    }
    private T get<T>(string name) { return (T)Support.Get(frm, name); }

    private List<string> rows(string list, int columns)
    {
        return get<ListView>(list).Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(columns).Select(s => s.Text))).ToList();
    }

    private void march2026()
    {
        get<ToolStripComboBox>("tsCmbYear").Text = "2026";
        get<ToolStripComboBox>("tsCmbMonth").SelectedIndex = 2;
    }

    [Fact]
    public void TheCompanyOpensOnTheHomePanelAndCanBeChanged()
    {
        Assert.EndsWith(" - " + Path.GetFileName(company), frm.Text);
        Assert.True(get<Panel>("panelPrincipal").Visible);
        click("bnCambiarE_Click");
        Assert.Equal(new[] { "Seleccione la empresa: " }, seen);
        Assert.EndsWith(" - " + Path.GetFileName(company), frm.Text);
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
        Assert.StartsWith("<Subt>: $ 1,400.00 ", get<ToolStripStatusLabel>("lblSumInvoice").Text);

        // The kind of CFD keeps the documents sealed as such (and the unsealed ones); a status
        // no document has leaves the list empty.
        Support.Insert(c, "ut_CFD", "uf_IVenta", uno, "uf_Tipo", 3);
        ToolStripComboBox tipo = get<ToolStripComboBox>("tsCmbTipo");
        using (new ModalAnswer(DialogResult.OK))
            tipo.SelectedIndex = 1;
        Assert.Equal(new[] { "Nota Crédito" }, rows("lvwRecords", 1));
        using (new ModalAnswer(DialogResult.OK))
            get<ToolStripComboBox>("tsCmbStatus").SelectedIndex = 2;
        Assert.Empty(rows("lvwRecords", 1));
        using (new ModalAnswer(DialogResult.OK))
            get<ToolStripComboBox>("tsCmbStatus").SelectedIndex = 0;
        using (new ModalAnswer(DialogResult.OK))
        {
            tipo.SelectedIndex = 0;
            get<ToolStripComboBox>("tsCmbMonth").SelectedIndex = 12;
        }
        Assert.Equal(2, rows("lvwRecords", 1).Count);

        // Selecting a document fills the preview with its data.
        using (new ModalAnswer(DialogResult.OK))
            get<ListView>("lvwRecords").Items[0].Selected = true;
        string customer = (string)Support.Scalar(c, "SELECT NombreFiscal FROM Cliente WHERE Sys_PK=(SELECT Cliente FROM Comprobante WHERE Sys_PK=?)", uno);
        Assert.Contains("NombreFiscal: «" + customer + "»", get<TXTextControl.TextControl>("textControl").Text);
    }

    [Fact]
    public void CustomersProductsAndTemplatesAreListed()
    {
        click("tsConceptos_Click");
        Assert.Equal(2, rows("lvwRecords", 1).Count);
        click("tsPlantillas_Click");
        Assert.Equal(15, rows("lvwRecords", 1).Count);
        click("tsClientes_Click");
        ListView list = get<ListView>("lvwRecords");
        Assert.Equal(2, list.Items.Count);
        Assert.StartsWith("Cliente ", list.Items[0].SubItems[1].Text);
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
        return f =>
        {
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
            if (f is geAppCFD.dlgResult) { log = ((TextBox)Support.Get(f, "txtResultado")).Text; return false; }
            return file(get<OpenFileDialog>("openFileDialog1"), data)(f);
        }))
            Support.Call(frm, "mnuImportarClientes_Click", frm, EventArgs.Empty);
        Assert.StartsWith("Registros importados correctamente: 1", log);
        Assert.Contains("Error en línea:3. Error al obtener ciudad.", log);
        Assert.Contains("Importado Uno", rows("lvwRecords", 2).Select(r => r.Split('|')[1]));
    }

    [Fact]
    public void TheMenusOpenEveryModulesWindows()
    {
        foreach (string h in new[] { "informePorDíaToolStripMenuItem_Click", "informePorClienteToolStripMenuItem_Click", "consecutivoDeDocumentosToolStripMenuItem_Click",
            "blockDeDocumentosToolStripMenuItem_Click", "ciudadesEstadosYPaisesToolStripMenuItem_Click", "mnuConfigCFD_Click", "mnuConfigCBB_Click",
            "mnuReportCFD_Click", "mnuShowReports_Click", "mnuExportCFD_Click" })
        {
            using (ModalAnswer m = new ModalAnswer(DialogResult.Cancel))
            {
                Support.Call(frm, h, frm, EventArgs.Empty);
                seen.Add(h + " " + (m.Seen.Count > 0 ? m.Seen[0].Split(':')[0] : ""));
            }
        }
        Assert.Equal(new[] { "Ingresos por día", "Ingresos por cliente", "Consecutivo de documentos", "Block de documentos", "Catálogo de ciudades",
            "Configuración de comprobantes fiscales digitales", "Rangos de folios para CBB", "Informe mensual al SAT", "Informes mensuales", "Browse For Folder" },
            seen.Select(s => s.Substring(s.IndexOf(' ') + 1)));
    }
}
