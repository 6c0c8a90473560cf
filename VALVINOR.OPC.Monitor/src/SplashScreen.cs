using System.Drawing;
using System.Windows.Forms;

namespace VALVINOR.OPC.Monitor
{
	/// <summary>
	/// The window with the product's name that shows while the program starts.
	/// </summary>
	public class SplashScreen : Form
	{
		private static SplashScreen instance;

		public SplashScreen()
		{
			FormBorderStyle = FormBorderStyle.FixedSingle;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(360, 120);
			Controls.Add(new Label
			{
				Text = Application.ProductName + "\n" + Application.ProductVersion,
				Dock = DockStyle.Fill,
				TextAlign = ContentAlignment.MiddleCenter,
				Font = new Font(FontFamily.GenericSansSerif, 14f)
			});
		}

		public static void ShowSplashScreen()
		{
			if (instance != null)
				return;
			instance = new SplashScreen();
			instance.Show();
			Application.DoEvents();
		}

		public static void HideSplashScreen()
		{
			if (instance == null)
				return;
			instance.Close();
			instance = null;
		}
	}
}
