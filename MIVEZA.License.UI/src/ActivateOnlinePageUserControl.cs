/*
 * Stages license moves between the local side (selected dongle plus project license folder) and a
 * chosen license server, then writes the staged dongle licenses to the device. The constructor and
 * RefreshUi pick the dongle, project and server, then start two worker threads that fill the
 * lists. Each list raises Filled when it is done, and that re-evaluates the move buttons and the
 * activate button. The arrow buttons only shift copies between the two lists, and SetLicenses on
 * the dongle is called only from ActivateLicense, which runs on its own thread. Worker threads
 * write _serverIsOnline and _fillServerLicensesListViewIsRunning, and the UI thread reads them.
 */
using System;
using System.Collections.Generic;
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
using MIVEZA.License.Core.Results;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using VALVINOR.Core.Extensions;
using VALVINOR.Core.Extensions.Forms;

namespace MIVEZA.License.UI
{
    /// <summary>
    /// Wizard page that moves licenses between the local side (selected dongle plus project license
    /// folder) and an online license server. Server and dongle calls run on their own threads, so
    /// every control access made from them goes through InvokeThreadSafe or the list view's own
    /// methods.
    /// </summary>
    internal class ActivateOnlinePageUserControl : UserControl, ILicenseUserControl
    {
        /// <summary>
        /// Set only in LoadSelectedDongle when a connected container's name matches the stored id.
        /// While it is null, FillLocalLicensesListView skips dongle licenses and ActivateLicense
        /// shows the no-dongle message instead of writing.
        /// </summary>
        private LicenseContainer _selectedDongle;
        /// <summary>
        /// True only after the most recent server fill returned without error. It is reset to false
        /// at the start of every fill that has a server, and SwitchLicenseMoveControls requires it
        /// for every move direction.
        /// </summary>
        private bool _serverIsOnline;
        /// <summary>
        /// Guards against overlapping server fills. FillServerLicensesListView sets and clears it
        /// on its worker thread.
        /// </summary>
        private bool _fillServerLicensesListViewIsRunning;
        /// <summary>
        /// The server item selected in serverComboBox. It is null when nothing is selected or the
        /// item is not a LicenseServer, and FillServerLicensesListView then does nothing.
        /// </summary>
        private LicenseServer _licenseServer;
        /// <summary>
        /// May be null. Every read of it in this class checks for null first.
        /// </summary>
        private readonly LicenseParameter _licenseParameter;

        /// <summary>
        /// Occurs when a user has clicked on the back button.
        /// </summary>
        public event BackClickedEventHandler BackClicked;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivateOnlinePageUserControl"/> class.
        /// </summary>
        /// <param name="licenseParameter">The license arguments.</param>
        public ActivateOnlinePageUserControl(LicenseParameter licenseParameter)
        {
            // InitializeComponent must run first because LoadControlSettings reads the column
            // collections it creates. Move controls are switched off before RefreshUi so they stay
            // off until both lists have reported Filled.
            InitializeComponent();
            _licenseParameter = licenseParameter;

            // The designer list is cleared first so these three keys are not added on top of
            // images it already holds.
            smallImageList.Images.Clear();
            smallImageList.Images.Add("OK", ResourceImages.OK_16x16);
            smallImageList.Images.Add("Error", ResourceImages.Error_16x16);
            smallImageList.Images.Add("Unknown", ResourceImages.Unknown_16x16);
            DeactivateLicenseMoveControls();
            LoadControlSettings();
            RefreshUi();
        }

        /// <summary>
        /// Fills the title panel with a vertical grey gradient, lighter at the top, then draws a
        /// one-pixel darker line along the top edge. Senders that are not panels are ignored.
        /// </summary>
        private void wizardPanel_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = sender as Panel;
            if (panel == null)
            {
                return;
            }
            Rectangle rect = new Rectangle(0, 0, panel.ClientSize.Width, panel.ClientSize.Height);
            using (LinearGradientBrush brush = new
            LinearGradientBrush(rect, Color.FromArgb(170, 170, 170), Color.FromArgb(80, 80, 80), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
            Pen p = new Pen(Color.FromArgb(100, 100, 100));
            e.Graphics.DrawLine(p, 0, 0, panel.ClientSize.Width, 0);
        }

        #region Mouse click events

        /// <summary>
        /// The arrow picture and the back link both raise BackClicked with refresh left false,
        /// since nothing has been written to the dongle on this path.
        /// </summary>
        private void navPictureBox_Click(object sender, EventArgs e)
        {
            RaiseBackClickedEvent();
        }

        private void backLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RaiseBackClickedEvent();
        }

        private void helpPictureBox_Click(object sender, EventArgs e)
        {
            LicenseHelpProvider.ShowHelp(this);
        }

        /// <summary>
        /// Moves stay disabled until the new server's list raises Filled.
        /// </summary>
        private void serverComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // If the cast yields null, the fill thread returns before touching the list. The old
            // server list stays visible, and the moves stay disabled because no Filled follows.
            _licenseServer = serverComboBox.SelectedItem as LicenseServer;
            DeactivateLicenseMoveControls();
            FillServerLicensesListViewAsync();
        }

