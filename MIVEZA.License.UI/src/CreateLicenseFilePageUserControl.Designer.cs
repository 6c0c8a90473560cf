using System.Windows.Forms;

namespace MIVEZA.License.UI
{
    partial class CreateLicenseFilePageUserControl
    {
        private System.ComponentModel.IContainer components;
        private Panel mainTitlePanel;
        private Label mainTitleLabel;
        private ImageList smallImageList;
        private Label dongleFileLabel;
        private TableLayoutPanel tableLayoutPanel;
        private TableLayoutPanel middleTableLayoutPanel;
        private Panel middleNavPanel;
        private NumericUpDown numericUpDown;
        private Button leftButton;
        private Button leftAutoButton;
        private Button rightButton;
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
        private Panel progressPanel;
        private PictureBox progressPictureBox;
        private Label progressLabel;
        private PictureBox helpPictureBox;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateLicenseFilePageUserControl));
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.mainTitlePanel = new System.Windows.Forms.Panel();
            this.helpPictureBox = new System.Windows.Forms.PictureBox();
            this.navPictureBox = new System.Windows.Forms.PictureBox();
            this.dongleFileLabel = new System.Windows.Forms.Label();
            this.mainTitleLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.middleTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.middleNavPanel = new System.Windows.Forms.Panel();
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.leftButton = new System.Windows.Forms.Button();
            this.leftAutoButton = new System.Windows.Forms.Button();
            this.rightButton = new System.Windows.Forms.Button();
            this.localLicensesPanel = new System.Windows.Forms.Panel();
            this.localLicensesLabel = new System.Windows.Forms.Label();
            this.localLicensesListView = new LicenseListView();
            this.serverPanel = new System.Windows.Forms.Panel();
            this.serverPictureBox = new System.Windows.Forms.PictureBox();
            this.serverLicensesLabel = new System.Windows.Forms.Label();
            this.serverLabel = new System.Windows.Forms.Label();
            this.serverComboBox = new System.Windows.Forms.ComboBox();
            this.serverLicensesListView = new LicenseListView();
            this.activateLicenseButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.backLinkLabel = new System.Windows.Forms.LinkLabel();
            this.progressPanel = new System.Windows.Forms.Panel();
            this.progressPictureBox = new System.Windows.Forms.PictureBox();
            this.progressLabel = new System.Windows.Forms.Label();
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
            this.SuspendLayout();
            // 
            // smallImageList
            // 
            this.smallImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.smallImageList, "smallImageList");
            this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // mainTitlePanel
            // 
            this.mainTitlePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(115)))), ((int)(((byte)(115)))), ((int)(((byte)(115)))));
            this.mainTitlePanel.Controls.Add(this.helpPictureBox);
            this.mainTitlePanel.Controls.Add(this.navPictureBox);
            this.mainTitlePanel.Controls.Add(this.dongleFileLabel);
            this.mainTitlePanel.Controls.Add(this.mainTitleLabel);
            this.mainTitlePanel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.mainTitlePanel, "mainTitlePanel");
            this.mainTitlePanel.Name = "mainTitlePanel";
            this.mainTitlePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.wizardPanel_Paint);
            // 
            // helpPictureBox
            // 
            resources.ApplyResources(this.helpPictureBox, "helpPictureBox");
            this.helpPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.helpPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.helpPictureBox.Image = global::MIVEZA.License.UI.ResourceImages.NavHelp_24x24;
            this.helpPictureBox.Name = "helpPictureBox";
            this.helpPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.helpPictureBox, resources.GetString("helpPictureBox.ToolTip"));
            this.helpPictureBox.Click += new System.EventHandler(this.helpPictureBox_Click);
            // 
            // navPictureBox
            // 
            this.navPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.navPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.navPictureBox.Image = global::MIVEZA.License.UI.ResourceImages.NavLeft_24x24;
            resources.ApplyResources(this.navPictureBox, "navPictureBox");
            this.navPictureBox.Name = "navPictureBox";
            this.navPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.navPictureBox, resources.GetString("navPictureBox.ToolTip"));
            this.navPictureBox.Click += new System.EventHandler(this.navPictureBox_Click);
            // 
            // dongleFileLabel
            // 
            resources.ApplyResources(this.dongleFileLabel, "dongleFileLabel");
            this.dongleFileLabel.BackColor = System.Drawing.Color.Transparent;
            this.dongleFileLabel.ForeColor = System.Drawing.Color.White;
            this.dongleFileLabel.Name = "dongleFileLabel";
            // 
            // mainTitleLabel
            // 
            resources.ApplyResources(this.mainTitleLabel, "mainTitleLabel");
            this.mainTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.mainTitleLabel.ForeColor = System.Drawing.Color.White;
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
            this.numericUpDown.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown.Name = "numericUpDown";
            this.toolTip.SetToolTip(this.numericUpDown, resources.GetString("numericUpDown.ToolTip"));
            this.numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // leftButton
            // 
            resources.ApplyResources(this.leftButton, "leftButton");
            this.leftButton.Image = global::MIVEZA.License.UI.ResourceImages.ArrowLeft_16x16;
            this.leftButton.Name = "leftButton";
            this.toolTip.SetToolTip(this.leftButton, resources.GetString("leftButton.ToolTip"));
            this.leftButton.UseVisualStyleBackColor = true;
            this.leftButton.Click += new System.EventHandler(this.leftButton_Click);
            // 
            // leftAutoButton
            // 
            resources.ApplyResources(this.leftAutoButton, "leftAutoButton");
            this.leftAutoButton.Image = global::MIVEZA.License.UI.ResourceImages.ArrowLeftAuto_16x16;
            this.leftAutoButton.Name = "leftAutoButton";
            this.toolTip.SetToolTip(this.leftAutoButton, resources.GetString("leftAutoButton.ToolTip"));
            this.leftAutoButton.UseVisualStyleBackColor = true;
            this.leftAutoButton.Click += new System.EventHandler(this.leftAutoButton_Click);
            // 
            // rightButton
            // 
            resources.ApplyResources(this.rightButton, "rightButton");
            this.rightButton.Image = global::MIVEZA.License.UI.ResourceImages.ArrowRight_16x16;
            this.rightButton.Name = "rightButton";
            this.toolTip.SetToolTip(this.rightButton, resources.GetString("rightButton.ToolTip"));
            this.rightButton.UseVisualStyleBackColor = true;
            this.rightButton.Click += new System.EventHandler(this.rightButton_Click);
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
            this.localLicensesListView.BackColor = System.Drawing.SystemColors.Window;
            this.localLicensesListView.FullRowSelect = true;
            this.localLicensesListView.HideSelection = false;
            this.localLicensesListView.Name = "localLicensesListView";
            this.localLicensesListView.ShowItemToolTips = true;
            this.localLicensesListView.UseCompatibleStateImageBehavior = false;
            this.localLicensesListView.View = System.Windows.Forms.View.Details;
            this.localLicensesListView.Filled += new System.EventHandler(this.localLicensesListView_Filled);
            this.localLicensesListView.SelectedIndexChanged += new System.EventHandler(this.localLicensesListView_SelectedIndexChanged);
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
            this.serverPictureBox.Image = global::MIVEZA.License.UI.ResourceImages.Server_24x24;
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
            this.serverComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.serverComboBox.FormattingEnabled = true;
            this.serverComboBox.Name = "serverComboBox";
            this.serverComboBox.SelectedIndexChanged += new System.EventHandler(this.serverComboBox_SelectedIndexChanged);
            // 
            // serverLicensesListView
            // 
            resources.ApplyResources(this.serverLicensesListView, "serverLicensesListView");
            this.serverLicensesListView.BackColor = System.Drawing.SystemColors.Window;
            this.serverLicensesListView.FullRowSelect = true;
            this.serverLicensesListView.HideSelection = false;
            this.serverLicensesListView.Name = "serverLicensesListView";
            this.serverLicensesListView.ShowItemToolTips = true;
            this.serverLicensesListView.UseCompatibleStateImageBehavior = false;
            this.serverLicensesListView.View = System.Windows.Forms.View.Details;
            this.serverLicensesListView.Filled += new System.EventHandler(this.serverLicensesListView_Filled);
            this.serverLicensesListView.SelectedIndexChanged += new System.EventHandler(this.serverLicensesListView_SelectedIndexChanged);
            // 
            // activateLicenseButton
            // 
            resources.ApplyResources(this.activateLicenseButton, "activateLicenseButton");
            this.activateLicenseButton.Name = "activateLicenseButton";
            this.activateLicenseButton.UseVisualStyleBackColor = true;
            this.activateLicenseButton.Click += new System.EventHandler(this.activateLicenseButton_Click);
            // 
            // backLinkLabel
            // 
            resources.ApplyResources(this.backLinkLabel, "backLinkLabel");
            this.backLinkLabel.Image = global::MIVEZA.License.UI.ResourceImages.GreenArrow_17x17;
            this.backLinkLabel.Name = "backLinkLabel";
            this.backLinkLabel.TabStop = true;
            this.backLinkLabel.UseCompatibleTextRendering = true;
            this.backLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.backLinkLabel_LinkClicked);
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
            // CreateLicenseFilePageUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.progressPanel);
            this.Controls.Add(this.activateLicenseButton);
            this.Controls.Add(this.backLinkLabel);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.mainTitlePanel);
            this.Name = "CreateLicenseFilePageUserControl";
            this.Resize += new System.EventHandler(this.CreateLicenseFilePageUserControl_Resize);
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
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
