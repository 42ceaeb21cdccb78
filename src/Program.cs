/*
 * Starts the Windows Forms app with visual styles and GDI text rendering, then runs MainForm with
 * the command-line arguments.
 */
using System;
using System.Windows.Forms;

namespace Zalnetra
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args));
        }
    }
}
