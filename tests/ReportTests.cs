/*
 * Exercises the three income report dialogs from UIInformes against a copy of the sample database
 * holding two new customers and five documents. The constructor seeds the data, and open<T> wires
 * a dialog to the shared connection and cMain, then runs its Load. run clicks the execute button
 * and flattens the resulting ListView into pipe-joined rows for exact comparison. Expected rows
 * follow from the seed: the kind 2 credit note subtracts from its day, and the status 99 document
 * appears only in the consecutive listing, shown as cancelled. The last tests change filters and
 * export through cMain's save dialog.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UIInformes;
using Xunit;

/// <summary>The three income reports, run on documents of two customers over two days.</summary>
[Collection("ui")]
public class ReportTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own copy, closed in Dispose.
    /// </summary>
    private readonly OleDbConnection c = Support.SampleCopy();
    private readonly cMain main = new cMain();
    /// <summary>
    /// Sys_PK values of the two inserted customers; dos is also what the customer search must leave
    /// in the text box's Tag.
    /// </summary>
    private readonly long uno, dos;

    public ReportTests()
    {
        // setObjects gives cMain the connection before any dialog reaches it through its main
        // field.
        main.setObjects(c);
        uno = Support.Insert(c, "Cliente", "Codigo", "UNO", "NombreFiscal", "Cliente Uno", "Domicilio1", 1L);
        dos = Support.Insert(c, "Cliente", "Codigo", "DOS", "NombreFiscal", "Cliente Dos", "Domicilio1", 1L);
        // day2's late hour checks that a document near the end of a day is grouped and filtered by
        // its calendar day.
        DateTime day1 = new DateTime(2026, 3, 15, 9, 0, 0), day2 = new DateTime(2026, 3, 16, 23, 30, 0);
        document(uno, 1, 1, 1, day1, 1000, 160, 0, 0);
        document(uno, 2, 1, 1, day1, 100, 16, 0, 0);
        document(uno, 1, 2, 1, day2, 500, 80, 10, 0);
        // Status 99 shows as Cancelado and is left out of the daily and per-customer reports, so
        // its 9999 appears only in the consecutive listing and its total.
        document(uno, 1, 3, 99, day2, 9999, 0, 0, 0);
        // Customer dos has only an ISR retention of 20, on a kind 3 document.
        document(dos, 3, 1, 1, day1, 200, 32, 0, 20);
    }

    /// <summary>
    /// Block takes the kind's value, so kinds 1, 2 and 3 land in blocks 1, 2 and 3, which the
    /// reports print as series F, NC and R.
    /// </summary>
    private void document(long cliente, int documento, long folio, int status, DateTime fecha, double subtotal, double iva, double retIVA, double retISR)
    {
        Support.Insert(c, "Comprobante", "Documento", documento, "Block", (long)documento, "Folio", folio, "FechaHora", fecha, "Cliente", cliente,
            "Status", status, "FormaPago", 1, "Subtotal", subtotal, "Impuesto1", iva, "RetencionIVA", retIVA, "RetencionISR", retISR, "uregis", fecha);
    }

    public void Dispose() { c.Close(); }

    /// <summary>Builds the dialog as cMain does, for March 2026, and runs its Load.</summary>
    private T open<T>() where T : Form, new()
    {
        T dlg = new T();
        Support.Set(dlg, "connection", c);
        Support.Set(dlg, "main", main);
        ((DateTimePicker)Support.Get(dlg, "dtFInicial")).Value = new DateTime(2026, 3, 1);
        ((DateTimePicker)Support.Get(dlg, "dtFFinal")).Value = new DateTime(2026, 3, 31);
        // The Load handler is found by the convention TypeName_Load, after the range is set so
        // Load sees it.
        Support.Call(dlg, typeof(T).Name + "_Load", dlg, EventArgs.Empty);
        return dlg;
    }

    private static List<string> run(Form dlg, List<string> seen = null)
    {
        // OK answers any message box the report raises, and seen collects texts such as the
        // no-records notice.
        using (ModalAnswer m = new ModalAnswer(DialogResult.OK))
        {
            Support.Call(dlg, "btnEjecutar_Click", dlg, EventArgs.Empty);
            if (seen != null) seen.AddRange(m.Seen);
        }
        // Each row becomes its subitem texts joined by pipes, so an empty cell shows as two
        // adjacent pipes.
        return ((ListView)Support.Get(dlg, "lvwDatos")).Items.Cast<ListViewItem>()
            .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToList();
    }

    /// <summary>
    /// Uses the current culture's short date, the format the reports print, so the expected rows
    /// hold in any culture.
    /// </summary>
    private static string day(int d) { return new DateTime(2026, 3, d).ToShortDateString(); }

    [Fact]
    public void IngresosPorDiaSumsEachCustomersDaysWithCreditNotesNegated()
    {
        List<string> rows = run(open<dlgInforme>());
        // UNO's first day is 1000 minus the 100 credit note, 900, with tax 160 minus 16, 144, and
        // total 1044; the second day's 10 IVA retention fills the last column. Grand totals sum
        // 900, 500 and 200 to 1600, and 144, 80 and 32 to 256.
        Assert.Equal(new[] {
            "UNO|Cliente Uno||||||",
            day(15) + "|$ 900.00|$ 0.00|$ 144.00|$ 1,044.00|$ 0.00|$ 0.00|$ 0.00",
            day(16) + "|$ 500.00|$ 0.00|$ 80.00|$ 580.00|$ 10.00|$ 0.00|$ 10.00",
            "DOS|Cliente Dos||||||",
            day(15) + "|$ 200.00|$ 0.00|$ 32.00|$ 232.00|$ 0.00|$ 20.00|$ 20.00",
            "|||||||",
            "Totales|$ 1,600.00|$ 0.00|$ 256.00|$ 1,856.00|$ 10.00|$ 20.00|$ 30.00" }, rows);
    }

    [Fact]
    public void IngresosPorClienteListsEachDocumentWithCustomerTotals()
    {
        List<string> rows = run(open<dlgInformeCliente>());
        // Each document gets its own row, with the credit note's amounts negated; UNO's total of
        // 1400 is 1000 minus 100 plus 500.
        Assert.Equal(new[] {
            "UNO|Cliente Uno|||||||",
            day(15) + "|F00000001|$ 1,000.00|$ 0.00|$ 160.00|$ 1,160.00|$ 0.00|$ 0.00|$ 0.00",
            day(15) + "|NC00000001|-$ 100.00|$ 0.00|-$ 16.00|-$ 116.00|$ 0.00|$ 0.00|$ 0.00",
            day(16) + "|F00000002|$ 500.00|$ 0.00|$ 80.00|$ 580.00|$ 10.00|$ 0.00|$ 10.00",
            "||||||||",
            "Total por cliente:||$ 1,400.00|$ 0.00|$ 224.00|$ 1,624.00|$ 10.00|$ 0.00|$ 10.00",
            "||||||||",
            "DOS|Cliente Dos|||||||",
            day(15) + "|R00000001|$ 200.00|$ 0.00|$ 32.00|$ 232.00|$ 0.00|$ 20.00|$ 20.00",
            "||||||||",
            "Total por cliente:||$ 200.00|$ 0.00|$ 32.00|$ 232.00|$ 0.00|$ 20.00|$ 20.00",
            "||||||||",
            "Totales||$ 1,600.00|$ 0.00|$ 256.00|$ 1,856.00|$ 10.00|$ 20.00|$ 30.00" }, rows);
    }

    [Fact]
    public void ConsecutivoListsEveryDocumentBySerieWithItsStatus()
    {
        List<string> rows = run(open<dlgInformeConsecutivo>());
        // Rows come ordered by serie then folio, with the folio padded to eight digits after the
        // serie.
        Assert.Equal(new[] {
            day(15) + "|F00000001|UNO|$ 1,000.00|$ 0.00|$ 160.00|$ 1,160.00|$ 0.00|$ 0.00|Efectivo|Pagado",
            day(16) + "|F00000002|UNO|$ 500.00|$ 0.00|$ 80.00|$ 580.00|$ 10.00|$ 0.00|Efectivo|Pagado",
            day(16) + "|F00000003|UNO|$ 9,999.00|$ 0.00|$ 0.00|$ 9,999.00|$ 0.00|$ 0.00|Efectivo|Cancelado",
            day(15) + "|NC00000001|UNO|-$ 100.00|$ 0.00|-$ 16.00|-$ 116.00|$ 0.00|$ 0.00|Efectivo|Pagado",
            day(15) + "|R00000001|DOS|$ 200.00|$ 0.00|$ 32.00|$ 232.00|$ 0.00|$ 20.00|Efectivo|Pagado" },
            rows.Take(5));
        // These totals include the cancelled 9999: 1000 + 500 + 9999 - 100 + 200 = 11599, and
        // adding the 256 tax gives 11855.
        Assert.Equal("Totales|||$ 11,599.00|$ 0.00|$ 256.00|$ 11,855.00|$ 10.00|$ 20.00||", rows.Last());
    }

    [Fact]
    public void ReportFiltersCustomerSerieMovementAndFolioRange()
    {
        // The customer chosen in the search dialog filters the report; cancelling keeps it.
        dlgInformeCliente cli = open<dlgInformeCliente>();
        ((CheckBox)Support.Get(cli, "chkCliente")).Checked = true;
        ((TextBox)Support.Get(cli, "txtCliente")).Text = "dos";
        // The search window is accepted through its own btnAceptar_Click; comparing that call with
        // null yields the true the predicate returns once it has handled the window.
        using (new ModalAnswer(DialogResult.OK, f => Support.Call(f, "btnAceptar_Click", f, EventArgs.Empty) == null))
            Support.Call(cli, "btnBuscar_Click", cli, EventArgs.Empty);
        Assert.Equal("Cliente Dos", ((TextBox)Support.Get(cli, "txtCliente")).Text);
        // Tag carries the key of the chosen customer, while Text only shows its name.
        Assert.Equal(dos, Convert.ToInt64(((TextBox)Support.Get(cli, "txtCliente")).Tag));
        using (new ModalAnswer(DialogResult.Cancel))
            Support.Call(cli, "btnBuscar_Click", cli, EventArgs.Empty);
        Assert.Equal("Cliente Dos", ((TextBox)Support.Get(cli, "txtCliente")).Text);
        // Only the first row is compared, showing that the filter kept customer DOS alone.
        Assert.Equal(new[] { "DOS|Cliente Dos|||||||" }, run(cli).Take(1));

        // Egreso keeps only the credit note; a serie with no documents in range finds nothing.
        dlgInforme dia = open<dlgInforme>();
        ((RadioButton)Support.Get(dia, "rbEgreso")).Checked = true;
        // Index 1 is the first day row under UNO's header; with Egreso only the credit note's
        // negated amounts remain.
        Assert.Equal(day(15) + "|-$ 100.00|$ 0.00|-$ 16.00|-$ 116.00|$ 0.00|$ 0.00|$ 0.00", run(dia)[1]);
        ((DateTimePicker)Support.Get(dia, "dtFInicial")).Value = new DateTime(2026, 4, 1);
        ((DateTimePicker)Support.Get(dia, "dtFFinal")).Value = new DateTime(2026, 4, 30);
        List<string> seen = new List<string>();
        // With no documents in the later range the list stays empty and the only message is the
        // not-found notice.
        Assert.Empty(run(dia, seen));
        Assert.Equal(new[] { "Ingresos por día: No se encontró ningún registro." }, seen);

        // Choosing a kind of document reloads the series with that kind's blocks only.
        dlgInformeConsecutivo con = open<dlgInformeConsecutivo>();
        ComboBox tipo = (ComboBox)Support.Get(con, "cmbTipoDocumento"), serie = (ComboBox)Support.Get(con, "cmbSerie");
        Assert.Equal(new[] { "<Todos>", "F", "NC", "R" }, serie.Items.Cast<object>().Select(o => o.ToString()));
        tipo.SelectedIndex = 1;
        Assert.Equal(new[] { "<Todos>", "F" }, serie.Items.Cast<object>().Select(o => o.ToString()));
        ((TextBox)Support.Get(con, "txtRInicial")).Text = "2";
        ((TextBox)Support.Get(con, "txtRFinal")).Text = "3";
        // Folios 2 and 3 both appear, the cancelled F00000003 included.
        Assert.Equal(new[] { "F00000002", "F00000003" }, run(con).Take(2).Select(r => r.Split('|')[1]));
        ((TextBox)Support.Get(con, "txtRInicial")).Text = "5";
        seen.Clear();
        run(con, seen);
        // A start of 5 above an end of 3 is reported with this message.
        Assert.Equal(new[] { "Consecutivo de documentos: El rango final debe ser superior al rango inicial." }, seen);
    }

    [Fact]
    public void ExportWritesTheHeaderAndTheRows()
    {
        dlgInforme dlg = open<dlgInforme>();
        run(dlg);
        string file = Path.Combine(Support.TempFolder(), "ingresos.xls");
        using (new ModalAnswer(DialogResult.OK, f =>
        {
            // saveFileDialog is read from cMain each time the predicate runs. The predicate acts
            // only on the window that belongs to that dialog and returns false for any other.
            object fd = Support.Get(main, "saveFileDialog");
            if (fd == null || f != Support.Get(fd, "form")) return false;
            ((ComboBox)Support.Get(fd, "fileNameComboBox")).Text = file;
            ((Button)Support.Get(fd, "openSaveButton")).PerformClick();
            return true;
        }))
            Support.Call(dlg, "tsCustomerExport_Click", dlg, EventArgs.Empty);
        string[] lines = File.ReadAllLines(file);
        // Seven lines, with the header first and the totals row last; cells are joined by tabs and
        // keep their currency text as shown.
        Assert.Equal(7, lines.Length);
        Assert.StartsWith("Fecha\t", lines[0]);
        Assert.Equal("UNO\tCliente Uno\t\t\t\t\t\t", lines[1]);
        Assert.Equal("Totales\t$ 1,600.00\t$ 0.00\t$ 256.00\t$ 1,856.00\t$ 10.00\t$ 20.00\t$ 30.00", lines[6]);
    }
}
