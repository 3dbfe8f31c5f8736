/*
 * Starts the app on a single-threaded apartment thread with visual styles and GDI+ text rendering,
 * then runs Form1 until it closes.
 */
using System;
using System.Windows.Forms;

namespace SportsScoresGrowler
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
