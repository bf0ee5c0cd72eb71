// What the next issues write (the record editors and document actions, and the remaining
// dialogs): declared here so that geAppCFD compiles; each body throws until it is written.
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace geAppCFD
{
    public partial class frmMain
    {
        internal enumSystemAccounType systemAccountType;
        internal string accountUserNameFV = "";
        private string accountUserPwdFV = "";

        private void showOptions() { throw new NotImplementedException(); }
        private bool updateSystemAccountType(string user, string pwd, enumSystemAccounType type) { throw new NotImplementedException(); }
        private void setDefaultPACinfo(bool flag) { throw new NotImplementedException(); }
        public string getAccountTypeName(enumSystemAccounType type) { throw new NotImplementedException(); }
        private void ConfigEmisor() { throw new NotImplementedException(); }
        private void showWizardMainConfig() { throw new NotImplementedException(); }
    }
}
