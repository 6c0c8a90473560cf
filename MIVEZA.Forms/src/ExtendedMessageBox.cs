namespace MIVEZA.Forms
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A message box with a custom icon and the buttons that are added to it; Show returns the value of the
	/// button that closed it (one of <see cref="ExtendedMessageBoxResult"/>).
	/// </summary>
	public class ExtendedMessageBox
	{
		private readonly string message;
		private readonly string title;
		private readonly List<ExtendedMessageBoxButton> buttons = new List<ExtendedMessageBoxButton>();

		public ExtendedMessageBox(string message, string title)
		{
			this.message = message;
			this.title = title;
		}

		public Icon CustomIcon { get; set; }

		public void AddButton(StandardMessageBoxButton button)
		{
			string value = button.ToString() == "Ok" ? ExtendedMessageBoxResult.Ok : button.ToString();
			this.buttons.Add(new ExtendedMessageBoxButton(value, value) { IsCancelButton = button == StandardMessageBoxButton.Cancel });
		}

		/// <summary>
		/// Shows the box modally; closing it without a button gives Cancel.
		/// </summary>
		public string Show()
		{
			string result = ExtendedMessageBoxResult.Cancel;
			using (Form form = new Form())
			{
				form.Text = this.title;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.MinimizeBox = form.MaximizeBox = false;
				form.AutoSize = true;
				form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
				FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
				foreach (ExtendedMessageBoxButton button in this.buttons)
				{
					Button control = new Button { Text = button.Text, Tag = button.Value };
					control.Click += (sender, e) => { result = (string)((Button)sender).Tag; form.Close(); };
					buttonPanel.Controls.Add(control);
					if (button.IsCancelButton)
						form.CancelButton = control;
				}
				form.Controls.Add(new Label { Text = this.message, AutoSize = true, MaximumSize = new Size(400, 0), Dock = DockStyle.Fill, Padding = new Padding(8) });
				if (this.CustomIcon != null)
					form.Controls.Add(new PictureBox { Image = this.CustomIcon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Dock = DockStyle.Left });
				form.Controls.Add(buttonPanel);
				form.ShowDialog();
			}
			return result;
		}
	}
}
