/*
 * Edits the application's stored options in a modal dialog. ShowDialog copies the current
 * Properties.Settings values into the controls before showing the form. btnOk_Click checks the
 * inputs one by one and stops at the first invalid field, giving it focus and showing a message.
 * Once every input passes, it shows the shared wait form, writes the values back, raises a
 * GlobalEvents notification for most changed values, saves the settings and closes with OK. The
 * constructor fills both combo boxes, and ShowDialog relies on the order it uses.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	public partial class OptionsDialog : System.Windows.Forms.Form
	{
		#region Constants

		/// <summary>
		/// Inclusive bounds used by btnOk_Click. The error message appends them as a range, for
		/// example " (100...100000)".
		/// </summary>
		private const int	MIN_UPDATE_RATE		= 100;
		private const int	MAX_UPDATE_RATE		= 100000;
		private const int	MIN_ENTRIES			= 10;
		private const int	MAX_ENTRIES			= 10000;
		private const int	MIN_LOG_SIZE		= 1;
		private const int	MAX_LOG_SIZE		= 100;

		#endregion

		#region Constructors

		/// <summary>
		/// Adds one ComboBoxItem per FolderRefreshMode value, in Enum.GetValues order, with
		/// localized text from Enums.GetLanguageText. The designer binds the item's Name and Value
		/// members to the combo box.
		/// </summary>
		public OptionsDialog()
		{
			InitializeComponent();

			//Fill in the interrogation modes
			ComboBoxItem	cbi;
			foreach (Enum mode in Enum.GetValues(typeof(Enums.FolderRefreshMode)))
			{
				cbi = new ComboBoxItem(Enums.GetLanguageText(mode), mode);
				this.cmbFolderRefreshMode.Items.Add(cbi);
			}

			//Fill in the language selection
			this.cmbHelp.Items.Add("en");
            // ShowDialog selects a language by comparing strings, so these two codes must match
            // the ones it checks.
            this.cmbHelp.Items.Add("de");
		}

		#endregion

		#region OptionsDialog Events

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// An invalid field returns without setting DialogResult, so the dialog stays open for
		/// correction. Only when every check passes does the code write, save and close.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			//Validate the data
			try
			{
				int	iValue = 0;

				//Verify the interrogation mode
				if (this.cmbFolderRefreshMode.SelectedItem == null)
				{
					this.cmbFolderRefreshMode.Focus();
					MessageBox.Show(this, Properties.Resources.OptionsRefreshMode,
						Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				//Verify the timer of the interrogation mode
				if (int.TryParse(this.tbFolderUpdateRate.Text, out iValue))
				{
                    // Both ends are inclusive: 99 fails, while 100 and 100000 pass.
                    if (iValue < MIN_UPDATE_RATE || iValue > MAX_UPDATE_RATE)
					{
						this.tbFolderUpdateRate.Focus();
						this.tbFolderUpdateRate.SelectAll();
						MessageBox.Show(this, Properties.Resources.OptionsLimit +
							" (" + MIN_UPDATE_RATE.ToString() + "..." + MAX_UPDATE_RATE.ToString() + ")",
							Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				else
				{
					this.tbFolderUpdateRate.Focus();
					this.tbFolderUpdateRate.SelectAll();
					MessageBox.Show(this, Properties.Resources.OptionsNotNumeric,
						Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				//Verify the number of events
				if (int.TryParse(this.tbEventsEntries.Text, out iValue))
				{
					if (iValue < MIN_ENTRIES || iValue > MAX_ENTRIES)
					{
						this.tbEventsEntries.Focus();
						this.tbEventsEntries.SelectAll();
						MessageBox.Show(this, Properties.Resources.OptionsLimit +
							" (" + MIN_ENTRIES.ToString() + "..." + MAX_ENTRIES.ToString() + ")",
							Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				else
				{
					this.tbEventsEntries.Focus();
					this.tbEventsEntries.SelectAll();
					MessageBox.Show(this, Properties.Resources.OptionsNotNumeric,
						Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				//Verify the number of history values
				if (int.TryParse(this.tbHistoryEntries.Text, out iValue))
				{
					if (iValue < MIN_ENTRIES || iValue > MAX_ENTRIES)
					{
						this.tbHistoryEntries.Focus();
						this.tbHistoryEntries.SelectAll();
						MessageBox.Show(this, Properties.Resources.OptionsLimit +
							" (" + MIN_ENTRIES.ToString() + "..." + MAX_ENTRIES.ToString() + ")",
							Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				else
				{
					this.tbHistoryEntries.Focus();
					this.tbHistoryEntries.SelectAll();
					MessageBox.Show(this, Properties.Resources.OptionsNotNumeric,
						Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				//Verify the history log size
				if (this.chkHistoryLog.Checked)
				{
					// The log size is checked only while auto-logging is on, so the text box may
					// hold anything when it is off.
					if (int.TryParse(this.tbHistoryLog.Text, out iValue))
					{
						if (iValue < MIN_LOG_SIZE || iValue > MAX_LOG_SIZE)
						{
							this.tbHistoryLog.Focus();
							this.tbHistoryLog.SelectAll();
							MessageBox.Show(this, Properties.Resources.OptionsLimit +
								" (" + MIN_LOG_SIZE.ToString() + "..." + MAX_LOG_SIZE.ToString() + ")",
								Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return;
						}
					}
					else
					{
						this.tbHistoryLog.Focus();
						this.tbHistoryLog.SelectAll();
						MessageBox.Show(this, Properties.Resources.OptionsNotNumeric,
							Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}

				//Show wait form
				WaitMessageForm.ShowWaitMessage(Properties.Resources.OptionsWaitMessage, this);
				// Blocks this thread briefly so the wait form's own thread has time to create and
				// show its window.
				Thread.Sleep(100);

				//Assign the new data
				if (this.rbOpcPropertiesYes.Checked != Properties.Settings.Default.ShowOpcProperties)
				{
					Properties.Settings.Default.ShowOpcProperties = this.rbOpcPropertiesYes.Checked;
					GlobalEvents.RaiseShowOpcPropertiesChanged(this);
				}

				ComboBoxItem	cbi = this.cmbFolderRefreshMode.SelectedItem as ComboBoxItem;
				// Stores the enum value's text, which ShowDialog later compares against
				// FolderRefreshMode names.
				Properties.Settings.Default.DefaultFolderRefreshMode = cbi.Value.ToString();
				Properties.Settings.Default.DefaultFolderUpdateRate = int.Parse(this.tbFolderUpdateRate.Text);

				if (int.Parse(this.tbEventsEntries.Text) != Properties.Settings.Default.EventsNumberEntries)
				{
					Properties.Settings.Default.EventsNumberEntries = int.Parse(this.tbEventsEntries.Text);
					GlobalEvents.RaiseEventEntriesChanged(this);
				}

				if (int.Parse(this.tbHistoryEntries.Text) != Properties.Settings.Default.HistoryNumberEntries)
				{
					Properties.Settings.Default.HistoryNumberEntries = int.Parse(this.tbHistoryEntries.Text);
					GlobalEvents.RaiseHistoryEntriesChanged(this);
				}

				if (this.chkHistoryLog.Checked != Properties.Settings.Default.HistoryAutoLog)
				{
					Properties.Settings.Default.HistoryAutoLog = this.chkHistoryLog.Checked;
					GlobalEvents.RaiseHistoryAutoLogChanged(this);
				}

				if (int.Parse(this.tbHistoryLog.Text) != Properties.Settings.Default.HistoryLogSize)
				{
					Properties.Settings.Default.HistoryLogSize = int.Parse(this.tbHistoryLog.Text);
					GlobalEvents.RaiseHistoryLogSizeChanged(this);
				}

                //Help
                Properties.Settings.Default.HelpSystemLanguage = this.cmbHelp.SelectedItem.ToString();

				Properties.Settings.Default.Save();

				//Hide wait form
				WaitMessageForm.HideWaitMessage();
				// Setting DialogResult on a modal form closes it and returns OK from ShowDialog.
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				//Hide wait form
				WaitMessageForm.HideWaitMessage();
				// Any exception, such as a failing parse, hides the wait form first and then shows
				// the message. The dialog stays open.
				MessageBox.Show(this, ex.Message,
					Properties.Resources.OptionsError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Declared with new, so it hides Form.ShowDialog rather than overriding it. The settings
		/// are loaded only when the call goes through an OptionsDialog reference.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			//Assign the current and well formated values
			if (Properties.Settings.Default.ShowOpcProperties)
			{
				this.rbOpcPropertiesYes.Checked = true;
			}
			else
			{
				this.rbOpcPropertiesNo.Checked = true;
			}

			// Maps by position in the combo box. AlwaysActive selects index 1 and AlwaysIdle
			// selects index 2, so this depends on the order the constructor added them. Any other
			// stored text selects index 0.
			if (Properties.Settings.Default.DefaultFolderRefreshMode.ToString() == Enums.FolderRefreshMode.AlwaysActive.ToString())
			{
				this.cmbFolderRefreshMode.SelectedIndex = 1;
			}
			else if (Properties.Settings.Default.DefaultFolderRefreshMode.ToString() == Enums.FolderRefreshMode.AlwaysIdle.ToString())
			{
				this.cmbFolderRefreshMode.SelectedIndex = 2;
			}
			else
			{
				this.cmbFolderRefreshMode.SelectedIndex = 0;
			}

			this.tbFolderUpdateRate.Text = Properties.Settings.Default.DefaultFolderUpdateRate.ToString();
			this.tbEventsEntries.Text = Properties.Settings.Default.EventsNumberEntries.ToString();
			this.tbHistoryEntries.Text = Properties.Settings.Default.HistoryNumberEntries.ToString();
			this.chkHistoryLog.Checked = Properties.Settings.Default.HistoryAutoLog;
			// Set directly because assigning Checked does not raise CheckedChanged when the value
			// is unchanged.
			this.tbHistoryLog.Enabled = this.chkHistoryLog.Checked;
			this.tbHistoryLog.Text = Properties.Settings.Default.HistoryLogSize.ToString();

            string language = Properties.Settings.Default.HelpSystemLanguage;
            // A stored value other than "en" or "de" falls back to the UI culture. German selects
            // "de" and every other language selects "en".
            if (language != "en" && language != "de")
            {
                language = (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "de") ? "de" : "en";
            }

            this.cmbHelp.SelectedItem = language;

			return base.ShowDialog();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Keeps the log size box editable only while auto-logging is checked.
		/// </summary>
		private void chkHistoryLog_CheckedChanged(object sender, System.EventArgs e)
		{
			this.tbHistoryLog.Enabled = this.chkHistoryLog.Checked;
		}
		#endregion
	}
}
