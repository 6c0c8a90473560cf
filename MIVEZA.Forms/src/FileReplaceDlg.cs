/*
 * Asks the user whether an existing file should be replaced by, or merged with, a new one, and
 * shows the size and last-write time of each file. A constructor or Init stores the two paths and
 * optional extra text, then LoadFileProperties wires the buttons and fills the labels from the
 * files on disk. ShowDialog turns the button's DialogResult into a SkipDialogResult. It remembers
 * the "all" choices and Cancel in _lastMultiResult, so later calls with useLastMultiResult can
 * return that answer without showing the form. FileIcon may be set before ShowDialog; otherwise an
 * icon is looked up on disk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace MIVEZA.Forms
{
	[ComVisible(false)]
	public partial class FileReplaceDlg : Form
	{
		#region Fields

		private string _additionalInfosNewFile;

		private string _additionalInfosOldFile;

		private Image _fileIcon;

		/// <summary>
		/// Set only when a dialog ends with YesAll, NoAll or Cancel; Yes and No leave it as it was,
		/// so an earlier "all" choice survives them.
		/// </summary>
		private SkipDialogResult _lastMultiResult;

		private string _newFilePath;

		private string _oldFilePath;

		#endregion Fields

		#region Constructors

		public FileReplaceDlg()
		{
			this.InitializeComponent();

			if (!this.DesignMode)
			{
				// Both paths are still null here, so LoadFileProperties only wires the buttons and
				// returns.
				this.LoadFileProperties(string.Empty);
			}

			this.panel1.Paint += titlePanel_Paint;
		}

		public FileReplaceDlg(string oldFilePath, string newFilePath, string displayedName, string addOldFileInfo = null, string addNewFileInfo = null)
		{
			this.InitializeComponent();

			this._oldFilePath = oldFilePath;
			this._newFilePath = newFilePath;
			this._additionalInfosOldFile = addOldFileInfo;
			this._additionalInfosNewFile = addNewFileInfo;

			if (!this.DesignMode)
			{
				this.LoadFileProperties(displayedName);
			}

			this.panel1.Paint += titlePanel_Paint;
		}

		#endregion Constructors

		#region Methods

		[Localizable(false)]
		private void LoadFileProperties(string displayedName)
		{
			this.btnYes.Click += this.ButtonClicked;
			this.btnYesAll.Click += this.ButtonClicked;
			this.btnNo.Click += this.ButtonClicked;
			this.btnNoAll.Click += this.ButtonClicked;

			// Without both paths the labels keep their designer text; the click handlers are
			// already attached.
			if (string.IsNullOrEmpty(this._oldFilePath) || string.IsNullOrEmpty(this._newFilePath))
			{
				return;
			}

			// FileInfo.Length throws when the file does not exist, so both paths must name
			// existing files.
			FileInfo oldInfo = new FileInfo(this._oldFilePath);

			// Above 2048 bytes the size shows in whole KB truncated by integer division, e.g. 5000
			// bytes gives 4; at 2048 or below it shows in bytes.
			if (oldInfo.Length > 2048)
			{
				this.lblOldSize.Text = Convert.ToString(oldInfo.Length / 1024) + Strings.SizeIdentKB;
			}
			else
			{
				this.lblOldSize.Text = oldInfo.Length + Strings.SizeIdentBytes;
			}

			if (!string.IsNullOrEmpty(this._additionalInfosOldFile))
			{
				// Extra info goes in front of the size, e.g. "info - 4" followed by the KB suffix.
				this.lblOldSize.Text = this._additionalInfosOldFile + @" - " + this.lblOldSize.Text;
			}

			this.lblOldTime.Text = string.Format(Strings.ObjectTime, oldInfo.LastWriteTime);

			FileInfo newInfo = new FileInfo(this._newFilePath);

			if (newInfo.Length > 2048)
			{
				this.lblNewSize.Text = Convert.ToString(newInfo.Length / 1024) + Strings.SizeIdentKB;
			}
			else
			{
				this.lblNewSize.Text = newInfo.Length + Strings.SizeIdentBytes;
			}

			if (!string.IsNullOrEmpty(this._additionalInfosNewFile))
			{
				this.lblNewSize.Text = this._additionalInfosNewFile + @" - " + this.lblNewSize.Text;
			}
			this.lblNewTime.Text = string.Format(Strings.ObjectTime, newInfo.LastWriteTime);
			// The header falls back to the new file's name when displayedName is null or empty.
			this.lblHeader.Text = string.Format(
				                       Strings.ReplaceHeader,
				                       !string.IsNullOrEmpty(displayedName) ? displayedName : newInfo.Name);
		}

		/// <summary>
		/// Maps No to No, No-All to Abort, Yes to OK and Yes-All to Yes; ShowDialog translates
		/// these codes back into SkipDialogResult values.
		/// </summary>
		private void ButtonClicked(object sender, EventArgs e)
		{
			if (sender == this.btnNo)
			{
				this.DialogResult = DialogResult.No;
			}
			else if (sender == this.btnNoAll)
			{
				this.DialogResult = DialogResult.Abort;
			}
			else if (sender == this.btnYes)
			{
				this.DialogResult = DialogResult.OK;
			}
			else if (sender == this.btnYesAll)
			{
				this.DialogResult = DialogResult.Yes;
			}

			this.Close();
		}

		/// <summary>
		/// Looks in "..\AS\Images" under the startup folder and in its Files subfolder, returning
		/// null if either is missing. Icons in Files are checked first. The first icon whose name
		/// equals the file's extension without the dot, or the whole file name, wins: for
		/// report.pdf, pdf.ico or report.pdf.ico. Otherwise Default.ico is used, and it throws if
		/// that file is absent.
		/// </summary>
		private static Image GetFileImage(string file)
		{
			DirectoryInfo imageDir = new DirectoryInfo(string.Format("{0}\\..\\AS\\Images", Application.StartupPath));
			if (!imageDir.Exists)
			{
				return null;
			}

			DirectoryInfo filesDir = new DirectoryInfo(string.Format("{0}\\Files", imageDir));
			if (!filesDir.Exists)
			{
				return null;
			}

			FileInfo fileInfo = new FileInfo(file);
			List<FileInfo> iconFiles = new List<FileInfo>();
			iconFiles.AddRange(filesDir.GetFiles("*.ico"));
			iconFiles.AddRange(imageDir.GetFiles("*.ico"));

			foreach (FileInfo iconFile in iconFiles)
			{
				string iconName = Path.GetFileNameWithoutExtension(iconFile.Name);
				if (fileInfo.Extension.Trim('.').Equals(iconName, StringComparison.OrdinalIgnoreCase) ||
				    fileInfo.Name.Equals(Path.GetFileNameWithoutExtension(iconFile.Name), StringComparison.OrdinalIgnoreCase))
				{
					Icon icon = new Icon(iconFile.FullName, 32, 32);
					return icon.ToBitmap();
				}
			}

			Icon defaultIcon = new Icon(string.Format("{0}\\Default.ico", imageDir.FullName), 32, 32);
			return defaultIcon.ToBitmap();
		}

		public enum DialogMode
		{
			Replace,
			Merge
		}

		public DialogMode Mode { get; set; }

		public string OldFilePath { get { return this._oldFilePath; } set { this._oldFilePath = value; } }

		public string NewFilePath { get { return this._newFilePath; } set { this._newFilePath = value; } }

		/// <summary>
		/// Only false has an effect: it hides Yes-All and No and moves Yes into No's place, while
		/// No-All stays visible.
		/// </summary>
		public bool MultiReplace { set { if (!value)
			{
				this.btnYesAll.Visible = this.btnYesAll.Enabled = false;
				this.btnNo.Visible = this.btnNo.Enabled = false;
				this.btnYes.Location = this.btnNo.Location;
			} } }

		public Image FileIcon
		{
			set
			{
				this._fileIcon = value;
				// The value is cast, so it must be a Bitmap; MakeTransparent changes that same
				// bitmap, which both picture boxes then show.
				Bitmap bitmap = (Bitmap)this._fileIcon;
				bitmap.MakeTransparent();
				this.pbOldFile.Image = bitmap;
				this.pbNewFile.Image = bitmap;
			}
		}

		public string AdditionalInfoOldFile { get { return this._additionalInfosOldFile; } set { this._additionalInfosOldFile = value; } }

		public string AdditionalInfoNewFile { get { return this._additionalInfosNewFile; } set { this._additionalInfosNewFile = value; } }

		public SkipDialogResult ShowDialog(bool useLastMultiResult = false)
		{
			try
			{
				// Any failure in the icon lookup is swallowed and leaves the picture boxes as they
				// were.
				if (this._fileIcon == null)
				{
					this.pbOldFile.Image = this.pbNewFile.Image = GetFileImage(this._newFilePath);
				}
			}
			catch
			{
			}

			if (useLastMultiResult)
			{
				// Replays a remembered "all" or Cancel answer without showing the form; a
				// remembered Yes or No is never stored.
				if (this._lastMultiResult == SkipDialogResult.YesAll || this._lastMultiResult == SkipDialogResult.NoAll ||
				    this._lastMultiResult == SkipDialogResult.Cancel)
				{
					return this._lastMultiResult;
				}
			}

			DialogResult result = base.ShowDialog();
			switch (result)
			{
				// None falls out of the switch and reaches the exception below, as does any result
				// the buttons never set.
				case DialogResult.None:
					break;
				case DialogResult.Cancel:
					this._lastMultiResult = SkipDialogResult.Cancel;
					return SkipDialogResult.Cancel;
				case DialogResult.OK:
					return SkipDialogResult.Yes;
				case DialogResult.Yes:
					this._lastMultiResult = SkipDialogResult.YesAll;
					return SkipDialogResult.YesAll;
				case DialogResult.No:
					return SkipDialogResult.No;
				case DialogResult.Abort:
					this._lastMultiResult = SkipDialogResult.NoAll;
					return SkipDialogResult.NoAll;
			}

			throw new Exception("Invalid return value of the dialog!");
		}

		public void Init(
			DialogMode dialogMode,
			string oldFilePath,
			string newFilePath,
			string displayedName,
			string addOldFileInfo = null,
			string addNewFileInfo = null)
		{
			// Missing resources for the mode's texts or logo are ignored, and the paths are still
			// loaded.
			this.Mode = dialogMode;

			try
			{
				switch (dialogMode)
				{
					case DialogMode.Replace:
						this.Text = Strings.FileReplaceDlg_ReplaceTitle;
						this.lblQuestionOne.Text = Strings.FileReplaceDlg_ReplaceQuestion;
						this.lblMode.Text = Strings.FileReplaceDlg_ReplaceSubTitle;
						this.pbLogo.Image = Images.Replace;
						break;
					case DialogMode.Merge:
						this.Text = Strings.FileReplaceDlg_MergeTitle;
						this.lblQuestionOne.Text = Strings.FileReplaceDlg_MergeQuestion;
						this.lblMode.Text = Strings.FileReplaceDlg_MergeSubTitle;
						this.pbLogo.Image = Images.Merge;
						break;
				}
			}
			catch (Exception)
			{
			}

			this._oldFilePath = oldFilePath;
			this._newFilePath = newFilePath;
			this._additionalInfosOldFile = addOldFileInfo;
			this._additionalInfosNewFile = addNewFileInfo;

			if (!this.DesignMode)
			{
				this.LoadFileProperties(displayedName);
			}
		}

		/// <summary>
		/// Draws a dark gray line along the panel's bottom pixel row; Height - 1 keeps it inside
		/// the client area.
		/// </summary>
		private static void titlePanel_Paint(object sender, PaintEventArgs e)
		{
			Panel titlePanel = sender as Panel;
			if (titlePanel == null)
			{
				return;
			}

			using (Pen p = new Pen(new SolidBrush(Color.DarkGray)))
			{
				Point leftPoint = new Point(0, titlePanel.ClientSize.Height - 1);
				Point rightPoint = new Point(titlePanel.ClientSize.Width, titlePanel.ClientSize.Height - 1);
				e.Graphics.DrawLine(p, leftPoint, rightPoint);
			}
		}

		#endregion Methods
	}
}
