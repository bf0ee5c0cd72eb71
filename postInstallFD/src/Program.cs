using System;
using System.Windows.Forms;

namespace postInstallFD
{
    static class Program
    {
        /// <summary>
        /// Installs the data folder; started with the argument "update" it also replaces the
        /// templates of every registered company.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            frmMain form = new frmMain();
            form.arg_update = Array.Exists(args, a => a.Equals("update", StringComparison.OrdinalIgnoreCase));
            Application.Run(form);
        }
    }
}
