/*
 * Each comprobante step feeds the next: createOriginalString runs the XSLT sheet over the XML file
 * and returns the text output, and getDigitalSeal signs that text and returns the signature. The
 * other methods are helpers for temporary paths, the Base64 of a file's raw bytes and an MD5 hex
 * digest. Methods that read files catch every exception and store its message in lastError, and
 * they return "" or null instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

namespace geCFD
{
    /// <summary>
    /// Procesos de un comprobante: archivos temporales, cadena original (XSLT), sello digital
    /// (RSA-SHA1 con la llave privada .key cifrada, PKCS#8), Base64 de un archivo y MD5.
    /// </summary>
    public class cProccess
    {
        /// <summary>
        /// Holds the message of the latest caught failure. A successful call never clears it, so
        /// read it only right after a call has returned "" or null.
        /// </summary>
        public string lastError = "";

        public string getTempFileName()
        {
            // Gives "cfd" followed by 32 hex digits from a new Guid, in the temp folder; the file
            // itself is not created.
            return Path.Combine(Path.GetTempPath(), "cfd" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>La cadena original del comprobante xmlFile según la hoja XSLT xsltFile.</summary>
        public string createOriginalString(string xmlFile, string xsltFile)
        {
            try
            {
                XslCompiledTransform xslt = new XslCompiledTransform();
                using (Stream s = File.OpenRead(xsltFile))
                using (XmlReader r = XmlReader.Create(s)) xslt.Load(r);
                StringWriter w = new StringWriter();
                using (Stream s = File.OpenRead(xmlFile))
                using (XmlReader r = XmlReader.Create(s)) xslt.Transform(r, null, w);
                return w.ToString();
            }
            catch (Exception e)
            {
                lastError = e.Message;
                // getDigitalSeal reads this "" as a failure.
                return "";
            }
        }

        /// <summary>El sello (Base64) de la cadena original de xmlFile con la llave keyFile.</summary>
        public string getDigitalSeal(string xmlFile, string xsltFile, string keyFile, string keyPassword)
        {
            try
            {
                string cadena = createOriginalString(xmlFile, xsltFile);
                // createOriginalString has already set lastError, and returning here keeps that
                // message instead of overwriting it.
                if (cadena == "") return "";
                // The key file's bytes are read as an encrypted PKCS#8 structure and decrypted
                // with the password. Any error in this step ends in the catch below.
                AsymmetricKeyParameter key = PrivateKeyFactory.DecryptKey(keyPassword.ToCharArray(), File.ReadAllBytes(keyFile));
                ISigner signer = SignerUtilities.GetSigner("SHA1withRSA");
                signer.Init(true, key);
                // The UTF-8 bytes of the string are what is hashed and signed, so a verifier must
                // encode the string the same way.
                byte[] data = Encoding.UTF8.GetBytes(cadena);
                signer.BlockUpdate(data, 0, data.Length);
                return Convert.ToBase64String(signer.GenerateSignature());
            }
            catch (Exception e)
            {
                lastError = "Error al generar el sello digital. " + e.Message;
                return "";
            }
        }

        public string doBase64FromFile(string path)
        {
            try
            {
                return Convert.ToBase64String(File.ReadAllBytes(path));
            }
            catch (Exception e)
            {
                lastError = e.Message;
                // Gives null rather than "" on failure, unlike the other methods here.
                return null;
            }
        }

        public string getMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                // Writes two lowercase hex digits per byte, so the result is always 32 characters.
                // Exceptions are not caught in this method.
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text))) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
