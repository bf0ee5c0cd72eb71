// Stand-in for the stamping provider (PAC) that the program calls as psecfdi.edicom.cMain. It
// stamps and cancels locally: a sealed CFDI whose issuer and receiver are the ones named gets a
// TimbreFiscalDigital (new UUID, date, the document's seal, this stand-in's certificate number
// and its own RSA-SHA1 signature); a UUID it stamped can be cancelled once, with a PFX that opens
// with the password given. It keeps what it stamped in <ApplicationData>/psecfdi/timbres.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using geCFD;

namespace psecfdi.edicom
{
    public class cMain
    {
        public const string noCertificadoPAC = "00001000000000000001";
        private static AsymmetricCipherKeyPair key;

        public int cfdiStatus;
        public int ErrCode;
        public string ErrDesc = "";

        private static string registry
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "psecfdi", "timbres.txt"); }
        }

        private string refuse(eCFDIStatus status, int code, string desc)
        {
            cfdiStatus = (int)status;
            ErrCode = code;
            ErrDesc = desc;
            return null;
        }

        /// <summary>Timbra el comprobante xmlFile y devuelve la ruta del comprobante timbrado.</summary>
        public string timbrarCFDI(string xmlFile, string rfcEmisor, string rfcReceptor, string id)
        {
            cfdiStatus = (int)eCFDIStatus.SIN_ERROR;
            ErrCode = 0;
            ErrDesc = "";
            XmlDocument doc = new XmlDocument();
            try { doc.Load(xmlFile); }
            catch (Exception e) { return refuse(eCFDIStatus.ERROR_PROCESAMIENTO_COMPROBANTE, 301, "XML mal formado. " + e.Message); }
            XmlNamespaceManager m = new XmlNamespaceManager(doc.NameTable);
            m.AddNamespace("cfdi", cCFDI.ns);
            XmlElement c = (XmlElement)doc.SelectSingleNode("/cfdi:Comprobante", m);
            if (c == null) return refuse(eCFDIStatus.ERROR_PROCESAMIENTO_COMPROBANTE, 301, "El archivo no es un CFDI.");
            if (c.GetAttribute("sello") == "") return refuse(eCFDIStatus.ERROR_DEVUELTO_PROVEEDOR_SERVICIO, 302, "Sello mal formado o inválido.");
            XmlElement emisor = (XmlElement)c.SelectSingleNode("cfdi:Emisor", m), receptor = (XmlElement)c.SelectSingleNode("cfdi:Receptor", m);
            if (emisor == null || emisor.GetAttribute("rfc") != rfcEmisor || receptor == null || receptor.GetAttribute("rfc") != rfcReceptor)
                return refuse(eCFDIStatus.ERROR_DEVUELTO_PROVEEDOR_SERVICIO, 303, "El RFC del emisor o del receptor no corresponde al comprobante.");
            if (c.GetElementsByTagName("TimbreFiscalDigital", cTimbreFDInfo.ns).Count > 0)
                return refuse(eCFDIStatus.ERROR_DEVUELTO_PROVEEDOR_SERVICIO, 307, "El comprobante contiene un timbre previo.");

            string uuid = Guid.NewGuid().ToString().ToUpper();
            string fecha = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            string sello = c.GetAttribute("sello");
            XmlElement complemento = (XmlElement)c.SelectSingleNode("cfdi:Complemento", m);
            if (complemento == null) complemento = (XmlElement)c.AppendChild(doc.CreateElement("cfdi", "Complemento", cCFDI.ns));
            XmlElement tfd = doc.CreateElement("tfd", "TimbreFiscalDigital", cTimbreFDInfo.ns);
            tfd.SetAttribute("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", cTimbreFDInfo.ns + " http://www.sat.gob.mx/sitio_internet/TimbreFiscalDigital/TimbreFiscalDigital.xsd");
            tfd.SetAttribute("version", "1.0");
            tfd.SetAttribute("UUID", uuid);
            tfd.SetAttribute("FechaTimbrado", fecha);
            tfd.SetAttribute("selloCFD", sello);
            tfd.SetAttribute("noCertificadoSAT", noCertificadoPAC);
            tfd.SetAttribute("selloSAT", sign("||1.0|" + uuid + "|" + fecha + "|" + sello + "|" + noCertificadoPAC + "||"));
            complemento.AppendChild(tfd);

            string stamped = Path.Combine(Path.GetTempPath(), "cfdi" + Guid.NewGuid().ToString("N") + ".xml");
            doc.Save(stamped);
            Directory.CreateDirectory(Path.GetDirectoryName(registry));
            File.AppendAllText(registry, uuid + "|" + rfcEmisor + "|" + id + "\n");
            return stamped;
        }

        /// <summary>
        /// Cancela el CFDI cuyo UUID va al inicio de datoAdicional ("UUID$rfc|..."); devuelve el
        /// acuse, o "" si se rechaza.
        /// </summary>
        public string cancelarCFDI(string rfcEmisor, string datoAdicional, string pfx, string pfxPassword)
        {
            cfdiStatus = (int)eCFDIStatus.SIN_ERROR;
            ErrCode = 0;
            ErrDesc = "";
            try { new Pkcs12Store(new MemoryStream(Convert.FromBase64String(pfx ?? "")), (pfxPassword ?? "").ToCharArray()); }
            catch (Exception) { refuse(eCFDIStatus.ERROR_USUARIO, 203, "El certificado (PFX) o su contraseña no son válidos."); return ""; }
            string uuid = (datoAdicional ?? "").Split('$')[0];
            // Cancellation looks only in this local registry file, so a UUID stamped on another
            // machine or under another Windows user gets code 205 here. A real cancellation is
            // checked by the SAT against its own records.
            List<string> lines = File.Exists(registry) ? new List<string>(File.ReadAllLines(registry)) : new List<string>();
            int i = lines.FindIndex(l => l.StartsWith(uuid + "|" + rfcEmisor + "|"));
            if (uuid == "" || i < 0) { refuse(eCFDIStatus.ERROR_DEVUELTO_PROVEEDOR_SERVICIO, 205, "UUID no existe."); return ""; }
            if (lines[i].EndsWith("|cancelado")) { refuse(eCFDIStatus.ERROR_DEVUELTO_PROVEEDOR_SERVICIO, 202, "UUID previamente cancelado."); return ""; }
            lines[i] += "|cancelado";
            File.WriteAllLines(registry, lines.ToArray());
            string fecha = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            return "<Acuse Fecha=\"" + fecha + "\" RfcEmisor=\"" + rfcEmisor + "\"><Folios><UUID>" + uuid + "</UUID><EstatusUUID>201</EstatusUUID></Folios>"
                + "<Signature>" + sign(uuid + "|" + fecha) + "</Signature></Acuse>";
        }

        private static string sign(string text)
        {
            if (key == null)
            {
                RsaKeyPairGenerator g = new RsaKeyPairGenerator();
                // The key is generated once per process and never saved, so a selloSAT made in an
                // earlier run cannot be checked against the current key. In a real
                // TimbreFiscalDigital, selloSAT is made with the private key of the SAT
                // certificate named by noCertificadoSAT.
                g.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
                key = g.GenerateKeyPair();
            }
            ISigner s = SignerUtilities.GetSigner("SHA1withRSA");
            s.Init(true, key.Private);
            byte[] data = Encoding.UTF8.GetBytes(text);
            s.BlockUpdate(data, 0, data.Length);
            return Convert.ToBase64String(s.GenerateSignature());
        }
    }
}
