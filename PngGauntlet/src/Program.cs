/*
 * Enables visual styles and default text rendering, then runs MainForm on an STA thread until it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace PngGauntlet
{
    class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.DoEvents();
            Application.Run(new MainForm());
        }
    }
}
