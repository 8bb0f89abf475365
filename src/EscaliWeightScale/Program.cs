/*
 * Starts the app by running the full-screen scale form on an STA thread with visual styles turned
 * on.
 */
using System;
using System.Windows.Forms;

namespace EscaliWeightScale
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
