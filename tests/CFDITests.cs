/*
 * Drives the CFDI flow of the sample company end to end: sealing, stamping at once or later,
 * cancelling and the refusals, checking the messages shown, the XML files written and the ut_CFD
 * row. The constructor gives each test a fresh config folder and company folders, registers the
 * sample certificate in ut_CFDInfo, points every BlockDocumentos row at it and only then builds
 * the generator from the prepared main object. Each test creates documents with
 * Support.InsertDocument, calls the generator through run and reads results back with
 * Support.Scalar and load.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CFDFunctions;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Xunit;

/// <summary>Sealing, stamping and cancelling a CFDI of the sample company, as the main window drives them.</summary>
[Collection("ui")]
public class CFDITests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own connection from
    /// Support.SampleCopy, and Dispose closes it.
    /// </summary>
    private readonly OleDbConnection c = Support.SampleCopy();
    private readonly cMain main = new cMain();
    private readonly cGenCFDI gen = new cGenCFDI();
    /// <summary>
    /// The sample certificate, key and password file sit in this folder beside the sample database.
    /// </summary>
    private readonly string certificates = Path.Combine(Path.GetDirectoryName(Support.SampleDatabase), "cer_digital_ejemplo_SAT");

    public CFDITests()
    {
        // Points the per-user config folder at a new temporary folder, so settings that the code
        // stores there do not carry over between tests.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Support.TempFolder());
        string company = Support.TempFolder();
        // These folders must exist before setObjects, which receives the company folder.
        foreach (string d in new[] { "Factura", "NCredito", "Recibo" }) Directory.CreateDirectory(Path.Combine(company, d));
        // Every message asserted below begins with this name and a colon, as in "Facturación: CFDI
        // cancelado correctamente.".
        main.applicationName = "Facturación";
        Assert.True(main.setObjects(c, Support.Resources, company));
        // The sample certificate, registered as the CFD settings do, for every block.
        string password = File.ReadAllText(Path.Combine(certificates, "Contraseña de Clave Privada.txt"));
        // The password is stored through main.EncrytString, and the key is also stored in PFX form
        // from pfx, so the row has the certificate and key both as file paths and as a PKCS#12
        // blob.
        long info = Support.Insert(c, "ut_CFDInfo", "uf_noCertificado", "20001000000300000001",
            "uf_Certificado", Path.Combine(certificates, "aaa010101aaa_CSD_01.cer"), "uf_LLavePrivada", Path.Combine(certificates, "aaa010101aaa_CSD_01.key"),
            "uf_Clave", main.EncrytString(password), "uf_PFX", pfx(password));
        // With no WHERE clause, every block points at the new row;
        // DocumentsThatCannotBeSealedAreRefused clears block 2 again to get a refusal.
        Support.Scalar(c, "UPDATE BlockDocumentos SET uf_CFDI_Info=?", info);
        // Built after main.setObjects has succeeded, because cGenCFD takes main;
        // TaxesAreGroupedByRateAndIepsIshAndReceiptsGoToTheirNodes replaces it to set pISH.
        gen.setObjects(new cGenCFD(main));
    }

    public void Dispose() { c.Close(); }

    /// <summary>The certificate and key as a PFX (Base64) with the key's password.</summary>
    public static string pfx(string password)
    {
        string certificates = Path.Combine(Path.GetDirectoryName(Support.SampleDatabase), "cer_digital_ejemplo_SAT");
        Pkcs12Store store = new Pkcs12StoreBuilder().Build();
        // The certificate is parsed as is, while the key file is decrypted with the password
        // before it can be stored.
        var cert = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(File.ReadAllBytes(Path.Combine(certificates, "aaa010101aaa_CSD_01.cer")));
        var key = PrivateKeyFactory.DecryptKey(password.ToCharArray(), File.ReadAllBytes(Path.Combine(certificates, "aaa010101aaa_CSD_01.key")));
        // One key entry under the alias "csd", whose chain is just the sample certificate.
        store.SetKeyEntry("csd", new AsymmetricKeyEntry(key), new[] { new X509CertificateEntry(cert) });
        MemoryStream s = new MemoryStream();
        // The PKCS#12 file is protected with the same password as the key, and the result is
        // returned as Base64 for the uf_PFX column.
        store.Save(s, password.ToCharArray(), new SecureRandom());
        return Convert.ToBase64String(s.ToArray());
    }

    /// <summary>
    /// Runs the action while a ModalAnswer set to DialogResult.OK is in scope and returns its Seen
    /// list. Seen is read before the using block disposes the ModalAnswer.
    /// </summary>
    private List<string> run(Action a)
    {
        using (ModalAnswer m = new ModalAnswer(DialogResult.OK))
        {
            a();
            return m.Seen;
        }
    }

    private static XmlDocument load(string file)
    {
        XmlDocument d = new XmlDocument();
        d.Load(file);
        return d;
    }

    [Fact]
    public void AFacturaIsSealedStampedAndCancelled()
    {
        // In these tests, kind 1 is a factura, 2 a credit note and 3 a receipt, as the assertions
        // on tipoDeComprobante and the rent receipt show.
        long doc = Support.InsertDocument(c, 1);
        Support.Scalar(c, "UPDATE Comprobante SET Subtotal=1500, Impuesto1=240, RetencionIVA=160, XMLMetodoPago=? WHERE Sys_PK=?", "Transferencia", doc);
        string copies = Support.TempFolder();
        // With the copy folder set, the stamped comprobante is also copied there, which the single
        // file asserted below confirms.
        main.arrVars.Find(v => v.Nombre == cVars.varAdicCopiaComprobante()).Valor = copies;
        long id = 0;
        // The lambda stores the returned ID, because run returns only the messages.
        List<string> seen = run(() => id = gen.obtenerFacturaElectronica(doc));
        Assert.Equal(new[] { "Facturación: Comprobante CFDI generado correctamente" }, seen);
        Assert.True(id > 0);

        string name = main.getCFDFileName(doc);
        XmlDocument xml = load(name + ".xml");
        XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
        // The prefixes exist only for the XPath queries; the file's own prefixes do not matter.
        ns.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
        ns.AddNamespace("implocal", "http://www.sat.gob.mx/implocal");
        XmlElement root = xml.DocumentElement;
        // 1500 + 240 IVA - 160 IVA withheld - 45 local withholding.
        Assert.Equal("1535.00", root.GetAttribute("total"));
        Assert.Equal("AAA010101AAA", ((XmlElement)root.SelectSingleNode("cfdi:Emisor", ns)).GetAttribute("rfc"));
        Assert.Equal("45.00", ((XmlElement)root.SelectSingleNode("cfdi:Complemento/implocal:ImpuestosLocales", ns)).GetAttribute("TotaldeRetenciones"));
        // The seal verifies with the certificate over the original string.
        string cadena = new geCFD.cProccess().createOriginalString(name + ".xml", Path.Combine(Support.Resources, "CFDI", "xslt", "cadenaoriginal_3_2.xslt"));
        // The string opens with the version, the document's date and the type "ingreso".
        Assert.StartsWith("||3.2|2026-03-15T10:30:00|ingreso|", cadena);
        X509Certificate2 cer = new X509Certificate2(Path.Combine(certificates, "aaa010101aaa_CSD_01.cer"));
        // The sello attribute is Base64. It must verify as an RSA signature with SHA-1 over the
        // UTF-8 bytes of the original string, using the public key of the sample certificate.
        Assert.True(((RSACryptoServiceProvider)cer.PublicKey.Key).VerifyData(Encoding.UTF8.GetBytes(cadena), "SHA1", Convert.FromBase64String(root.GetAttribute("sello"))));

        // Stamped: the UUID, the stamp's original string and the QR image are stored.
        Assert.True(File.Exists(name + ".cfdi.xml"));
        Assert.Single(Directory.GetFiles(copies));
        Assert.Equal(3L, Convert.ToInt64(Support.Scalar(c, "SELECT uf_Tipo FROM ut_CFD WHERE uf_IVenta=?", doc)));
        string uuid = (string)Support.Scalar(c, "SELECT uf_FolioSAT FROM ut_CFD WHERE uf_IVenta=?", doc);
        // A UUID: 36 characters of uppercase hexadecimal digits and hyphens.
        Assert.Matches("^[0-9A-F-]{36}$", uuid);
        // The stamp's original string opens with version 1.0 followed by the UUID just read.
        Assert.StartsWith("||1.0|" + uuid + "|", (string)Support.Scalar(c, "SELECT uf_CadenaOriginalSAT FROM ut_CFD WHERE uf_IVenta=?", doc));
        byte[] qr = (byte[])Support.Scalar(c, "SELECT uf_CBB FROM ut_CFD WHERE uf_IVenta=?", doc);
        // The image is checked only by its first four bytes; the QR content itself is not read.
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, qr.Take(4));

        // Stamping again is refused once the document has its stamp.
        Assert.Equal(new[] { "Facturación: Imposible continuar. El comprobante seleccionado ya contiene el Timbre Fiscal Digital" }, run(() => gen.timbrarSeleccionado(doc)));

        Assert.Equal(new[] { "Facturación: CFDI cancelado correctamente." }, run(() => gen.cancelarCFDI(doc, null)));
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT uf_CanceladoSAT FROM ut_CFD WHERE uf_IVenta=?", doc)));
        Assert.Contains(uuid, (string)Support.Scalar(c, "SELECT uf_ackCancelacion_SAT FROM ut_CFD WHERE uf_IVenta=?", doc));
        // A second cancellation must not report success again.
        Assert.DoesNotContain("Facturación: CFDI cancelado correctamente.", run(() => gen.cancelarCFDI(doc, null)));
    }

    /// <summary>
    /// The messages are dropped; callers check only the XML that was written.
    /// </summary>
    private XmlElement seal(long doc)
    {
        run(() => gen.obtenerFacturaElectronica(doc));
        XmlDocument xml = load(main.getCFDFileName(doc) + ".xml");
        return xml.DocumentElement;
    }

    /// <summary>
    /// Returns one string per node matching the path, made of the named attributes joined by
    /// spaces. For example, a Traslado with impuesto IVA, tasa 16.00 and importe 240.00 gives "IVA
    /// 16.00 240.00". A missing attribute adds an empty string.
    /// </summary>
    private static string[] attrs(XmlElement root, string path, params string[] names)
    {
        XmlNamespaceManager ns = new XmlNamespaceManager(root.OwnerDocument.NameTable);
        ns.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
        ns.AddNamespace("implocal", "http://www.sat.gob.mx/implocal");
        return root.SelectNodes(path, ns).Cast<XmlElement>().Select(e => string.Join(" ", names.Select(n => e.GetAttribute(n)))).ToArray();
    }

    [Fact]
    public void TaxesAreGroupedByRateAndIepsIshAndReceiptsGoToTheirNodes()
    {
        // A factura with lines at 16% and 11% IVA, IEPS and ISH.
        long doc = Support.InsertDocument(c, 1);
        // A product taxed at 11%; the line below sells 2 at 100, so 200 plus 22 of IVA.
        long frontera = Support.Insert(c, "Producto", "Codigo", "FRO", "Descripcion", "Libro", "Precio", 100.0, "Impuesto1", 11.0);
        Support.Insert(c, "DComprobante", "FKComprobante", doc, "IProducto", frontera, "Cantidad", 2.0, "Unidad", "Pieza", "Precio", 100.0, "Impuesto1", 22.0);
        // 1700 and 262 are the 1500 and 240 of the first test plus this line's 200 and 22. IEPS
        // and ISH add the other two taxes.
        Support.Scalar(c, "UPDATE Comprobante SET Subtotal=1700, Impuesto1=262, IEPS=50, ISH=30 WHERE Sys_PK=?", doc);
        // The ISH rate of 3 is what appears as TasadeTraslado "3.00".
        gen.setObjects(new cGenCFD(main) { pISH = 3 });
        XmlElement f = seal(doc);
        string[] traslados = attrs(f, "cfdi:Impuestos/cfdi:Traslados/cfdi:Traslado", "impuesto", "tasa", "importe");
        // Only the IVA amounts are fixed, so each entry is cut to "IEPS" or its first nine
        // characters ("IVA 11.00 22.00" gives "IVA 11.00"). The result is sorted because the test
        // does not depend on the node order.
        Assert.Equal(new[] { "IEPS", "IVA 11.00", "IVA 16.00" }, traslados.Select(a => a.StartsWith("IEPS") ? "IEPS" : a.Substring(0, 9)).OrderBy(a => a));
        Assert.Contains("IVA 16.00 240.00", traslados);
        Assert.Equal(new[] { "ISH 3.00 30.00" }, attrs(f, "cfdi:Complemento/implocal:ImpuestosLocales/implocal:TrasladosLocales", "ImpLocTrasladado", "TasadeTraslado", "Importe"));
        Assert.Equal("ingreso", f.GetAttribute("tipoDeComprobante"));

        // A credit note is an "egreso"; a rent receipt carries its predial account.
        Assert.Equal("egreso", seal(Support.InsertDocument(c, 2)).GetAttribute("tipoDeComprobante"));
        long renta = Support.InsertDocument(c, 3);
        // TipoRecibo=1 marks the receipt as rent, which requires the predial account;
        // DocumentsThatCannotBeSealedAreRefused shows the refusal when it is missing.
        Support.Scalar(c, "UPDATE Comprobante SET TipoRecibo=1, NumeroCuentaPredial=?, RetencionISR=150, RetencionIVA=160 WHERE Sys_PK=?", "PRED-123", renta);
        XmlElement r = seal(renta);
        Assert.Equal(new[] { "PRED-123" }, attrs(r, "cfdi:Conceptos/cfdi:Concepto/cfdi:CuentaPredial", "numero"));
        Assert.Equal(new[] { "ISR 150.00", "IVA 160.00" }, attrs(r, "cfdi:Impuestos/cfdi:Retenciones/cfdi:Retencion", "impuesto", "importe"));
    }

    [Fact]
    public void DocumentsThatCannotBeSealedAreRefused()
    {
        string prefix = "Facturación: Error al genear CFD.\n";
        // Sealed only at the end, where the second attempt must be refused as a duplicate.
        long noBlock = Support.InsertDocument(c, 1);
        // Only block 2 loses its certificate info, so the kind 2 document below is refused, while
        // kind 1 documents still seal.
        Support.Scalar(c, "UPDATE BlockDocumentos SET uf_CFDI_Info=NULL WHERE Sys_PK=2");
        Assert.Contains(prefix + "El folio usado no pertenece a un block de documentos para generación de CFDI.", run(() => gen.obtenerFacturaElectronica(Support.InsertDocument(c, 2))));

        long otro = Support.InsertDocument(c, 1);
        // A Documento value outside factura, credit note and receipt is refused.
        Support.Scalar(c, "UPDATE Comprobante SET Documento=4 WHERE Sys_PK=?", otro);
        Assert.Contains("Facturación: Documento inválido. El documento debe ser factura, nota de crédito o recibo.", run(() => gen.obtenerFacturaElectronica(otro)));

        long cancelado = Support.InsertDocument(c, 1);
        Support.Scalar(c, "UPDATE Comprobante SET Status=99 WHERE Sys_PK=?", cancelado);
        Assert.Contains("Facturación: Documento inválido. El estatus del documento debe ser pagado o pendiente.", run(() => gen.obtenerFacturaElectronica(cancelado)));

        long sinLineas = Support.InsertDocument(c, 1);
        // The document keeps its header but has no lines, so there is nothing to bill.
        Support.Scalar(c, "DELETE FROM DComprobante WHERE FKComprobante=?", sinLineas);
        Assert.Contains(prefix + "Error de carga. El documento actual no tiene conceptos a facturar.", run(() => gen.obtenerFacturaElectronica(sinLineas)));

        long renta = Support.InsertDocument(c, 3);
        Support.Scalar(c, "UPDATE Comprobante SET TipoRecibo=1 WHERE Sys_PK=?", renta);
        Assert.Contains(prefix + "No se ha indicado el número de cuenta predial del inmueble.", run(() => gen.obtenerFacturaElectronica(renta)));

        run(() => gen.obtenerFacturaElectronica(noBlock));
        Assert.Contains("Facturación: Documento inválido. Elemento duplicado, ya existe un CFD para este documento.", run(() => gen.obtenerFacturaElectronica(noBlock)));
    }

    [Fact]
    public void ASavedCfdiIsStampedLaterAndTheProvidersRefusalIsShown()
    {
        // With automatic stamping off, sealing only saves the CFDI, and cancelling it is refused
        // until it is stamped.
        main.arrVars.Find(v => v.Nombre == cVars.varTimbresGeneracionAutomatica()).Valor = "0";
        long doc = Support.InsertDocument(c, 1);
        Assert.Equal(new[] { "Facturación: Comprobante guardado correctamente. PENDIENTE TIMBRE FISCAL DIGITAL" }, run(() => gen.obtenerFacturaElectronica(doc)));
        Assert.StartsWith("Facturación: Imposible continuar.", run(() => gen.cancelarCFDI(doc)).Single());

        string file = main.getCFDFileName(doc) + ".xml";
        // The sealed text is kept so the file can be restored after the tampering below.
        string sealedXml = File.ReadAllText(file);
        XmlDocument tampered = load(file);
        // Without its sello, the provider refuses the stamp, and its message is passed on after
        // the generator's own text.
        tampered.DocumentElement.RemoveAttribute("sello");
        tampered.Save(file);
        Assert.Equal(new[] { "Facturación: Error al genear CFD.\nError al crear timbre fiscal digital. Mensaje del proveedor del servicio: Sello mal formado o inválido." }, run(() => gen.timbrarSeleccionado(doc)));

        File.WriteAllText(file, sealedXml);
        int code = 0;
        // With the original file back, stamping succeeds and returns 1.
        Assert.Equal(new[] { "Facturación: Comprobante CFDI generado correctamente" }, run(() => code = gen.timbrarSeleccionado(doc)));
        Assert.Equal(1, code);
        Assert.NotEqual(DBNull.Value, Support.Scalar(c, "SELECT uf_FolioSAT FROM ut_CFD WHERE uf_IVenta=?", doc));

        // The stamped file beside it refuses a second stamp even when the row lost its folio.
        Support.Scalar(c, "UPDATE ut_CFD SET uf_FolioSAT=NULL WHERE uf_IVenta=?", doc);
        Assert.Equal(new[] { "Facturación: Imposible continuar. El comprobante seleccionado ya contiene el Timbre Fiscal Digital" }, run(() => gen.timbrarSeleccionado(doc)));
    }

    [Fact]
    public void AStampedXmlThatCannotBeStoredBesideTheDocumentIsKept()
    {
        long doc = Support.InsertDocument(c, 1);
        string name = main.getCFDFileName(doc);
        // The stamped file's usual name and its "_2" variant are both taken by unrelated XML, so
        // the stamp cannot be stored beside the document.
        File.WriteAllText(name + ".cfdi.xml", "<otro/>");
        File.WriteAllText(name + ".cfdi.xml_2", "<otro/>");
        string last = run(() => gen.obtenerFacturaElectronica(doc)).Last();
        Assert.Contains("Se conserva en: ", last);
        // 16 is the length of "Se conserva en: ", so the rest of the last message is the path of
        // the kept file.
        XmlDocument kept = load(last.Substring(last.IndexOf("Se conserva en: ") + 16));
        // The kept file holds the stamp, and the folio was still written to the row.
        Assert.Equal(1, kept.GetElementsByTagName("tfd:TimbreFiscalDigital").Count);
        Assert.NotEqual(DBNull.Value, Support.Scalar(c, "SELECT uf_FolioSAT FROM ut_CFD WHERE uf_IVenta=?", doc));
    }
}
