/*
 * Modal WinForms dialog where the user enters a license key and activates it through the shared
 * Programming singleton. Each action stores its outcome in LicenseDialogResult, which starts as
 * Cancel, so the caller reads that property after the form closes. Errors from Result objects are
 * shown in a message box, and missing containers are shown through the error provider. The
 * constructor removes the offline group box, so its request-file and update-file buttons are not
 * on the visible form.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using MIVEZA.License.Core.Extensions;
using MIVEZA.License.Core.Results;
using VALVINOR.TechnologyGuarding.Interfaces.Results;
using MIVEZA.License.Core.Data;

using Resources = MIVEZA.License.Core.Properties.Resources;

namespace MIVEZA.License.Core.Dialogs
{
	using LicenseDialogResultType = VALVINOR.TechnologyGuarding.Interfaces.LicenseDialogResult;

	public class ProductLicenseForm : Form
	{
		#region Fields

		/// <summary>
		/// Shared licensing singleton, captured once in the constructor and used by every
		/// activation path.
		/// </summary>
		readonly Programming _programmingInstance;
		Button btnOfflineRequestFile;
		TextBox txtLicenseKey;
		Label lblLicenseKey;
		Button btnClose;
		Button btnActivate;
		GroupBox groupBox2;
		Button btnOfflineUpdateFile;
		GroupBox groupBox1;
		SaveFileDialog saveFileDialog;
		OpenFileDialog openFileDialog;
		RichTextBox richTextBox1;
		ErrorProvider errorProvider;
		Label lblLicenseKeyHint;

		#endregion Fields

		#region Constructor

		public ProductLicenseForm()
		{
			Application.EnableVisualStyles();

			// Must run before RegisterEvents, because the handlers attach to controls created
			// here.
			InitializeComponent();

			RegisterEvents();

			_programmingInstance = Programming.Instance;

			// Runs the text-change handler once, so the Activate button state and the legacy-key
			// error match the initial text.
			LicenseKeyInputChanged(this, EventArgs.Empty);

			// Default outcome, so closing the window without pressing a button reports Cancel.
			LicenseDialogResult = new Results.LicenseDialogResult { DialogResult = LicenseDialogResultType.Cancel };

			DisableOfflineLicenseInputs();
		}

		#endregion Constructor

		public ILicenseDialogResult LicenseDialogResult { get; private set; }

        #region Methods

        #region Event handling

        /// <summary>
        /// Does nothing unless the result has an error. It joins only Error-type messages, one per
        /// line, and trims the trailing newline, so errors "A" and "B" show as "A\nB".
        /// </summary>
        static void ShowErrorMessageToUser(Result result)
		{
			if (!result.HasError) return;

			var errors = result.StatusMessages.Where(m => m.MessageType == StatusMessageType.Error)
			                   .Aggregate("",
			                              (s, message) => s += message.Message + Environment.NewLine);
			MessageBox.Show(errors.Trim(), "Product licensing", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		void ActivateLicenseClicked(object sender, EventArgs e)
		{
			// The wait cursor lasts only until the UI processes messages again, so no reset is
			// needed.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			var licenseKey = txtLicenseKey.Text.Trim();

			// Only keys that pass the ticket check are sent to the licensing call. If that call
			// fails, the dialog stays open and the result keeps its previous value.
			if (licenseKey.IsWibuTicket())
			{
				const bool createProgramLicensingFilesIfNotExisting = true;

				// The true flag lets the call create program licensing files that do not exist
				// yet.
				var result = _programmingInstance.GetLicenseFromTicket(new[] { licenseKey },
				                                                       null,
					createProgramLicensingFilesIfNotExisting);
				if (result.HasError)
				{
					ShowErrorMessageToUser(result);
					return;
				}
			}

			LicenseDialogResult = new Results.LicenseDialogResult
			                      {
				                      DialogResult = LicenseDialogResultType.OfflineActivationSuccessful,
				                      LicenseKey = licenseKey
			                      };

			Close();
		}

		/// <summary>
		/// Requires at least one software license container. It opens the chosen file with its
		/// shell association and reports LicenseFileApplied without checking the process outcome.
		/// </summary>
		void ActivateUpdateFile()
		{
			// Removes any error icon left by an earlier attempt before checking again.
			errorProvider.Clear();

			var dialogResult = openFileDialog.ShowDialog();
			if (dialogResult != DialogResult.OK)
			{
				return;
			}

			var getLicenseContainersResult = _programmingInstance.GetSoftwareLicenseContainer();
			if (getLicenseContainersResult.HasError)
			{
				ShowErrorMessageToUser(getLicenseContainersResult);
				return;
			}

			if (!getLicenseContainersResult.LicenseContainers.Any())
			{
				errorProvider.SetError(btnOfflineUpdateFile, Resources.ActivateSwlFromTicket_NoValidContainerFound);
				return;
			}

			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			// Process.Start can return null when no new process is started, hence the
			// null-conditional wait. The wait is bounded to 5000 ms, so the UI blocks for at most
			// five seconds.
			var process = Process.Start(openFileDialog.FileName);
			process?.WaitForExit(5000);

			LicenseDialogResult = new Results.LicenseDialogResult
			                      {
				                      DialogResult = LicenseDialogResultType.LicenseFileApplied
			                      };

			Close();
		}

		void DisableOfflineLicenseInputs()
		{
			// Resize dialog and hide the lower offline part

			FormBorderStyle = FormBorderStyle.Sizable;
			// Sizable with AutoSize off lets the form shrink. The fixed style and AutoSize are
			// restored once the new size is set.
			AutoSize        = false;

			groupBox2.Enabled = false;
			groupBox2.Visible = false;
			Controls.Remove(groupBox2);

			// The removed group's height is still readable, so both sizes drop by it: a
			// 400-pixel-high form with a 120-pixel group becomes 280.
			MinimumSize = new System.Drawing.Size(MinimumSize.Width, MinimumSize.Height - groupBox2.Height);
			Size        = new System.Drawing.Size(Width, Height - groupBox2.Height);

			FormBorderStyle = FormBorderStyle.FixedDialog;
			AutoSize        = true;
		}

		void CreateOfflineRequestFile()
		{
			errorProvider.Clear();

			var getLicenseContainersResult = _programmingInstance.GetSoftwareLicenseContainer();
			if (getLicenseContainersResult.HasError)
			{
				ShowErrorMessageToUser(getLicenseContainersResult);
				return;
			}

			// If no container exists, it registers the bundled license information file and
			// queries once more before giving up.
			if (!getLicenseContainersResult.LicenseContainers.Any())
			{
				_programmingInstance.RegisterLicenseInformationFile(Properties.Resources.B_R_Lif);

				getLicenseContainersResult = _programmingInstance.GetSoftwareLicenseContainer();
				if (getLicenseContainersResult.HasError)
				{
					ShowErrorMessageToUser(getLicenseContainersResult);
					return;
				}
			}

			var container = getLicenseContainersResult.LicenseContainers.FirstOrDefault();
			if (container == null)
			{
				errorProvider.SetError(btnOfflineRequestFile, Resources.ActivateSwlFromTicket_NoValidContainerFound);
				return;
			}

			// The default file name is "BoxMask-SerialNumber", so mask 3 and serial 12345 give
			// "3-12345".
			saveFileDialog.FileName = string.Format("{0}-{1}",
			                                        container.CmBoxInfo.BoxMask,
			                                        container.CmBoxInfo.SerialNumber);
			var dialogResult = saveFileDialog.ShowDialog();
			if (dialogResult != DialogResult.OK)
			{
				return;
			}

			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			var result = container.SaveContextFile(saveFileDialog.FileName);
			if (result.HasError)
			{
				ShowErrorMessageToUser(result);
				return;
			}

			// On success the dialog stays open; only the stored outcome changes.
			LicenseDialogResult = new Results.LicenseDialogResult
			                      {
				                      DialogResult = LicenseDialogResultType.OfflineRequestFileSuccessfulCreated
			                      };
		}

		void LicenseKeyInputChanged(object sender, EventArgs e)
		{
			// The ticket check uses trimmed text, while the legacy check below reads the raw text.
			var isValid = txtLicenseKey.Text.Trim().IsWibuTicket();

			btnActivate.Enabled = isValid;

			// Specific error to be shown for old license keys...

			if (UserInputIsOldSerialNumber())
			{
				errorProvider.SetError(txtLicenseKey,
				                       Resources.LegacyLicenseKeyError);
			} else
			{
				// Clears every error icon on the form, not only the one on the text box.
				errorProvider.Clear();
			}
		}

		void OfflineRequestFileClicked(object sender, EventArgs e)
		{
			CreateOfflineRequestFile();
		}

		void OfflineUpdateFileClicked(object sender, EventArgs e)
		{
			ActivateUpdateFile();
		}

		void RegisterEvents()
		{
			txtLicenseKey.TextChanged       += LicenseKeyInputChanged;
			richTextBox1.LinkClicked        += OnLinkClicked;
			btnClose.Click                  += btnClose_Click;
			btnActivate.Click               += ActivateLicenseClicked;
			btnOfflineRequestFile.Click     += OfflineRequestFileClicked;
			btnOfflineUpdateFile.Click      += OfflineUpdateFileClicked;
		}

		void DeRegisterEvents()
		{
			txtLicenseKey.TextChanged -= LicenseKeyInputChanged;
			richTextBox1.LinkClicked  -= OnLinkClicked;
			btnClose.Click            -= btnClose_Click;
			btnActivate.Click -= ActivateLicenseClicked;
			btnOfflineRequestFile.Click -= OfflineRequestFileClicked;
			btnOfflineUpdateFile.Click -= OfflineUpdateFileClicked;
		}

		bool UserInputIsOldSerialNumber()
		{
			return txtLicenseKey.Text.IsOldSerialNumber();
		}

		void btnClose_Click(object sender, EventArgs e)
		{
			LicenseDialogResult = new Results.LicenseDialogResult
			                      {
				                      DialogResult = LicenseDialogResultType.Cancel
			                      };

			// Detaches the handlers before closing, so no further control events run against the
			// closing form.
			DeRegisterEvents();
			Close();
		}

		void OnLinkClicked(object sender, LinkClickedEventArgs linkClickedEventArgs)
		{
			// Opens the clicked link text through the shell's default handler.
			Process.Start(linkClickedEventArgs.LinkText);
		}

		#endregion Event handling

		#endregion Methods

		protected override void Dispose(bool disposing)
		{
			// The components container owns the error provider, so disposing it releases the
			// provider too.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductLicenseForm));
			this.btnOfflineRequestFile = new System.Windows.Forms.Button();
			this.txtLicenseKey = new System.Windows.Forms.TextBox();
			this.lblLicenseKey = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnActivate = new System.Windows.Forms.Button();
			this.btnOfflineUpdateFile = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblLicenseKeyHint = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOfflineRequestFile
			// 
			resources.ApplyResources(this.btnOfflineRequestFile, "btnOfflineRequestFile");
			this.btnOfflineRequestFile.Name = "btnOfflineRequestFile";
			this.btnOfflineRequestFile.UseVisualStyleBackColor = true;
			// 
			// txtLicenseKey
			// 
			resources.ApplyResources(this.txtLicenseKey, "txtLicenseKey");
			this.txtLicenseKey.Name = "txtLicenseKey";
			// 
			// lblLicenseKey
			// 
			resources.ApplyResources(this.lblLicenseKey, "lblLicenseKey");
			this.lblLicenseKey.Name = "lblLicenseKey";
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// btnActivate
			// 
			resources.ApplyResources(this.btnActivate, "btnActivate");
			this.btnActivate.Name = "btnActivate";
			this.btnActivate.UseVisualStyleBackColor = true;
			// 
			// btnOfflineUpdateFile
			// 
			resources.ApplyResources(this.btnOfflineUpdateFile, "btnOfflineUpdateFile");
			this.btnOfflineUpdateFile.Name = "btnOfflineUpdateFile";
			this.btnOfflineUpdateFile.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.lblLicenseKeyHint);
			this.groupBox1.Controls.Add(this.lblLicenseKey);
			this.groupBox1.Controls.Add(this.txtLicenseKey);
			this.groupBox1.Controls.Add(this.btnActivate);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// lblLicenseKeyHint
			// 
			resources.ApplyResources(this.lblLicenseKeyHint, "lblLicenseKeyHint");
			this.lblLicenseKeyHint.Name = "lblLicenseKeyHint";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.btnOfflineRequestFile);
			this.groupBox2.Controls.Add(this.btnOfflineUpdateFile);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// saveFileDialog
			// 
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// openFileDialog
			// 
			resources.ApplyResources(this.openFileDialog, "openFileDialog");
			// 
			// richTextBox1
			// 
			resources.ApplyResources(this.richTextBox1, "richTextBox1");
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.TabStop = false;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// ProductLicenseForm
			// 
			this.AcceptButton = this.btnActivate;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProductLicenseForm";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}

#endregion Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
	}
}
