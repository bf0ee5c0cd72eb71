using System;
using System.Windows.Forms;
using EDOInvoice;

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
            systemAccountType = int.TryParse(CFDFunct.getVarStrValue(cAppVars.varTipoCuenta()), out tipo) ? (enumSystemAccounType)tipo : enumSystemAccounType.JustFactuDesk;
            accountUserNameFV = CFDFunct.getVarStrValue(cAppVars.varUsuarioCuenta());
            string pwd = CFDFunct.getVarStrValue(cAppVars.varPwdCuenta());
            accountUserPwdFV = pwd == "" ? "" : CFDFunct.DecryptString(pwd);
        }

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
            return setVar(cAppVars.varTipoCuenta(), ((int)type).ToString())
                && setVar(cAppVars.varUsuarioCuenta(), user.Trim())
                && setVar(cAppVars.varPwdCuenta(), CFDFunct.EncrytString(pwd));
        }

        /// <summary>The stamping provider's user and password become the account's.</summary>
        private void setDefaultPACinfo(bool flag)
        {
            if (!flag) return;
            string pwd = CFDFunct.getVarStrValue(cAppVars.varPwdCuenta());
            setVar(CFDFunctions.cVars.varTimbresUsuario(), CFDFunct.getVarStrValue(cAppVars.varUsuarioCuenta()));
            setVar(CFDFunctions.cVars.varTimbresPWD(), CFDFunct.proccess.getMD5(pwd == "" ? "" : CFDFunct.DecryptString(pwd)));
        }

        private bool setVar(string name, string value)
        {
            Configuracion var = CFDFunct.arrVars.Find(v => v.Nombre == name);
            if (var == null) return false;
            var.Valor = value;
            if (var.update()) return true;
            msg("Error al guardar. " + var.lastError, MessageBoxIcon.Exclamation);
            return false;
        }

        /// <summary>The issuer's data; once saved, the program reads it again.</summary>
        private void ConfigEmisor()
        {
            dlgEmisor d = new dlgEmisor();
            d.cM = CFDFunct;
            if (d.load()) d.ShowDialog();
            if (d.buttonOK && !CFDFunct.infoEmisor.load(connection)) msg("Error al cargar la información del emisor. " + CFDFunct.infoEmisor.lastError, MessageBoxIcon.Exclamation);
            d.Dispose();
        }
    }
}
