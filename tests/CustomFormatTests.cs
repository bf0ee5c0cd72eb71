/*
 * Checks that a template's stored detail query formats a document's lines: the Factura.cfdi
 * template is loaded from a sample copy, made current, and rendered for a newly inserted document.
 */
using System.Data.OleDb;
using CustomFormat;
using EDOInvoice;
using Xunit;

public class CustomFormatTests
{
    [Fact]
    public void SetFormatGivesTheDetailLinesOfTheTemplatesStoredQuery()
    {
        using (OleDbConnection c = Support.SampleCopy())
        {
            long doc = Support.InsertDocument(c, 1);
            Plantilla p = new Plantilla();
            p.connection = c;
            Assert.True(p.load("Nombre='Factura.cfdi'"));
            Format f = new Format();
            f.setCurrentTemplate(p.sys_PK);

            string text = (string)f.setFormat(c, "", doc, true);
            string[] lines = text.Split(new[] { "\r\n" }, System.StringSplitOptions.None);
            Assert.Equal(new string('-', 145), lines[1]);
            // The first detail line holds quantity 1.5 at 1,000.00 each, which gives the amount of
            // 1,500.00 at its end; the text is split on CRLF.
            Assert.StartsWith("     1.5" + new string(' ', 100) + "Servicio      ", lines[2]);
            Assert.EndsWith("    $ 1,000.00     $ 1,500.00", lines[2]);
            Assert.Equal("Servicio de consultoría", lines[5]);

            // Without a stored detail query the value comes back unchanged.
            f.setCurrentTemplate(0);
            Assert.Equal(doc, f.setFormat(c, "", doc, true));
        }
    }
}
