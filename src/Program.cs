/*
 * Starts the WinForms message loop with the main window, on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

namespace Market_Customers
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new XtraMain());
        }
    }
}
