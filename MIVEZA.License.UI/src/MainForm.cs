/*
 * Runs the license tool's main window: a header panel, a container panel that shows either the
 * main page or one license page at a time, and a centered progress panel. The main page raises
 * ActionStarted, and the handler checks what the action needs (a selected dongle, stored server
 * credentials). It then either runs a file operation on the selected dongle directly or swaps a
 * new page into the container. Each page raises BackClicked to put the main page back and dispose
 * itself. Window bounds and page settings are restored during construction and saved on close, and
 * an XML parameter file can supply the LicenseParameter handed to the pages.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MIVEZA.License.Core;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Results;
using VALVINOR.TechnologyGuarding.Interfaces;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using VALVINOR.Core.Extensions.Forms;

namespace MIVEZA.License.UI
{
    public class MainForm : Form
    {
        /// <summary>
        /// Last page swapped into the container by ActivateLicenseOnline or
        /// CreateLicenseFileByDongleFile; SaveFormSettings asks it to save its settings when the
        /// form closes.
        /// </summary>
        private ILicenseUserControl _licenseControl;
        private readonly MainPageUserControl _mainPageUserControl;
        /// <summary>
        /// May be null when the form was built from an empty file path, because
        /// LoadParameterFromFile returns null in that case; ActivateLicenseOnline handles that by
        /// building a fresh parameter object.
        /// </summary>
        private readonly LicenseParameter _licenseParameter;
        private IContainer components;
        private Panel mainPanel;
        private Label mainLabel;
        private PictureBox mainPictureBox;
        private ImageList smallImageList;
        private Panel licenseControlContainerPanel;
        private Panel progressPanel;
        private PictureBox progressPictureBox;
        private Label progressLabel;

        /// <summary>
        /// Uses a LicenseParameter that is already built. The main page is added before
        /// LoadFormSettings runs, because LoadFormSettings calls its LoadControlSettings.
        /// </summary>
        public MainForm(LicenseParameter licenseParameter)
        {
            InitializeComponent();

            _licenseParameter = licenseParameter;

            _mainPageUserControl = new MainPageUserControl(_licenseParameter) { Dock = DockStyle.Fill };
            _mainPageUserControl.ActionStarted += mainPageUserControl_ActionStarted;
            licenseControlContainerPanel.Controls.Add(_mainPageUserControl);
            SetFormTitle();
            LoadFormSettings();
        }

        /// <summary>
        /// Reads the parameters from an XML file instead. The file is deleted only when parsing
        /// produced an object whose DeleteParameterFile element parsed as true and the file still
        /// exists.
        /// </summary>
        public MainForm(string licenseParameterFile)
        {
            InitializeComponent();

            _licenseParameter = LoadParameterFromFile(licenseParameterFile);

            if (_licenseParameter != null && _licenseParameter.General.DeleteParameterFile && File.Exists(licenseParameterFile))
            {
                File.Delete(licenseParameterFile);
            }

            _mainPageUserControl = new MainPageUserControl(_licenseParameter) { Dock = DockStyle.Fill };
            _mainPageUserControl.ActionStarted += mainPageUserControl_ActionStarted;
            licenseControlContainerPanel.Controls.Add(_mainPageUserControl);

            SetFormTitle();
            LoadFormSettings();
        }

        /// <summary>
        /// The connection is shut down before settings are written, so a failure while saving
        /// cannot leave the connection open.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Programming.Instance.DeInitializeConnection();
            SaveFormSettings();
        }

        /// <summary>
        /// Keeps the progress panel centered in the client area; for example, a 900x700 client area
        /// and a 300x100 panel give Left 300 and Top 300.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            progressPanel.Left = (ClientSize.Width / 2) - (progressPanel.Width / 2);
            progressPanel.Top = (ClientSize.Height / 2) - (progressPanel.Height / 2);
        }

        /// <summary>
        /// Paints the header panel with a vertical gradient over its whole client area and a
        /// one-pixel line along its top edge; a sender that is not a Panel is ignored.
        /// </summary>
        private void mainPanel_Paint(object sender, PaintEventArgs e)
        {
            var panel = sender as Panel;
            if (panel == null)
            {
                return;
            }

            var pRect = new Rectangle(0, 0, panel.ClientSize.Width, panel.ClientSize.Height);

            using (var linearGradient = new System.Drawing.Drawing2D.LinearGradientBrush(pRect, Color.FromArgb(255, 176, 70), Color.FromArgb(255, 126, 0), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(linearGradient, pRect);
            }

            e.Graphics.DrawLine(new Pen(Color.FromArgb(255, 136, 0)), 0, 0, panel.ClientSize.Width, 0);
        }

        /// <summary>
        /// Sets the wait cursor, then checks the action's requirements in order. A failed check
        /// returns with a message already shown. Online activation needs both a selected dongle and
        /// a server entry that has credentials. File activation and offline requests need only the
        /// dongle. Creating a license file from a content file needs only the server credentials,
        /// because it works from a file rather than from a dongle.
        /// </summary>
        private void mainPageUserControl_ActionStarted(object sender, StartedActionEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            switch (e.Action)
            {
                case StartedActionType.ActivateLicenseOnline:
                    if (!CheckForDongle())
                    {
                        return;
                    }

                    if (!CheckServerSettings())
                    {
                        return;
                    }

                    ActivateLicenseOnline();
                    break;

                case StartedActionType.ActivateLicenseByFile:
                    if (!CheckForDongle())
                    {
                        return;
                    }

                    ActivateLicenseByFile();
                    break;

                case StartedActionType.RequestLicenseOffline:
                    if (!CheckForDongle())
                    {
                        return;
                    }

                    RequestLicenseOffline();
                    break;

                case StartedActionType.CreateLicenseFileByContentFile:
                    if (!CheckServerSettings())
                    {
                        return;
                    }

                    CreateLicenseFileByDongleFile();
                    break;
            }
        }

        /// <summary>
        /// Shared BackClicked handler for every page. It puts the main page back into the
        /// container, then saves the page's settings before disposing it. Disposing a control also
        /// removes it from its parent's Controls, so the container again holds only the main page.
        /// </summary>
        private void licenseUserControl_BackClicked(object sender, BackClickedEventArgs e)
        {
            licenseControlContainerPanel.InvokeThreadSafe(l =>
            {
                l.Controls.Add(_mainPageUserControl);
            });

            var licenseUserControl = sender as ILicenseUserControl;
            if (licenseUserControl != null)
            {
                this.InvokeThreadSafe(t => licenseUserControl.SaveControlSettings());
                this.InvokeThreadSafe(t => licenseUserControl.Dispose());
            }

            // Pages set Refresh when their work may have changed dongle or license state, so the
            // main page reloads its view.
            if (e.Refresh)
            {
                _mainPageUserControl.InvokeThreadSafe(m => m.RefreshUi());
            }
        }

        private void MainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            LicenseHelpProvider.ShowHelp(this);
        }

        /// <summary>
        /// Builds the parameters for the online page. When no parameter file was given, a new
        /// LicenseParameter is created. In every case, the ticket ids currently on the main page
        /// replace any ids loaded from the file, but only when the main page has ids.
        /// </summary>
        private void ActivateLicenseOnline()
        {
            if (_mainPageUserControl.SelectedDongle == null)
            {
                return;
            }

            var licenseParameter = _licenseParameter;
            if (licenseParameter == null && _mainPageUserControl != null)
            {
                licenseParameter = new LicenseParameter { TicketIds = _mainPageUserControl.TicketIds };
            }

            if (licenseParameter != null)
            {
                if (_mainPageUserControl?.TicketIds != null)
                {
                    licenseParameter.TicketIds = _mainPageUserControl.TicketIds;
                }
            }

            var control = new ActivateOnlinePageUserControl(licenseParameter) { Dock = DockStyle.Fill };
            control.BackClicked += licenseUserControl_BackClicked;

            // Clearing detaches the main page without disposing it, so
            // licenseUserControl_BackClicked can add the same instance back later.
            licenseControlContainerPanel.Controls.Clear();
            licenseControlContainerPanel.Controls.Add(control);

            _licenseControl = control;
        }

        /// <summary>
        /// Loads an update file into the selected dongle on the UI thread while the progress panel
        /// is visible. On failure only the first status message is shown. The main page is
        /// refreshed whether the load worked or not.
        /// </summary>
        private void ActivateLicenseByFile()
        {
            if (_mainPageUserControl.SelectedDongle == null)
            {
                return;
            }

            var openFileDialog = new OpenFileDialog
            {
                Filter = Core.Properties.Resources.FileFilter_UpdateFile,
                Multiselect = false
            };

            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            progressPanel.InvokeThreadSafe(c => c.Visible = true);
            Result result = _mainPageUserControl.SelectedDongle.LoadUpdateFile(openFileDialog.FileName);

            if (result.HasError)
            {
                string caption = ResourceStrings.ApplicationName;
                MessageBox.Show(result.StatusMessages[0].Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                string caption = ResourceStrings.ApplicationName;
                MessageBox.Show(ResourceStrings.LicenseTransferedMessageText, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            _mainPageUserControl.RefreshUi();

            progressPanel.InvokeThreadSafe(c => c.Visible = false);
        }

        /// <summary>
        /// Writes the selected dongle's context file to a path the user picks, with the dongle's
        /// Name as the suggested file name. Only errors are reported; a successful save shows no
        /// message.
        /// </summary>
        private void RequestLicenseOffline()
        {
            if (_mainPageUserControl.SelectedDongle == null)
            {
                return;
            }

            var saveFileDialog = new SaveFileDialog
            {
                Filter = Core.Properties.Resources.FileFilter_ContextFile,
                DefaultExt = Core.Properties.Resources.FileExtension_ContextFile,
                FileName = _mainPageUserControl.SelectedDongle.Name,
                OverwritePrompt = true
            };

            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string contextFile = saveFileDialog.FileName;

            Result result = _mainPageUserControl.SelectedDongle.SaveContextFile(contextFile);

            if (result.HasError)
            {
                string caption = ResourceStrings.ApplicationName;
                MessageBox.Show(result.StatusMessages[0].Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Needs no selected dongle. The chosen context file and the form's parameters go to a new
        /// page that replaces the main page, and the progress panel is shown only while that page
        /// is being built.
        /// </summary>
        private void CreateLicenseFileByDongleFile()
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = Core.Properties.Resources.FileFilter_ContextFile,
                Multiselect = false
            };

            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            progressPanel.InvokeThreadSafe(c => c.Visible = true);

            var control = new CreateLicenseFilePageUserControl(new FileInfo(openFileDialog.FileName), _licenseParameter) { Dock = DockStyle.Fill };
            control.BackClicked += licenseUserControl_BackClicked;

            licenseControlContainerPanel.Controls.Clear();
            licenseControlContainerPanel.Controls.Add(control);

            _licenseControl = control;

            progressPanel.InvokeThreadSafe(c => c.Visible = false);
        }

        /// <summary>
        /// Bounds are skipped while minimized, because Windows then reports placeholder coordinates
        /// far off screen. Both the last page and the main page save their own settings.
        /// </summary>
        private void SaveFormSettings()
        {
            if (WindowState != FormWindowState.Minimized)
            {
                ExtendedSettingsProvider.SetSetting("this.Width", Width.ToString());
                ExtendedSettingsProvider.SetSetting("this.Height", Height.ToString());
                ExtendedSettingsProvider.SetSetting("this.Top", Top.ToString());
                ExtendedSettingsProvider.SetSetting("this.Left", Left.ToString());
            }

            if (_licenseControl != null)
            {
                _licenseControl.SaveControlSettings();
            }

            _mainPageUserControl.SaveControlSettings();
        }

        /// <summary>
        /// Each stored bound that fails to parse as an int is left as the designer set it. The
        /// defaults apply only when a setting is absent: 920x750 at (150,150).
        /// </summary>
        private void LoadFormSettings()
        {
            int i;

            if (int.TryParse(ExtendedSettingsProvider.GetSetting("this.Width", "920"), out i))
            {
                Width = i;
            }

            if (int.TryParse(ExtendedSettingsProvider.GetSetting("this.Height", "750"), out i))
            {
                Height = i;
            }

            if (int.TryParse(ExtendedSettingsProvider.GetSetting("this.Top", "150"), out i))
            {
                Top = i;
            }

            if (int.TryParse(ExtendedSettingsProvider.GetSetting("this.Left", "150"), out i))
            {
                Left = i;
            }

            // Reading Handle creates the window handle if it does not exist yet. Screen.FromHandle
            // then picks the monitor the form is on.
            var currentScreen = Screen.FromHandle(Handle);

            // Centers the form when the restored position falls outside the working area. For
            // example, with a 1920-pixel-wide working area, a stored Left of 1915 is greater than
            // 1910, so the form is centered instead of being restored almost off screen.
            if (Left < 0 ||
                Left > (currentScreen.WorkingArea.Width - 10) ||
                Top < 0 ||
                Top > (currentScreen.WorkingArea.Height - 10))
            {
                StartPosition = FormStartPosition.CenterScreen;
            }

            _mainPageUserControl.LoadControlSettings();

            // Stored proxy credentials are handed to the shared Programming instance before any
            // online action can run.
            ProxySettings proxySettings = ExtendedSettingsProvider.GetProxyData();
            if (proxySettings != null)
            {
                Programming.Instance.SetProxyData(proxySettings.Domain, proxySettings.UserName, proxySettings.Password);
            }
        }

        /// <summary>
        /// Parses the parameter XML by element name only, whatever the element's parent. Empty
        /// text, and values that fail to parse as int or bool, are skipped, so the object's
        /// existing values remain. Any exception ends parsing silently, so a malformed file still
        /// returns an object holding whatever was read before the error. Only an empty or null path
        /// returns null.
        /// </summary>
        internal static LicenseParameter LoadParameterFromFile(string parameterFile)
        {
            if (string.IsNullOrEmpty(parameterFile))
            {
                return null;
            }

            var licenseParameter = new LicenseParameter();

            string value = string.Empty;

            bool flag = false;
            int i = 0;

            var settings = new XmlReaderSettings
            {
                IgnoreWhitespace = true
            };

            XmlReader reader = null;

            try
            {
                reader = XmlReader.Create(parameterFile, settings);
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }

                    switch (reader.Name)
                    {
                        case "DeviceParameters":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }
                            licenseParameter.OnlineConnection.DeviceParameters = value;
                            break;

                        case "ConnectionParameters":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }
                            licenseParameter.OnlineConnection.ConnectionParameters = value;
                            break;

                        case "RemoteServer":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }
                            licenseParameter.OnlineConnection.RemoteServer = value;
                            break;

                        case "RemotePort":
                            value = reader.ReadString();
                            if (!int.TryParse(value, out i))
                            {
                                break;
                            }
                            licenseParameter.OnlineConnection.RemotePort = i;
                            break;

                        case "ApjFullFileName":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }
                            licenseParameter.AsProject.ApjFullFileName = value;
                            break;

                        case "ProjectName":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }
                            licenseParameter.AsProject.ProjectName = value;
                            break;

                        case "ActiveConfiguationName":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }
                            licenseParameter.AsProject.ActiveConfiguationName = value;
                            break;

                        case "LicenseDataFolder":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }
                            licenseParameter.AsProject.LicenseDataFolder = value;
                            break;

                        case "DeleteParameterFile":
                            value = reader.ReadString();
                            if (!bool.TryParse(value, out flag))
                            {
                                break;
                            }
                            licenseParameter.General.DeleteParameterFile = flag;
                            break;

                        case "LicenseKey":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }

                            // One LicenseKey element can carry several ids separated by
                            // semicolons; for example, "A;B" becomes two entries.
                            licenseParameter.TicketIds = value.Split(';');
                            break;

                        case "SoftwareLicenseFile":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }
                            licenseParameter.SoftwareLicenseFile = value;
                            break;

                        case "ServerUrl":
                            value = reader.ReadString();
                            if (string.IsNullOrEmpty(value))
                            {
                                break;
                            }
                            licenseParameter.ServerUrl = value;
                            break;
                    }
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                reader?.Close();
            }

            return licenseParameter;
        }

        /// <summary>
        /// Returns true at once when at least one stored license server has both a user name and a
        /// password. Otherwise the user is asked whether to open the options. Answering No returns
        /// false. Answering Yes returns true only if OptionsForm closes with OK; the stored servers
        /// are not checked again.
        /// </summary>
        private bool CheckServerSettings()
        {
            DialogResult dr = DialogResult.OK;
            var licenseServers = ExtendedSettingsProvider.GetLicenseServers();
            if (licenseServers == null || !licenseServers.Any(l => !string.IsNullOrEmpty(l.UserName) && !string.IsNullOrEmpty(l.Password)))
            {
                string caption = ResourceStrings.ApplicationName;
                dr = MessageBox.Show(ResourceStrings.NoUserNameAndPasswordMessageText, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dr == DialogResult.Yes)
                {
                    var form = new OptionsForm();
                    dr = form.ShowDialog();
                }
            }
            return dr == DialogResult.OK;
        }

        /// <summary>
        /// Guards every action that works on the dongle picked on the main page.
        /// </summary>
        private bool CheckForDongle()
        {
            if (_mainPageUserControl.SelectedDongle == null)
            {
                MessageBox.Show(ResourceStrings.ChooseDongle, ResourceStrings.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Appends the file version of an uninstaller executable found one folder above the
        /// assembly's folder. Any exception along the way, such as an assembly folder with no
        /// parent, leaves the plain application name as the title.
        /// </summary>
        private void SetFormTitle()
        {
            Text = ResourceStrings.ApplicationName;

            try
            {
                var fileInfo = this.GetAssemblyFileInfo();
                string uninstaller = Path.Combine(fileInfo.Directory.Parent.FullName, "Uninstall Technology Guarding.exe");

                if (File.Exists(uninstaller))
                {
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(uninstaller);
                    string version = v.FileVersion;
                    Text = $"{Text} - {version}";
                }
            }
            catch (Exception)
            {
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer's component container, which owns smallImageList, before the base
        /// form disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Designer-generated layout: it creates the header, the container and the progress panel
        /// and wires the Paint, FormClosing, HelpRequested and Resize handlers. progressPanel is
        /// added to Controls first, so it sits in front of the container in z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.mainPanel = new System.Windows.Forms.Panel();
            this.mainLabel = new System.Windows.Forms.Label();
            this.mainPictureBox = new System.Windows.Forms.PictureBox();
            this.licenseControlContainerPanel = new System.Windows.Forms.Panel();
            this.progressPanel = new System.Windows.Forms.Panel();
            this.progressPictureBox = new System.Windows.Forms.PictureBox();
            this.progressLabel = new System.Windows.Forms.Label();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainPictureBox)).BeginInit();
            this.progressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // smallImageList
            // 
            this.smallImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.smallImageList, "smallImageList");
            this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(136)))), ((int)(((byte)(0)))));
            this.mainPanel.Controls.Add(this.mainLabel);
            this.mainPanel.Controls.Add(this.mainPictureBox);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.mainPanel_Paint);
            // 
            // mainLabel
            // 
            this.mainLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mainLabel, "mainLabel");
            this.mainLabel.ForeColor = System.Drawing.Color.White;
            this.mainLabel.Name = "mainLabel";
            this.mainLabel.UseMnemonic = false;
            // 
            // mainPictureBox
            // 
            resources.ApplyResources(this.mainPictureBox, "mainPictureBox");
            this.mainPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.mainPictureBox.Image = global::MIVEZA.License.UI.ResourceImages.License_74x74;
            this.mainPictureBox.Name = "mainPictureBox";
            this.mainPictureBox.TabStop = false;
            // 
            // licenseControlContainerPanel
            // 
            this.licenseControlContainerPanel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.licenseControlContainerPanel, "licenseControlContainerPanel");
            this.licenseControlContainerPanel.Name = "licenseControlContainerPanel";
            // 
            // progressPanel
            // 
            this.progressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.progressPanel.Controls.Add(this.progressPictureBox);
            this.progressPanel.Controls.Add(this.progressLabel);
            resources.ApplyResources(this.progressPanel, "progressPanel");
            this.progressPanel.Name = "progressPanel";
            // 
            // progressPictureBox
            // 
            resources.ApplyResources(this.progressPictureBox, "progressPictureBox");
            this.progressPictureBox.Image = global::MIVEZA.License.UI.ResourceImages.Wait_32x32;
            this.progressPictureBox.Name = "progressPictureBox";
            this.progressPictureBox.TabStop = false;
            // 
            // progressLabel
            // 
            resources.ApplyResources(this.progressLabel, "progressLabel");
            this.progressLabel.Name = "progressLabel";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.progressPanel);
            this.Controls.Add(this.licenseControlContainerPanel);
            this.Controls.Add(this.mainPanel);
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MainForm_HelpRequested);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainPictureBox)).EndInit();
            this.progressPanel.ResumeLayout(false);
            this.progressPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
