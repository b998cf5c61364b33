using System;
using System.Windows.Forms;

namespace MIBENIX.PCNetMonitor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main( string[] args )
        {
            // Windows Standard Application Stuff
            Application.EnableVisualStyles();
            // This must be called before any window is created, otherwise Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);

            // launch main GUI form
            MainForm1 frmMain = new MainForm1( args );
            // Blocks until the main form closes. Command-line arguments are passed to the form.
            Application.Run(frmMain);
        }
    }
}