        private void localLicensesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mirrors the selection onto the matching server item, then re-evaluates the buttons,
            // since both move directions depend on what is selected.
            SelectCorrespondingItem(localLicensesListView, serverLicensesListView);
            SwitchLicenseMoveControls();
        }

        private void serverLicensesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectCorrespondingItem(serverLicensesListView, localLicensesListView);
            SwitchLicenseMoveControls();
        }

        /// <summary>
        /// Navigation and both lists are locked so nothing changes while ActivateLicense runs.
        /// ActivateLicense unlocks them when done.
        /// </summary>
        private void activateLicenseButton_Click(object sender, EventArgs e)
        {
            activateLicenseButton.Enabled = false;
            backLinkLabel.Enabled = false;
            navPictureBox.Enabled = false;
            tableLayoutPanel.Enabled = false;
            errorProvider1.Clear();
            progressPanel.Visible = true;
            // The wait cursor is reset to Default at the end of ActivateLicense.
            Cursor.Current = Cursors.WaitCursor;
            ActivateLicenseAsync();
        }

        private void leftButton_Click(object sender, EventArgs e)
        {
            // Moves the selected server license, at the spinner count, into the local list.
            TransferLicenseToDongle();
        }

        private void rightButton_Click(object sender, EventArgs e)
        {
            // Moves the selected local dongle license, at the spinner count, into the server list.
            TransferLicenseToServer();
        }

        private void leftAutoButton_Click(object sender, EventArgs e)
        {
            TransferLicenseAutoToDongle();
        }

        #endregion

        #region License list events

        /// <summary>
        /// Either list finishing re-checks both directions, because each move direction needs the
        /// opposite list to be idle. Activation depends on the local list's changed state.
        /// </summary>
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

        #endregion

        private void ActivateOnlinePageUserControl_Resize(object sender, EventArgs e)
        {
            // Keeps the progress panel centred.
            progressPanel.Left = this.ClientSize.Width / 2 - progressPanel.Width / 2;
            progressPanel.Top = this.ClientSize.Height / 2 - progressPanel.Height / 2;
        }

        private void RefreshUi()
        {
            // The order matters. The dongle is loaded before the fills because both fill threads
            // read _selectedDongle, and FillServerComboBox sets _licenseServer before the server
            // fill starts.
            LoadSelectedDongle();
            LoadCurrentProject();
            FillServerComboBox();
            FillLocalLicensesListViewAsync();
            FillServerLicensesListViewAsync();

            // The labels are placed left to right with 30 px gaps. asProjectLabel must be computed
            // after dongleLabel because it uses dongleLabel's new Left.
            dongleLabel.Left = mainTitleLabel.Left + mainTitleLabel.Width + 30; // auf mainTitleLabel!!!
            asProjectLabel.Left = dongleLabel.Left + dongleLabel.Width + 30;
        }

        private void LoadSelectedDongle()
        {
            // Es kann sein, dass ein bereits eingestecker Dongle zwischen zeitlich eingesteckt wird der nicht explizit selektiert wurde.
            // Damit ist eine valide Selektion möglich.
            // Somit wird hier beim Start nochmals geprüft ob der früher gejüfte Dongle gefunden wird.

            string selectedDongleName = ExtendedSettingsProvider.GetSelectedDongleId();
            // With no stored id, no containers are queried and _selectedDongle keeps whatever it
            // held.
            if (string.IsNullOrEmpty(selectedDongleName))
            {
                return;
            }

            // The containers are enumerated again, so a stored id counts only if its dongle is
            // present now.
            GetLicenseContainersResult result = Programming.Instance.GetLicenseContainers();
            if (result.HasError)
            {
                // Only the first status message is shown, so HasError must come with at least one
                // entry in StatusMessages.
                MessageBox.Show(string.Format(ResourceStrings.SelectedDongleErrorMessage, result.StatusMessages[0].Message), ResourceStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The stored id is matched against container names, ignoring case. If no container
            // matches, _selectedDongle keeps its previous value and the label stays hidden.
            LicenseContainer dongle = result.LicenseContainers.FirstOrDefault(c => c.Name.Equals(selectedDongleName, StringComparison.OrdinalIgnoreCase));
            if (dongle != null)
            {
                _selectedDongle = dongle;
                dongleLabel.Text = string.Format(ResourceStrings.SelectedDongle, _selectedDongle.Name);
                dongleLabel.Visible = true;
            }
        }

        private void LoadCurrentProject()
        {
            string prjName = string.Empty;
            // With no parameter object or an empty project name, asProjectLabel keeps its designer
            // visibility and text.
            if (_licenseParameter != null && !string.IsNullOrEmpty(_licenseParameter.AsProject.ProjectName))
            {
                prjName = _licenseParameter.AsProject.ProjectName;
            }

            if (string.IsNullOrEmpty(prjName))
            {
                return;
            }
            // InvokeThreadSafe lets this run from the UI thread or a worker.
            asProjectLabel.InvokeThreadSafe(c => { c.Text = string.Format(ResourceStrings.ProjectName, prjName); });
            asProjectLabel.InvokeThreadSafe(c => { c.Visible = true; });
        }

        private void FillServerComboBox()
        {
            // Clearing first keeps repeated RefreshUi calls, such as the one after a failed
            // activation, from listing each server twice.
            serverComboBox.Items.Clear();
            // Items keep the order of the stored server list, and DefaultServerIndex indexes into
            // that order.
            foreach (LicenseServer server in ExtendedSettingsProvider.GetLicenseServers())
            {
                serverComboBox.Items.Add(server);
            }
            int idx;
            // A missing or unparsable setting leaves idx at 0. The index must be inside the item
            // range or the setter throws. Changing the index raises
            // serverComboBox_SelectedIndexChanged, which starts its own server fill next to the
            // one RefreshUi starts.
            int.TryParse(ExtendedSettingsProvider.GetSetting("DefaultServerIndex", "0"), out idx);
            serverComboBox.SelectedIndex = idx;
            // Sets _licenseServer directly, so it matches the selection even if no change event
            // fired.
            _licenseServer = serverComboBox.SelectedItem as LicenseServer;
        }

        private void FillLocalLicensesListViewAsync()
        {
            // IsBackground is left false, so an unfinished fill keeps the process alive.
            Thread thread = new Thread(FillLocalLicensesListView);
            // A new thread has no name, so this branch always runs. The name identifies the thread
            // in debuggers.
            if (string.IsNullOrEmpty(thread.Name))
            {
                thread.Name = "FillLocalLicensesListView";
            }
            thread.Start();
        }

        /// <summary>
        /// Runs on a worker thread. If reading the dongle fails, the error replaces the list and
        /// project licenses are not loaded either. With no dongle, only project licenses are shown.
        /// </summary>
        private void FillLocalLicensesListView()
        {
            // Resets the list before any dongle or folder read, so the error path and the success
            // path both start from an empty list.
            localLicensesListView.InitFillList();
            List<LicenseData> dongleLicenses = new List<LicenseData>();
            if (_selectedDongle != null)
            {
                GetLicensesResult result = _selectedDongle.GetLicenses();
                if (result.HasError)
                {
                    // Returns without calling SetLicenses, so the list shows only the error and
                    // project licenses are not read.
                    localLicensesListView.ShowMessage(result.StatusMessages[0].Message, LicensesListViewMessageType.Error);
                    return;
                }
                // Replaces the empty default list, which stays in use when no dongle is selected.
                dongleLicenses = result.Licenses;
            }

            string projectFolder = string.Empty;
            if (_licenseParameter != null && !string.IsNullOrEmpty(_licenseParameter.AsProject.LicenseDataFolder))
            {
                projectFolder = _licenseParameter.AsProject.LicenseDataFolder;
            }

            // With no project folder an empty collection is used, so no directory is read.
            System.Collections.ObjectModel.ReadOnlyCollection<LicenseData> projectLicenses = projectFolder.IsNullOrEmpty() ? new System.Collections.ObjectModel.ReadOnlyCollection<LicenseData>(new List<LicenseData>()) : LicenseManager.Instance.GetLicenses(new DirectoryInfo(projectFolder));

            // Dongle and project licenses go to the list as separate collections, together with
            // whether the selected container is a software license container.
            localLicensesListView.SetLicenses(dongleLicenses, projectLicenses.ToList(), _selectedDongle.IsSoftwareLicenseContainer());
        }

        private void FillServerLicensesListViewAsync()
        {
            Thread thread = new Thread(FillServerLicensesListView);
            if (string.IsNullOrEmpty(thread.Name))
            {
                thread.Name = "FillServerLicensesListView";
            }
            thread.Start();
        }

        /// <summary>
        /// Runs on a worker thread. With no server, it returns before any state changes, so the
        /// previous list contents and the _serverIsOnline value stay as they were.
        /// </summary>
        private void FillServerLicensesListView()
        {
            if (_licenseServer == null)
            {
                return;
            }

            // Cleared before the running check, so move controls treat the server as offline from
            // the start of any refresh until a fill succeeds.
            _serverIsOnline = false;
            // A request that arrives while a fill is running is dropped, not queued.
            if (_fillServerLicensesListViewIsRunning == true)
                return;

            _fillServerLicensesListViewIsRunning = true;

            // Resets the list before the network call.
            serverLicensesListView.InitFillList();
            // Null when no parameter object was passed.
            string[] ticketIds = _licenseParameter?.TicketIds;
            // The ticket ids may be null here. They are passed to the server query unchanged.
            GetLicensesResult result = _licenseServer.GetLicenses(true, ticketIds, false, null);
            if (result.HasError)
            {
                // Reset again on error, so the message stands alone in the list.
                serverLicensesListView.InitFillList();
                serverLicensesListView.ShowMessage(result.StatusMessages[0].Message, LicensesListViewMessageType.Error);
            }
            else
            {
                _serverIsOnline = true;
                // _serverIsOnline is set before SetLicenses, so any Filled handler that runs
                // during the fill already sees the server as online.
                serverLicensesListView.SetLicenses(result.Licenses, _selectedDongle.IsSoftwareLicenseContainer());
            }

            //Check for pending licenses on the current dongle
            if (!result.PendingLicenses.IsNullOrEmpty())
            {
                // Pending licenses are checked on both the error path and the success path. For
                // each pending license whose container serial equals the selected dongle's serial,
                // the same warning text is set again on serverPanel.
                foreach (LicenseData pendingLicense in result.PendingLicenses)
                {
                    // Serial numbers are compared ordinally and case-sensitively.
                    if (string.Equals(_selectedDongle?.SerialNumber, pendingLicense?.GetContainerSerialNumber()))
                    {
                        // The alignment is set before SetError, so the icon appears at the bottom
                        // left of serverPanel when the error shows.
                        this.InvokeThreadSafe(c =>
                        {
                            errorProvider1.SetIconAlignment(serverPanel, ErrorIconAlignment.BottomLeft);
                        });
                        this.InvokeThreadSafe(c =>
                        {
                            errorProvider1.SetError(serverPanel, "Detected unfinished transactions for dongle " + _selectedDongle.SerialNumber + ". " +
                                "\r\nThis can lead to missing licenses and errors while returning licenses back to the server." +
                                "\r\nPending transactions will be executed during the next license activation.");
                        });
                    }
                }
            }
            else
            {
                // With no pending licenses, Clear removes every error on errorProvider1, including
                // the warning from an earlier fill.
                this.InvokeThreadSafe(c =>
                {
                    errorProvider1.Clear();
                });
            }
            // Cleared only after the list and the warnings are done. Fills requested before this
            // point were dropped, not delayed.
            _fillServerLicensesListViewIsRunning = false;
        }

        /// <summary>
        /// Can be called from the UI thread or from a worker. All values are read through
        /// InvokeThreadSafe. A move in one direction needs the server online, a selection on the
        /// source side, and the opposite list not filling.
        /// </summary>
        private void SwitchLicenseMoveControls()
        {
            // Je nach Selektion werden die Move-Buttons aktiv/inaktiv geschalten.

            bool serverStatus = false;
            bool localStatus = false;
            bool dongleLicensesAvailable = false;
            bool localIsFilling = false;
            bool serverIsFilling = false;

            // Reads the filling flags on the UI thread, so this method can also run from a worker.
            localLicensesListView.InvokeThreadSafe(c => localIsFilling = localLicensesListView.IsFilling);
            serverLicensesListView.InvokeThreadSafe(c => serverIsFilling = serverLicensesListView.IsFilling);

            // For example, with the server online, one local row selected and the server list
            // idle, localStatus is true. If the server list is still filling, it is false.
            localLicensesListView.InvokeThreadSafe(c => localStatus = _serverIsOnline && localLicensesListView.SelectedItems.Count > 0 && !serverIsFilling);
            serverLicensesListView.InvokeThreadSafe(c => serverStatus = _serverIsOnline && serverLicensesListView.SelectedItems.Count > 0 && !localIsFilling);
            if (localStatus)
            {
                LicenseUiData licenseUiData = null;
                localLicensesListView.InvokeThreadSafe(s => { licenseUiData = localLicensesListView.SelectedItems[0].Tag as LicenseUiData; });
                if (licenseUiData != null && licenseUiData.DongleLicense != null)
                {
                    // Moving to the server also needs the selected local entry to hold at least
                    // one dongle license.
                    dongleLicensesAvailable = licenseUiData.DongleLicense.Count > 0;
                }
            }
            // Moving to the dongle needs a selected server row, so leftButton follows
            // serverStatus.
            leftButton.InvokeThreadSafe(c => c.Enabled = serverStatus);
            // For example, a selected local row whose dongle license count is 0 leaves rightButton
            // off even while the server is online.
            rightButton.InvokeThreadSafe(c => c.Enabled = localStatus & dongleLicensesAvailable);
            // The spinner stays usable if either direction is possible, since both transfers read
            // their count from it.
            numericUpDown.InvokeThreadSafe(c => c.Enabled = serverStatus || localStatus);

            // Je nach Selektion wird der LeftAuto-Button aktiv/inaktiv geschalten.
            bool hasProjectLicenses = false;
            // This is read separately because the auto button does not depend on selection.
            localLicensesListView.InvokeThreadSafe(c => hasProjectLicenses = localLicensesListView.HasProjectLicenses);
            // The auto button ignores selection. It needs server items, project licenses on the
            // local side, and a local list that is not filling.
            serverLicensesListView.InvokeThreadSafe(s => { serverStatus = _serverIsOnline && serverLicensesListView.Items.Count > 0 && hasProjectLicenses && !localIsFilling; });
            // serverStatus is reused here and now holds the auto-button condition, not the
            // selection condition.
            leftAutoButton.InvokeThreadSafe(c => c.Enabled = serverStatus);
        }

        /// <summary>
        /// Activation is offered only after the local list reports a change.
        /// </summary>
        private void SwitchActivateLicenseButton()
        {
            // Je nach Selektion wird der activateLicenseButton aktiv/inaktiv geschalten.
            bool hasChangedValue = false;
            // Reads the flag on the UI thread, then sets the button there as well.
            localLicensesListView.InvokeThreadSafe(c => hasChangedValue = localLicensesListView.HasChangedValue);
            activateLicenseButton.InvokeThreadSafe(c => c.Enabled = hasChangedValue);
        }

        /// <summary>
        /// Only the four move controls are turned off. The activate button is left as it is.
        /// </summary>
        private void DeactivateLicenseMoveControls()
        {
            leftButton.Enabled = false;
            rightButton.Enabled = false;
            leftAutoButton.Enabled = false;
            numericUpDown.Enabled = false;
        }

        /// <summary>
        /// Only ActivateLicense passes true, after a successful write.
        /// </summary>
        private void RaiseBackClickedEvent(bool refresh = false)
        {
            if (BackClicked != null)
            {
                BackClicked(this, new BackClickedEventArgs(refresh));
            }
        }

        /// <summary>
        /// The copy carries the spinner count (1 to 99). With the spinner at 3, a copy with count 3
        /// is added locally and the same copy is removed from the server list.
        /// </summary>
        private void TransferLicenseToDongle()
        {
            // With no server selection, nothing moves.
            if (serverLicensesListView.SelectedItems.Count == 0)
            {
                return;
            }
            LicenseUiData licenseUiData = serverLicensesListView.SelectedItems[0].Tag as LicenseUiData;
            if (licenseUiData == null)
            {
                return;
            }
            // The spinner is limited to whole numbers from 1 to 99, so the cast keeps the shown
            // value.
            int count = (int)numericUpDown.Value;
            LicenseData newLicense = licenseUiData.DongleLicense.CreateCopy(count);

            // The same copy object is added to one list and then removed from the other, so both
            // lists see identical data.
            localLicensesListView.AddLicenses(new List<LicenseData>() { newLicense });
            serverLicensesListView.RemoveLicenses(new List<LicenseData>() { newLicense });
        }

        /// <summary>
        /// For each license the local list reports as missing, the matching server license is
        /// copied with the missing count. For example, a missing entry of count 2 moves a server
        /// copy of count 2. Missing licenses without a server match are skipped, and nothing
        /// changes if none match.
        /// </summary>
        private void TransferLicenseAutoToDongle()
        {
            // An empty local list or an empty server list means nothing can be matched, so both
            // return early.
            if (localLicensesListView.Items.Count == 0)
            {
                return;
            }

            if (serverLicensesListView.Items.Count == 0)
            {
                return;
            }

            // The local list decides which licenses are missing and with what counts.
            List<LicenseData> missingLicenses = localLicensesListView.GetMissingLicenses();
            List<LicenseData> newLicenses = new List<LicenseData>();
            foreach (LicenseData license in missingLicenses)
            {
                // The server entry found here is the source of each copy. The missing license is
                // used only to look it up and to give the count.
                LicenseData dongleLicense = serverLicensesListView.GetLicenseByLicense(license);
                if (dongleLicense != null)
                {
                    newLicenses.Add(dongleLicense.CreateCopy(license.Count));
                }
            }
            if (newLicenses.Count == 0)
            {
                return;
            }
            // Every matched copy is added and removed in one call per list, so one Filled round
            // covers the whole batch.
            localLicensesListView.AddLicenses(newLicenses);
            serverLicensesListView.RemoveLicenses(newLicenses);

        }

        private void TransferLicenseToServer()
        {
            if (localLicensesListView.SelectedItems.Count == 0)
            {
                return;
            }

            LicenseUiData licenseUiData = localLicensesListView.SelectedItems[0].Tag as LicenseUiData;
            if (licenseUiData == null)
            {
                return;
            }

            // The count is read first, but it is used only after the dongle license check below.
            int count = (int)numericUpDown.Value;
            // A local row without a dongle license, such as one holding only a project license,
            // cannot be moved to the server.
            if (licenseUiData.DongleLicense == null)
            {
                return;
            }
            LicenseData newLicense = licenseUiData.DongleLicense.CreateCopy(count);

            // Adds to the server list first, then removes the same copy from the local list.
            serverLicensesListView.AddLicenses(new List<LicenseData>() { newLicense });
            localLicensesListView.RemoveLicenses(new List<LicenseData>() { newLicense });
        }

        /// <summary>
        /// Items in the two lists are paired by LicenseUiData.GetHashCode, so equal hash codes
        /// count as the same license and the first match is selected. The scan stops at the first
        /// item whose Tag is not LicenseUiData. Selecting the target raises its
        /// SelectedIndexChanged, which calls back here with the lists swapped. That echo finds the
        /// source item already selected.
        /// </summary>
        private void SelectCorrespondingItem(LicenseListView sourceListView, LicenseListView targetListView)
        {
            LicenseUiData sourceLicenseUiData = null;
            if (sourceListView.SelectedItems.Count > 0)
            {
                sourceLicenseUiData = sourceListView.SelectedItems[0].Tag as LicenseUiData;
            }

            // Suppresses redraw while the selection changes.
            targetListView.BeginUpdate();
            if (sourceLicenseUiData == null)
            {
                if (targetListView.SelectedItems.Count > 0)
                {
                    // Only the first selected target row is cleared, which is enough when a single
                    // row is selected.
                    targetListView.SelectedItems[0].Selected = false;
                }
            }
            else
            {
                // Matching depends only on LicenseUiData.GetHashCode, so two different licenses
                // with equal hash codes would pair.
                int sourceHashCode = sourceLicenseUiData.GetHashCode();

                foreach (ListViewItem targetItem in targetListView.Items)
                {
                    LicenseUiData targetLicenseUiData = targetItem.Tag as LicenseUiData;
                    if (targetLicenseUiData == null)
                    {
                        break;
                    }

                    int targetHashCode = targetLicenseUiData.GetHashCode();
                    if (sourceHashCode == targetHashCode)
                    {
                        targetItem.Selected = true;
                        break;
                    }
                }
            }
            // Must pair with BeginUpdate, or the target list would stop redrawing.
            targetListView.EndUpdate();
        }

        /// <summary>
        /// IsBackground is left false, so a running activation keeps the process alive.
        /// </summary>
        private void ActivateLicenseAsync()
        {
            Thread thread = new Thread(ActivateLicense);
            if (string.IsNullOrEmpty(thread.Name))
            {
                thread.Name = "ActivateLicense";
            }
            thread.Start();
        }

        /// <summary>
        /// Runs on a worker thread. The message boxes and BackClicked are raised from this thread,
        /// so BackClicked handlers must marshal their own UI work.
        /// </summary>
        private void ActivateLicense()
        {
            // The server chosen in the combo box is passed here. That lets the dongle write
            // contact the server, for example for pending transactions.
            SetLicenseParameters setLicenseParams = new SetLicenseParameters(_licenseServer, null);
            // Keeps any ticket list the constructor filled and falls back to the page's ticket ids
            // otherwise.
            setLicenseParams.TicketIdentList = setLicenseParams.TicketIdentList ?? _licenseParameter?.TicketIds;
            // The local list's dongle licenses are the full state written to the dongle, including
            // licenses moved in from the server.
            List<LicenseData> dongleLicenses = localLicensesListView.GetDongleLicenses();
            if (_selectedDongle != null)
            {
                // Writes the staged dongle licenses to the device using the server parameters
                // built above.
                Result result = _selectedDongle.SetLicenses(dongleLicenses, setLicenseParams);
                if (result.HasError)
                {
                    string text = ResourceStrings.ApplicationName;
                    // Shows only the first status message.
                    MessageBox.Show(result.StatusMessages[0].Message, text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    // After a failed write both lists are reloaded on the UI thread, so the
                    // pending moves shown match the device again.
                    this.InvokeThreadSafe(c => { c.RefreshUi(); });
                }
                else
                {
                    // refresh = true tells the previous page that licenses changed.
                    RaiseBackClickedEvent(true);
                }
            }
            else
            {
                string text = ResourceStrings.ApplicationName;
                // With no dongle, the staged moves stay in both lists and no refresh happens.
                MessageBox.Show(ResourceStrings.NoDongleMessageText, text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // Reached on every path. It undoes what activateLicenseButton_Click disabled.
            activateLicenseButton.InvokeThreadSafe(c => c.Enabled = true);
            backLinkLabel.InvokeThreadSafe(c => c.Enabled = true);
            navPictureBox.InvokeThreadSafe(c => c.Enabled = true);
            tableLayoutPanel.InvokeThreadSafe(c => c.Enabled = true);
            progressPanel.InvokeThreadSafe(c => c.Visible = false);
            // Set from the worker thread, after the controls are re-enabled.
            Cursor.Current = Cursors.Default;
        }

        #region IUserControl Members

        /// <summary>
        /// Keys are built from the column index and must match the prefixes LoadControlSettings
        /// reads.
        /// </summary>
        public void SaveControlSettings()
        {
            foreach (ColumnHeader columnHeader in localLicensesListView.Columns.OfType<ColumnHeader>())
            {
                // For example, local column 2 at 150 px is stored as the key
                // online_localLicensesListView_Column2 with the value 150.
                ExtendedSettingsProvider.SetSetting("online_localLicensesListView_Column" + columnHeader.Index.ToString(), columnHeader.Width.ToString());
            }
            foreach (ColumnHeader columnHeader in serverLicensesListView.Columns.OfType<ColumnHeader>())
            {
                ExtendedSettingsProvider.SetSetting("online_serverLicensesListView_Column" + columnHeader.Index.ToString(), columnHeader.Width.ToString());
            }
        }

        /// <summary>
        /// A missing key yields width 100. An unparsable value keeps the designer width.
        /// </summary>
        public void LoadControlSettings()
        {
            for (int columnIndex = 0; columnIndex < localLicensesListView.Columns.Count; columnIndex++)
            {
                int width;
                // Widths are applied by position, so a column order that differs from the saved
                // one gets the wrong widths.
                if (int.TryParse(ExtendedSettingsProvider.GetSetting("online_localLicensesListView_Column" + columnIndex.ToString(), "100"), out width))
                {
                    localLicensesListView.Columns[columnIndex].Width = width;
                }
            }
            for (int columnIndex = 0; columnIndex < serverLicensesListView.Columns.Count; columnIndex++)
            {
                int width;
                if (int.TryParse(ExtendedSettingsProvider.GetSetting("online_serverLicensesListView_Column" + columnIndex.ToString(), "100"), out width))
                {
                    serverLicensesListView.Columns[columnIndex].Width = width;
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Holds smallImageList, toolTip and errorProvider1, which InitializeComponent creates with
        /// it, so Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel mainTitlePanel;
        private Label mainTitleLabel;
        private ImageList smallImageList;
        private Label dongleLabel;
        private TableLayoutPanel tableLayoutPanel;
        private TableLayoutPanel middleTableLayoutPanel;
        private Panel middleNavPanel;
        private NumericUpDown numericUpDown;
        private Button leftButton;
        private Button leftAutoButton;
        private Button rightButton;
        /// <summary>
        /// Both lists are LicenseListView instances. They provide the Filled event, IsFilling, and
        /// the license add and remove calls used above.
        /// </summary>
        private LicenseListView serverLicensesListView;
        private LicenseListView localLicensesListView;
        private PictureBox navPictureBox;
        private LinkLabel backLinkLabel;
        private ComboBox serverComboBox;
        private Panel localLicensesPanel;
        private Button activateLicenseButton;
        private Label serverLabel;
        private Label localLicensesLabel;
        private Panel serverPanel;
        private ToolTip toolTip;
        private Label serverLicensesLabel;
        private PictureBox serverPictureBox;
        private Label asProjectLabel;
        private PictureBox progressPictureBox;
        private Label progressLabel;
        private Panel progressPanel;
        private PictureBox helpPictureBox;
        /// <summary>
        /// Used only to flag pending transactions on serverPanel. It is cleared when activation
        /// starts and when a fill finds no pending licenses.
        /// </summary>
        private ErrorProvider errorProvider1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null until InitializeComponent runs, hence the null check.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the title panel, a three-column table (local panel, middle arrow panel, server
        /// panel), the activate button, the back link and the progress panel. Most sizes, positions
        /// and texts come from ApplyResources, and every event handler in this class is attached
        /// here. Layout is suspended while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivateOnlinePageUserControl));
            this.smallImageList = new ImageList(this.components);
            this.mainTitlePanel = new Panel();
            this.helpPictureBox = new PictureBox();
            this.asProjectLabel = new Label();
            this.navPictureBox = new PictureBox();
            this.dongleLabel = new Label();
            this.mainTitleLabel = new Label();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.middleTableLayoutPanel = new TableLayoutPanel();
            this.middleNavPanel = new Panel();
            this.numericUpDown = new NumericUpDown();
            this.leftButton = new Button();
            this.leftAutoButton = new Button();
            this.rightButton = new Button();
            this.localLicensesPanel = new Panel();
            this.localLicensesLabel = new Label();
            this.localLicensesListView = new LicenseListView();
            this.serverPanel = new Panel();
            this.serverPictureBox = new PictureBox();
            this.serverLicensesLabel = new Label();
            this.serverLabel = new Label();
            this.serverComboBox = new ComboBox();
            this.serverLicensesListView = new LicenseListView();
            this.activateLicenseButton = new Button();
            this.toolTip = new ToolTip(this.components);
            this.progressLabel = new Label();
            this.progressPanel = new Panel();
            this.progressPictureBox = new PictureBox();
            this.backLinkLabel = new LinkLabel();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.mainTitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.helpPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navPictureBox)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            this.middleTableLayoutPanel.SuspendLayout();
            this.middleNavPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.localLicensesPanel.SuspendLayout();
            this.serverPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serverPictureBox)).BeginInit();
            this.progressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // smallImageList
            // 
            this.smallImageList.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(this.smallImageList, "smallImageList");
            this.smallImageList.TransparentColor = Color.Transparent;
            // 
            // mainTitlePanel
            // 
            this.mainTitlePanel.BackColor = Color.FromArgb(115, 115, 115);
            this.mainTitlePanel.Controls.Add(this.helpPictureBox);
            this.mainTitlePanel.Controls.Add(this.asProjectLabel);
            this.mainTitlePanel.Controls.Add(this.navPictureBox);
            this.mainTitlePanel.Controls.Add(this.dongleLabel);
            this.mainTitlePanel.Controls.Add(this.mainTitleLabel);
            this.mainTitlePanel.Cursor = Cursors.Default;
            resources.ApplyResources(this.mainTitlePanel, "mainTitlePanel");
            this.mainTitlePanel.Name = "mainTitlePanel";
            this.mainTitlePanel.Paint += new PaintEventHandler(this.wizardPanel_Paint);
            // 
            // helpPictureBox
            // 
            resources.ApplyResources(this.helpPictureBox, "helpPictureBox");
            this.helpPictureBox.BackColor = Color.Transparent;
            this.helpPictureBox.Cursor = Cursors.Hand;
            this.helpPictureBox.Image = ResourceImages.NavHelp_24x24;
            this.helpPictureBox.Name = "helpPictureBox";
            this.helpPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.helpPictureBox, resources.GetString("helpPictureBox.ToolTip"));
            this.helpPictureBox.Click += new EventHandler(this.helpPictureBox_Click);
            // 
            // asProjectLabel
            // 
            resources.ApplyResources(this.asProjectLabel, "asProjectLabel");
            this.asProjectLabel.BackColor = Color.Transparent;
            this.asProjectLabel.ForeColor = Color.White;
            this.asProjectLabel.Name = "asProjectLabel";
            // 
            // navPictureBox
            // 
            this.navPictureBox.BackColor = Color.Transparent;
            this.navPictureBox.Cursor = Cursors.Hand;
            this.navPictureBox.Image = ResourceImages.NavLeft_24x24;
            resources.ApplyResources(this.navPictureBox, "navPictureBox");
            this.navPictureBox.Name = "navPictureBox";
            this.navPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.navPictureBox, resources.GetString("navPictureBox.ToolTip"));
            this.navPictureBox.Click += new EventHandler(this.navPictureBox_Click);
            // 
            // dongleLabel
            // 
            resources.ApplyResources(this.dongleLabel, "dongleLabel");
            this.dongleLabel.BackColor = Color.Transparent;
            this.dongleLabel.ForeColor = Color.White;
            this.dongleLabel.Name = "dongleLabel";
            // 
            // mainTitleLabel
            // 
            resources.ApplyResources(this.mainTitleLabel, "mainTitleLabel");
            this.mainTitleLabel.BackColor = Color.Transparent;
            this.mainTitleLabel.ForeColor = Color.White;
            this.mainTitleLabel.Name = "mainTitleLabel";
            this.mainTitleLabel.UseMnemonic = false;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.middleTableLayoutPanel, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.localLicensesPanel, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.serverPanel, 2, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // middleTableLayoutPanel
            // 
            resources.ApplyResources(this.middleTableLayoutPanel, "middleTableLayoutPanel");
            this.middleTableLayoutPanel.Controls.Add(this.middleNavPanel, 0, 1);
            this.middleTableLayoutPanel.Name = "middleTableLayoutPanel";
            // 
            // middleNavPanel
            // 
            this.middleNavPanel.Controls.Add(this.numericUpDown);
            this.middleNavPanel.Controls.Add(this.leftButton);
            this.middleNavPanel.Controls.Add(this.leftAutoButton);
            this.middleNavPanel.Controls.Add(this.rightButton);
            resources.ApplyResources(this.middleNavPanel, "middleNavPanel");
            this.middleNavPanel.Name = "middleNavPanel";
            // 
            // numericUpDown
            // 
            resources.ApplyResources(this.numericUpDown, "numericUpDown");
            this.numericUpDown.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.numericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown.Name = "numericUpDown";
            this.toolTip.SetToolTip(this.numericUpDown, resources.GetString("numericUpDown.ToolTip"));
            this.numericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // leftButton
            // 
            resources.ApplyResources(this.leftButton, "leftButton");
            this.leftButton.Image = ResourceImages.ArrowLeft_16x16;
            this.leftButton.Name = "leftButton";
            this.toolTip.SetToolTip(this.leftButton, resources.GetString("leftButton.ToolTip"));
            this.leftButton.UseVisualStyleBackColor = true;
            this.leftButton.Click += new EventHandler(this.leftButton_Click);
            // 
            // leftAutoButton
            // 
            resources.ApplyResources(this.leftAutoButton, "leftAutoButton");
            this.leftAutoButton.Image = ResourceImages.ArrowLeftAuto_16x16;
            this.leftAutoButton.Name = "leftAutoButton";
            this.toolTip.SetToolTip(this.leftAutoButton, resources.GetString("leftAutoButton.ToolTip"));
            this.leftAutoButton.UseVisualStyleBackColor = true;
            this.leftAutoButton.Click += new EventHandler(this.leftAutoButton_Click);
            // 
            // rightButton
            // 
            resources.ApplyResources(this.rightButton, "rightButton");
            this.rightButton.Image = ResourceImages.ArrowRight_16x16;
            this.rightButton.Name = "rightButton";
            this.toolTip.SetToolTip(this.rightButton, resources.GetString("rightButton.ToolTip"));
            this.rightButton.UseVisualStyleBackColor = true;
            this.rightButton.Click += new EventHandler(this.rightButton_Click);
            // 
            // localLicensesPanel
            // 
            this.localLicensesPanel.Controls.Add(this.localLicensesLabel);
            this.localLicensesPanel.Controls.Add(this.localLicensesListView);
            resources.ApplyResources(this.localLicensesPanel, "localLicensesPanel");
            this.localLicensesPanel.Name = "localLicensesPanel";
            // 
            // localLicensesLabel
            // 
            resources.ApplyResources(this.localLicensesLabel, "localLicensesLabel");
            this.localLicensesLabel.Name = "localLicensesLabel";
            // 
            // localLicensesListView
            // 
            resources.ApplyResources(this.localLicensesListView, "localLicensesListView");
            this.localLicensesListView.BackColor = SystemColors.Window;
            this.localLicensesListView.FullRowSelect = true;
            this.localLicensesListView.HideSelection = false;
            this.localLicensesListView.Name = "localLicensesListView";
            this.localLicensesListView.ShowItemToolTips = true;
            this.localLicensesListView.UseCompatibleStateImageBehavior = false;
            this.localLicensesListView.View = View.Details;
            this.localLicensesListView.Filled += new EventHandler(this.localLicensesListView_Filled);
            this.localLicensesListView.SelectedIndexChanged += new EventHandler(this.localLicensesListView_SelectedIndexChanged);
            // 
            // serverPanel
            // 
            this.serverPanel.Controls.Add(this.serverPictureBox);
            this.serverPanel.Controls.Add(this.serverLicensesLabel);
            this.serverPanel.Controls.Add(this.serverLabel);
            this.serverPanel.Controls.Add(this.serverComboBox);
            this.serverPanel.Controls.Add(this.serverLicensesListView);
            resources.ApplyResources(this.serverPanel, "serverPanel");
            this.serverPanel.Name = "serverPanel";
            // 
            // serverPictureBox
            // 
            this.serverPictureBox.Image = ResourceImages.Server_24x24;
            resources.ApplyResources(this.serverPictureBox, "serverPictureBox");
            this.serverPictureBox.Name = "serverPictureBox";
            this.serverPictureBox.TabStop = false;
            // 
            // serverLicensesLabel
            // 
            resources.ApplyResources(this.serverLicensesLabel, "serverLicensesLabel");
            this.serverLicensesLabel.Name = "serverLicensesLabel";
            // 
            // serverLabel
            // 
            resources.ApplyResources(this.serverLabel, "serverLabel");
            this.serverLabel.Name = "serverLabel";
            // 
            // serverComboBox
            // 
            resources.ApplyResources(this.serverComboBox, "serverComboBox");
            this.serverComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.serverComboBox.FormattingEnabled = true;
            this.serverComboBox.Name = "serverComboBox";
            this.serverComboBox.SelectedIndexChanged += new EventHandler(this.serverComboBox_SelectedIndexChanged);
            // 
            // serverLicensesListView
            // 
            resources.ApplyResources(this.serverLicensesListView, "serverLicensesListView");
            this.serverLicensesListView.BackColor = SystemColors.Window;
            this.serverLicensesListView.FullRowSelect = true;
            this.serverLicensesListView.HideSelection = false;
            this.serverLicensesListView.Name = "serverLicensesListView";
            this.serverLicensesListView.ShowItemToolTips = true;
            this.serverLicensesListView.UseCompatibleStateImageBehavior = false;
            this.serverLicensesListView.View = View.Details;
            this.serverLicensesListView.Filled += new EventHandler(this.serverLicensesListView_Filled);
            this.serverLicensesListView.SelectedIndexChanged += new EventHandler(this.serverLicensesListView_SelectedIndexChanged);
            // 
            // activateLicenseButton
            // 
            resources.ApplyResources(this.activateLicenseButton, "activateLicenseButton");
            this.activateLicenseButton.Name = "activateLicenseButton";
            this.activateLicenseButton.UseVisualStyleBackColor = true;
            this.activateLicenseButton.Click += new EventHandler(this.activateLicenseButton_Click);
            // 
            // progressLabel
            // 
            resources.ApplyResources(this.progressLabel, "progressLabel");
            this.progressLabel.Name = "progressLabel";
            // 
            // progressPanel
            // 
            this.progressPanel.BorderStyle = BorderStyle.FixedSingle;
            this.progressPanel.Controls.Add(this.progressPictureBox);
            this.progressPanel.Controls.Add(this.progressLabel);
            resources.ApplyResources(this.progressPanel, "progressPanel");
            this.progressPanel.Name = "progressPanel";
            // 
            // progressPictureBox
            // 
            resources.ApplyResources(this.progressPictureBox, "progressPictureBox");
            this.progressPictureBox.Image = ResourceImages.Wait_32x32;
            this.progressPictureBox.Name = "progressPictureBox";
            this.progressPictureBox.TabStop = false;
            // 
            // backLinkLabel
            // 
            resources.ApplyResources(this.backLinkLabel, "backLinkLabel");
            this.backLinkLabel.Image = ResourceImages.GreenArrow_17x17;
            this.backLinkLabel.Name = "backLinkLabel";
            this.backLinkLabel.TabStop = true;
            this.backLinkLabel.UseCompatibleTextRendering = true;
            this.backLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.backLinkLabel_LinkClicked);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // ActivateOnlinePageUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.progressPanel);
            this.Controls.Add(this.activateLicenseButton);
            this.Controls.Add(this.backLinkLabel);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.mainTitlePanel);
            this.Name = "ActivateOnlinePageUserControl";
            this.Resize += new EventHandler(this.ActivateOnlinePageUserControl_Resize);
            this.mainTitlePanel.ResumeLayout(false);
            this.mainTitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.helpPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navPictureBox)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.middleTableLayoutPanel.ResumeLayout(false);
            this.middleNavPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.localLicensesPanel.ResumeLayout(false);
            this.serverPanel.ResumeLayout(false);
            this.serverPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serverPictureBox)).EndInit();
            this.progressPanel.ResumeLayout(false);
            this.progressPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
