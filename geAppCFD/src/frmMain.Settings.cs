/*
 * Keeps the company's account and program settings in step with CFDFunct's variable store.
 * loadSystemAccount and loadAppVars read them right after a company opens; updateSystemAccountType
 * and setDefaultPACinfo write them back. The dialogs and the wizard edit the settings and reload
 * what the lists read once the user confirms. Passwords are stored through CFDFunct.EncrytString
 * and read back with DecryptString; an empty stored value stays empty rather than being decrypted.
 */
using System;
using System.Windows.Forms;

namespace geAppCFD
{
    public partial class frmMain
    {
        internal enumSystemAccounType systemAccountType;
        internal string accountUserNameFV = "";
        private string accountUserPwdFV = "";

        /// <summary>The company's account: its type, user and password, as its settings store them.</summary>
        private void loadSystemAccount()
        {
            int tipo;
            // A stored "2" becomes (enumSystemAccounType)2. An empty or non-numeric value falls
            // back to the program-only kind. A number with no named member is still cast, and
            // getAccountTypeName then shows "Sin cuenta".
            systemAccountType = int.TryParse(CFDFunct.getVarStrValue(cAppVars.varTipoCuenta()), out tipo) ? (enumSystemAccounType)tipo : enumSystemAccounType.JustFactuDesk;
            accountUserNameFV = CFDFunct.getVarStrValue(cAppVars.varUsuarioCuenta());
            string pwd = CFDFunct.getVarStrValue(cAppVars.varPwdCuenta());
            // DecryptString is called only on a non-empty stored value.
            accountUserPwdFV = pwd == "" ? "" : CFDFunct.DecryptString(pwd);
        }

        /// <summary>
        /// Any value without a named case, including unnamed casts, reads "Sin cuenta".
        /// </summary>
        public string getAccountTypeName(enumSystemAccounType type)
        {
            switch (type)
            {
                case enumSystemAccounType.JustFactuDesk: return "Sólo el programa";
                case enumSystemAccounType.FV_Free: return "Gratuita";
                case enumSystemAccounType.FV_Premium: return "Premium";
                default: return "Sin cuenta";
            }
        }

        /// <summary>Stores the verified account; it applies when the program starts again.</summary>
        private bool updateSystemAccountType(string user, string pwd, enumSystemAccounType type)
        {
            // The && chain stops at the first failed write, so a failed type write leaves the user
            // and password as they were and returns false. The user is trimmed; the password is
            // not.
            return CFDFunct.setVarValue(cAppVars.varTipoCuenta(), ((int)type).ToString())
                && CFDFunct.setVarValue(cAppVars.varUsuarioCuenta(), user.Trim())
                && CFDFunct.setVarValue(cAppVars.varPwdCuenta(), CFDFunct.EncrytString(pwd));
        }

        /// <summary>The stamping provider's user and password become the account's.</summary>
        private void setDefaultPACinfo(bool flag)
        {
            // With flag false nothing changes.
            if (!flag) return;
            string pwd = CFDFunct.getVarStrValue(cAppVars.varPwdCuenta());
            CFDFunct.setVarValue(CFDFunctions.cVars.varTimbresUsuario(), CFDFunct.getVarStrValue(cAppVars.varUsuarioCuenta()));
            // The account password is decrypted and passed through proccess.getMD5 before being
            // stored as the stamping password; an empty stored password passes "".
            CFDFunct.setVarValue(CFDFunctions.cVars.varTimbresPWD(), CFDFunct.proccess.getMD5(pwd == "" ? "" : CFDFunct.DecryptString(pwd)));
        }

