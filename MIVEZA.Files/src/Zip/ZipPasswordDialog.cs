using System.Windows.Forms;

namespace MIVEZA.Files.Zip
{
    /// <summary>
    /// Asks for the password of an encrypted archive; shows the last error, if any, above the field.
    /// </summary>
    public class ZipPasswordDialog : Form
    {
        private readonly TextBox _passwordTextBox = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };

        public ZipPasswordDialog(string message)
        {
            Text = "Password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(300, 105);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(_passwordTextBox);
            Controls.Add(new Label { Text = message ?? "Enter the archive password:", Dock = DockStyle.Top });
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Password
        {
            get { return _passwordTextBox.Text; }
        }
    }
}
