/*
 * Drives the TX Text Control template designer, dlgTemplate, and cMain.fillTemplate against a copy
 * of the sample database. The constructor gives cMain the connection and a temporary template path
 * holding copies of the sample templates, so saving never alters the sample files. open loads a
 * Plantilla by name into a shown designer; tests then call its handlers by name and answer the
 * dialogs they open through ModalAnswer predicates. close runs the FormClosing handler so the save
 * question is answered and recorded. Saved templates are reloaded from the temporary path to check
 * field names, table IDs and text.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using dsgnTemplateTXTC;
using EDOInvoice;
using TXTextControl;
using Xunit;

/// <summary>The template designer, and templates filled with a document's data.</summary>
[Collection("ui")]
public class TemplateTests : IDisposable
{
    private readonly OleDbConnection c = Support.SampleCopy();
    /// <summary>
    /// Shared by every designer a test opens; its valueTemplatePath is where templates are read and
    /// saved.
    /// </summary>
    private readonly cMain cM = new cMain();

    public TemplateTests()
    {
        cM.connection = c;
        cM.valueTemplatePath = Support.TempFolder();
        // The templates sit in a Templates folder beside the sample database; copying them gives
        // each test its own files to overwrite.
        foreach (string f in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Support.SampleDatabase), "Templates")))
            File.Copy(f, Path.Combine(cM.valueTemplatePath, Path.GetFileName(f)));
    }

    public void Dispose() { c.Close(); }

    private static void click(Form f, string handler) { Support.Call(f, handler, f, EventArgs.Empty); }

    private dlgTemplate open(string name)
    {
        dlgTemplate dlg = new dlgTemplate();
        dlg.cM = cM;
        dlg.connection = c;
        dlg.template = new Plantilla();
        dlg.template.connection = c;
        // load returns false when no Plantilla has this name, which fails the test before the
        // designer opens.
        Assert.True(dlg.template.load("Nombre='" + name + "'"));
        // The designer is shown rather than run modally, so the test can keep calling its
        // handlers.
        dlg.Show();
        return dlg;
    }

    /// <summary>Closes the designer as the user's click does, answering its question.</summary>
    private static List<string> close(Form dlg, DialogResult answer)
    {
        using (ModalAnswer m = new ModalAnswer(answer))
        {
            // Calling the handler with UserClosing raises the save question; Dispose stays inside
            // the using so anything shown while the form is torn down is also answered.
            Support.Call(dlg, "dlgTemplate_FormClosing", dlg, new FormClosingEventArgs(CloseReason.UserClosing, false));
            dlg.Dispose();
            return m.Seen;
        }
    }

    /// <summary>
    /// A name can occur several times, as in record lists, so every occurrence is returned.
    /// </summary>
    private static IEnumerable<string> fieldNames(TextControl tc) { return tc.TextFields.Cast<TextField>().Select(f => f.Name); }

    [Fact]
    public void DesignerAddsASourceFieldsAndARecordListAndSavesThem()
    {
        dlgTemplate dlg = open("Factura.cfdi");
        TextControl tc = (TextControl)Support.Get(dlg, "textControl");
        ToolStripComboBox sources = (ToolStripComboBox)Support.Get(dlg, "toolStripCmbDTemplate");
        ToolStripComboBox columns = (ToolStripComboBox)Support.Get(dlg, "toolStripCmbFields");
        Assert.Contains("Cliente@NombreFiscal", fieldNames(tc));
        // The sources are the template's record queries, listed in this order.
        Assert.Equal(new[] { "Cliente", "Detalle", "DomicilioExpedicion", "Emisor", "regimen" }, sources.Items.Cast<object>().Select(o => o.ToString()));

        // A record source whose SQL runs with the key macro set to 0.
        using (new ModalAnswer(DialogResult.OK, f =>
        {
            if (!(f is dlgDTemplate)) return false;
            ((TextBox)Support.Get(f, "txtNombre")).Text = "Extra";
            ((TextBox)Support.Get(f, "txtSql")).Text = "SELECT Codigo, RFC FROM Cliente WHERE Sys_PK=@pPrimaryKey";
            click(f, "btnAceptar_Click");
            return true;
        }))
            click(dlg, "toolStripButton4_Click");
        // Selecting the new source fills the column list from its query's result columns, Codigo
        // and RFC.
        sources.SelectedIndex = sources.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf("Extra");
        Assert.Equal(new[] { "Codigo", "RFC" }, columns.Items.Cast<object>().Select(o => o.ToString()));

        // A field outside a record list is Source@Column; in a new record list, Source>Column.
        columns.SelectedIndex = 1;
        tc.SelectionStart = tc.TextLength;
        // With the caret at the end, outside any record list, the chosen RFC column is inserted as
        // Extra@RFC.
        click(dlg, "toolAddField_Click");
        using (new ModalAnswer(DialogResult.OK, f =>
        {
            if (!(f is dlgTable)) return false;
            ((NumericUpDown)Support.Get(f, "numColumnas")).Value = 3;
            click(f, "btnAceptar_Click");
            return true;
        }))
            click(dlg, "listaDeRegistrosToolStripMenuItem_Click");
        click(dlg, "toolAddField_Click");
        click(dlg, "fechaToolStripMenuItem_Click");
        // toolStripButton1 writes the template file under valueTemplatePath, reloaded below as
        // RTF.
        click(dlg, "toolStripButton1_Click");

        TextControl saved = new TextControl();
        saved.Load(Path.Combine(cM.valueTemplatePath, "Factura.cfdi.tdf"), StreamType.RichTextFormat);
        Assert.Contains("Extra@RFC", fieldNames(saved));
        Assert.Contains("Extra>RFC", fieldNames(saved));
        Assert.Contains("@Fecha", fieldNames(saved));
        // After one record list is added the saved tables carry IDs 100, 101 and 102, apart from
        // the ID 1 an ordinary table gets in the next test.
        Assert.Equal(new[] { 100, 101, 102 }, saved.Tables.Cast<Table>().Select(t => t.ID));
        close(dlg, DialogResult.No);
    }

    [Fact]
    public void RecordListsStopAtTheLastIdAndTablesGrowAndShrink()
    {
        dlgTemplate dlg = open("Factura.cfdi");
        TextControl tc = (TextControl)Support.Get(dlg, "textControl");
        // With the last record-list ID set to 101, the next record list is refused with this
        // message.
        Support.Set(dlg, "last_idTableRecordList", 101);
        ModalAnswer refused;
        using (refused = new ModalAnswer(DialogResult.OK))
            click(dlg, "listaDeRegistrosToolStripMenuItem_Click");
        Assert.Equal(new[] { "Plantillas: Límite alcanzado (200). No es posible agregar otra lista en esta plantilla." }, refused.Seen);

        // An ordinary table, one row and one column more, then the table removed.
        tc.SelectionStart = tc.TextLength;
        // dlgTable is accepted with its defaults, which the grid below shows to be two by two,
        // since one added row and column make three by three.
        using (new ModalAnswer(DialogResult.OK, f => f is dlgTable && Support.Call(f, "btnAceptar_Click", f, EventArgs.Empty) == null))
            click(dlg, "tablaToolStripMenuItem_Click");
        Table t = tc.Tables.GetItem();
        Assert.Equal(1, t.ID);
        click(dlg, "filaAbajoToolStripMenuItem_Click");
        click(dlg, "columnaALaDerechaToolStripMenuItem_Click");
        // The Text view renders a table as a bracketed block, with pipes between cells and one
        // line per row.
        Assert.Contains("[tabla 1]\n|  |  |  |\n|  |  |  |\n|  |  |  |\n[/tabla]", tc.Text);
        // tablaToolStripMenuItem1 removes the table the caret is in, together with its marker
        // text.
        click(dlg, "tablaToolStripMenuItem1_Click");
        Assert.DoesNotContain("[tabla 1]", tc.Text);
        close(dlg, DialogResult.No);
    }

    [Fact]
    public void FieldsAreFormattedAndDeletedImagesReferToDataAndPropertiesAreSaved()
    {
        dlgTemplate dlg = open("Factura.cfdi");
        TextControl tc = (TextControl)Support.Get(dlg, "textControl");
        // Adding 2 moves past the opening guillemet into the field, so the format command acts on
        // Cliente@RFC.
        tc.SelectionStart = tc.Text.IndexOf("«Cliente@RFC»") + 2;
        using (new ModalAnswer(DialogResult.OK, f =>
        {
            if (!(f is dlgTextField)) return false;
            ((TextBox)Support.Get(f, "txtNombre")).Text = "Cliente@RFC&R.F.C.";
            click(f, "btnAceptar_Click");
            return true;
        }))
            click(dlg, "toolFormat_Click");
        Assert.Contains("RFC: «R.F.C.»", tc.Text);
        // Typing over a field's text brings its text back.
        tc.SelectionStart = tc.Text.IndexOf("«R.F.C.»") + 1;
        // Six characters from one past the guillemet cover R.F.C. exactly, so the whole shown text
        // is replaced.
        tc.SelectionLength = 6;
        tc.SelectedText = "x";
        Assert.Contains("RFC: «R.F.C.»", tc.Text);

        tc.SelectionStart = tc.Text.IndexOf("«Cliente@Notas»") + 2;
        // Yes answers the delete confirmation; both the field and its visible marker are gone.
        using (new ModalAnswer(DialogResult.Yes))
            click(dlg, "toolStripEliminarCampo_Click");
        Assert.DoesNotContain("Cliente@Notas", fieldNames(tc));
        Assert.DoesNotContain("«Cliente@Notas»", tc.Text);

        tc.SelectionStart = 0;
        using (new ModalAnswer(DialogResult.OK, f =>
        {
            if (!(f is dlgImage)) return false;
            ComboBox source = (ComboBox)Support.Get(f, "cmbOrigen");
            source.SelectedIndex = source.FindStringExact("Emisor");
            ((ComboBox)Support.Get(f, "cmbColumna")).SelectedItem = "Logo";
            click(f, "btnAceptar_Click");
            return true;
        }))
            click(dlg, "incluirReferenciaAImagenToolStripMenuItem_Click");
        // The image reference is inserted at position 0 as source@column and is written with name=
        // when saved.
        Assert.StartsWith("[imagen Emisor@Logo]", tc.Text);

        using (new ModalAnswer(DialogResult.OK, f =>
        {
            if (!(f is dlgInfoTemplate)) return false;
            ((TextBox)Support.Get(f, "txtNombre")).Text = "Factura propia";
            ((TextBox)Support.Get(f, "txtArchivo")).Text = "$TemplatePath$\\Propia.tdf";
            click(f, "btnAceptar_Click");
            return true;
        }))
            click(dlg, "toolStripButton7_Click");
        // The properties dialog writes the new name and file to the Plantilla row at once, before
        // any save, and the $TemplatePath$ macro stays unresolved there.
        Assert.Equal("$TemplatePath$\\Propia.tdf", Support.Scalar(c, "SELECT Archivo FROM Plantilla WHERE Nombre=?", "Factura propia"));

        // Closing asks to save; Yes writes the file the template now names.
        Assert.Equal(new[] { "Plantillas: ¿Desea guardar los cambios?" }, close(dlg, DialogResult.Yes));
        // The file lands at the new name under valueTemplatePath, so $TemplatePath$ resolves to
        // that folder when writing.
        string saved = File.ReadAllText(Path.Combine(cM.valueTemplatePath, "Propia.tdf"));
        Assert.StartsWith("[imagen name=Emisor@Logo]", saved);
        Assert.Contains("RFC: «Cliente@RFC&R.F.C.|R.F.C.»", saved);
    }

    [Fact]
    public void APreviewFillsFieldsRecordListsAndTheDate()
    {
        long doc = Support.InsertDocument(c, 1);
        // The record list fills one row per detail line, so Detalle>Cantidad below joins 1.50 and
        // this line's 2.00.
        Support.Insert(c, "DComprobante", "FKComprobante", doc, "IProducto", 1L, "Cantidad", 2.0, "Unidad", "Pieza", "Precio", 50.0, "Impuesto1", 16.0);
        // The block's certificate, as the CFD settings link it.
        long info = Support.Insert(c, "ut_CFDInfo", "uf_noCertificado", "20001000000300000001");
        // The block with Sys_PK 1 is pointed at the new certificate row.
        Support.Scalar(c, "UPDATE BlockDocumentos SET uf_CFDI_Info=? WHERE Sys_PK=1", info);

        TextControl tc = new TextControl();
        Assert.True(cM.fillTemplate(tc, "Factura.cfdi", doc));
        // Fields sharing a name are grouped and their texts joined with slashes, so a record-list
        // column yields one string holding every row's value.
        Dictionary<string, string> values = tc.TextFields.Cast<TextField>().GroupBy(f => f.Name).ToDictionary(g => g.Key, g => string.Join("/", g.Select(f => f.Text)));
        string customer = (string)Support.Scalar(c, "SELECT NombreFiscal FROM Cliente WHERE Sys_PK=(SELECT Cliente FROM Comprobante WHERE Sys_PK=?)", doc);
        Assert.Equal(customer, values["Cliente@NombreFiscal"]);
        Assert.Equal("F000007", values["Cliente@Folio"]);
        Assert.Equal("México", values["Emisor@Pais.Nombre"]);
        Assert.Equal("1.50/2.00", values["Detalle>Cantidad"]);
        // Only the date before the space is compared, as the time moves on while the test runs.
        Assert.Equal(DateTime.Now.ToShortDateString(), values["@FechaHora"].Split(' ')[0]);

        // The designer's preview shows the same fill in a window of its own.
        dlgTemplate dlg = open("Factura.cfdi");
        ModalAnswer preview;
        // No answers the preview window, whose title is the last text recorded.
        using (preview = new ModalAnswer(DialogResult.No))
            click(dlg, "toolStripButton3_Click");
        Assert.Equal("Vista preliminar - Factura.cfdi: ", preview.Seen.Last());
        close(dlg, DialogResult.No);
    }
}
