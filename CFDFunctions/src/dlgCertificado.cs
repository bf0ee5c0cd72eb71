/*
 * Dialog that edits a ut_CFDInfo row for a signing certificate. Call addNew or load before showing
 * it; both bind the row to the shared connection, and load fills in the paths and the decrypted
 * password. save parses the .cer with BouncyCastle, decrypts the .key with the password and
 * requires both to share the RSA modulus. It then stores the paths, the encrypted password, the
 * certificate number and a Base64 PKCS#12 bundle of key and certificate. Any failure shows a
 * message and returns false, leaving the row unsaved.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using EDAS.eMSAccess;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace CFDFunctions
{
    /// <summary>
    /// Certificado de sello digital: los archivos .cer y .key y la contraseña de la llave. Al
    /// aceptar lee el número del certificado, comprueba la llave y guarda el PFX con el que se
    /// cancela.
    /// </summary>
    public class dlgCertificado : dlgEdicion
    {
        public eTable certificado = new eTable("ut_CFDInfo");
        private TextBox txtCer, txtKey, txtClave;

        public dlgCertificado() : base("Certificado de sello digital")
        {
            txtCer = row("Certificado (.cer):", new TextBox(), 250, 20);
            browse(txtCer, (s, e) => elegir(txtCer, "Certificado (*.cer)|*.cer"));
            txtKey = row("Llave privada (.key):", new TextBox(), 250, 20);
            browse(txtKey, (s, e) => elegir(txtKey, "Llave privada (*.key)|*.key"));
            txtClave = row("Contraseña:", new TextBox(), 150, 20);
            txtClave.UseSystemPasswordChar = true;
            buttons();
        }

        public void addNew()
        {
            certificado.connection = cM.connection;
            certificado.addNew();
        }

        public bool load(long pk)
        {
            certificado.connection = cM.connection;
            if (!certificado.loadBySys_PK(pk))
            {
                cM.showMsg("Error al cargar el certificado. " + certificado.lastError, MessageBoxIcon.Exclamation);
                return false;
            }
            txtCer.Text = certificado.field("uf_Certificado").value.ToString();
            txtKey.Text = certificado.field("uf_LLavePrivada").value.ToString();
            // The password is kept encrypted in the table and shown decrypted in the password box.
            txtClave.Text = cM.DecryptString(certificado.field("uf_Clave").value.ToString());
            return true;
        }

        private void elegir(TextBox box, string filter)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = filter;
            if (dlg.ShowDialog() == DialogResult.OK) box.Text = dlg.FileName;
        }

        protected override bool save()
        {
            X509Certificate cer;
            AsymmetricKeyParameter key;
            try
            {
                // The path is trimmed before reading; a missing file or an unreadable certificate
                // ends save with the exception message.
                cer = new X509CertificateParser().ReadCertificate(File.ReadAllBytes(txtCer.Text.Trim()));
            }
            catch (Exception e)
            {
                cM.showMsg("No se pudo leer el certificado. " + e.Message, MessageBoxIcon.Asterisk);
                return false;
            }
            try
            {
                // A wrong password and a damaged key file produce the same message, because the
                // exception text is not shown.
                key = PrivateKeyFactory.DecryptKey(txtClave.Text.ToCharArray(), File.ReadAllBytes(txtKey.Text.Trim()));
            }
            catch (Exception)
            {
                cM.showMsg("No se pudo abrir la llave privada. Verifique el archivo y la contraseña.", MessageBoxIcon.Asterisk);
                return false;
            }
            // Matching moduli show that the key belongs to the certificate's public key; a key
            // from another certificate is rejected here, before anything is written.
            if (!((RsaKeyParameters)cer.GetPublicKey()).Modulus.Equals(((RsaKeyParameters)key).Modulus))
            {
                cM.showMsg("La llave privada no corresponde al certificado.", MessageBoxIcon.Asterisk);
                return false;
            }
            // The PFX holds the key under the alias csd, with the certificate as its chain, and is
            // protected by the same password as the .key.
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("csd", new AsymmetricKeyEntry(key), new X509CertificateEntry[] { new X509CertificateEntry(cer) });
            MemoryStream pfx = new MemoryStream();
            store.Save(pfx, txtClave.Text.ToCharArray(), new SecureRandom());
            // El número de certificado son los dígitos que el número de serie lleva en ASCII.
            certificado.field("uf_noCertificado").value = Encoding.ASCII.GetString(cer.SerialNumber.ToByteArrayUnsigned());
            certificado.field("uf_Certificado").value = txtCer.Text.Trim();
            certificado.field("uf_LLavePrivada").value = txtKey.Text.Trim();
            // Only paths are stored for the .cer and .key, and the generator reads both files from
            // those paths when sealing, so they must still exist there.
            certificado.field("uf_Clave").value = cM.EncrytString(txtClave.Text);
            certificado.field("uf_PFX").value = Convert.ToBase64String(pfx.ToArray());
            if (!certificado.update())
            {
                cM.showMsg("Error al guardar. " + certificado.lastError, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
    }
}
