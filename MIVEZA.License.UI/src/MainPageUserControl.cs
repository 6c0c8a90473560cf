using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MIVEZA.License.Core;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Extensions;
using MIVEZA.License.Core.HelpClasses;
using VALVINOR.Core.Extensions.Forms;

namespace MIVEZA.License.UI
{
    /// <summary>
    /// The main page: the licence containers to choose from (a controller's ones when the start parameters name
    /// a connection), the licences of the chosen one, the ticket keys, and the four actions that the main window
    /// starts with the chosen container.
    /// </summary>
    internal class MainPageUserControl : UserControl
    {
        private readonly LicenseParameter _licenseParameter;
        private readonly ComboBox dongleComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 420 };
        private readonly TextBox ticketIdsTextBox = new TextBox { Width = 420 };
        private readonly Label ticketIdsLabel = new Label { AutoSize = true, Text = "Tickets (separated by ;):" };
        private readonly LicenseListView licensesListView = new LicenseListView { Dock = DockStyle.Fill };
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public event StartedActionEventHandler ActionStarted;

        public MainPageUserControl(LicenseParameter licenseParameter)
        {
            _licenseParameter = licenseParameter;

            var chooseLabel = new Label { AutoSize = true, Text = ResourceStrings.ChooseDongle };
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(8) };
            top.Controls.AddRange(new Control[] { chooseLabel, dongleComboBox, ticketIdsLabel, ticketIdsTextBox });

            var actions = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(8) };
            actions.Controls.Add(ActionButton(ResourceStrings.GlowButton1ButtonTitleText, ResourceStrings.GlowButton1ButtonDecriptionText, ResourceImages.ActivateLicenseOnline_24x48, StartedActionType.ActivateLicenseOnline));
            actions.Controls.Add(ActionButton(ResourceStrings.GlowButton2ButtonTitleText, ResourceStrings.GlowButton2ButtonDecriptionText, ResourceImages.ActivateLicenseOffline_24x48, StartedActionType.ActivateLicenseByFile));
            actions.Controls.Add(ActionButton(ResourceStrings.GlowButton3ButtonTitleText, ResourceStrings.GlowButton3ButtonDecriptionText, ResourceImages.RequestLicenseFile_24x48, StartedActionType.RequestLicenseOffline));
            actions.Controls.Add(ActionButton(ResourceStrings.GlowButton4ButtonTitleText, ResourceStrings.GlowButton4ButtonDecriptionText, ResourceImages.CreateLicenseFile_24x48, StartedActionType.CreateLicenseFileByContentFile));

            Controls.Add(licensesListView);
            Controls.Add(actions);
            Controls.Add(top);

            dongleComboBox.SelectedIndexChanged += dongleComboBox_SelectedIndexChanged;
            dongleComboBox.Format += (sender, e) => e.Value = string.Format("{0} ({1})", e.ListItem, SourceText((LicenseContainer)e.ListItem));
            ticketIdsTextBox.TextChanged += (sender, e) => errorProvider.SetError(ticketIdsTextBox, TicketIds == null && ticketIdsTextBox.Text.Trim().Length > 0 ? ResourceStrings.TicketIdHasInvalidFormat : string.Empty);

            if (_licenseParameter?.TicketIds != null)
                ticketIdsTextBox.Text = string.Join(";", _licenseParameter.TicketIds);

            ConnectToController();
            RefreshUi();
        }

        /// <summary>The chosen licence container, or null.</summary>
        public LicenseContainer SelectedDongle
        {
            get { return dongleComboBox.SelectedItem as LicenseContainer; }
        }

        /// <summary>The ticket keys entered, or null when none is entered or one is not a ticket key.</summary>
        public string[] TicketIds
        {
            get
            {
                string[] ticketIds = ticketIdsTextBox.Text.Split(new[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim()).ToArray();
                return ticketIds.Length > 0 && ticketIds.All(t => t.IsWibuTicket()) ? ticketIds : null;
            }
        }

        /// <summary>Reads the licence containers again, in the background, and keeps the chosen one.</summary>
        public void RefreshUi()
        {
            licensesListView.InitFillList();
            new Thread(FillDongleComboBox) { IsBackground = true, Name = "FillDongleComboBox" }.Start();
        }

        public void SaveControlSettings()
        {
            if (SelectedDongle != null)
                ExtendedSettingsProvider.SetSelectedDongleId(SelectedDongle.Name);
        }

        public void LoadControlSettings()
        {
        }

        private Button ActionButton(string title, string description, Image image, StartedActionType action)
        {
            var button = new Button
            {
                Text = title,
                Image = image,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                Size = new Size(210, 56)
            };
            new ToolTip().SetToolTip(button, description);
            button.Click += (sender, e) => ActionStarted?.Invoke(this, new StartedActionEventArgs(action));
            return button;
        }

        private static string SourceText(LicenseContainer container)
        {
            if (container.IsSoftwareLicenseContainer())
                return ResourceStrings.DongleSourceSoftwareContainer;
            switch (container.Source)
            {
                case LicenseContainerSource.Online: return ResourceStrings.DongleSourceOnline;
                case LicenseContainerSource.LocalAreaNetwork: return ResourceStrings.DongleSourceLAN;
                default: return ResourceStrings.DongleSourceLocal;
            }
        }

        /// <summary>With a connection in the start parameters, the controller's dongles are listed too.</summary>
        private void ConnectToController()
        {
            var connection = _licenseParameter?.OnlineConnection;
            if (connection == null || string.IsNullOrEmpty(connection.ConnectionParameters))
                return;
            Programming.Instance.ConnectionInitialized += (sender, e) => RefreshUi();
            Programming.Instance.InitializeConnection(new OnlineConnection(connection.ConnectionParameters, connection.DeviceParameters, connection.RemoteServer, connection.RemotePort));
        }

        private void FillDongleComboBox()
        {
            var result = Programming.Instance.GetLicenseContainers();
            string selectedDongleId = ExtendedSettingsProvider.GetSelectedDongleId();
            dongleComboBox.InvokeThreadSafe(c =>
            {
                c.Items.Clear();
                c.Items.AddRange(result.LicenseContainers.Cast<object>().ToArray());
                c.SelectedItem = result.LicenseContainers.FirstOrDefault(d => d.Name.Equals(selectedDongleId, StringComparison.OrdinalIgnoreCase))
                                 ?? result.LicenseContainers.FirstOrDefault();
            });
            if (result.LicenseContainers.Count == 0)
                licensesListView.InvokeThreadSafe(l => l.ShowMessage(ResourceStrings.NoDonglesFound, LicensesListViewMessageType.Warning));
        }

        private void dongleComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var dongle = SelectedDongle;
            if (dongle == null)
                return;
            new Thread(() =>
            {
                var licenses = dongle.GetLicenses(new GetLicenseParameters(null));
                licensesListView.InvokeThreadSafe(l =>
                {
                    if (licenses.HasError)
                        l.ShowMessage(licenses.StatusMessages[0].Message, LicensesListViewMessageType.Error);
                    else
                        l.SetLicenses(licenses.Licenses, dongle.IsSoftwareLicenseContainer());
                });
            }) { IsBackground = true, Name = "FillLicensesListView" }.Start();
        }
    }
}
