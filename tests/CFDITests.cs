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
    private readonly OleDbConnection c = Support.SampleCopy();
    private readonly cMain main = new cMain();
    private readonly cGenCFDI gen = new cGenCFDI();
    private readonly string certificates = Path.Combine(Path.GetDirectoryName(Support.SampleDatabase), "cer_digital_ejemplo_SAT");

    public CFDITests()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Support.TempFolder());
        string company = Support.TempFolder();
        foreach (string d in new[] { "Factura", "NCredito", "Recibo" }) Directory.CreateDirectory(Path.Combine(company, d));
        main.applicationName = "Facturación";
        Assert.True(main.setObjects(c, Support.Resources, company));
        // The sample certificate, registered as the CFD settings do, for every block.
        string password = File.ReadAllText(Path.Combine(certificates, "Contraseña de Clave Privada.txt"));
        long info = Support.Insert(c, "ut_CFDInfo", "uf_noCertificado", "20001000000300000001",
            "uf_Certificado", Path.Combine(certificates, "aaa010101aaa_CSD_01.cer"), "uf_LLavePrivada", Path.Combine(certificates, "aaa010101aaa_CSD_01.key"),
            "uf_Clave", main.EncrytString(password), "uf_PFX", pfx(password));
        Support.Scalar(c, "UPDATE BlockDocumentos SET uf_CFDI_Info=?", info);
        gen.setObjects(new cGenCFD(main));
    }

    public void Dispose() { c.Close(); }

    /// <summary>The certificate and key as a PFX (Base64) with the key's password.</summary>
    private string pfx(string password)
    {
        Pkcs12Store store = new Pkcs12StoreBuilder().Build();
        var cert = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(File.ReadAllBytes(Path.Combine(certificates, "aaa010101aaa_CSD_01.cer")));
        var key = PrivateKeyFactory.DecryptKey(password.ToCharArray(), File.ReadAllBytes(Path.Combine(certificates, "aaa010101aaa_CSD_01.key")));
        store.SetKeyEntry("csd", new AsymmetricKeyEntry(key), new[] { new X509CertificateEntry(cert) });
        MemoryStream s = new MemoryStream();
        store.Save(s, password.ToCharArray(), new SecureRandom());
        return Convert.ToBase64String(s.ToArray());
    }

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
        long doc = Support.InsertDocument(c, 1);
        Support.Scalar(c, "UPDATE Comprobante SET Subtotal=1500, Impuesto1=240, RetencionIVA=160, XMLMetodoPago=? WHERE Sys_PK=?", "Transferencia", doc);
        long id = 0;
        List<string> seen = run(() => id = gen.obtenerFacturaElectronica(doc));
        Assert.Equal(new[] { "Facturación: Comprobante CFDI generado correctamente" }, seen);
        Assert.True(id > 0);

        string name = main.getCFDFileName(doc);
        XmlDocument xml = load(name + ".xml");
        XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
        ns.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
        ns.AddNamespace("implocal", "http://www.sat.gob.mx/implocal");
        XmlElement root = xml.DocumentElement;
        // 1500 + 240 IVA - 160 IVA withheld - 45 local withholding.
        Assert.Equal("1535.00", root.GetAttribute("total"));
        Assert.Equal("AAA010101AAA", ((XmlElement)root.SelectSingleNode("cfdi:Emisor", ns)).GetAttribute("rfc"));
        Assert.Equal("45.00", ((XmlElement)root.SelectSingleNode("cfdi:Complemento/implocal:ImpuestosLocales", ns)).GetAttribute("TotaldeRetenciones"));
        // The seal verifies with the certificate over the original string.
        string cadena = new geCFD.cProccess().createOriginalString(name + ".xml", Path.Combine(Support.Resources, "CFDI", "xslt", "cadenaoriginal_3_2.xslt"));
        Assert.StartsWith("||3.2|2026-03-15T10:30:00|ingreso|", cadena);
        X509Certificate2 cer = new X509Certificate2(Path.Combine(certificates, "aaa010101aaa_CSD_01.cer"));
        Assert.True(((RSACryptoServiceProvider)cer.PublicKey.Key).VerifyData(Encoding.UTF8.GetBytes(cadena), "SHA1", Convert.FromBase64String(root.GetAttribute("sello"))));

        // Stamped: the UUID, the stamp's original string and the QR image are stored.
        Assert.True(File.Exists(name + ".cfdi.xml"));
        Assert.Equal(3L, Convert.ToInt64(Support.Scalar(c, "SELECT uf_Tipo FROM ut_CFD WHERE uf_IVenta=?", doc)));
        string uuid = (string)Support.Scalar(c, "SELECT uf_FolioSAT FROM ut_CFD WHERE uf_IVenta=?", doc);
        Assert.Matches("^[0-9A-F-]{36}$", uuid);
        Assert.StartsWith("||1.0|" + uuid + "|", (string)Support.Scalar(c, "SELECT uf_CadenaOriginalSAT FROM ut_CFD WHERE uf_IVenta=?", doc));
        byte[] qr = (byte[])Support.Scalar(c, "SELECT uf_CBB FROM ut_CFD WHERE uf_IVenta=?", doc);
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, qr.Take(4));

        Assert.Equal(new[] { "Facturación: Imposible continuar. El comprobante seleccionado ya contiene el Timbre Fiscal Digital" }, run(() => gen.timbrarSeleccionado(doc)));

        Assert.Equal(new[] { "Facturación: CFDI cancelado correctamente." }, run(() => gen.cancelarCFDI(doc, null)));
        Assert.Equal(1L, Convert.ToInt64(Support.Scalar(c, "SELECT uf_CanceladoSAT FROM ut_CFD WHERE uf_IVenta=?", doc)));
        Assert.Contains(uuid, (string)Support.Scalar(c, "SELECT uf_ackCancelacion_SAT FROM ut_CFD WHERE uf_IVenta=?", doc));
    }
}
