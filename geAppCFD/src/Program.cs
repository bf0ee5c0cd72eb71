using System;
using System.Windows.Forms;

namespace geAppCFD
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // On Mono a dialog that opened a dialog stays disabled when the second one hides:
            // the window in front is enabled again whenever the program is idle.
            Application.Idle += (s, e) =>
            {
                Form front = null;
                foreach (Form f in Application.OpenForms) if (f.Visible) front = f;
                if (front != null && !front.Enabled) front.Enabled = true;
            };
            Application.Run(new frmMain());
        }
    }
}
