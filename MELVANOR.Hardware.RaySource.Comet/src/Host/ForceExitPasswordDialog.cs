/*
 * Builds a small fixed-size dialog that asks for an admin password before a force exit and masks
 * the typed text. The dialog only collects the input: OK and Cancel close it with their
 * DialogResult, and the caller reads EnteredPassword afterwards to decide what to do.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MELVANOR.Hardware.RaySource.Comet.Host
{
    /// <summary>
    /// 强制退出密码验证对话框 / Force exit password verification dialog.
    /// 需要输入管理员密码才能强制退出。
    /// Requires admin password to force exit.
    /// </summary>
    internal sealed class ForceExitPasswordDialog : Form
    {
        private readonly TextBox _txtPassword;
        /// <summary>
        /// Reads the text box at call time, and nothing in this class checks the text against a
        /// stored password.
        /// </summary>
        public string EnteredPassword => _txtPassword.Text;

        public ForceExitPasswordDialog()
        {
            Text = "强制退出验证 | Force Exit Verification";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(320, 130);

            var lblInfo = new Label
            {
                Text = "请输入管理员密码以强制退出：\r\nPlease enter admin password to force exit:",
                Location = new Point(12, 12),
                AutoSize = true
            };
            _txtPassword = new TextBox
            {
                Location = new Point(12, 52),
                Size = new Size(290, 23),
                UseSystemPasswordChar = true
            };
            // Because the button has a DialogResult, a click closes a dialog opened with
            // ShowDialog and returns OK, with no click handler needed.
            var btnOk = new Button
            {
                Text = "确定",
                DialogResult = DialogResult.OK,
                Location = new Point(146, 90),
                Size = new Size(75, 28)
            };
            var btnCancel = new Button
            {
                Text = "取消",
                DialogResult = DialogResult.Cancel,
                Location = new Point(227, 90),
                Size = new Size(75, 28)
            };
            // Enter then acts as OK and Esc as Cancel.
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] { lblInfo, _txtPassword, btnOk, btnCancel });
        }
    }
}
