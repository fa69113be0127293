/*
 * Starts the program: turns on visual styles, uses GDI text rendering by default, and runs the
 * main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace RenreVik
{
    static class Program
    {
        /// <summary>
        ///  程序的主入口点
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
