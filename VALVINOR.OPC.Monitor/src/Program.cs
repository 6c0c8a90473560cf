using System;
using System.Windows.Forms;
using VALVINOR.OPC.MonitorData;

namespace VALVINOR.OPC.Monitor
{
	static class Program
	{
		/// <summary>
		/// Shows the splash screen, sets up the OPC library (its licence check included) and runs the main window;
		/// when the library refuses, the program tells why and ends.
		/// </summary>
		[STAThread]
		static int Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			SplashScreen.ShowSplashScreen();
			Foundation foundation = new Foundation();
			if (!foundation.Init())
			{
				SplashScreen.HideSplashScreen();
				string reason = foundation.LastOccuredException == null ? "" : foundation.LastOccuredException.Message;
				Console.Error.WriteLine(reason);
				MessageBox.Show(reason, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return 1;
			}
			Application.Run(new MainForm());
			return 0;
		}
	}
}
