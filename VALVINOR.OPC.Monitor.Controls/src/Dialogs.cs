using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MIVEZA.TreeView;
using VALVINOR.OPC.Monitor.Auxiliaries;

namespace VALVINOR.OPC.Monitor.Controls
{
	/// <summary>
	/// The program's product name, the title of its message boxes.
	/// </summary>
	public static class AboutBox
	{
		public static string AssemblyProduct
		{
			get { return Application.ProductName; }
		}
	}

	/// <summary>
	/// Asks a yes or no question and offers to remember the answer.
	/// </summary>
	public class AskDialog : Form
	{
		private readonly Label question = new Label { Location = new Point(12, 12), Size = new Size(360, 48) };
		private readonly CheckBox remember = new CheckBox { Location = new Point(12, 66), Size = new Size(360, 20), Text = "Remember the answer" };

		public AskDialog()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(384, 124);
			Button yes = new Button { Text = "Yes", Location = new Point(216, 92), Size = new Size(75, 23), DialogResult = DialogResult.Yes };
			Button no = new Button { Text = "No", Location = new Point(297, 92), Size = new Size(75, 23), DialogResult = DialogResult.No };
			Controls.AddRange(new System.Windows.Forms.Control[] { question, remember, yes, no });
			AcceptButton = yes;
			CancelButton = no;
		}

		/// <summary>Shows the question; Yes or No, and whether the answer is to be remembered.</summary>
		public DialogResult ShowDialog(IWin32Window owner, string text, string caption, out bool rememberAnswer)
		{
			question.Text = text;
			Text = caption;
			DialogResult result = ShowDialog(owner);
			rememberAnswer = remember.Checked;
			return result;
		}
	}

	/// <summary>
	/// Reads the items of the given nodes a number of times and shows how long that took (a debugging aid).
	/// </summary>
	public class ReadWriteItems : Form
	{
		private readonly NumericUpDown count = new NumericUpDown { Name = "count", Location = new Point(120, 12), Size = new Size(80, 20), Minimum = 1, Maximum = 100000, Value = 10 };
		private readonly Label result = new Label { Name = "result", Location = new Point(12, 44), Size = new Size(360, 34) };

		public ReadWriteItems()
		{
			Text = Properties.Resources.MenuItemsReadNTimes;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(384, 116);
			Button read = new Button { Text = "Read", Location = new Point(216, 84), Size = new Size(75, 23) };
			Button close = new Button { Text = "Close", Location = new Point(297, 84), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
			read.Click += (s, e) => Read();
			Controls.AddRange(new System.Windows.Forms.Control[] { new Label { Text = "Times:", Location = new Point(12, 14), Size = new Size(100, 17) }, count, result, read, close });
			AcceptButton = read;
			CancelButton = close;
		}

		/// <summary>The nodes whose items are read (items are the nodes' user data).</summary>
		public NodeCollection Nodes { get; set; }

		/// <summary>Reads every item of the nodes Count times; the result line gives the reads, failures and time.</summary>
		public void Read()
		{
			int reads = 0, failed = 0;
			Stopwatch watch = Stopwatch.StartNew();
			for (int i = 0; i < count.Value && Nodes != null; i++)
				foreach (Node node in Nodes)
				{
					IItem item = node.UserData as IItem;
					if (item == null)
						continue;
					reads++;
					if (!item.ReadValueSync())
						failed++;
				}
			result.Text = string.Format("{0} reads, {1} failed, {2} ms", reads, failed, watch.ElapsedMilliseconds);
		}
	}
}
