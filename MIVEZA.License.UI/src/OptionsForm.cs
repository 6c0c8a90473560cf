/*
 * Shows and edits the license server settings: a list of up to ten servers with one default, a
 * server timeout, a proxy login, and a button that registers a software license container.
 * RefreshUi reads the stored values through ExtendedSettingsProvider into the controls when the
 * form is built. All list edits stay in the list view until OK, and each item's Tag holds its
 * LicenseServer. Add and edit go through an overlay panel that locks the rest of the dialog while
 * it is open. OK checks that at least one server has a login, writes everything back, and compares
 * a hash of all user names and passwords with the one taken at load to decide whether to write an
 * event log entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using MIVEZA.License.Core;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Properties;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using VALVINOR.Core.Extensions;
using VALVINOR.TechnologyGuarding.Utility.Logging;

namespace MIVEZA.License.UI
{
    /// <summary>
    /// Settings dialog for the license server list, server timeout, proxy login and creating the
    /// software license container. The bold list item marks the default server, and the first item
    /// can be neither renamed nor deleted.
    /// </summary>
    public class OptionsForm : Form
    {
        /// <summary>
        /// Caps the list size. NewServer refuses to add at this count and
        /// SwitchLicenseServerControls disables New. SaveSettings also passes it to
        /// DeleteLicenseServers to clear the stored slots before writing.
        /// </summary>
        private const int MAX_SERVERS = 10;
        private System.ComponentModel.IContainer components;
        private FormTitlePanel titlePanel;
        private PictureBox titlePictureBox;
        private Label subTitleLabel;
        private Label titleLabel;
        private GroupBox footLineGroupBox;
        private ToolTip toolTip1;
        private Button okButton;
        private Button cancelButton;
        private ListView licenseServerListView;
        private ColumnHeader nameColumnHeader;
        private ColumnHeader urlColumnHeader;
        private ColumnHeader usernameColumnHeader;
        private ColumnHeader passwordColumnHeader;
        private ToolStrip licenseServerToolStrip;
        private ToolStripButton newServerToolStripButton;
        private ToolStripButton editServerToolStripButton;
        private Panel licenseServerEditPanel;
        private Panel licenseServerEditTitlePanel;
        private Label licenseServerEditTitleCloseLabel;
        private Label serverNameLabel;
        private TextBox serverNameTextBox;
        private TextBox urlTextBox;
        private TextBox passwordTextBox;
        private Label urlLabel;
        private Label passwordLabel;
        private Label userNameLabel;
        private TextBox userNameTextBox;
        private Button licenseServerCancelButton;
        private Button licenseServerOkButton;
        private Label licenseServerEditTitleLabel;
        private ToolStripButton deleteServerToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem newServerToolStripMenuItem;
        private ToolStripMenuItem editServerToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem deleteServerToolStripMenuItem;
        private Panel mainPanel;
        private GroupBox licenseServerGroupBox;
        private ToolStripMenuItem setAsDefaultServerToolStripMenuItem;
        private NumericUpDown timeoutNumericUpDown;
        private Label timeoutLabel;
        private Label timeoutSecondsLabel;
        private GroupBox proxyGroupBox;
        private PictureBox proxyLogoPictureBox;
        private TextBox proxyDomainTextBox;
        private Label proxyDomainLabel;
        private TextBox proxyUserNameTextBox;
        private Label proxyUserPasswordLabel;
        private TextBox proxyUserPasswordTextBox;
        private Label proxyUserNameLabel;
        private Button btnCreateSoftwareContainer;
        private GroupBox additionalOptions;
        /// <summary>
        /// Set once when the dialog opens. When false, the create button stays enabled but its
        /// click only shows a message.
        /// </summary>
        private bool _createSoftwareContainerIsPossible;

        /// <summary>
        /// InitializeComponent has to run before RefreshUi, because RefreshUi reads and sets the
        /// controls it creates. Building the form therefore already reads the stored settings and
        /// queries the license containers.
        /// </summary>
        public OptionsForm()
        {
            this.InitializeComponent();
            RefreshUi();
        }

        /// <summary>
        /// Rebuilds the server list from the list view in display order. That order is what gets
        /// stored, and it is also what the credentials hash depends on. For example, with three
        /// items where the second is bold, defaultIndex ends as 1.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // If no item is bold, the first server is saved as the default.
            int defaultIndex = 0;
            // Servers are read from item Tags, which CreateListViewItem and UpdateListViewItem
            // set, not from the displayed text, where the password appears only as asterisks.
            var licenseServers = new List<LicenseServer>();
            foreach(ListViewItem item in licenseServerListView.Items)
            {
                // Bold font is the only record of the default server while the dialog is open.
                // ChangeDefaultServerByItemIndex sets it.
                if (item.Font.Bold)
                {
                    defaultIndex = item.Index;
                }

                var licenseServer = item.Tag as LicenseServer;
                if (licenseServer != null)
                {
                    licenseServers.Add(licenseServer);
                }
            }

            // At least one server needs both a user name and a password. Otherwise nothing is
            // saved and the dialog stays open.
            if (!licenseServers.Any(l => (!String.IsNullOrEmpty(l.UserName) && !String.IsNullOrEmpty(l.Password))))
            {
                MessageBox.Show(ResourceStrings.NoServerWithUserNameAndPassword, ResourceStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Saving finishes before DialogResult is set, so a caller that sees OK knows the
            // settings were written.
            SaveSettings(licenseServers, defaultIndex);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// The designer also makes this the form's CancelButton, so pressing Esc runs this handler
        /// too.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Closes without saving, so everything edited in the dialog is dropped.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void licenseServerListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            SwitchLicenseServerControls();
        }

        private void licenseServerListView_DoubleClick(object sender, EventArgs e)
        {
            EditServer();
        }
        
        /// <summary>
        /// Paints the edit panel's title bar with a vertical grey gradient, light at the top and
        /// dark at the bottom. The title and close labels are transparent, so the gradient shows
        /// behind them.
        /// </summary>
        private void licenseServerEditTitlePanel_Paint(object sender, PaintEventArgs e)
        {
            var titlePanel = sender as Panel;
            if (titlePanel == null)
            {
                return;
            }

            // Covers the whole client area from 0,0, so the gradient spans the full title bar
            // height.
            var rectangle = new Rectangle(0, 0, titlePanel.ClientSize.Width, titlePanel.ClientSize.Height);
            using (var brush = new LinearGradientBrush(rectangle, Color.FromArgb(170, 170, 170), Color.FromArgb(80, 80, 80), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, rectangle);
            }
        }

        private void licenseServerEditTitleCloseLabel_Click(object sender, EventArgs e)
        {
            HideEditServerPanel();
        }

        /// <summary>
        /// Checks name, URL, user name and password in that order. The first empty one shows its
        /// message and returns with the panel still open, so nothing is added or changed. For the
        /// first server, the disabled name and URL boxes still hold the loaded values, so they pass
        /// these checks.
        /// </summary>
        private void licenseServerOkButton_Click(object sender, EventArgs e)
        {
            if (serverNameTextBox.Text.IsNullOrEmpty())
            {
                MessageBox.Show(ResourceStrings.InvalidServerNameMessageText, ResourceStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            
            if (urlTextBox.Text.IsNullOrEmpty())
            {
                MessageBox.Show(ResourceStrings.MissingUrlMessageText, ResourceStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            
            if (userNameTextBox.Text.IsNullOrEmpty())
            {
                MessageBox.Show(ResourceStrings.MissingUserNameMessageText, ResourceStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            
            if (passwordTextBox.Text.IsNullOrEmpty())
            {
                MessageBox.Show(ResourceStrings.MissingPasswordMessageText, ResourceStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Both new and edited servers are built from the text boxes. Any other state on the
            // selected server is replaced.
            var licenseServer = new LicenseServer(urlTextBox.Text, userNameTextBox.Text, passwordTextBox.Text, serverNameTextBox.Text, 300);
            // NewServer clears the selection, so no selection here means the panel was opened to
            // add a server.
            if (licenseServerListView.SelectedItems.Count == 0)
            {
                // Items.Add returns the added item, and its Index is its place at the end of the
                // list.
                var item = licenseServerListView.Items.Add(CreateListViewItem(licenseServer));
                // A newly added server becomes the default at once.
                ChangeDefaultServerByItemIndex(item.Index);
            }
            else
            {
                // The item keeps its position and font, so editing the default server leaves it
                // bold and still the default.
                UpdateListViewItem(licenseServerListView.SelectedItems[0], licenseServer);
            }

            HideEditServerPanel();
        }

        private void licenseServerCancelButton_Click(object sender, EventArgs e)
        {
            HideEditServerPanel();
        }
        
        private void newServerToolStripButton_Click(object sender, EventArgs e)
        {
            NewServer();
        }

        private void editServerToolStripButton_Click(object sender, EventArgs e)
        {
            EditServer();
        }

        private void deleteServerToolStripButton_Click(object sender, EventArgs e)
        {
            DeleteServer();
        }

        /// <summary>
        /// Enable states are recomputed on every open because the default marker can move without
        /// the selection changing. Set as default depends on the selected item's bold font.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SwitchLicenseServerControls();
        }

        private void newServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewServer();
        }

        private void editServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditServer();
        }

        private void setAsDefaultServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetAsDefaultServer();
        }

        private void deleteServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteServer();
        }

        /// <summary>
        /// Arrange and switch run before the list is loaded. The edit panel is centred on the
        /// form's client area.
        /// </summary>
        private void RefreshUi()
        {
            ArrangeEditServerPanel();
            SwitchLicenseServerControls();
            LoadSettings();
            SetEnableStateForCreateSoftwareLicenseContainer();
        }

        /// <summary>
        /// Clearing the selection is what licenseServerOkButton_Click later reads as "add".
        /// ClearEditServerControls also re-enables the name and URL boxes, which EditServer turns
        /// off for the first item.
        /// </summary>
        private void NewServer()
        {
            // Adding is refused at the limit, which keeps the count at or below MAX_SERVERS.
            if (licenseServerListView.Items.Count == MAX_SERVERS)
            {
                MessageBox.Show(ResourceStrings.NotMoreThan10Servers, ResourceStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            licenseServerListView.SelectedItems.Clear();
            ClearEditServerControls();
            ShowEditServerPanel();
        }

        /// <summary>
        /// Fills the edit panel from the selected item's LicenseServer, including the plain
        /// password. Without a selection or a LicenseServer Tag it does nothing and the panel stays
        /// hidden.
        /// </summary>
        private void EditServer()
        {
            if (licenseServerListView.SelectedItems.Count == 0)
            {
                return;
            }

            var licenseServer = licenseServerListView.SelectedItems[0].Tag as LicenseServer;
            if (licenseServer == null)
            {
                return;
            }

            ClearEditServerControls();
            serverNameTextBox.Text = licenseServer.Name;
            urlTextBox.Text = licenseServer.Url;
            userNameTextBox.Text = licenseServer.UserName;
            passwordTextBox.Text = licenseServer.Password;

            // The first server keeps its name and URL. Only its login can be edited.
            serverNameTextBox.Enabled = licenseServerListView.SelectedItems[0].Index > 0;
            urlTextBox.Enabled = serverNameTextBox.Enabled;
            
            ShowEditServerPanel();
        }

        /// <summary>
        /// Only moves the bold marker. Nothing is stored until OK, and Cancel drops the change.
        /// </summary>
        private void SetAsDefaultServer()
        {
            if (licenseServerListView.SelectedItems.Count == 0)
            {
                return;
            }

            ChangeDefaultServerByItemIndex(licenseServerListView.SelectedItems[0].Index);
        }

        /// <summary>
        /// Removing an item moves every later item up by one index. Because of this, the default is
        /// reset instead of kept by index.
        /// </summary>
        private void DeleteServer()
        {
            if (licenseServerListView.SelectedItems.Count == 0)
            {
                return;
            }

            // The first server can never be removed, so the list never becomes empty by deleting.
            if (licenseServerListView.SelectedItems[0].Index == 0)
            {
                MessageBox.Show(ResourceStrings.DefaultServerNotDeleteable, ResourceStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            
            // For example, with items A(0), B(1, bold) and C(2), deleting C leaves A and B and
            // makes A bold, even though B was the default.
            licenseServerListView.Items.Remove(licenseServerListView.SelectedItems[0]);
            // After a delete, the first server becomes the default, whichever server was default
            // before.
            ChangeDefaultServerByItemIndex(0);
        }

        private void ClearEditServerControls()
        {
            serverNameTextBox.Text = string.Empty;
            urlTextBox.Text = string.Empty;
            userNameTextBox.Text = string.Empty;
            passwordTextBox.Text = string.Empty;
            
            serverNameTextBox.Enabled = true;
            urlTextBox.Enabled = true;
        }

        /// <summary>
        /// Pairs with HideEditServerPanel. Every path that shows the panel ends in
        /// licenseServerOkButton_Click or one of the two close handlers, which hide it again.
        /// </summary>
        private void ShowEditServerPanel()
        {
            // Disabling the main panel and the OK and Cancel buttons keeps the dialog from being
            // closed or changed behind the open edit panel. HideEditServerPanel turns them back
            // on.
            mainPanel.Enabled = false;
            okButton.Enabled = false;
            cancelButton.Enabled = false;

            licenseServerEditPanel.Visible = true;
            serverNameTextBox.Focus();
        }

        /// <summary>
        /// The text boxes keep their contents. The next NewServer or EditServer clears them through
        /// ClearEditServerControls.
        /// </summary>
        private void HideEditServerPanel()
        {
            licenseServerEditPanel.Visible = false;
            cancelButton.Enabled = true;
            okButton.Enabled = true;
            mainPanel.Enabled = true;
        }

        /// <summary>
        /// Runs once from RefreshUi with the client size at that time. A later size change does not
        /// move the panel. Integer division drops halves.
        /// </summary>
        private void ArrangeEditServerPanel()
        {
            // Centres the panel, e.g. client width 600 and panel width 400 give Left = 300 - 200 =
            // 100.
            licenseServerEditPanel.Left = ClientSize.Width / 2 - licenseServerEditPanel.Width / 2;
            // For example, client height 400 and panel height 250 give Top = 200 - 125 = 75.
            licenseServerEditPanel.Top = ClientSize.Height / 2 - licenseServerEditPanel.Height / 2;
        }

        private ListViewItem CreateListViewItem(LicenseServer licenseServer)
        {
            // Three empty sub-items are added so indexes 1 to 3 exist for UpdateListViewItem.
            // Index 0 is the item's own text.
            return UpdateListViewItem(new ListViewItem { SubItems = { "", "", "" } }, licenseServer);
        }

        /// <summary>
        /// Moves the bold default marker to one item. An index past the end falls back to 0, which
        /// needs at least one item in the list.
        /// </summary>
        private void ChangeDefaultServerByItemIndex(int index)
        {
            // Every item is reset to regular first, so exactly one item is bold afterwards. For
            // example, with 3 items and index 5, the index falls back to 0 and the first item
            // becomes bold.
            foreach (ListViewItem item in licenseServerListView.Items)
            {
                // A new Font built from the item's font keeps its family and size and changes only
                // the style.
                item.Font = new Font(item.Font, FontStyle.Regular);
            }
            
            if (index >= licenseServerListView.Items.Count)
            {
                index = 0;
            }
            licenseServerListView.Items[index].Font = new Font(licenseServerListView.Items[index].Font, FontStyle.Bold);
        }

        /// <summary>
        /// Static because it touches only the passed item. It leaves Font alone, so the default
        /// marker survives an edit. SubItems 1 to 3 must already exist, which CreateListViewItem
        /// ensures.
        /// </summary>
        private static ListViewItem UpdateListViewItem(ListViewItem item, LicenseServer licenseServer)
        {
            item.Tag = licenseServer;
            item.Text = licenseServer.Name;
            item.SubItems[1].Text = licenseServer.Url;
            item.SubItems[2].Text = licenseServer.UserName;
            // Shows one asterisk per password character, e.g. "abc" becomes "***". This needs a
            // non-null password.
            item.SubItems[3].Text = "".PadRight(licenseServer.Password.Length, '*');
            return item;
        }

        /// <summary>
        /// Called on selection change, on context menu opening, and once from RefreshUi before the
        /// list is filled. The menu items copy the toolbar buttons, except Set as default, which
        /// only the menu has.
        /// </summary>
        private void SwitchLicenseServerControls()
        {
            newServerToolStripButton.Enabled = false;
            editServerToolStripButton.Enabled = false;
            deleteServerToolStripButton.Enabled = false;

            // For example, with 10 items New is disabled, and with 9 it is enabled.
            newServerToolStripButton.Enabled = licenseServerListView.Items.Count < MAX_SERVERS;
            editServerToolStripButton.Enabled = licenseServerListView.SelectedItems.Count > 0;
            // Delete is offered only for a selected item after the first, matching the check in
            // DeleteServer.
            deleteServerToolStripButton.Enabled = licenseServerListView.SelectedItems.Count > 0 && licenseServerListView.SelectedItems[0].Index > 0;

            newServerToolStripMenuItem.Enabled = newServerToolStripButton.Enabled;
            editServerToolStripMenuItem.Enabled = editServerToolStripButton.Enabled;
            // Set as default is offered only when the selected item is not already the default.
            setAsDefaultServerToolStripMenuItem.Enabled = licenseServerListView.SelectedItems.Count > 0 && !licenseServerListView.SelectedItems[0].Font.Bold;
            deleteServerToolStripMenuItem.Enabled = deleteServerToolStripButton.Enabled;
        }

        /// <summary>
        /// Clearing first means a reload never duplicates items. The stored default index goes
        /// through ChangeDefaultServerByItemIndex, so an index past the end makes the first server
        /// the default.
        /// </summary>
        private void LoadSettings()
        {
            licenseServerListView.Items.Clear();
            var licenseServers = ExtendedSettingsProvider.GetLicenseServers();
            foreach (var licenseServer in licenseServers)
            {
                var item = CreateListViewItem(licenseServer);
                licenseServerListView.Items.Add(item);
            }
            ChangeDefaultServerByItemIndex(ExtendedSettingsProvider.GetDefaultServerIndex());
            
            // NumericUpDown throws when a stored timeout lies outside 1 to 10000. The error is
            // swallowed, and the current value (15 from the designer) is kept.
            try
            {
                timeoutNumericUpDown.Value = ExtendedSettingsProvider.GetServerTimeout();
            }
            catch
            {
                // ignored
            }

            // When GetProxyData returns null, the proxy boxes keep their designer values.
            var proxySettings = ExtendedSettingsProvider.GetProxyData();
            if (proxySettings != null )
            {
                proxyDomainTextBox.Text = proxySettings.Domain;
                proxyUserNameTextBox.Text = proxySettings.UserName;
                proxyUserPasswordTextBox.Text = proxySettings.Password;
            }

            // Baseline for SaveSettings. It is taken from the loaded values, before any edit.
            _credentialsRelevantHashCode = CreateCredentialsHashCode(licenseServers, proxySettings);
        }

        /// <summary>
        /// Writes servers, default index, timeout and proxy in that order, then compares
        /// credentials with the hash taken at load. The timeout cast to int is exact because the
        /// control limits it to whole numbers from 1 to 10000.
        /// </summary>
        private void SaveSettings(List<LicenseServer> licenseServers, int defaultServerIndex)
        {
            // Stored servers are deleted before the new list is written, so a shorter list does
            // not leave earlier entries behind.
            ExtendedSettingsProvider.DeleteLicenseServers(MAX_SERVERS);
            ExtendedSettingsProvider.SetLicenseServers(licenseServers);
            ExtendedSettingsProvider.SetDefaultServerIndex(defaultServerIndex);
            ExtendedSettingsProvider.SetServerTimeout((int)timeoutNumericUpDown.Value);
            
            // The proxy record is always written from the three boxes, even when they are empty.
            // Clearing the boxes therefore stores empty values.
            var proxySettings = new ProxySettings();
            proxySettings.Domain = proxyDomainTextBox.Text;
            proxySettings.UserName = proxyUserNameTextBox.Text;
            proxySettings.Password = proxyUserPasswordTextBox.Text;
            ExtendedSettingsProvider.SetProxyData(proxySettings);

            // An empty domain is hashed as no proxy at all. That matches a null from GetProxyData
            // at load time, where null adds 0 instead of the hash of an empty string.
            var credentialsHashCode = CreateCredentialsHashCode(licenseServers, proxySettings.Domain.IsNullOrEmpty() ? null : proxySettings);
            // Only user names and passwords take part, so changing a name, URL, timeout or proxy
            // domain writes no event log entry.
            if (credentialsHashCode != _credentialsRelevantHashCode)
            {
                Logger.CreateWindowsEventLogEntry("Server credentials changed by user.", EventLogEntryType.Information, "VALVINOR-TechnologyGuarding");
            }
        }

        /// <summary>
        /// Runs once when the dialog opens. The result is cached in
        /// _createSoftwareContainerIsPossible, and when creation is not possible the button's
        /// tooltip is replaced with the already-present message.
        /// </summary>
        private void SetEnableStateForCreateSoftwareLicenseContainer()
        {
            var licenseContainerResult = Programming.Instance.GetLicenseContainers(LicenseContainerType.SoftwareLicenseContainer, false);
            // Creating is allowed only while no software container has a serial number starting
            // with "32767" and the firm code from Constants.
            _createSoftwareContainerIsPossible = !licenseContainerResult.LicenseContainers.Any(c => 
                c.SerialNumber.StartsWith("32767") &&
                c.SoftwareLicenseFirmCode == Constants.SoftwareLicenseFirmItemCode);
            if (!_createSoftwareContainerIsPossible)
            {
                this.toolTip1.SetToolTip(this.btnCreateSoftwareContainer, ResourceStrings.ErrorCreateSoftwareLicenseContainerAlreadyPresent);
                this.toolTip1.ToolTipIcon = ToolTipIcon.Info;
            }
        }

        /// <summary>
        /// Wired to the create button's Click in InitializeComponent. Both branches only show a
        /// message box, and neither changes the button or the tooltip.
        /// </summary>
        private void OnCreateSoftwareLicenseContainer(object sender, EventArgs e)
        {
            if (_createSoftwareContainerIsPossible)
            {
                // Registration happens on every click while the flag is true. The flag is not
                // recomputed after a success.
                var result = Programming.Instance.RegisterLicenseInformationFile(Resources.B_R_Lif);
                // On success, the short MessageBox overload is used, so that box has no caption or
                // icon.
                if (result.HasError)
                {
                    // Shows the first status message as the text. With no messages, the text is
                    // null.
                    MessageBox.Show(
                        result.StatusMessages.FirstOrDefault()?.Message,
                        ResourceStrings.CreateSoftwareLicenseContainerGeneralErrorTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(ResourceStrings.CreateSoftwareLicenseContainerCreated);
                }
            }
            else
            {
                MessageBox.Show(
                    ResourceStrings.ErrorCreateSoftwareLicenseContainerAlreadyPresent,
                    ResourceStrings.CreateSoftwareLicenseContainerGeneralErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Creates a hash code which is calculated based on the server's credentials, i.e. username and password.
        /// </summary>
        /// <param name="licenseServers">The license servers for which to create the scenario-relevant hash code.</param>
        /// <param name="proxySettings">The proxy settings for which to create the scenario-relevant hash code.</param>
        /// <returns>The scenario-relevant hash code.</returns>
        private static int CreateCredentialsHashCode(List<LicenseServer> licenseServers, ProxySettings proxySettings)
        {
            // Folds each user name and password in list order, then the proxy login. Reordering
            // servers changes the result. A null value adds 0. For one server with hashes u and p
            // and no proxy: h = ((u * 397) ^ p) * 397 * 397. unchecked lets the multiplications
            // wrap instead of throwing.
            int hashCode = 0;
            unchecked
            {
                foreach (var licenseServer in licenseServers)
                {
                    // Both hashes are computed in the same process from the same kind of strings,
                    // so equal user names and passwords always give equal values. For example,
                    // swapping two servers' logins changes the result because each step multiplies
                    // by 397 before the next XOR.
                    hashCode = (hashCode * 397) ^ (licenseServer.UserName?.GetHashCode() ?? 0);
                    hashCode = (hashCode * 397) ^ (licenseServer.Password?.GetHashCode() ?? 0);
                }
                hashCode = (hashCode * 397) ^ (proxySettings?.UserName?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (proxySettings?.Password?.GetHashCode() ?? 0);
            }

            return hashCode;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip and the context menu, because both were created with it
            // in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Credentials hash of the settings as loaded. SaveSettings compares against it.
        /// </summary>
        private int _credentialsRelevantHashCode;

        /// <summary>
        /// Creates every control, applies most text, sizes and positions from the form's resources
        /// through ApplyResources, and wires all the handlers above. The edit panel is added to the
        /// form before mainPanel, so it lies on top of it. OK is the AcceptButton and Cancel the
        /// CancelButton, so Enter and Esc reach their click handlers. The timeout control allows 1
        /// to 10000 and starts at 15.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            this.footLineGroupBox = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnCreateSoftwareContainer = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.licenseServerListView = new System.Windows.Forms.ListView();
            this.nameColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.urlColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.usernameColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.passwordColumnHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsDefaultServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseServerToolStrip = new System.Windows.Forms.ToolStrip();
            this.newServerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.editServerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteServerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.licenseServerEditPanel = new System.Windows.Forms.Panel();
            this.serverNameLabel = new System.Windows.Forms.Label();
            this.serverNameTextBox = new System.Windows.Forms.TextBox();
            this.urlTextBox = new System.Windows.Forms.TextBox();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.urlLabel = new System.Windows.Forms.Label();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.userNameLabel = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.licenseServerCancelButton = new System.Windows.Forms.Button();
            this.licenseServerOkButton = new System.Windows.Forms.Button();
            this.licenseServerEditTitlePanel = new System.Windows.Forms.Panel();
            this.licenseServerEditTitleLabel = new System.Windows.Forms.Label();
            this.licenseServerEditTitleCloseLabel = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.additionalOptions = new System.Windows.Forms.GroupBox();
            this.proxyGroupBox = new System.Windows.Forms.GroupBox();
            this.proxyLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.proxyDomainTextBox = new System.Windows.Forms.TextBox();
            this.proxyDomainLabel = new System.Windows.Forms.Label();
            this.proxyUserNameTextBox = new System.Windows.Forms.TextBox();
            this.proxyUserPasswordLabel = new System.Windows.Forms.Label();
            this.proxyUserPasswordTextBox = new System.Windows.Forms.TextBox();
            this.proxyUserNameLabel = new System.Windows.Forms.Label();
            this.licenseServerGroupBox = new System.Windows.Forms.GroupBox();
            this.timeoutSecondsLabel = new System.Windows.Forms.Label();
            this.timeoutNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.timeoutLabel = new System.Windows.Forms.Label();
            this.titlePanel = new MIVEZA.License.UI.FormTitlePanel();
            this.titlePictureBox = new System.Windows.Forms.PictureBox();
            this.subTitleLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.contextMenuStrip.SuspendLayout();
            this.licenseServerToolStrip.SuspendLayout();
            this.licenseServerEditPanel.SuspendLayout();
            this.licenseServerEditTitlePanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.additionalOptions.SuspendLayout();
            this.proxyGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.proxyLogoPictureBox)).BeginInit();
            this.licenseServerGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutNumericUpDown)).BeginInit();
            this.titlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.titlePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // footLineGroupBox
            // 
            resources.ApplyResources(this.footLineGroupBox, "footLineGroupBox");
            this.footLineGroupBox.Name = "footLineGroupBox";
            this.footLineGroupBox.TabStop = false;
            // 
            // btnCreateSoftwareContainer
            // 
            this.btnCreateSoftwareContainer.Image = global::MIVEZA.License.UI.ResourceImages.Wibu_Stick_24x24;
            resources.ApplyResources(this.btnCreateSoftwareContainer, "btnCreateSoftwareContainer");
            this.btnCreateSoftwareContainer.Name = "btnCreateSoftwareContainer";
            this.toolTip1.SetToolTip(this.btnCreateSoftwareContainer, resources.GetString("btnCreateSoftwareContainer.ToolTip"));
            this.btnCreateSoftwareContainer.UseVisualStyleBackColor = true;
            this.btnCreateSoftwareContainer.Click += new System.EventHandler(this.OnCreateSoftwareLicenseContainer);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // licenseServerListView
            // 
            resources.ApplyResources(this.licenseServerListView, "licenseServerListView");
            this.licenseServerListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumnHeader,
            this.urlColumnHeader,
            this.usernameColumnHeader,
            this.passwordColumnHeader});
            this.licenseServerListView.ContextMenuStrip = this.contextMenuStrip;
            this.licenseServerListView.FullRowSelect = true;
            this.licenseServerListView.HideSelection = false;
            this.licenseServerListView.MultiSelect = false;
            this.licenseServerListView.Name = "licenseServerListView";
            this.licenseServerListView.UseCompatibleStateImageBehavior = false;
            this.licenseServerListView.View = System.Windows.Forms.View.Details;
            this.licenseServerListView.SelectedIndexChanged += new System.EventHandler(this.licenseServerListView_SelectedIndexChanged);
            this.licenseServerListView.DoubleClick += new System.EventHandler(this.licenseServerListView_DoubleClick);
            // 
            // nameColumnHeader
            // 
            resources.ApplyResources(this.nameColumnHeader, "nameColumnHeader");
            // 
            // urlColumnHeader
            // 
            resources.ApplyResources(this.urlColumnHeader, "urlColumnHeader");
            // 
            // usernameColumnHeader
            // 
            resources.ApplyResources(this.usernameColumnHeader, "usernameColumnHeader");
            // 
            // passwordColumnHeader
            // 
            resources.ApplyResources(this.passwordColumnHeader, "passwordColumnHeader");
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newServerToolStripMenuItem,
            this.editServerToolStripMenuItem,
            this.setAsDefaultServerToolStripMenuItem,
            this.toolStripMenuItem1,
            this.deleteServerToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // newServerToolStripMenuItem
            // 
            this.newServerToolStripMenuItem.Image = global::MIVEZA.License.UI.ResourceImages.ServerNew_16x16;
            this.newServerToolStripMenuItem.Name = "newServerToolStripMenuItem";
            resources.ApplyResources(this.newServerToolStripMenuItem, "newServerToolStripMenuItem");
            this.newServerToolStripMenuItem.Click += new System.EventHandler(this.newServerToolStripMenuItem_Click);
            // 
            // editServerToolStripMenuItem
            // 
            this.editServerToolStripMenuItem.Image = global::MIVEZA.License.UI.ResourceImages.ServerEdit_16x16;
            this.editServerToolStripMenuItem.Name = "editServerToolStripMenuItem";
            resources.ApplyResources(this.editServerToolStripMenuItem, "editServerToolStripMenuItem");
            this.editServerToolStripMenuItem.Click += new System.EventHandler(this.editServerToolStripMenuItem_Click);
            // 
            // setAsDefaultServerToolStripMenuItem
            // 
            this.setAsDefaultServerToolStripMenuItem.Name = "setAsDefaultServerToolStripMenuItem";
            resources.ApplyResources(this.setAsDefaultServerToolStripMenuItem, "setAsDefaultServerToolStripMenuItem");
            this.setAsDefaultServerToolStripMenuItem.Click += new System.EventHandler(this.setAsDefaultServerToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // deleteServerToolStripMenuItem
            // 
            this.deleteServerToolStripMenuItem.Image = global::MIVEZA.License.UI.ResourceImages.ServerDelete_16x16;
            this.deleteServerToolStripMenuItem.Name = "deleteServerToolStripMenuItem";
            resources.ApplyResources(this.deleteServerToolStripMenuItem, "deleteServerToolStripMenuItem");
            this.deleteServerToolStripMenuItem.Click += new System.EventHandler(this.deleteServerToolStripMenuItem_Click);
            // 
            // licenseServerToolStrip
            // 
            resources.ApplyResources(this.licenseServerToolStrip, "licenseServerToolStrip");
            this.licenseServerToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.licenseServerToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newServerToolStripButton,
            this.editServerToolStripButton,
            this.toolStripSeparator1,
            this.deleteServerToolStripButton});
            this.licenseServerToolStrip.Name = "licenseServerToolStrip";
            // 
            // newServerToolStripButton
            // 
            this.newServerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newServerToolStripButton.Image = global::MIVEZA.License.UI.ResourceImages.ServerNew_16x16;
            resources.ApplyResources(this.newServerToolStripButton, "newServerToolStripButton");
            this.newServerToolStripButton.Name = "newServerToolStripButton";
            this.newServerToolStripButton.Click += new System.EventHandler(this.newServerToolStripButton_Click);
            // 
            // editServerToolStripButton
            // 
            this.editServerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editServerToolStripButton.Image = global::MIVEZA.License.UI.ResourceImages.ServerEdit_16x16;
            resources.ApplyResources(this.editServerToolStripButton, "editServerToolStripButton");
            this.editServerToolStripButton.Name = "editServerToolStripButton";
            this.editServerToolStripButton.Click += new System.EventHandler(this.editServerToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // deleteServerToolStripButton
            // 
            this.deleteServerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteServerToolStripButton.Image = global::MIVEZA.License.UI.ResourceImages.ServerDelete_16x16;
            resources.ApplyResources(this.deleteServerToolStripButton, "deleteServerToolStripButton");
            this.deleteServerToolStripButton.Name = "deleteServerToolStripButton";
            this.deleteServerToolStripButton.Click += new System.EventHandler(this.deleteServerToolStripButton_Click);
            // 
            // licenseServerEditPanel
            // 
            this.licenseServerEditPanel.BackColor = System.Drawing.Color.White;
            this.licenseServerEditPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.licenseServerEditPanel.Controls.Add(this.serverNameLabel);
            this.licenseServerEditPanel.Controls.Add(this.serverNameTextBox);
            this.licenseServerEditPanel.Controls.Add(this.urlTextBox);
            this.licenseServerEditPanel.Controls.Add(this.passwordTextBox);
            this.licenseServerEditPanel.Controls.Add(this.urlLabel);
            this.licenseServerEditPanel.Controls.Add(this.passwordLabel);
            this.licenseServerEditPanel.Controls.Add(this.userNameLabel);
            this.licenseServerEditPanel.Controls.Add(this.userNameTextBox);
            this.licenseServerEditPanel.Controls.Add(this.licenseServerCancelButton);
            this.licenseServerEditPanel.Controls.Add(this.licenseServerOkButton);
            this.licenseServerEditPanel.Controls.Add(this.licenseServerEditTitlePanel);
            resources.ApplyResources(this.licenseServerEditPanel, "licenseServerEditPanel");
            this.licenseServerEditPanel.Name = "licenseServerEditPanel";
            // 
            // serverNameLabel
            // 
            resources.ApplyResources(this.serverNameLabel, "serverNameLabel");
            this.serverNameLabel.Name = "serverNameLabel";
            // 
            // serverNameTextBox
            // 
            resources.ApplyResources(this.serverNameTextBox, "serverNameTextBox");
            this.serverNameTextBox.Name = "serverNameTextBox";
            // 
            // urlTextBox
            // 
            resources.ApplyResources(this.urlTextBox, "urlTextBox");
            this.urlTextBox.Name = "urlTextBox";
            // 
            // passwordTextBox
            // 
            resources.ApplyResources(this.passwordTextBox, "passwordTextBox");
            this.passwordTextBox.Name = "passwordTextBox";
            // 
            // urlLabel
            // 
            resources.ApplyResources(this.urlLabel, "urlLabel");
            this.urlLabel.Name = "urlLabel";
            // 
            // passwordLabel
            // 
            resources.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.Name = "passwordLabel";
            // 
            // userNameLabel
            // 
            resources.ApplyResources(this.userNameLabel, "userNameLabel");
            this.userNameLabel.Name = "userNameLabel";
            // 
            // userNameTextBox
            // 
            resources.ApplyResources(this.userNameTextBox, "userNameTextBox");
            this.userNameTextBox.Name = "userNameTextBox";
            // 
            // licenseServerCancelButton
            // 
            resources.ApplyResources(this.licenseServerCancelButton, "licenseServerCancelButton");
            this.licenseServerCancelButton.Name = "licenseServerCancelButton";
            this.licenseServerCancelButton.UseVisualStyleBackColor = true;
            this.licenseServerCancelButton.Click += new System.EventHandler(this.licenseServerCancelButton_Click);
            // 
            // licenseServerOkButton
            // 
            resources.ApplyResources(this.licenseServerOkButton, "licenseServerOkButton");
            this.licenseServerOkButton.Name = "licenseServerOkButton";
            this.licenseServerOkButton.UseVisualStyleBackColor = true;
            this.licenseServerOkButton.Click += new System.EventHandler(this.licenseServerOkButton_Click);
            // 
            // licenseServerEditTitlePanel
            // 
            this.licenseServerEditTitlePanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.licenseServerEditTitlePanel.Controls.Add(this.licenseServerEditTitleLabel);
            this.licenseServerEditTitlePanel.Controls.Add(this.licenseServerEditTitleCloseLabel);
            resources.ApplyResources(this.licenseServerEditTitlePanel, "licenseServerEditTitlePanel");
            this.licenseServerEditTitlePanel.Name = "licenseServerEditTitlePanel";
            this.licenseServerEditTitlePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.licenseServerEditTitlePanel_Paint);
            // 
            // licenseServerEditTitleLabel
            // 
            resources.ApplyResources(this.licenseServerEditTitleLabel, "licenseServerEditTitleLabel");
            this.licenseServerEditTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.licenseServerEditTitleLabel.ForeColor = System.Drawing.Color.White;
            this.licenseServerEditTitleLabel.Name = "licenseServerEditTitleLabel";
            // 
            // licenseServerEditTitleCloseLabel
            // 
            resources.ApplyResources(this.licenseServerEditTitleCloseLabel, "licenseServerEditTitleCloseLabel");
            this.licenseServerEditTitleCloseLabel.BackColor = System.Drawing.Color.Transparent;
            this.licenseServerEditTitleCloseLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.licenseServerEditTitleCloseLabel.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.licenseServerEditTitleCloseLabel.Name = "licenseServerEditTitleCloseLabel";
            this.licenseServerEditTitleCloseLabel.Click += new System.EventHandler(this.licenseServerEditTitleCloseLabel_Click);
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.additionalOptions);
            this.mainPanel.Controls.Add(this.proxyGroupBox);
            this.mainPanel.Controls.Add(this.licenseServerGroupBox);
            this.mainPanel.Name = "mainPanel";
            // 
            // additionalOptions
            // 
            this.additionalOptions.Controls.Add(this.btnCreateSoftwareContainer);
            resources.ApplyResources(this.additionalOptions, "additionalOptions");
            this.additionalOptions.Name = "additionalOptions";
            this.additionalOptions.TabStop = false;
            // 
            // proxyGroupBox
            // 
            resources.ApplyResources(this.proxyGroupBox, "proxyGroupBox");
            this.proxyGroupBox.Controls.Add(this.proxyLogoPictureBox);
            this.proxyGroupBox.Controls.Add(this.proxyDomainTextBox);
            this.proxyGroupBox.Controls.Add(this.proxyDomainLabel);
            this.proxyGroupBox.Controls.Add(this.proxyUserNameTextBox);
            this.proxyGroupBox.Controls.Add(this.proxyUserPasswordLabel);
            this.proxyGroupBox.Controls.Add(this.proxyUserPasswordTextBox);
            this.proxyGroupBox.Controls.Add(this.proxyUserNameLabel);
            this.proxyGroupBox.Name = "proxyGroupBox";
            this.proxyGroupBox.TabStop = false;
            // 
            // proxyLogoPictureBox
            // 
            this.proxyLogoPictureBox.Image = global::MIVEZA.License.UI.ResourceImages.ProxyAuth_48x48;
            resources.ApplyResources(this.proxyLogoPictureBox, "proxyLogoPictureBox");
            this.proxyLogoPictureBox.Name = "proxyLogoPictureBox";
            this.proxyLogoPictureBox.TabStop = false;
            // 
            // proxyDomainTextBox
            // 
            resources.ApplyResources(this.proxyDomainTextBox, "proxyDomainTextBox");
            this.proxyDomainTextBox.Name = "proxyDomainTextBox";
            // 
            // proxyDomainLabel
            // 
            resources.ApplyResources(this.proxyDomainLabel, "proxyDomainLabel");
            this.proxyDomainLabel.Name = "proxyDomainLabel";
            // 
            // proxyUserNameTextBox
            // 
            resources.ApplyResources(this.proxyUserNameTextBox, "proxyUserNameTextBox");
            this.proxyUserNameTextBox.Name = "proxyUserNameTextBox";
            // 
            // proxyUserPasswordLabel
            // 
            resources.ApplyResources(this.proxyUserPasswordLabel, "proxyUserPasswordLabel");
            this.proxyUserPasswordLabel.Name = "proxyUserPasswordLabel";
            // 
            // proxyUserPasswordTextBox
            // 
            resources.ApplyResources(this.proxyUserPasswordTextBox, "proxyUserPasswordTextBox");
            this.proxyUserPasswordTextBox.Name = "proxyUserPasswordTextBox";
            // 
            // proxyUserNameLabel
            // 
            resources.ApplyResources(this.proxyUserNameLabel, "proxyUserNameLabel");
            this.proxyUserNameLabel.Name = "proxyUserNameLabel";
            // 
            // licenseServerGroupBox
            // 
            resources.ApplyResources(this.licenseServerGroupBox, "licenseServerGroupBox");
            this.licenseServerGroupBox.Controls.Add(this.timeoutSecondsLabel);
            this.licenseServerGroupBox.Controls.Add(this.timeoutNumericUpDown);
            this.licenseServerGroupBox.Controls.Add(this.timeoutLabel);
            this.licenseServerGroupBox.Controls.Add(this.licenseServerListView);
            this.licenseServerGroupBox.Controls.Add(this.licenseServerToolStrip);
            this.licenseServerGroupBox.Name = "licenseServerGroupBox";
            this.licenseServerGroupBox.TabStop = false;
            // 
            // timeoutSecondsLabel
            // 
            resources.ApplyResources(this.timeoutSecondsLabel, "timeoutSecondsLabel");
            this.timeoutSecondsLabel.Name = "timeoutSecondsLabel";
            // 
            // timeoutNumericUpDown
            // 
            resources.ApplyResources(this.timeoutNumericUpDown, "timeoutNumericUpDown");
            this.timeoutNumericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.timeoutNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.timeoutNumericUpDown.Name = "timeoutNumericUpDown";
            this.timeoutNumericUpDown.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // timeoutLabel
            // 
            resources.ApplyResources(this.timeoutLabel, "timeoutLabel");
            this.timeoutLabel.Name = "timeoutLabel";
            // 
            // titlePanel
            // 
            this.titlePanel.BackColor = System.Drawing.Color.White;
            this.titlePanel.Controls.Add(this.titlePictureBox);
            this.titlePanel.Controls.Add(this.subTitleLabel);
            this.titlePanel.Controls.Add(this.titleLabel);
            resources.ApplyResources(this.titlePanel, "titlePanel");
            this.titlePanel.DrawLinearBackground = false;
            this.titlePanel.Name = "titlePanel";
            // 
            // titlePictureBox
            // 
            resources.ApplyResources(this.titlePictureBox, "titlePictureBox");
            this.titlePictureBox.BackColor = System.Drawing.Color.Transparent;
            this.titlePictureBox.Image = global::MIVEZA.License.UI.ResourceImages.License_48x48;
            this.titlePictureBox.Name = "titlePictureBox";
            this.titlePictureBox.TabStop = false;
            // 
            // subTitleLabel
            // 
            resources.ApplyResources(this.subTitleLabel, "subTitleLabel");
            this.subTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.subTitleLabel.Name = "subTitleLabel";
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.BackColor = System.Drawing.Color.Transparent;
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.UseMnemonic = false;
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.licenseServerEditPanel);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.footLineGroupBox);
            this.Controls.Add(this.titlePanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.contextMenuStrip.ResumeLayout(false);
            this.licenseServerToolStrip.ResumeLayout(false);
            this.licenseServerToolStrip.PerformLayout();
            this.licenseServerEditPanel.ResumeLayout(false);
            this.licenseServerEditPanel.PerformLayout();
            this.licenseServerEditTitlePanel.ResumeLayout(false);
            this.licenseServerEditTitlePanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.additionalOptions.ResumeLayout(false);
            this.proxyGroupBox.ResumeLayout(false);
            this.proxyGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.proxyLogoPictureBox)).EndInit();
            this.licenseServerGroupBox.ResumeLayout(false);
            this.licenseServerGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeoutNumericUpDown)).EndInit();
            this.titlePanel.ResumeLayout(false);
            this.titlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.titlePictureBox)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