        /// <summary>The issuer's data; once saved, the program reads it again.</summary>
        private void ConfigEmisor()
        {
            dlgEmisor d = new dlgEmisor();
            d.cM = CFDFunct;
            // The dialog shows only when its data loads.
            if (d.load()) d.ShowDialog();
            // Only after OK is the issuer data read again from the database; a failed read shows
            // its lastError.
            if (d.buttonOK && !CFDFunct.infoEmisor.load(connection)) msg("Error al cargar la información del emisor. " + CFDFunct.infoEmisor.lastError, MessageBoxIcon.Exclamation);
            d.Dispose();
        }

        /// <summary>The settings the lists and the documents read: the kind of document and the date and currency formats.</summary>
        private void loadAppVars()
        {
            int tipo;
            // A non-numeric setting leaves the current kind of document unchanged.
            if (int.TryParse(CFDFunct.getVarStrValue(cAppVars.varTipoComprobante()), out tipo)) CFDFunct.tipoComprobanteAGenerar = (CFDFunctions.cMain.tipoComprobante)tipo;
            // An empty setting keeps the current format, which starts as dd/MM/yyyy and $ #,0.00.
            if (CFDFunct.getVarStrValue(cAppVars.varFmtFecha()) != "") dateFormat = CFDFunct.getVarStrValue(cAppVars.varFmtFecha());
            if (CFDFunct.getVarStrValue(cAppVars.varFmtMoneda()) != "") currencyFormat = CFDFunct.getVarStrValue(cAppVars.varFmtMoneda());
        }

        private void showOptions()
        {
            dlgOpciones d = new dlgOpciones();
            d.cM = CFDFunct;
            // Values are loaded before the dialog shows and read back into the program only after
            // OK.
            d.load();
            d.ShowDialog();
            if (d.buttonOK) loadAppVars();
            d.Dispose();
        }

        /// <summary>
        /// The set-up wizard: the kind of document the company issues, then its issuer data, its
        /// certificate (the CFD settings), its CBB ranges when it issues CFDI with CBB, and its blocks.
        /// </summary>
        private void showWizardMainConfig()
        {
            Form f = new Form() { Text = "Asistente de configuración", FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(360, 110) };
            ComboBox cmbTipo = new ComboBox() { Name = "cmbTipo", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(12, 40), Width = 200 };
            cmbTipo.Items.AddRange(dlgOpciones.tiposComprobante);
            // The current kind is used as the list index when it fits; a kind past the list's end
            // selects the second entry.
            cmbTipo.SelectedIndex = (int)CFDFunct.tipoComprobanteAGenerar < cmbTipo.Items.Count ? (int)CFDFunct.tipoComprobanteAGenerar : 1;
            Button btnSiguiente = new Button() { Name = "btnSiguiente", Text = "&Siguiente", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(192, 76) };
            Button btnCancelar = new Button() { Text = "&Cancelar", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(273, 76) };
            f.Controls.AddRange(new Control[] { new Label() { Text = "¿Qué comprobantes emite la empresa?", Location = new System.Drawing.Point(12, 15), AutoSize = true }, cmbTipo, btnSiguiente, btnCancelar });
            f.AcceptButton = btnSiguiente;
            f.CancelButton = btnCancelar;
            bool siguiente = f.ShowDialog(this) == DialogResult.OK;
            // The choice is read before the form is disposed.
            int tipo = cmbTipo.SelectedIndex;
            f.Dispose();
            // Cancelling or a failed save ends the wizard before any other step.
            if (!siguiente || !CFDFunct.setVarValue(cAppVars.varTipoComprobante(), tipo.ToString())) return;
            // Reloading sets tipoComprobanteAGenerar from the new choice, which the CBB check
            // below reads.
            loadAppVars();
            ConfigEmisor();
            // Runs after the issuer dialog so the logo reflects its changes.
            loadsLogo();
            showCFDConfig();
            // The CBB folio ranges are asked for only when the kind is cCFDI_CBB.
            if (CFDFunct.tipoComprobanteAGenerar == CFDFunctions.cMain.tipoComprobante.cCFDI_CBB) showCBBConfig();
            showBrwBlocks();
        }
    }
}
