using System;
using System.Drawing;
using System.Windows.Forms;
using VALVINOR.OPC.MonitorData;

namespace VALVINOR.OPC.Monitor.Controls
{
	/// <summary>
	/// The dialog that searches for OPC servers and connects the selected ones (the data layer's ConnectServer panel);
	/// a connected server joins the server browser through GlobalEvents.ServerAdded.
	/// </summary>
	public class ConnectServerDialog : Form
	{
		private readonly ConnectServer connectServer;
		private readonly Button btnConnect;

		public ConnectServerDialog(MIVEZA.TreeView.Control serverBrowser)
		{
			Text = Properties.Resources.MenuServerConnect;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(592, 515);

			connectServer = new ConnectServer { Location = new Point(0, 0), Size = new Size(592, 475), ServerBrowserControl = serverBrowser };
			btnConnect = new Button { Text = "OK", Location = new Point(424, 484), Size = new Size(75, 23), Enabled = false };
			Button btnCancel = new Button { Text = "Cancel", Location = new Point(507, 484), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
			btnConnect.Click += (s, e) => ConnectSelected();
			connectServer.ConnectStatusChanged += (s, e) => btnConnect.Enabled = connectServer.ConnectStatusOk;
			connectServer.ServerSelected += (s, e) => ConnectSelected();
			Controls.AddRange(new Control[] { connectServer, btnConnect, btnCancel });
			AcceptButton = btnConnect;
			CancelButton = btnCancel;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			connectServer.Activated = true;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			connectServer.Activated = false;
			base.OnFormClosed(e);
		}

		/// <summary>Connects the selected servers; the dialog closes when that succeeded.</summary>
		private void ConnectSelected()
		{
			if (connectServer.Connect())
				DialogResult = DialogResult.OK;
		}
	}

	/// <summary>The page the workbook shows.</summary>
	public enum ActiveWorkbook { None, Items, Alarms, Events, History }
}
