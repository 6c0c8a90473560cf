/*
 * Lets the user move licenses between a dongle container file and a chosen license server, then
 * write the result to an update file. The constructor restores saved column widths and calls
 * RefreshUi, which opens the dongle file, fills the server combo box and starts background threads
 * that load the dongle's and the server's licenses into two LicenseListView controls. Selecting a
 * row in either view selects the matching row in the other, and SwitchLicenseMoveControls works
 * out which arrow buttons are usable from the server state, the selections and whether a view is
 * still filling. The arrow buttons move license copies between the views; the activate button
 * passes the local view's licenses to the dongle with the chosen server and target file.
 * _licenseServer, _selectedDongle and _serverIsOnline are read by both the UI thread and the fill
 * threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MIVEZA.License.Core;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Extensions;
using MIVEZA.License.Core.HelpClasses;
using MIVEZA.License.Core.Properties;
using MIVEZA.License.Core.Results;
using VALVINOR.Core.Extensions.Forms;
using Action = System.Action;

namespace MIVEZA.License.UI
{
    internal partial class CreateLicenseFilePageUserControl : UserControl, ILicenseUserControl
    {
        #region Fields

        /// <summary>
        /// Set only by LoadSelectedDongle, and only when the dongle file exists; otherwise it stays
        /// null.
        /// </summary>
        private LicenseContainer _selectedDongle;
        private readonly FileInfo _dongleFile;
        /// <summary>
        /// Becomes true only after a successful server license query, and every move button needs
        /// it to be true before it is enabled.
        /// </summary>
        bool _serverIsOnline;
        /// <summary>
        /// Makes a server fill that finds the flag already set return without querying; it is
        /// cleared when a fill finishes.
        /// </summary>
        bool _fillServerLicensesListViewIsRunning;
        /// <summary>
        /// Kept in step with the combo box selection; both fill threads read it, and each returns
        /// at once when it is null.
        /// </summary>
        private LicenseServer _licenseServer;

        #endregion

        #region Events

        /// <summary>
        /// Raised with refresh false on plain navigation back and with refresh true only after a
        /// successful activation.
        /// </summary>
        public event BackClickedEventHandler BackClicked;

        #endregion

        #region Constructors

        public CreateLicenseFilePageUserControl(FileInfo dongleFile, LicenseParameter licenseParameter)
        {
            InitializeComponent();

            _dongleFile = dongleFile;

            // The designer-loaded images are dropped so the list holds exactly the three keyed
            // images "OK", "Error" and "Unknown".
            smallImageList.Images.Clear();
            smallImageList.Images.Add("OK", ResourceImages.OK_16x16);
            smallImageList.Images.Add("Error", ResourceImages.Error_16x16);
            smallImageList.Images.Add("Unknown", ResourceImages.Unknown_16x16);

            // The move buttons start disabled and are switched on only once the fills report a
            // usable state.
            DeactivateLicenseMoveControls();

            // Column widths must be applied before RefreshUi starts filling the views.
            LoadControlSettings();
            RefreshUi();
        }

        #endregion

        #region Eventhandler

        private void wizardPanel_Paint(object sender, PaintEventArgs e)
        {
            var control = sender as Panel;
            if (control == null)
            {
                return;
            }

            // Paints a vertical gradient over the whole client area, light gray (170) at the top
            // to dark gray (80) at the bottom, then a darker line along the top edge.
            var wizardTopRectangle = new Rectangle(0, 0, control.ClientSize.Width, control.ClientSize.Height);
            using (var grayGradientBrush = new LinearGradientBrush(wizardTopRectangle, Color.FromArgb(170, 170, 170), Color.FromArgb(80, 80, 80), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(grayGradientBrush, wizardTopRectangle);
            }

            e.Graphics.DrawLine(new Pen(Color.FromArgb(100, 100, 100)), 0, 0, control.ClientSize.Width, 0);
        }

        private void navPictureBox_Click(object sender, EventArgs e)
        {
            RaiseBackClickedEvent(false);
        }

        private void backLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RaiseBackClickedEvent(false);
        }

        private void helpPictureBox_Click(object sender, EventArgs e)
        {
            LicenseHelpProvider.ShowHelp(this);
        }

        private void serverComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any change of server invalidates the server list, so the move buttons are disabled
            // until the new fill has finished.
            _licenseServer = serverComboBox.SelectedItem as LicenseServer;

            DeactivateLicenseMoveControls();

            FillServerLicensesListViewAsync();
        }

        private void localLicensesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mirroring the selection first means SwitchLicenseMoveControls sees the selections of
            // both views once they are paired.
            SelectCorrespondingItem(localLicensesListView, serverLicensesListView);

            SwitchLicenseMoveControls();
        }

        private void serverLicensesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectCorrespondingItem(serverLicensesListView, localLicensesListView);

            SwitchLicenseMoveControls();
        }

        private void activateLicenseButton_Click(object sender, EventArgs e)
        {
            // Without a selected server there is nothing to activate against, so the click does
            // nothing.
            var licenseServer = serverComboBox.SelectedItem as LicenseServer;
            if (licenseServer == null)
            {
                return;
            }

            // The suggested file name is the dongle's name; OverwritePrompt makes the dialog ask
            // before an existing file is replaced.
            var saveFileDialog = new SaveFileDialog
            {
                Filter = Resources.FileFilter_UpdateFile
                , DefaultExt = Resources.FileFilter_UpdateFile
                , FileName = _selectedDongle.Name
                , OverwritePrompt = true
            };

            if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            // The page is locked and the progress panel shown while SetLicenses runs, which
            // happens on the UI thread before the method returns.
            activateLicenseButton.Enabled = false;
            backLinkLabel.Enabled = false;
            navPictureBox.Enabled = false;
            tableLayoutPanel.Enabled = false;
            progressPanel.Visible = true;
            Cursor.Current = Cursors.WaitCursor;

            var fullFileName = saveFileDialog.FileName;

            List<LicenseData> dongleLicenses = localLicensesListView.GetDongleLicenses();
            // The dongle receives the full license set of the local view, the chosen server and
            // the target file from the dialog.
            var setLicenseParameters = new SetLicenseParameters(licenseServer, new FileInfo(fullFileName), null);
            var result = _selectedDongle.SetLicenses(dongleLicenses, setLicenseParameters);
            // On failure only the first status message is shown and the page stays open; on
            // success the page asks to go back with a refresh.
            if (result.HasError)
            {
                var errorText = ResourceStrings.ApplicationName;
                MessageBox.Show(result.StatusMessages[0].Message, errorText, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                RaiseBackClickedEvent(true);
            }

            // These lines run on both the error and the success path, so the page is always
            // unlocked again after activation.
            activateLicenseButton.Enabled = true;
            backLinkLabel.Enabled = true;
            navPictureBox.Enabled = true;
            tableLayoutPanel.Enabled = true;
            progressPanel.Visible = false;
            Cursor.Current = Cursors.Default;
        }

        private void leftButton_Click(object sender, EventArgs e)
        {
            TransferLicenseToDongle();
        }

        private void rightButton_Click(object sender, EventArgs e)
        {
            TransferLicenseToServer();
        }

        private void leftAutoButton_Click(object sender, EventArgs e)
        {
            TransferLicenseAutoToDongle();
        }

        private void localLicensesListView_Filled(object sender, EventArgs e)
        {
            SwitchLicenseMoveControls();
            SwitchActivateLicenseButton();
        }

        private void serverLicensesListView_Filled(object sender, EventArgs e)
        {
            SwitchLicenseMoveControls();
            SwitchActivateLicenseButton();
        }

        private void CreateLicenseFilePageUserControl_Resize(object sender, EventArgs e)
        {
            // Centers the progress panel in the control, e.g. width 800 and panel width 200 give
            // Left = 400 - 100 = 300.
            progressPanel.Left = (ClientSize.Width / 2) - (progressPanel.Width / 2);
            progressPanel.Top = (ClientSize.Height / 2) - (progressPanel.Height / 2);
        }

        #endregion

        #region Methods

        private void RefreshUi()
        {
            // Loads the dongle before starting the fills, because both fill threads use
            // _selectedDongle.
            LoadSelectedDongle();
            // Setting SelectedIndex here can raise serverComboBox_SelectedIndexChanged, which
            // starts a server fill of its own, so the explicit server fill below may find one
            // already running.
            FillServerComboBox();
            FillLocalLicensesListViewAsync();
            FillServerLicensesListViewAsync();

            // Places the dongle file name 30 pixels to the right of the title text.
            dongleFileLabel.Left = mainTitleLabel.Left + mainTitleLabel.Width + 30;
        }

        private void LoadSelectedDongle()
        {
            // With a missing file the label stays hidden and _selectedDongle keeps its previous
            // value.
            if (_dongleFile == null || !_dongleFile.Exists)
            {
                return;
            }

            dongleFileLabel.Text = string.Format(format: ResourceStrings.SelectedDongle, _dongleFile.Name);
            dongleFileLabel.Visible = true;

            var dongle = new LicenseContainer(_dongleFile);
            _selectedDongle = dongle;
        }

        private void FillServerComboBox()
        {
            serverComboBox.Items.Clear();
            foreach (var licenseServer in ExtendedSettingsProvider.GetLicenseServers())
            {
                serverComboBox.Items.Add(licenseServer);
            }

            // A stored index that cannot be parsed leaves serverIndex at 0, so the first server is
            // chosen.
            int.TryParse(ExtendedSettingsProvider.GetSetting("DefaultServerIndex", "0"), out var serverIndex);

            serverComboBox.SelectedIndex = serverIndex;
            _licenseServer = serverComboBox.SelectedItem as LicenseServer;
        }

        private void FillLocalLicensesListViewAsync()
        {
            // Starts the fill on a new thread and returns at once; the view is filled only later.
            var fillLocalLicensesListViewThread = new Thread(FillLocalLicensesListView);
            if (string.IsNullOrEmpty(fillLocalLicensesListViewThread.Name))
            {
                fillLocalLicensesListViewThread.Name = "FillLocalLicensesListView";
            }

            fillLocalLicensesListViewThread.Start();
        }

        private void FillLocalLicensesListView()
        {
            if (_licenseServer == null)
            {
                return;
            }

            // Puts the view into its filling state before the dongle is queried.
            localLicensesListView.InitFillList();
            var licenses = new List<LicenseData>();
            if (_selectedDongle != null)
            {
                // Licenses are grouped, and predefined licenses are not requested.
                var parameter = new GetLicenseParameters(licenseServer: _licenseServer
                                                            , firmCode: 101652u
                                                            , groupLicenses: true
                                                            , returnPredefinedBrLicenses: false
                                                           );
                GetLicensesResult result = _selectedDongle.GetLicenses(licenseParameters: parameter);
                // If the query fails, the message is shown and the view is filled with the empty
                // list.
                if (!result.HasError)
                {
                    licenses = result.Licenses;
                }
                else
                {
                    MessageBox.Show(result.StatusMessages[0].Message);
                }
            }

            localLicensesListView.SetLicenses(licenses, _selectedDongle.IsSoftwareLicenseContainer());
            // Re-evaluates the buttons from this background thread; the method routes its control
            // access through InvokeThreadSafe.
            SwitchLicenseMoveControls();
        }

        private void FillServerLicensesListViewAsync()
        {
            var fillServerLicensesListViewThread = new Thread(FillServerLicensesListView);
            if (string.IsNullOrEmpty(fillServerLicensesListViewThread.Name))
            {
                fillServerLicensesListViewThread.Name = "FillServerLicensesListView";
            }

            fillServerLicensesListViewThread.Start();
        }

        private void FillServerLicensesListView()
        {
            if (_licenseServer == null)
            {
                return;
            }

            // Cleared before the query so the move buttons stay disabled until this fill succeeds.
            _serverIsOnline = false;

            if (_fillServerLicensesListViewIsRunning)
            {
                return;
            }
            _fillServerLicensesListViewIsRunning = true;

            serverLicensesListView.InitFillList();
            // Queries the selected server directly; on error the view is reset and shows the first
            // status message as an error instead of licenses.
            GetLicensesResult result = _licenseServer.GetLicenses(true, null, false, null);
            if (result.HasError)
            {
                serverLicensesListView.InitFillList();
                serverLicensesListView.ShowMessage(result.StatusMessages[0].Message, LicensesListViewMessageType.Error);
            }
            else
            {
                _serverIsOnline = true;

                serverLicensesListView.SetLicenses(result.Licenses, _selectedDongle.IsSoftwareLicenseContainer());
            }

            _fillServerLicensesListViewIsRunning = false;
        }

        /// <summary>
        /// Because this runs on fill threads as well as the UI thread, each read and write of
        /// control state goes through InvokeThreadSafe.
        /// </summary>
        private void SwitchLicenseMoveControls()
        {
            var licenseListViewStatus = false;
            var localStatus = false;
            var dongleLicensesAvailable = false;
            var localIsFilling = false;
            var serverIsFilling = false;

            // The filling flags are read first because each side's status depends on the other
            // view not still filling.
            localLicensesListView.InvokeThreadSafe(c => localIsFilling = localLicensesListView.IsFilling);
            serverLicensesListView.InvokeThreadSafe(c => serverIsFilling = serverLicensesListView.IsFilling);
            // localStatus: server online, a dongle row selected and the server view idle;
            // licenseListViewStatus is the same for a selected server row with the dongle view
            // idle.
            localLicensesListView.InvokeThreadSafe(c => localStatus = _serverIsOnline && localLicensesListView.SelectedItems.Count > 0 && !serverIsFilling);
            serverLicensesListView.InvokeThreadSafe(c => licenseListViewStatus = _serverIsOnline && serverLicensesListView.SelectedItems.Count > 0 && !localIsFilling);

            if (localStatus)
            {
                LicenseUiData licenseUiData = null;
                localLicensesListView.InvokeThreadSafe(s => licenseUiData = localLicensesListView.SelectedItems[0].Tag as LicenseUiData);

                // The right arrow also needs the selected dongle row to hold a dongle license with
                // a count above zero; e.g. a count of 0 leaves it disabled.
                if (licenseUiData != null && licenseUiData.DongleLicense is object)
                {
                    dongleLicensesAvailable = licenseUiData.DongleLicense.Count > 0;
                }
            }

            leftButton.InvokeThreadSafe(c => c.Enabled = licenseListViewStatus);
            rightButton.InvokeThreadSafe(c => c.Enabled = localStatus & dongleLicensesAvailable);
            // The amount spinner is usable whenever either single-move direction is usable.
            numericUpDown.InvokeThreadSafe(c => c.Enabled = licenseListViewStatus | localStatus);

            var hasProjectLicenses = false;
            localLicensesListView.InvokeThreadSafe(c => hasProjectLicenses = localLicensesListView.HasProjectLicenses);
            // licenseListViewStatus is reused here for the auto button: server online, server view
            // not empty, dongle view has project licenses and is not filling.
            serverLicensesListView.InvokeThreadSafe(s => licenseListViewStatus = (_serverIsOnline && serverLicensesListView.Items.Count > 0) & hasProjectLicenses && !localIsFilling);
            leftAutoButton.InvokeThreadSafe(c => c.Enabled = licenseListViewStatus);
        }

        private void SwitchActivateLicenseButton()
        {
            // Activation is only offered once the dongle view reports a changed value.
            var hasChangedValue = false;
            localLicensesListView.InvokeThreadSafe(c => hasChangedValue = localLicensesListView.HasChangedValue);
            activateLicenseButton.InvokeThreadSafe(c => c.Enabled = hasChangedValue);
        }

        private void DeactivateLicenseMoveControls()
        {
            leftButton.Enabled = false;
            rightButton.Enabled = false;
            leftAutoButton.Enabled = false;
            numericUpDown.Enabled = false;
        }

        private void RaiseBackClickedEvent(bool refresh)
        {
            // With no subscriber the request to go back is dropped.
            if (BackClicked != null)
                BackClicked(this, new BackClickedEventArgs(refresh));
        }

        private void TransferLicenseToDongle()
        {
            if (serverLicensesListView.SelectedItems.Count == 0)
            {
                return;
            }

            var licenseUiData = serverLicensesListView.SelectedItems[0].Tag as LicenseUiData;
            if (licenseUiData == null)
            {
                return;
            }

            // The spinner is limited to 1..99 by the designer, so the amount is always in that
            // range.
            var licenseAmount = (int)numericUpDown.Value;

            // The same copy is added to the dongle view and removed from the server view, so both
            // views change by the amount from the spinner.
            var newLicense = licenseUiData.DongleLicense.CreateCopy(licenseAmount, false);
            localLicensesListView.AddLicenses(new List<LicenseData> { newLicense });

            serverLicensesListView.RemoveLicenses(new List<LicenseData> { newLicense });
        }

        private void TransferLicenseAutoToDongle()
        {
            // Auto transfer needs entries in both views to have something to match.
            if (localLicensesListView.Items.Count == 0)
            {
                return;
            }

            if (serverLicensesListView.Items.Count == 0)
            {
                return;
            }

            // For each license the dongle view reports as missing, the matching server license is
            // copied with the missing license's count; missing licenses without a server match are
            // skipped.
            List<LicenseData> missingLicenses = localLicensesListView.GetMissingLicenses();
            var newLicenses = new List<LicenseData>();
            foreach (LicenseData missingLicense in missingLicenses)
            {
                LicenseData licenseAtServer = serverLicensesListView.GetLicenseByLicense(missingLicense);
                if (licenseAtServer is null)
                {
                    continue;
                }

                newLicenses.Add(licenseAtServer.CreateCopy(missingLicense.Count, false));
            }

            // If nothing matched, neither view is changed; otherwise all copies are added and
            // removed as one batch.
            if (newLicenses.Count == 0)
            {
                return;
            }

            localLicensesListView.AddLicenses(newLicenses);
            serverLicensesListView.RemoveLicenses(newLicenses);
        }

        private void TransferLicenseToServer()
        {
            if (localLicensesListView.SelectedItems.Count == 0)
            {
                return;
            }

            var licenseUiData = localLicensesListView.SelectedItems[0].Tag as LicenseUiData;
            if (licenseUiData == null)
            {
                return;
            }

            // The amount from the spinner is read before the license check, which returns only
            // when the selected row has no dongle license.
            var licenseAmount = (int)numericUpDown.Value;

            if (licenseUiData.DongleLicense == null)
            {
                return;
            }

            // Mirrors TransferLicenseToDongle in the other direction: the copy is added to the
            // server view and removed from the dongle view.
            LicenseData newLicense = licenseUiData.DongleLicense.CreateCopy(licenseAmount, false);
            serverLicensesListView.AddLicenses(new List<LicenseData> { newLicense });

            localLicensesListView.RemoveLicenses(new List<LicenseData> { newLicense });
        }

        /// <summary>
        /// Rows are paired by equal GetHashCode values of their LicenseUiData, so whatever that
        /// type hashes on decides which rows count as the same license.
        /// </summary>
        private static void SelectCorrespondingItem(ListView sourceListView, ListView targetListView)
        {
            LicenseUiData sourceLicenseUiData = null;

            if (sourceListView.SelectedItems.Count > 0)
            {
                sourceLicenseUiData = sourceListView.SelectedItems[0].Tag as LicenseUiData;
            }

            // BeginUpdate and EndUpdate keep the target view from redrawing during the search.
            targetListView.BeginUpdate();

            if (sourceLicenseUiData == null)
            {
                // When the source has no selection, only the first selected item in the target is
                // deselected.
                if (targetListView.SelectedItems.Count > 0)
                {
                    targetListView.SelectedItems[0].Selected = false;
                }
            }
            else
            {
                var sourceHashCode = sourceLicenseUiData.GetHashCode();
                foreach (ListViewItem item in targetListView.Items)
                {
                    var targetLicenseUiData = item.Tag as LicenseUiData;
                    if (targetLicenseUiData == null)
                    {
                        continue;
                    }

                    var searchHashCode = targetLicenseUiData.GetHashCode();

                    // The first row with an equal hash is selected and the search stops.
                    if (sourceHashCode == searchHashCode)
                    {
                        item.Selected = true;
                        break;
                    }
                }
            }

            targetListView.EndUpdate();
        }

        #endregion

        #region Implementation of ILicenseUserControl
        public void SaveControlSettings()
        {
            foreach (var columnHeader in localLicensesListView.Columns.OfType<ColumnHeader>())
            {
                // Widths are stored per column index, e.g. key file_localLicensesListView_Column2
                // for the third column.
                ExtendedSettingsProvider.SetSetting("file_localLicensesListView_Column" + columnHeader.Index, columnHeader.Width.ToString());
            }

            foreach (var columnHeader in serverLicensesListView.Columns.OfType<ColumnHeader>())
            {
                ExtendedSettingsProvider.SetSetting("file_serverLicensesListView_Column" + columnHeader.Index, columnHeader.Width.ToString());
            }
        }

        public void LoadControlSettings()
        {
            int width;

            for (var i = 0; i < localLicensesListView.Columns.Count; i++)
            {
                // A missing setting gives width 100; a value that does not parse leaves the column
                // unchanged.
                if (int.TryParse(ExtendedSettingsProvider.GetSetting("file_localLicensesListView_Column" + i, "100"), out width))
                {
                    localLicensesListView.Columns[i].Width = width;
                }
            }

           for (var i = 0; i < serverLicensesListView.Columns.Count; i++)
            {
                if (int.TryParse(ExtendedSettingsProvider.GetSetting("file_serverLicensesListView_Column" + i, "100"), out width))
                {
                    serverLicensesListView.Columns[i].Width = width;
                }
            }
        }

        #endregion
    }
}
