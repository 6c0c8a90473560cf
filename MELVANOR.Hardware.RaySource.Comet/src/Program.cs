using System;
using System.Windows.Forms;
using MELVANOR.Hardware.RaySource.Comet.Host;

namespace MELVANOR.Hardware.RaySource.Comet
{
    internal static class Program
    {
        /// <summary>
        /// Starts the host window; it serves the command and response pipes and the tray icon until it is closed.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new XplorePlaneCometHost());
        }
    }
}
