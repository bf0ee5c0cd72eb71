/*
 * Tests the blocks and cities catalogues and the local taxes of a document by driving their forms
 * with private handlers and checking both the screen and the database. cM receives only a
 * connection and an application name, which these forms need. Modal windows are answered through
 * ModalAnswer, and the texts it collects in Seen are compared exactly. Each catalogue is checked
 * the same way: add, refuse a duplicate or invalid entry, edit, and refuse to delete while records
 * still use the entry.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Windows.Forms;
using cOtrosImpuestosLocales = CFDFunctions.cOtrosImpuestosLocales;
using UIInvoice;
using Xunit;

/// <summary>The blocks and cities catalogues and the local taxes of a document (UIInvoice).</summary>
[Collection("ui")]
public class CatalogTests : IDisposable
{
    /// <summary>
    /// Like the other test class, each test works on its own connection, which Dispose closes.
    /// </summary>
    private readonly OleDbConnection c = Support.SampleCopy();
    private readonly cMain cM = new cMain();

    public CatalogTests()
    {
        cM.connection = c;
        cM.applicationName = "Facturación";
    }

    public void Dispose() { c.Close(); }

    private static void click(Form f, string handler) { Support.Call(f, handler, f, EventArgs.Empty); }

    /// <summary>Fills the catalogue dialog that opens with the texts given and accepts it.</summary>
    private static Func<Form, bool> fill(params string[] texts)
    {
        // Writes the texts into the dialog's boxes in order; boxes beyond the number of texts are
        // left as they are.
        return f =>
        {
            if (!(f is dlgCatalogo)) return false;
            TextBox[] boxes = (TextBox[])Support.Get(f, "boxes");
            for (int i = 0; i < texts.Length; i++) boxes[i].Text = texts[i];
            click(f, "btnAceptar_Click");
            return true;
        };
    }

    private static List<string> rows(ListView l)
    {
        // Each row is its first two columns; for blocks that means series and last folio, as in
        // "F|0".
        return l.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + "|" + i.SubItems[1].Text).ToList();
    }

    [Fact]
    public void BlocksAreAddedRefusedWhenDuplicateAndKeptWhileInUse()
    {
        frmBlockDocumentos frm = new frmBlockDocumentos();
        frm.cM = cM;
        frm.Show();
        ListView list = (ListView)Support.Get(frm, "lvwBlocks");
        // The sample starts with a single block, series F with last folio 0.
        Assert.Equal(new[] { "F|0" }, rows(list));

        Func<string, string, Func<Form, bool>> block = (serie, folio) => f =>
        {
            if (!(f is dlgBlocks)) return false;
            ((TextBox)Support.Get(f, "txtSerie")).Text = serie;
            ((TextBox)Support.Get(f, "txtFolioUltimo")).Text = folio;
            click(f, "btnAceptar_Click");
            if (f.Visible) click(f, "btnCancelar_Click");
            return true;
        };
        using (new ModalAnswer(DialogResult.OK, block("fb", "10")))
            click(frm, "btnAdd_Click");
        // The series "fb" appears as "FB", so series are stored in upper case.
        Assert.Equal(new[] { "F|0", "FB|10" }, rows(list));

        ModalAnswer duplicate;
        using (duplicate = new ModalAnswer(DialogResult.OK, block("F", "3")))
            click(frm, "btnAdd_Click");
        Assert.Contains("Facturación: Serie incorrecta. Ya existe un registo para el documento seleccionado con la misma serie.", duplicate.Seen);
        // Adding "F" again is refused and the list does not change.
        Assert.Equal(new[] { "F|0", "FB|10" }, rows(list));

        // A block edited with its own series is saved.
        list.Items[0].Selected = false;
        // Only FB is selected, so editing a block with its own series is not counted as a
        // duplicate.
        list.Items[1].Selected = true;
        using (new ModalAnswer(DialogResult.OK, block("FB", "20")))
            click(frm, "btnEdit_Click");
        Assert.Equal(new[] { "F|0", "FB|20" }, rows(list));

        // A block that a document uses opens read-only and is not deleted.
        Support.InsertDocument(c, 1);
        list.Items[0].Selected = true;
        bool readOnly = false;
        // readOnly becomes true when Aceptar is disabled; Cancelar then closes the dialog.
        using (new ModalAnswer(DialogResult.Cancel, f => { if (!(f is dlgBlocks)) return false; readOnly = !((Button)Support.Get(f, "btnAceptar")).Enabled; click(f, "btnCancelar_Click"); return true; }))
            click(frm, "btnEdit_Click");
        Assert.True(readOnly);
        ModalAnswer refused;
        using (refused = new ModalAnswer(DialogResult.Yes))
            click(frm, "btnDel_Click");
        Assert.Equal(new[] { "Facturación: No se puede eliminar el folio porque existe un comprobante relacionado o está configurado para la generación de cfd, cfdi o cbb." }, refused.Seen);

        list.Items[0].Selected = false;
        list.Items[1].Selected = true;
        using (new ModalAnswer(DialogResult.Yes))
            click(frm, "btnDel_Click");
        // FB is not in use, so it is deleted and only F remains.
        Assert.Equal(new[] { "F|0" }, rows(list));
        frm.Close();
    }

    [Fact]
    public void CitiesAndStatesBelongToTheSelectedParentAndAreKeptWhileInUse()
    {
        // Chile, code 56, has no states, which the last step relies on.
        Support.Insert(c, "Pais", "Nombre", "Chile", "CodigoTel", "56");
        frmCiudades frm = new frmCiudades();
        frm.cM = cM;
        // The Load handler is called directly; the form is never shown.
        click(frm, "frmCiudades_Load");
        ListBox cities = (ListBox)Support.Get(frm, "lstCd");
        ComboBox states = (ComboBox)Support.Get(frm, "cmbEdo");
        // Countries show their code in parentheses before the name, whereas cities show it after.
        Assert.Equal("(52)México", ((ComboBox)Support.Get(frm, "cmbPais")).Text);
        Assert.Equal("Distrito Federal", states.Text);

        // Toluca, 722 and TOL fill the first three boxes; the city is added under the selected
        // state.
        using (new ModalAnswer(DialogResult.OK, fill("Toluca", "722", "TOL")))
            click(frm, "btnAdd_Click");
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT Estado FROM Ciudad WHERE Codigo=?", "TOL")));
        Assert.Contains("Toluca(722)", cities.Items.Cast<object>().Select(i => cities.GetItemText(i)));

        using (new ModalAnswer(DialogResult.OK, fill("Jalisco")))
            click(frm, "btnAddE_Click");
        // Jalisco is added under the selected country, whose key is 1.
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT IPais FROM EdoProv WHERE Nombre=?", "Jalisco")));

        // A state with cities and a city with addresses are not deleted; an unused city is.
        ModalAnswer refused;
        using (refused = new ModalAnswer(DialogResult.Yes))
        {
            // The selected state is still Distrito Federal, which has cities, and México(55) has
            // addresses, so both deletions are refused, in this order.
            click(frm, "btnDelE_Click");
            cities.SelectedIndex = cities.FindStringExact("México(55)");
            click(frm, "button2_Click");
        }
        Assert.Equal(new[] { "Facturación: No se posible eliminar este elemento porque está relacionado a un registro de ciudad.",
            "Facturación: No se posible eliminar este elemento porque está relacionado a un registro de domicilio." }, refused.Seen);
        cities.SelectedIndex = cities.FindStringExact("Toluca(722)");
        using (new ModalAnswer(DialogResult.Yes))
            click(frm, "button2_Click");
        Assert.Equal(0L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM Ciudad WHERE Codigo=?", "TOL")));
        Assert.Equal(new[] { "México(55)" }, cities.Items.Cast<object>().Select(i => cities.GetItemText(i)));

        // A country without states lists no cities.
        ComboBox countries = (ComboBox)Support.Get(frm, "cmbPais");
        // Choosing Chile, which has no states, empties the cities list.
        countries.SelectedIndex = countries.FindStringExact("(56)Chile");
        Assert.Empty(cities.Items);
    }

    [Fact]
    public void LocalTaxesAreLoadedEditedAndHandedBackWithTheirTotals()
    {
        long doc = Support.InsertDocument(c, 1);
        Support.Insert(c, "OtrosImpuestosLocales", "FK_Comprobante", doc, "Nombre", "ISH", "Tasa", 2.0, "Importe", 30.0);
        cOtrosImpuestosLocales stored = new cOtrosImpuestosLocales();
        stored.connection = c;
        Assert.True(stored.load(doc), stored.lastErr);
        // Only the 30.00 traslado comes from the row inserted above; the 45.00 retention and ISN
        // come from what the document already holds.
        Assert.Equal(45.0, stored.TotaldeRetenciones);
        Assert.Equal(30.0, stored.TotaldeTraslados);
        Assert.Equal("ISN", stored.RetencionesLocales.Single().ImpLocRetenido);
        Assert.Equal(2.0, stored.TrasladosLocales.Single().TasadeTraslado);

        dlgOtrosImpuestosLocales dlg = new dlgOtrosImpuestosLocales();
        dlg.setOtrosImpuestoLocales(stored);
        DataGridView grid = (DataGridView)Support.Get(dlg, "dGrid");
        Assert.Equal(8, grid.Rows.Count);
        // Row 1 is the inserted ISH traslado.
        Assert.Equal("2. Traslado", grid.Rows[1].Cells["TipoImpuesto"].Value);
        grid.Rows[2].Cells["Nombre"].Value = "Cedular";
        // A rate typed in is rounded to two places.
        grid.CurrentCell = grid.Rows[2].Cells["Tasa"];
        grid.CurrentCell.Value = "1.004";
        // 1.004 is rounded to 1.0.
        Assert.Equal(1.0, grid.Rows[2].Cells["Tasa"].Value);
        grid.Rows[2].Cells["Importe"].Value = 15.0;
        // Marked as a retention, the 15.00 gives 45 + 15 = 60 in retentions, while traslados stay
        // at 30.
        grid.Rows[2].Cells["TipoImpuesto"].Value = "1. Retención";
        click(dlg, "btnAceptar_Click");
        Assert.True(dlg.ButtonOK);
        Assert.Equal(60.0, dlg.otrosImpuestosLocales.TotaldeRetenciones);
        Assert.Equal(30.0, dlg.otrosImpuestosLocales.TotaldeTraslados);
        Assert.Equal(new[] { "ISN", "Cedular" }, dlg.otrosImpuestosLocales.RetencionesLocales.Select(r => r.ImpLocRetenido));

        // A row without rate is refused and nothing is handed back.
        dlg.ButtonOK = false;
        // Clearing the rate makes the row invalid at the next Aceptar.
        grid.Rows[2].Cells["Tasa"].Value = null;
        ModalAnswer refused;
        using (refused = new ModalAnswer(DialogResult.OK))
            click(dlg, "btnAceptar_Click");
        // The message starts with an empty prefix where the others carry the application name;
        // this dialog is given no cMain.
        Assert.Equal(new[] { ": La tasa de impuestos debe ser mayor que cero." }, refused.Seen);
        Assert.False(dlg.ButtonOK);
        // A refused acceptance leaves otrosImpuestosLocales null, so nothing is handed back.
        Assert.Null(dlg.otrosImpuestosLocales);

        // disableForm makes every column read-only and disables Aceptar.
        dlg.disableForm();
        Assert.True(grid.Columns.Cast<DataGridViewColumn>().All(col => col.ReadOnly));
        Assert.False(((Button)Support.Get(dlg, "btnAceptar")).Enabled);
    }
}
