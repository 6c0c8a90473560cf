/*
 * Shows a modal message dialog whose "do not show again" choice lasts for the life of the static
 * id list shared by all instances. The constructor checks the text and id, builds the controls,
 * then grows the form's height to fit the wrapped message. ShowDialog returns OK at once for an id
 * already in the shared list. Otherwise it adjusts the buttons and icon and shows the form. Either
 * button click records the id when the box is ticked, then sets the result and closes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MIVEZA.Forms
{
    /// <summary>
    /// Implements a message box, which displays a custom message box that contains a text box and a checkbox "do not show again"
    /// </summary>
    [ComVisible(false)]
    public class SessionDialog : Form
    {
        private Button _btnCancel;
        private TextBox _txtMessage;
        private Button _btnOk;
        private CheckBox _chkDontShowAgain;
        private PictureBox _pictureBox;

        ///<summary>
        ///Contains an array of all dialog IDs which are marked as "Do not show again". The array is build in the current session.
        ///</summary>
        static private ArrayList _dialogIds;


        /// <summary>
        /// Key into the shared static list; dialogs built with the same id are suppressed together.
        /// </summary>
        private string _dialogId;
        private MessageBoxIcon _icon;
        private bool _showCancelButton;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SessionDialog));
            _txtMessage = new TextBox();
            _btnCancel = new Button();
            _btnOk = new Button();
            _chkDontShowAgain = new CheckBox();
            _pictureBox = new PictureBox();
            ((ISupportInitialize)_pictureBox).BeginInit();
            SuspendLayout();
            // 
            // _txtMessage
            // 
            resources.ApplyResources(_txtMessage, "_txtMessage");
            _txtMessage.BackColor = SystemColors.Control;
            _txtMessage.BorderStyle = BorderStyle.None;
            _txtMessage.Cursor = Cursors.Default;
            _txtMessage.Name = "_txtMessage";
            _txtMessage.ReadOnly = true;
            _txtMessage.TabStop = false;
            // 
            // _btnCancel
            // 
            resources.ApplyResources(_btnCancel, "_btnCancel");
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Click += new EventHandler(ButtonClicked);
            // 
            // _btnOk
            // 
            resources.ApplyResources(_btnOk, "_btnOk");
            _btnOk.Name = "_btnOk";
            _btnOk.Click += new EventHandler(ButtonClicked);
            // 
            // _chkDontShowAgain
            // 
            resources.ApplyResources(_chkDontShowAgain, "_chkDontShowAgain");
            _chkDontShowAgain.Name = "_chkDontShowAgain";
            // 
            // _pictureBox
            // 
            resources.ApplyResources(_pictureBox, "_pictureBox");
            _pictureBox.Name = "_pictureBox";
            _pictureBox.TabStop = false;
            // 
            // SessionDialog
            // 
            AcceptButton = _btnOk;
            AutoScaleMode = AutoScaleMode.None;
            CancelButton = _btnCancel;
            resources.ApplyResources(this, "$this");
            Controls.Add(_chkDontShowAgain);
            Controls.Add(_btnOk);
            Controls.Add(_txtMessage);
            Controls.Add(_btnCancel);
            Controls.Add(_pictureBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SessionDialog";
            ShowInTaskbar = false;
            ((ISupportInitialize)_pictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionDialog"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="dialogId">The dialog identifier.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="showCancelButton">if set to <c>true</c> [show cancel button].</param>
        /// <exception cref="System.ArgumentNullException">text or dialogId not set</exception>
        public SessionDialog(string text, string dialogId, MessageBoxIcon icon = MessageBoxIcon.Exclamation, bool showCancelButton = true)
        {
            Init(text, dialogId, icon, showCancelButton);
        }


        private void Init(string text, string dialogId, MessageBoxIcon icon, bool showCancelButton)
        {
            if (String.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }

            if (String.IsNullOrEmpty(dialogId))
            {
                throw new ArgumentNullException("dialogId");                
            }

            _dialogId = dialogId;
            _icon = icon;
            _showCancelButton = showCancelButton;

            // Must run before measuring, because _txtMessage and the form Font come from the
            // resources applied here.
            InitializeComponent();
            Text = Strings.Application;


            // resize the dialog
            Graphics graphics = Graphics.FromHwnd(this.Handle);
            SizeF size = graphics.MeasureString(text, Font, _txtMessage.Size.Width);
            // Keeps the designed height and adds the measured wrapped height minus one font line,
            // e.g. measured 60 and font height 15 grow the form by 45.
            Size = new Size(Width, Size.Height + size.ToSize().Height - _txtMessage.Font.Height);
            _txtMessage.Text = text;
            _txtMessage.Select(0,0);

        }
        /// <summary>
        /// Shows the <see cref="SessionDialog" /> dialog.
        /// </summary>
        /// <returns></returns>
        public new DialogResult ShowDialog()
        {
            // The list stays null until some dialog is closed with the box ticked.
            if (_dialogIds != null && _dialogIds.Contains(_dialogId))
            {
                // the dialog will not be shown again since the user has marked it as "Do not show again"
                return DialogResult.OK;
            }

            if (!_showCancelButton)
            {
                _btnCancel.Visible = false;
                _btnCancel.Enabled = false;
                // Centres OK on the outer form width, e.g. width 400 and button 80 give x = 160.
                _btnOk.Location = new Point((Size.Width - _btnOk.Width)/2, _btnOk.Location.Y);
            }

            // Error, Stop, Information and Warning share values with these four members; None
            // leaves the image from the resources.
            switch (_icon)
            {
                case MessageBoxIcon.Hand:
                    _pictureBox.Image = SystemIcons.Error.ToBitmap();
                    break;
                case MessageBoxIcon.Asterisk:
                    _pictureBox.Image = SystemIcons.Information.ToBitmap();
                    break;
                case MessageBoxIcon.Question:
                    _pictureBox.Image = SystemIcons.Question.ToBitmap();
                    break;
                case MessageBoxIcon.Exclamation:
                    _pictureBox.Image = SystemIcons.Warning.ToBitmap();
                    break;
            }
            return base.ShowDialog();
        }

        /// <summary>
        /// Handles the Click event of _btnCancel and _btnOk
        /// </summary>
        private void ButtonClicked(object sender, EventArgs e)
        {
            // Recorded whichever button was pressed, so a dialog cancelled with the box ticked
            // later returns OK without showing.
            if (_chkDontShowAgain.Checked)
            {
                if (_dialogIds == null)
                {
                    _dialogIds = new ArrayList();
                }
                // Avoids duplicate entries when several dialogs share an id.
                if (!(_dialogIds.Contains(_dialogId)))
                {
                    _dialogIds.Add(_dialogId);
                }
            }
            // Enter and Escape also arrive here, because AcceptButton and CancelButton click these
            // buttons.
            if (sender == _btnCancel)
            {
                DialogResult = DialogResult.Cancel;
            }
            if (sender == _btnOk)
            {
                DialogResult = DialogResult.OK;
            }
            Close();
        }
    }
}
