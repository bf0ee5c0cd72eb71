/*
 * Exercises the CFD configuration screens and the generation of electronic documents against a
 * sample database, driving forms by calling their private handlers and answering the modal windows
 * they open. Each test gets its own connection and a temporary company folder, and main is set up
 * in the constructor before any form uses it. Results are checked in three places: the texts
 * collected by ModalAnswer in Seen, the controls on screen, and rows read back with
 * Support.Scalar. The tests cover certificates and blocks, folio ranges, CBB ranges with their
 * image, monthly reports and export, and finally sealing a CFD whose signature is verified with
 * the certificate's public key.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CFDFunctions;
using Xunit;

/// <summary>The CFD settings, certificates, folio ranges, CBB ranges, monthly reports and export.</summary>
[Collection("ui")]
public class CFDSettingsTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance of the class for every test, so each test opens its own
    /// connection and Dispose closes it.
    /// </summary>
    private readonly OleDbConnection c = Support.SampleCopy();
    private readonly cMain main = new cMain();
    private readonly string company = Support.TempFolder();
    /// <summary>
    /// The certificates folder sits beside the sample database and holds the .cer and .key pair
    /// together with the text file that gives the key's password.
    /// </summary>
    private readonly string certificates = Path.Combine(Path.GetDirectoryName(Support.SampleDatabase), "cer_digital_ejemplo_SAT");

    public CFDSettingsTests()
    {
        // The Factura, NCredito and Recibo subfolders must exist before setObjects is given the
        // company folder; the export test later writes its XML into Factura.
        foreach (string d in new[] { "Factura", "NCredito", "Recibo" }) Directory.CreateDirectory(Path.Combine(company, d));
        main.applicationName = "Facturación";
        // Every test relies on setObjects returning true for this connection, resource path and
        // company folder.
        Assert.True(main.setObjects(c, Support.Resources, company));
    }

    public void Dispose() { c.Close(); }

    /// <summary>
    /// Runs a private event handler by name, passing the form as sender, instead of clicking the
    /// control.
    /// </summary>
    private static void click(Form f, string handler) { Support.Call(f, handler, f, EventArgs.Empty); }

    /// <summary>Fills the certificate dialog with the sample certificate and accepts it.</summary>
    private Func<Form, bool> certificate(string password)
    {
        // The returned handler returns false for any form other than dlgCertificado and leaves
        // that window alone.
        return f =>
        {
            if (!(f is dlgCertificado)) return false;
            ((TextBox)Support.Get(f, "txtCer")).Text = Path.Combine(certificates, "aaa010101aaa_CSD_01.cer");
            ((TextBox)Support.Get(f, "txtKey")).Text = Path.Combine(certificates, "aaa010101aaa_CSD_01.key");
            ((TextBox)Support.Get(f, "txtClave")).Text = password;
            ((Button)Support.Get(f, "btnAceptar")).PerformClick();
            // If the dialog is still visible after Aceptar, it refused the input (as with a wrong
            // password), so Cancelar closes it and the modal call can return.
            if (f.Visible) ((Button)Support.Get(f, "btnCancelar")).PerformClick();
            return true;
        };
    }

    /// <summary>Presses the dialog's OK button.</summary>
    private static bool ok(Control c)
    {
        foreach (Control k in c.Controls)
        {
            // Accepts both "OK" and "&OK", the second carrying a mnemonic ampersand, and stops at
            // the first match.
            if (k is Button && (k.Text == "OK" || k.Text == "&OK")) { ((Button)k).PerformClick(); return true; }
            // Searches nested containers depth first; the result is false when no OK button exists
            // anywhere under c.
            if (ok(k)) return true;
        }
        return false;
    }

    /// <summary>
    /// Read from the file each time the property is used, and compared exactly as File.ReadAllText
    /// returns it.
    /// </summary>
    private string password { get { return File.ReadAllText(Path.Combine(certificates, "Contraseña de Clave Privada.txt")); } }

    [Fact]
    public void SettingsCertificatesAndBlocksAreSaved()
    {
        // The dialog is shown without blocking, so its handlers can be called directly while the
        // message boxes they raise are answered.
        dlgConfig dlg = new dlgConfig();
        dlg.cM = main;
        dlg.Show();
        ModalAnswer refused;
        using (refused = new ModalAnswer(DialogResult.OK))
            click(dlg, "btnAceptar_Click");
        // CFD generation is switched on but no certificate exists yet, so accepting is refused
        // with exactly this one message.
        Assert.Equal(new[] { "Facturación: La casilla para activar la generación de CFD se encuentra marcada pero aún no ha configurado un certificado de sello digital." }, refused.Seen);

        ModalAnswer wrong;
        using (wrong = new ModalAnswer(DialogResult.OK, certificate("otra")))
            click(dlg, "btnAgregarCer_Click");
        // With the password "otra" the private key cannot be opened; the certificate handler then
        // cancels the dialog.
        Assert.Contains("Facturación: No se pudo abrir la llave privada. Verifique el archivo y la contraseña.", wrong.Seen);
        using (new ModalAnswer(DialogResult.OK, certificate(password)))
            click(dlg, "btnAgregarCer_Click");
        ListView certs = (ListView)Support.Get(dlg, "listView1");
        Assert.Equal(new[] { "20001000000300000001" }, certs.Items.Cast<ListViewItem>().Select(i => i.Text));
        // The password is stored encrypted: decrypting uf_Clave through main must give back the
        // file's text, and uf_PFX must not be empty.
        Assert.Equal(password, main.DecryptString((string)Support.Scalar(c, "SELECT uf_Clave FROM ut_CFDInfo")));
        Assert.NotEqual("", (string)Support.Scalar(c, "SELECT uf_PFX FROM ut_CFDInfo"));

        certs.Items[0].Selected = true;
        using (new ModalAnswer(DialogResult.OK, f =>
        {
            if (!(f is dlgBlockXCer)) return false;
            CheckedListBox blocks = (CheckedListBox)Support.Get(f, "lstBlocks");
            // Every block except Recibo-R is checked, so the count below expects the two remaining
            // blocks to be linked to the certificate.
            for (int i = 0; i < blocks.Items.Count; i++) blocks.SetItemChecked(i, blocks.Items[i].ToString() != "Recibo-R");
            ((Button)Support.Get(f, "btnAceptar")).PerformClick();
            return true;
        }))
            click(dlg, "btnEditarListaBlocks_Click");
        Assert.Equal(2L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM BlockDocumentos WHERE uf_CFDI_Info IS NOT NULL")));

        ((CheckBox)Support.Get(dlg, "chkConcatenarNotas")).Checked = true;
        ((TextBox)Support.Get(dlg, "txtCadenaUnion")).Text = " - ";
        ModalAnswer saved;
        // Yes answers the save prompt; the last message shown asks for a restart.
        using (saved = new ModalAnswer(DialogResult.Yes))
            click(dlg, "btnAceptar_Click");
        Assert.Equal("Facturación: Por favor reinicie el sistema después de realizar algún cambio", saved.Seen.Last());
        // A fresh cMain reads the values back from the database, which proves they were saved and
        // not only held in main.
        cMain reread = new cMain();
        reread.setObjects(c, Support.Resources, company);
        Assert.True(reread.getVarBoolValue(cVars.varAdicConcatenarNotas()));
        Assert.Equal(" - ", reread.getVarStrValue(cVars.varAdicCadenaUnion()));
        // The invoice format was not touched in this test, so it reads back as Factura.cfdi.
        Assert.Equal("Factura.cfdi", reread.getVarStrValue(cVars.varAdicFormatoFacturaCFDI()));

        // A certificate that blocks use is kept.
        ModalAnswer kept;
        using (kept = new ModalAnswer(DialogResult.Yes))
            Assert.False(main.eliminarCertificado(Convert.ToInt64(certs.Items[0].Tag)));
        Assert.Equal(new[] { "Facturación: No se puede eliminar el certificado porque está relacionado con blocks, rangos de folios o comprobantes." }, kept.Seen);
        dlg.Dispose();
    }

    [Fact]
    public void FolioRangesAreStoredCheckedAndDeleted()
    {
        // The CFD type is chosen before the certificate and range are added; the sealing test does
        // the same.
        main.tipoComprobanteAGenerar = cMain.tipoComprobante.cCFD;
        long cer = 0;
        using (new ModalAnswer(DialogResult.OK, certificate(password)))
            cer = main.agregarCertificado();
        Assert.True(cer > 0);

        // Builds a handler for dlgRangoFolios with series "f", approval 12345 and year 2012; only
        // the first and last folio change from call to call.
        Func<string, string, Func<Form, bool>> range = (inicial, final) => f =>
        {
            if (!(f is dlgRangoFolios)) return false;
            ((TextBox)Support.Get(f, "txtSerie")).Text = "f";
            ((TextBox)Support.Get(f, "txtInicial")).Text = inicial;
            ((TextBox)Support.Get(f, "txtFinal")).Text = final;
            ((TextBox)Support.Get(f, "txtAprobacion")).Text = "12345";
            ((TextBox)Support.Get(f, "txtAnio")).Text = "2012";
            ((Button)Support.Get(f, "btnAceptar")).PerformClick();
            if (f.Visible) ((Button)Support.Get(f, "btnCancelar")).PerformClick();
            return true;
        };
        ModalAnswer refused;
        using (refused = new ModalAnswer(DialogResult.OK, range("50", "10")))
            Assert.Equal(0, main.agregarRangoFolios());
        Assert.Contains("Facturación: El folio final debe ser mayor o igual al folio inicial.", refused.Seen);
        long pk = 0;
        using (new ModalAnswer(DialogResult.OK, range("1", "100")))
            pk = main.agregarRangoFolios();
        // The lowercase "f" is stored as "F", and the saved range points to the certificate added
        // above.
        Assert.Equal(cer, Convert.ToInt64(Support.Scalar(c, "SELECT uf_CFDInfo FROM ut_CFDFolio WHERE Sys_PK=? AND uf_Serie='F' AND uf_noAprobacion=12345", pk)));
        using (new ModalAnswer(DialogResult.Yes))
            Assert.True(main.eliminarRangoFolios(pk));
        // After the Yes answer the range is removed and the table is empty.
        Assert.Equal(0L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM ut_CFDFolio")));
    }

    [Fact]
    public void ACbbRangeIsStoredWithItsImage()
    {
        string image = Path.Combine(Support.TempFolder(), "cbb.png");
        // The CBB image is generated from two RFCs, an amount and a target path; that file is what
        // the range stores.
        Assert.True(main.uiCBB.getImgCBB("AAA010101AAA", "XAXX010101000", "100", "0", image));
        frmFoliosCBB frm = new frmFoliosCBB();
        frm.cM = main;
        frm.Show();
        dlgRangoFoliosCBB dlg = null;
        // dlg is captured so that buttonOK can be read after the dialog has closed.
        Func<string, string, Func<Form, bool>> range = (inicial, final) => f =>
        {
            if (!(f is dlgRangoFoliosCBB)) return false;
            dlg = (dlgRangoFoliosCBB)f;
            ComboBox blocks = (ComboBox)Support.Get(f, "cmbBlockDocumentos");
            // Selects the first block whose text ends with "-F"; FindIndex gives -1 when none
            // does.
            blocks.SelectedIndex = blocks.Items.Cast<object>().ToList().FindIndex(b => b.ToString().EndsWith("-F"));
            ((TextBox)Support.Get(f, "txtSerie")).Text = "F";
            ((TextBox)Support.Get(f, "txtNoAprobacion")).Text = "777";
            ((TextBox)Support.Get(f, "txtFInicial")).Text = inicial;
            ((TextBox)Support.Get(f, "txtFFinal")).Text = final;
            ((TextBox)Support.Get(f, "txtImg")).Text = image;
            Support.Set(f, "edited", true);
            Support.Call(f, "btnAceptar_Click", f, EventArgs.Empty);
            // A dialog that stays open after Aceptar refused the range, so Cancelar closes it.
            if (f.Visible) Support.Call(f, "btnCancelar_Click", f, EventArgs.Empty);
            return true;
        };
        using (new ModalAnswer(DialogResult.OK, range("100", "500")))
            ((Button)Support.Get(frm, "btnAgregar")).PerformClick();
        ListView list = (ListView)Support.Get(frm, "lvwRangos");
        // Joins the first four columns: series F, folios 100 and 500, and approval 777.
        Assert.Equal(new[] { "F|100|500|777" }, list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(4).Select(s => s.Text))));
        // The bytes stored in uf_CBB must equal the image file on disk.
        Assert.Equal(File.ReadAllBytes(image), (byte[])Support.Scalar(c, "SELECT uf_CBB FROM ut_FoliosCBB"));
        Assert.True(dlg.buttonOK);

        // A range that encloses the stored one is refused; cancelling then reports no acceptance.
        ModalAnswer refused;
        // Mono leaves the window disabled when its dialog hides; the program re-enables it when idle.
        frm.Enabled = true;
        // The range 1 to 1000 encloses 100 to 500, so it is refused, the dialog is cancelled and
        // the table keeps its single row.
        using (refused = new ModalAnswer(DialogResult.OK, range("1", "1000")))
            ((Button)Support.Get(frm, "btnAgregar")).PerformClick();
        Assert.Contains(refused.Seen, s => s.StartsWith("Facturación CBB: El rango de folios coincide con el rango de otro registro"));
        Assert.False(dlg.buttonOK);
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM ut_FoliosCBB")));
        frm.Dispose();
    }

    [Fact]
    public void MonthlyReportsAreBuiltFromTheLogAndExportCopiesTheXml()
    {
        long doc = Support.InsertDocument(c, 1);
        long cfd = Support.Insert(c, "ut_CFD", "uf_IVenta", doc, "uf_Tipo", 2);
        // The log row is not yet reported; its fields start with the receiver XAXX010101000,
        // series F, folio 7 and approval 12345, dated 15/03/2026.
        Support.Insert(c, "ut_CFDBitacora", "uf_CFD", cfd, "uf_Datos", "|XAXX010101000|F|7|12345|15/03/2026 10:30:00|1500.00|240.00|1|I||||", "uf_Reportado", false);
        string folder = Support.TempFolder();
        dlgInforme dlg = new dlgInforme();
        dlg.cM = main;
        // March 2026 matches the date in the log row, so that row falls inside the report.
        dlg.load(3, 2026, true);
        FolderBrowserDialog fb = (FolderBrowserDialog)Support.Get(dlg, "folderBrowserDialog");
        // The path is set beforehand so the folder window only needs its OK pressed.
        fb.SelectedPath = folder;
        ModalAnswer built;
        // Only the window titled "Browse For Folder" is answered; if the file is missing, the
        // collected texts are shown in the failure.
        using (built = new ModalAnswer(DialogResult.OK, f => f.Text == "Browse For Folder" && ok(f)))
            click(dlg, "btnAceptar_Click");
        // The name contains AAA010101AAA, as in the certificate file names, followed by month 03
        // and year 2026.
        string file = Path.Combine(folder, "1AAA010101AAA032026.txt");
        Assert.True(File.Exists(file), string.Join(" / ", built.Seen));
        Assert.Contains("|XAXX010101000|F|7|", File.ReadAllText(file));
        // Building the report marks the log row as reported and stores one report for 3/2026.
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM ut_CFDBitacora WHERE uf_Reportado<>0")));
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM ut_CFDInforme WHERE uf_Mes=3 AND uf_Anio=2026")));

        // The stored reports show it; deleting it there un-marks the log.
        string shown = null;
        // Yes confirms the deletion, and closing the form lets VerInformesMensuales return.
        using (new ModalAnswer(DialogResult.Yes, f =>
        {
            if (!(f is frmInformesMensuales)) return false;
            shown = ((TextBox)Support.Get(f, "txtContenido")).Text;
            ((Button)Support.Get(f, "btnEliminar")).PerformClick();
            f.Close();
            return true;
        }))
            main.VerInformesMensuales(true, true);
        Assert.Contains("|XAXX010101000|F|7|", shown);
        Assert.Equal(0L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM ut_CFDInforme")));
        // Deleting the report also sets the log row back to unreported, so a new build would
        // include it again.
        Assert.Equal(0L, Convert.ToInt64(Support.Scalar(c, "SELECT COUNT(*) FROM ut_CFDBitacora WHERE uf_Reportado<>0")));

        // The XML is placed in the company's Factura folder under a name built from series F and
        // folio 7.
        File.WriteAllText(Path.Combine(company, "Factura", "F000007.xml"), "<x/>");
        string export = Support.TempFolder();
        using (new ModalAnswer(DialogResult.OK, f =>
        {
            if (f.Text != "Browse For Folder") return false;
            // The folder the user picks: the dialog's tree starts at the chosen path.
            foreach (FolderBrowserDialog b in new[] { (FolderBrowserDialog)Support.Get(f, "owner") }) b.SelectedPath = export;
            return ok(f);
        }))
            Assert.Equal(1, main.exportarCFD());
        Assert.True(File.Exists(Path.Combine(export, "F000007.xml")));
    }

    [Fact]
    public void ACfdIsSealedWithTheApprovalOfItsFolioRangeAndLogged()
    {
        main.tipoComprobanteAGenerar = cMain.tipoComprobante.cCFD;
        long cer = 0;
        using (new ModalAnswer(DialogResult.OK, certificate(password)))
            cer = main.agregarCertificado();
        cGenCFD gen = new cGenCFD(main);
        long doc = Support.InsertDocument(c, 1);
        ModalAnswer refused;
        using (refused = new ModalAnswer(DialogResult.OK))
            Assert.Equal(0, gen.obtenerFacturaElectronica(doc));
        Assert.Equal(new[] { "Facturación: El folio del documento no pertenece a un rango de folios aprobado para CFD." }, refused.Seen);

        // The range F 1 to 100 contains folio 7 and carries approval 12345 of year 2012 together
        // with the certificate cer.
        Support.Insert(c, "ut_CFDFolio", "uf_Serie", "F", "uf_FolioInicial", 1L, "uf_FolioFinal", 100L, "uf_noAprobacion", 12345L, "uf_anoAprobacion", 2012L, "uf_CFDInfo", cer);
        long id = 0;
        using (new ModalAnswer(DialogResult.OK))
            id = gen.obtenerFacturaElectronica(doc);
        Assert.True(id > 0);
        System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
        // The XML is written to getCFDFileName(doc) with ".xml" appended.
        xml.Load(main.getCFDFileName(doc) + ".xml");
        Assert.Equal("2.2", xml.DocumentElement.GetAttribute("version"));
        Assert.Equal("12345", xml.DocumentElement.GetAttribute("noAprobacion"));
        string cadena = (string)Support.Scalar(c, "SELECT uf_CadenaOriginal FROM ut_CFD WHERE Sys_PK=? AND uf_Tipo=2", id);
        // The original string starts with "||", then version 2.2, series F, folio 7, the date,
        // approval 12345, year 2012 and the type "ingreso".
        Assert.StartsWith("||2.2|F|7|2026-03-15T10:30:00|12345|2012|ingreso|", cadena);
        var cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(Path.Combine(certificates, "aaa010101aaa_CSD_01.cer"));
        // The sello must be an RSA SHA1 signature over the UTF-8 bytes of the original string,
        // verified with the public key of the sample .cer.
        Assert.True(((System.Security.Cryptography.RSACryptoServiceProvider)cert.PublicKey.Key).VerifyData(System.Text.Encoding.UTF8.GetBytes(cadena), "SHA1", Convert.FromBase64String(xml.DocumentElement.GetAttribute("sello"))));
        // The log joins year and approval, 2012 and 12345, into 201212345; 1740.00 is 1500.00 plus
        // 240.00.
        Assert.Equal("|XAXX010101000|F|7|201212345|15/03/2026 10:30:00|1740.00|240.00|1|I||||", Support.Scalar(c, "SELECT uf_Datos FROM ut_CFDBitacora WHERE uf_CFD=?", id));
    }
}
