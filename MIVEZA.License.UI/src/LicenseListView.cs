/*
 * Shows licenses in a grouped, sortable details list with order number, count and description
 * columns, plus a label and icon overlaid on the list for wait and empty messages. Callers load
 * data with one of the SetLicenses overloads or change counts with AddLicenses and RemoveLicenses.
 * Each of these invalidates the cached merged list and starts FillListViewAsync, which runs
 * FillListView on a background thread. FillListView merges dongle and project licenses by hash,
 * rebuilds groups and items, restores the selection, sorts, records a baseline hash of the shown
 * rows and raises Filled. HasChangedValue later compares the current row hash with that baseline.
 * Two small EventArgs classes follow the control.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using MIVEZA.License.Core;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Extensions;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using VALVINOR.Core.Extensions;
using VALVINOR.Core.Extensions.Forms;
using VALVINOR.TechnologyGuarding.Utility.ListView;

namespace MIVEZA.License.UI
{
    internal sealed class LicenseListView : System.Windows.Forms.ListView
    {
        /// <summary>
        /// Raised from the fill thread at the end of FillListView when at least one license was
        /// merged; the empty case returns before reaching it.
        /// </summary>
        public event EventHandler Filled;

        private readonly ColumnHeader _countColumnHeader;
        private readonly ColumnHeader _descriptionColumnHeader;        
        private readonly ColumnHeader _orderNumberColumnHeader;        
        /// <summary>
        /// The label and the picture box sit over the list's client area and together form the
        /// message overlay driven by ShowMessage.
        /// </summary>
        private readonly Label _messageLabel = new Label();
        private readonly PictureBox _messagePictureBox = new PictureBox();
        /// <summary>
        /// Holds one text sorter per column, added in column order, and remembers the last sort
        /// column and order between fills.
        /// </summary>
        private readonly ListViewSortManager _onlineListViewSortManager;

        /// <summary>
        /// The thread running FillListView. A new one is started only when there is none or the
        /// previous one has stopped, and Dispose aborts it if it is still running.
        /// </summary>
        private Thread _fillListViewThread;
        /// <summary>
        /// Cache of merged view models. Null means the next FillListView must rebuild it with
        /// MergeLicenses from _dongleLicenses and _projectLicenses.
        /// </summary>
        private IEnumerable<ILicenseUiData> _licenses;
        private List<LicenseData> _dongleLicenses;
        private List<LicenseData> _projectLicenses;
        /// <summary>
        /// Set by the single-list SetLicenses. When true, MergeLicenses tags every dongle entry as
        /// LicenseCountType.OnlineLicense.
        /// </summary>
        private bool _isServerLicenseListView;
        /// <summary>
        /// FillListView compares this with each dongle license's IsSoftwareLicense flag to gray out
        /// licenses of the other kind.
        /// </summary>
        private bool _targetDongleIsSoftwareLicenseContainer;
        /// <summary>
        /// True between the internal BeginUpdate and EndUpdate, so selection changes made during a
        /// rebuild raise no SelectedIndexChanged.
        /// </summary>
        private bool _isUpdating;
        private bool _isFilling;
        /// <summary>
        /// Hashes of the row to reselect after a refill. Zero means no row, and each is reset to
        /// zero once a matching row is found.
        /// </summary>
        private int _selectedLicenseHash;
        private int _addedLicenseHash;
        /// <summary>
        /// Baseline for HasChangedValue: -1 means not yet captured, -2 means the first fill found
        /// no licenses, and any other value is the CalcHashOfItems result after the first filled
        /// load.
        /// </summary>
        private int _originalHashCode = -1;


        public LicenseListView()
        {
            // Double buffering with all painting in WM_PAINT reduces flicker while items are
            // cleared and re-added from the fill thread.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            BackColor = SystemColors.Window;

            ShowItemToolTips = true;
            CheckBoxes = false;
            MultiSelect = false;
            HideSelection = true;
            View = View.LargeIcon;

            ShowItemToolTips = true;


            _messagePictureBox.Location = new Point(8, 33);
            _messagePictureBox.Size = new Size(16, 16);
            _messagePictureBox.Name = "messagePictureBox";
            _messagePictureBox.Image = ResourceImages.Information_16x16;            
            _messagePictureBox.Visible = true;
            Controls.Add(_messagePictureBox);

            _messageLabel.BackColor = Color.Transparent;
            _messageLabel.ForeColor = Color.Gray;
            // The label takes the list's own font so the message matches the item text.
            _messageLabel.Font = Font;
            _messageLabel.Name = "messageLabel";
            _messageLabel.AutoSize = false;
            _messageLabel.Size = new Size(150, 50);
            _messageLabel.Location = new Point(27, 35);
            _messageLabel.Text = ResourceStrings.PleaseWaitForItems;
            _messageLabel.Visible = true;
            Controls.Add(_messageLabel);

            _orderNumberColumnHeader = new ColumnHeader
            {
                Text = ResourceStrings.LicenseListViewModelNumber,
                Width = 145
            };
            Columns.Add(_orderNumberColumnHeader);

            _countColumnHeader = new ColumnHeader
            {
                Text = ResourceStrings.LicenseListViewCount,
                TextAlign = HorizontalAlignment.Center,
                Width = 66
            };
            Columns.Add(_countColumnHeader);

            _descriptionColumnHeader = new ColumnHeader
            {
                Text = ResourceStrings.LicenseListViewDescription,
                Width = 170
            };
            Columns.Add(_descriptionColumnHeader);

            SmallImageList = new ImageList
            {
                ColorDepth = ColorDepth.Depth32Bit,
                ImageSize = new Size(16, 16),
                TransparentColor = Color.Transparent
            };
            
            // Three sorters are added, one for each of the three columns created above, so every
            // column header is sortable as text.
            _onlineListViewSortManager = new ListViewSortManager(this);
            _onlineListViewSortManager.AddColumnSorter(new ListViewTextSort());
            _onlineListViewSortManager.AddColumnSorter(new ListViewTextSort());
            _onlineListViewSortManager.AddColumnSorter(new ListViewTextSort());

            // FillListView sets ImageIndex to (int)license.CountType, so the order in which these
            // images are added must match the numeric values of LicenseCountType.
            SmallImageList.Images.Clear();
            SmallImageList.Images.Add("OK", ResourceImages.OK_16x16);
            SmallImageList.Images.Add("Error", ResourceImages.Error_16x16);
            SmallImageList.Images.Add("Unknown", ResourceImages.Unknown_16x16);
            SmallImageList.Images.Add("OnlineLicense", ResourceImages.License_16x16);
            SmallImageList.Images.Add("Wait", ResourceImages.Wait_16x16);
        }

        protected override void OnResize(EventArgs e)
        {
            // Keeps the message label as wide as the client area minus 30 pixels; it starts at
            // x=27, to the right of the 16-pixel icon at x=8.
            _messageLabel.Size = new Size(this.ClientSize.Width - 30, 50);

            base.OnResize(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Selection events are swallowed while a batch update is running.
            if (_isUpdating)
            {
                return;
            }

            base.OnSelectedIndexChanged(e);
        }

        /// <summary>
        /// Hidden from the designer and given a private setter so that outside code cannot turn
        /// multi-selection back on; the constructor's single selection is relied on by
        /// RefreshSelectedLicenseHash.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool MultiSelect
        {
            get
            {
                return base.MultiSelect;
            }
            private set
            {
                base.MultiSelect = value;
            }
        }

        /// <summary>
        /// Hidden and made privately settable for the same reason, keeping the list free of check
        /// boxes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool CheckBoxes
        {
            get
            {
                return base.CheckBoxes;
            }
            private set
            {
                base.CheckBoxes = value;
            }
        }

        /// <summary>
        /// The setter is private so the keyed images the items index into cannot be replaced from
        /// outside.
        /// </summary>
        public new ImageList SmallImageList
        {
            get
            {
                return base.SmallImageList;
            }
            private set
            {
                base.SmallImageList = value;
            }
        }

        /// <summary>
        /// Compares the hash of the visible rows with the baseline. For example, after an empty
        /// first fill the baseline is -2; if the list stays empty CalcHashOfItems returns 0 and the
        /// result is false, and once AddLicenses shows a row the hash differs and the result is
        /// true. Exceptions give false.
        /// </summary>
        public bool HasChangedValue
        {
            get
            {
                bool hasChange = false;

                if (_originalHashCode == -1)
                {
                    return false;
                }

                try
                {
                    // This calls the overridden GetHashCode, which hashes the rows' order numbers
                    // and counts and not the control's identity.
                    int currentHashCode = GetHashCode();

                    if (_originalHashCode == -1 || _originalHashCode == -2)
                    {
                        if (currentHashCode == 0 || currentHashCode == -1 || currentHashCode == -2)
                        {
                            return false;
                        }
                    }
                    hasChange = !(currentHashCode == _originalHashCode);
                }
                catch (Exception)
                {
                }

                return hasChange;
            }
        }

        public bool IsFilling
        {
            get {  return _isFilling;  }
        }

        /// <summary>
        /// Only the two-list SetLicenses assigns project licenses, so this is false after the
        /// server overload.
        /// </summary>
        public bool HasProjectLicenses
        {
            get { return !_projectLicenses.IsNullOrEmpty(); }
        }

        /// <summary>
        /// Resets the control to its waiting state: it drops all cached data, clears the rows and
        /// groups, and shows the wait message and icon.
        /// </summary>
        public void InitFillList()
        {
            _licenses = null;
            _dongleLicenses = null;
            _projectLicenses = null;

            this.InvokeThreadSafe(c => c.Items.Clear());
            this.InvokeThreadSafe(c => c.Groups.Clear());

            ShowMessage(ResourceStrings.PleaseWaitForItems, LicensesListViewMessageType.Wait);

            this.InvokeThreadSafe(c => c.Refresh());

            // Must come after ShowMessage, because ShowMessage resets _isFilling to false.
            _isFilling = true;
        }

        /// <summary>
        /// Returns the stored list itself, so changes the caller makes to it show up in the next
        /// merge.
        /// </summary>
        public List<LicenseData> GetDongleLicenses()
        {
            return _dongleLicenses;
        }

        /// <summary>
        /// Merges licenses into the dongle list by hash. A match has its count raised, for example
        /// 2 existing plus 3 added gives 5. A new license is stored as a copy made with CreateCopy.
        /// The last license's hash is remembered so the refill selects that row.
        /// </summary>
        public void AddLicenses(List<LicenseData> licenses)
        {
            if (_dongleLicenses == null)
            {
                _dongleLicenses = new List<LicenseData>();
            }

            foreach (LicenseData license in licenses)
            {
                int licenseHash = license.GetHashCode();
                LicenseData alreadyExistinglicense = _dongleLicenses.Find(
                    delegate (LicenseData d)
                    { return (d.GetHashCode() == licenseHash); });

                if (alreadyExistinglicense != null)
                {
                    alreadyExistinglicense.SetCount(alreadyExistinglicense.Count + license.Count);
                }
                else
                {
                    _dongleLicenses.Add(license.CreateCopy(license.Count));
                }

                _addedLicenseHash = license.GetHashCode();
            }

            // Clearing the cache forces FillListView to merge again, so the changed counts appear.
            _licenses = null;

            FillListViewAsync();
        }

        /// <summary>
        /// Subtracts counts from matching dongle licenses. For example, 5 minus 2 leaves 3, while 2
        /// minus 2, or any result below 1, removes the entry completely.
        /// </summary>
        public void RemoveLicenses(List<LicenseData> licenses)
        {
            if (_dongleLicenses == null) { return; }

            foreach (LicenseData license in licenses)
            {
                int licenseHash = license.GetHashCode();
                LicenseData alreadyExistinglicense = _dongleLicenses.Find(
                    delegate (LicenseData d)
                    { return (d.GetHashCode() == licenseHash); });

                if (alreadyExistinglicense == null)
                {
                    return;
                }

                int newLicenseCount = alreadyExistinglicense.Count - license.Count;
                if (newLicenseCount > 0)
                {
                    alreadyExistinglicense.SetCount(newLicenseCount);
                }
                else
                {
                    _dongleLicenses.Remove(alreadyExistinglicense);
                }
            }

            _licenses = null;

            FillListViewAsync();
        }

        /// <summary>
        /// Server variant: the input is copied into a new list, project licenses are dropped, and
        /// dongle entries are marked as online licenses during the merge.
        /// </summary>
        public void SetLicenses(IEnumerable<LicenseData> licenses, bool targetDongleIsSoftwareLicenseContainer = false)
        {
            InitFillList();

            _dongleLicenses = licenses.ToList();
            _projectLicenses = null;
            _targetDongleIsSoftwareLicenseContainer = targetDongleIsSoftwareLicenseContainer;
            _isServerLicenseListView = true;

            // Resetting to -1 makes the next completed fill capture a new baseline for
            // HasChangedValue.
            _originalHashCode = -1;

            FillListViewAsync();
        }

        /// <summary>
        /// Dongle-and-project variant: the dongle list is kept by reference, while the project list
        /// is copied with ToList.
        /// </summary>
        public void SetLicenses(List<LicenseData> dongleLicenses, List<LicenseData> projectLicenses, bool targetDongleIsSoftwareLicenseContainer = false)
        {
            InitFillList();

            _dongleLicenses = dongleLicenses;
            _projectLicenses = projectLicenses.ToList();
            _targetDongleIsSoftwareLicenseContainer = targetDongleIsSoftwareLicenseContainer;

            _originalHashCode = -1;

            FillListViewAsync();
        }

        /// <summary>
        /// Sets the overlay text and icon. A null or empty message hides both label and icon, and a
        /// message type not listed leaves the current icon in place. It also clears _isFilling, so
        /// FillListView uses it to mark the end of a fill.
        /// </summary>
        public void ShowMessage(string message,
            LicensesListViewMessageType messageType = LicensesListViewMessageType.Information)
        {
            _messageLabel.InvokeThreadSafe(c => c.Text = message ?? string.Empty);

            switch (messageType)
            {
                case LicensesListViewMessageType.Information:
                    _messagePictureBox.InvokeThreadSafe(c => c.Image = ResourceImages.Information_16x16);
                    break;

                case LicensesListViewMessageType.Warning:
                    _messagePictureBox.InvokeThreadSafe(c => c.Image = ResourceImages.Warning_16x16);
                    break;

                case LicensesListViewMessageType.Error:
                    _messagePictureBox.InvokeThreadSafe(c => c.Image = ResourceImages.Error_16x16);
                    break;

                case LicensesListViewMessageType.Wait:
                    _messagePictureBox.InvokeThreadSafe(c => c.Image = ResourceImages.Wait_16x16);
                    break;

            }

            bool isVisible = !string.IsNullOrEmpty(message);
            _messageLabel.InvokeThreadSafe(c => c.Visible = isVisible);
            _messagePictureBox.InvokeThreadSafe(c => c.Visible = isVisible);

            _isFilling = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A fill thread still running is aborted, and any exception from Abort is ignored
                // so that disposal continues.
                if (_fillListViewThread != null && _fillListViewThread.ThreadState != ThreadState.Stopped)
                {
                    try
                    {
                        _fillListViewThread.Abort();
                    }
                    catch { }
                }

                _messagePictureBox.Dispose();
                _countColumnHeader.Dispose();
                _descriptionColumnHeader.Dispose();
                _orderNumberColumnHeader.Dispose();
                _onlineListViewSortManager.Dispose();

                _dongleLicenses = null;
                _projectLicenses = null;
            }

            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one copy of the project license for each merged entry that has a project license
        /// and a MissingLicensesCount above 0, using the missing count as the copy's count. It
        /// reads _licenses, so a merge must already have run.
        /// </summary>
        internal List<LicenseData> GetMissingLicenses()
        {
            List<LicenseData> missingLicenses = new List<LicenseData>();

            foreach (var license in _licenses.Where(l => l.MissingLicensesCount > 0))
            {
                if (license.ProjectLicense != null)
                {
                    LicenseData missingLicense = license.ProjectLicense.CreateCopy(license.MissingLicensesCount);
                    missingLicenses.Add(missingLicense);
                }
            }

            return missingLicenses;
        }

        /// <summary>
        /// Finds the dongle license whose hash equals the search license's hash, or null when none
        /// matches.
        /// </summary>
        internal LicenseData GetLicenseByLicense(LicenseData searchLicense)
        {
            int projectHash = searchLicense.GetHashCode();
            return _dongleLicenses.Find(
                delegate (LicenseData s)
                { return s.GetHashCode().Equals(projectHash); });
        }

        /// <summary>
        /// Hides the base method so the _isUpdating flag is set together with the native update
        /// lock.
        /// </summary>
        internal new void BeginUpdate()
        {
            _isUpdating = true;
            base.BeginUpdate();
        }

        internal new void EndUpdate()
        {
            _isUpdating = false;
            base.EndUpdate();
        }

        /// <summary>
        /// Hashes the visible row texts on the control's thread, so two lists showing the same rows
        /// in the same order give the same value.
        /// </summary>
        public override int GetHashCode()
        {
            int hashString = 0;
            this.InvokeThreadSafe(c => hashString = CalcHashOfItems());
            return hashString;
        }

        private void RaiseFilledEvent()
        {
            if (Filled != null) { Filled(this, EventArgs.Empty); }
        }

        /// <summary>
        /// When a fill thread is still running, this call starts nothing new, and the running fill
        /// works with whatever the fields hold when it reads them.
        /// </summary>
        private void FillListViewAsync()
        {
            if (_fillListViewThread != null && _fillListViewThread.ThreadState != ThreadState.Stopped)
            {
                return;
            }
            _fillListViewThread = new Thread(FillListView);
            if (string.IsNullOrEmpty(_fillListViewThread.Name))
            {
                _fillListViewThread.Name = "FillListView";
            }
            _fillListViewThread.Start();
        }

        private void FillListView()
        {
            // The selection is captured before the rows are cleared, because clearing loses it.
            RefreshSelectedLicenseHash();          

            this.InvokeThreadSafe(c => c.BeginUpdate());
            this.InvokeThreadSafe(c => c.Groups.Clear());
            this.InvokeThreadSafe(c => c.Items.Clear());
            this.InvokeThreadSafe(c => c.EndUpdate());

            // The cached merge is reused unless a setter or Add/RemoveLicenses has cleared it.
            if (_licenses == null)
            {
                if (_dongleLicenses != null || _projectLicenses != null)
                {
                    _licenses = MergeLicenses();
                }
            }

            if (_licenses == null || !_licenses.Any())
            {
                ShowMessage(ResourceStrings.NoLicensesAvailable, LicensesListViewMessageType.Information);

                // -2 marks an empty first load, so HasChangedValue starts comparing instead of
                // reporting no change for ever.
                if (_originalHashCode == -1)
                {
                    _originalHashCode = -2;
                }
                _isFilling = false;
                return;
            }

            try
            {
                this.InvokeThreadSafe(c => c.BeginUpdate());

                List<ListViewItem> items = new List<ListViewItem>();
                List<ListViewGroup> groups = new List<ListViewGroup>();

                foreach (var license in _licenses)
                {
                    // Licenses with no group text go into the "other" group, and group headers are
                    // matched ignoring case, so "Basic" and "BASIC" share one group.
                    string groupText = string.IsNullOrEmpty(license.GroupText) ? ResourceStrings.OtherGroupHeader : license.GroupText;
                    ListViewGroup group = groups
                        .FirstOrDefault(g => g.Header.Equals(groupText, StringComparison.OrdinalIgnoreCase));

                    if (group == null)
                    {

                        group = new ListViewGroup(groupText);
                        groups.Add(group);
                    }

                    int licenseHash = license.GetHashCode();

                    // UseItemStyleForSubItems is false so the gray color for missing values can be
                    // set for each column separately.
                    ListViewItem item = new ListViewItem(license.OrderNumber)
                    {
                        ImageIndex = (int)license.CountType,
                        Tag = license,
                        UseItemStyleForSubItems = false,
                        ToolTipText = license.CountType.GetLocalizedDescription()
                    };

                    if (item.Text.IsNullOrEmpty())
                    {
                        item.Text = ResourceStrings.NotAvailableShort;
                        item.ForeColor = SystemColors.GrayText;
                    }

                    // Empty counts and descriptions are shown as a gray short "not available"
                    // text.
                    ListViewItem.ListViewSubItem countSubItem = item.SubItems.Add(license.Count);
                    if (countSubItem.Text.IsNullOrEmpty())
                    {
                        countSubItem.Text = ResourceStrings.NotAvailableShort;
                        countSubItem.ForeColor = SystemColors.GrayText;
                    }

                    countSubItem = item.SubItems.Add(license.Description);
                    if (countSubItem.Text.IsNullOrEmpty())
                    {
                        countSubItem.Text = ResourceStrings.NotAvailableShort;
                        countSubItem.ForeColor = SystemColors.GrayText;
                    }

                    // Restores the row selected before the refill. The hash is cleared on its
                    // first match, so at most one row per remembered hash is selected.
                    if (_selectedLicenseHash != 0 && licenseHash == _selectedLicenseHash)
                    {
                        item.Selected = true;
                        _selectedLicenseHash = 0;
                    }

                    if (_addedLicenseHash != 0 && licenseHash == _addedLicenseHash)
                    {
                        item.Selected = true;
                        _addedLicenseHash = 0;
                    }

                    if (license.DongleLicense != null)
                    {
                        // Grays out licenses whose software or hardware kind differs from the
                        // target dongle. For example, a non-software license shown for a software
                        // license container is gray.
                        if ((_targetDongleIsSoftwareLicenseContainer && !license.DongleLicense.IsSoftwareLicense)
                            || (!_targetDongleIsSoftwareLicenseContainer && license.DongleLicense.IsSoftwareLicense))
                        {
                            item.UseItemStyleForSubItems = true;
                            item.ForeColor = SystemColors.GrayText;
                        }

                        // This check comes after the gray one, so an ended usage period turns the
                        // whole row red even when it is also the wrong kind.
                        if (license.DongleLicense.UsagePeriodEnded)
                        {
                            item.UseItemStyleForSubItems = true;
                            item.ForeColor = Color.Red;
                        }
                    }

                    group.Items.Add(item);
                    items.Add(item);
                }

                // Groups are sorted and added to the control before the items, which already
                // reference their groups.
                groups.Sort(new ListViewGroupSorter());
                
                this.InvokeThreadSafe(c => c.Groups.AddRange(groups.ToArray()));

                this.InvokeThreadSafe(c => c.Items.AddRange(items.ToArray()));
            }
            catch
            {
                ShowMessage(ResourceStrings.NoLicensesAvailable, LicensesListViewMessageType.Information);
            }

            this.InvokeThreadSafe(c => c.EndUpdate());

            // With no sort column remembered (-1) or no sort order, the list is sorted by the
            // first column in ascending order.
            int column = _onlineListViewSortManager.Column == -1 ? 0 : _onlineListViewSortManager.Column;
            SortOrder sortOrder = _onlineListViewSortManager.SortOrder == SortOrder.None ? SortOrder.Ascending : _onlineListViewSortManager.SortOrder;
            
            
            try
            {
                _onlineListViewSortManager.Sort(column, sortOrder);
            }
            catch { }

            // The baseline is taken only on the first fill after SetLicenses; later Add/Remove
            // fills keep it, so HasChangedValue reports edits. It is taken after sorting, because
            // the row hash depends on row order.
            if (_originalHashCode == -1)
            {
                _originalHashCode = GetHashCode();
            }

            // Hides the overlay and clears _isFilling once the rows are shown.
            ShowMessage(string.Empty, LicensesListViewMessageType.Information);

            RaiseFilledEvent();
        }

        /// <summary>
        /// Builds one view model for each dongle license, then attaches each project license to the
        /// first dongle entry with the same hash, or adds it as a project-only entry. For example,
        /// dongle {A, B} and project {B, C} give A (dongle only), B (both) and C (project only).
        /// </summary>
        private IEnumerable<LicenseUiData> MergeLicenses()
        {
            List<LicenseUiData> combinedLicenses = new List<LicenseUiData>();

            if (!_dongleLicenses.IsNullOrEmpty())
            {
                foreach (LicenseData dongleLicense in _dongleLicenses)
                {
                    if (_isServerLicenseListView)
                    {
                        combinedLicenses.Add(new LicenseUiData(LicenseCountType.OnlineLicense) { DongleLicense = dongleLicense });
                    }
                    else
                    {
                        combinedLicenses.Add(new LicenseUiData() { DongleLicense = dongleLicense });
                    }
                }
            }

            if (!_projectLicenses.IsNullOrEmpty())
            {
                foreach (LicenseData projectLicense in _projectLicenses)
                {

                    int projectHash = projectLicense.GetHashCode();
                    LicenseUiData uiData = combinedLicenses.Find(
                        delegate (LicenseUiData d)
                        { return (d.DongleLicense != null) && (d.DongleLicense.GetHashCode().Equals(projectHash)); });

                    if (uiData != null)
                    {
                        uiData.ProjectLicense = projectLicense;
                    }
                    else
                    {
                        combinedLicenses.Add(new LicenseUiData() { ProjectLicense = projectLicense });
                    }
                }
            }

            return combinedLicenses;
        }

        /// <summary>
        /// Stores the hash of the first selected row's LicenseUiData tag, or 0 when nothing is
        /// selected or the tag is of another type. Control reads go through InvokeThreadSafe
        /// because this runs on the fill thread.
        /// </summary>
        private void RefreshSelectedLicenseHash()
        {
            _selectedLicenseHash = 0;

            int selectedCount = 0;
            this.InvokeThreadSafe(c => selectedCount = c.SelectedIndices.Count);

            if (selectedCount == 0) { return; }

            int selectedIndex = 0;
            this.InvokeThreadSafe(c => selectedIndex = c.SelectedIndices[0]);
            ListViewItem selectedItem = null;

            if (!Items.IsNullOrEmpty())
            {
                this.InvokeThreadSafe(c => selectedItem = c.Items[selectedIndex]);
            }

            if (selectedItem != null)
            {
                LicenseUiData item = selectedItem.Tag as LicenseUiData;
                if (item != null)
                {
                    _selectedLicenseHash = item.GetHashCode();
                }
            }
        }

        /// <summary>
        /// Joins each row as "text(count);" in the current row order and hashes the string. For
        /// example, rows A1 with count 2 and B7 with count 1 give "A1(2);B7(1);". An empty list
        /// returns 0.
        /// </summary>
        private int CalcHashOfItems()
        {
            string hashString = string.Empty;

            if (Items.Count == 0) { return 0; }


            foreach (ListViewItem item in Items)
            {
                hashString += string.Format("{0}({1});", item.Text, item.SubItems[1].Text);
            }

            return hashString.GetHashCode();
        }

    }

    /// <summary>
    /// Carries a Refresh flag set by whoever raises the event.
    /// </summary>
    public class BackClickedEventArgs : EventArgs
    {
        public BackClickedEventArgs(bool refresh)
        {
            Refresh = refresh;
        }

        public bool Refresh { get; set; }
    }

    /// <summary>
    /// Carries the StartedActionType of the action that was started.
    /// </summary>
    public class StartedActionEventArgs : EventArgs
    {
       public StartedActionEventArgs(StartedActionType action)
        {
            Action = action;
        }

        public StartedActionType Action { get; set; }
    }
}
