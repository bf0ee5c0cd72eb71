// What the next issues write (the record editors and document actions, and the remaining
// dialogs): declared here so that geAppCFD compiles; each body throws until it is written.
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace geAppCFD
{
    public partial class frmMain
    {
        private void showWizardMainConfig() { throw new NotImplementedException(); }
    }
}
