namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	partial class OptionsDialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox grpServerBrowser;
		private System.Windows.Forms.RadioButton rbOpcPropertiesNo;
		private System.Windows.Forms.RadioButton rbOpcPropertiesYes;
		private System.Windows.Forms.GroupBox grpItems;
		private System.Windows.Forms.GroupBox grpEvents;
		private System.Windows.Forms.GroupBox grpHistory;
		private System.Windows.Forms.Label lblShowOpcProperties;
		private System.Windows.Forms.TextBox tbFolderUpdateRate;
		private System.Windows.Forms.ComboBox cmbFolderRefreshMode;
		private System.Windows.Forms.Label lblFolderUpdateRate;
		private System.Windows.Forms.Label lblFolderRefreshMode;
		private System.Windows.Forms.Label lblEventsEntries;
		private System.Windows.Forms.TextBox tbEventsEntries;
		private Line lineHistory2;
		private System.Windows.Forms.TextBox tbHistoryEntries;
		private System.Windows.Forms.Label lblHistoryEntries;
		private System.Windows.Forms.CheckBox chkHistoryLog;
		private System.Windows.Forms.TextBox tbHistoryLog;
		private System.Windows.Forms.Label lblHistoryLog;
		private System.Windows.Forms.GroupBox grpHelp;
		private System.Windows.Forms.ComboBox cmbHelp;
		private System.Windows.Forms.Label lblHelp;

		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpServerBrowser = new System.Windows.Forms.GroupBox();
            this.lblShowOpcProperties = new System.Windows.Forms.Label();
            this.rbOpcPropertiesNo = new System.Windows.Forms.RadioButton();
            this.rbOpcPropertiesYes = new System.Windows.Forms.RadioButton();
            this.grpItems = new System.Windows.Forms.GroupBox();
            this.tbFolderUpdateRate = new System.Windows.Forms.TextBox();
            this.cmbFolderRefreshMode = new System.Windows.Forms.ComboBox();
            this.lblFolderUpdateRate = new System.Windows.Forms.Label();
            this.lblFolderRefreshMode = new System.Windows.Forms.Label();
            this.grpEvents = new System.Windows.Forms.GroupBox();
            this.tbEventsEntries = new System.Windows.Forms.TextBox();
            this.lblEventsEntries = new System.Windows.Forms.Label();
            this.grpHistory = new System.Windows.Forms.GroupBox();
            this.tbHistoryLog = new System.Windows.Forms.TextBox();
            this.lblHistoryLog = new System.Windows.Forms.Label();
            this.chkHistoryLog = new System.Windows.Forms.CheckBox();
            this.tbHistoryEntries = new System.Windows.Forms.TextBox();
            this.lblHistoryEntries = new System.Windows.Forms.Label();
            this.grpHelp = new System.Windows.Forms.GroupBox();
            this.lblHelp = new System.Windows.Forms.Label();
            this.cmbHelp = new System.Windows.Forms.ComboBox();
            this.lineHistory2 = new VALVINOR.OPC.Monitor.Auxiliaries.Line();
            this.grpServerBrowser.SuspendLayout();
            this.grpItems.SuspendLayout();
            this.grpEvents.SuspendLayout();
            this.grpHistory.SuspendLayout();
            this.grpHelp.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpServerBrowser
            // 
            this.grpServerBrowser.Controls.Add(this.lblShowOpcProperties);
            this.grpServerBrowser.Controls.Add(this.rbOpcPropertiesNo);
            this.grpServerBrowser.Controls.Add(this.rbOpcPropertiesYes);
            resources.ApplyResources(this.grpServerBrowser, "grpServerBrowser");
            this.grpServerBrowser.Name = "grpServerBrowser";
            this.grpServerBrowser.TabStop = false;
            // 
            // lblShowOpcProperties
            // 
            resources.ApplyResources(this.lblShowOpcProperties, "lblShowOpcProperties");
            this.lblShowOpcProperties.Name = "lblShowOpcProperties";
            // 
            // rbOpcPropertiesNo
            // 
            resources.ApplyResources(this.rbOpcPropertiesNo, "rbOpcPropertiesNo");
            this.rbOpcPropertiesNo.Name = "rbOpcPropertiesNo";
            this.rbOpcPropertiesNo.TabStop = true;
            this.rbOpcPropertiesNo.UseVisualStyleBackColor = true;
            // 
            // rbOpcPropertiesYes
            // 
            resources.ApplyResources(this.rbOpcPropertiesYes, "rbOpcPropertiesYes");
            this.rbOpcPropertiesYes.Name = "rbOpcPropertiesYes";
            this.rbOpcPropertiesYes.TabStop = true;
            this.rbOpcPropertiesYes.UseVisualStyleBackColor = true;
            // 
            // grpItems
            // 
            this.grpItems.Controls.Add(this.tbFolderUpdateRate);
            this.grpItems.Controls.Add(this.cmbFolderRefreshMode);
            this.grpItems.Controls.Add(this.lblFolderUpdateRate);
            this.grpItems.Controls.Add(this.lblFolderRefreshMode);
            resources.ApplyResources(this.grpItems, "grpItems");
            this.grpItems.Name = "grpItems";
            this.grpItems.TabStop = false;
            // 
            // tbFolderUpdateRate
            // 
            this.tbFolderUpdateRate.HideSelection = false;
            resources.ApplyResources(this.tbFolderUpdateRate, "tbFolderUpdateRate");
            this.tbFolderUpdateRate.Name = "tbFolderUpdateRate";
            // 
            // cmbFolderRefreshMode
            // 
            this.cmbFolderRefreshMode.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbFolderRefreshMode.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbFolderRefreshMode.DisplayMember = "Name";
            this.cmbFolderRefreshMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFolderRefreshMode.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFolderRefreshMode, "cmbFolderRefreshMode");
            this.cmbFolderRefreshMode.Name = "cmbFolderRefreshMode";
            this.cmbFolderRefreshMode.ValueMember = "Value";
            // 
            // lblFolderUpdateRate
            // 
            resources.ApplyResources(this.lblFolderUpdateRate, "lblFolderUpdateRate");
            this.lblFolderUpdateRate.Name = "lblFolderUpdateRate";
            // 
            // lblFolderRefreshMode
            // 
            resources.ApplyResources(this.lblFolderRefreshMode, "lblFolderRefreshMode");
            this.lblFolderRefreshMode.Name = "lblFolderRefreshMode";
            // 
            // grpEvents
            // 
            this.grpEvents.Controls.Add(this.tbEventsEntries);
            this.grpEvents.Controls.Add(this.lblEventsEntries);
            resources.ApplyResources(this.grpEvents, "grpEvents");
            this.grpEvents.Name = "grpEvents";
            this.grpEvents.TabStop = false;
            // 
            // tbEventsEntries
            // 
            this.tbEventsEntries.HideSelection = false;
            resources.ApplyResources(this.tbEventsEntries, "tbEventsEntries");
            this.tbEventsEntries.Name = "tbEventsEntries";
            // 
            // lblEventsEntries
            // 
            resources.ApplyResources(this.lblEventsEntries, "lblEventsEntries");
            this.lblEventsEntries.Name = "lblEventsEntries";
            // 
            // grpHistory
            // 
            this.grpHistory.Controls.Add(this.tbHistoryLog);
            this.grpHistory.Controls.Add(this.lblHistoryLog);
            this.grpHistory.Controls.Add(this.chkHistoryLog);
            this.grpHistory.Controls.Add(this.lineHistory2);
            this.grpHistory.Controls.Add(this.tbHistoryEntries);
            this.grpHistory.Controls.Add(this.lblHistoryEntries);
            resources.ApplyResources(this.grpHistory, "grpHistory");
            this.grpHistory.Name = "grpHistory";
            this.grpHistory.TabStop = false;
            // 
            // tbHistoryLog
            // 
            this.tbHistoryLog.HideSelection = false;
            resources.ApplyResources(this.tbHistoryLog, "tbHistoryLog");
            this.tbHistoryLog.Name = "tbHistoryLog";
            // 
            // lblHistoryLog
            // 
            resources.ApplyResources(this.lblHistoryLog, "lblHistoryLog");
            this.lblHistoryLog.Name = "lblHistoryLog";
            // 
            // chkHistoryLog
            // 
            resources.ApplyResources(this.chkHistoryLog, "chkHistoryLog");
            this.chkHistoryLog.Name = "chkHistoryLog";
            this.chkHistoryLog.UseVisualStyleBackColor = true;
            this.chkHistoryLog.CheckedChanged += new System.EventHandler(this.chkHistoryLog_CheckedChanged);
            // 
            // tbHistoryEntries
            // 
            this.tbHistoryEntries.HideSelection = false;
            resources.ApplyResources(this.tbHistoryEntries, "tbHistoryEntries");
            this.tbHistoryEntries.Name = "tbHistoryEntries";
            // 
            // lblHistoryEntries
            // 
            resources.ApplyResources(this.lblHistoryEntries, "lblHistoryEntries");
            this.lblHistoryEntries.Name = "lblHistoryEntries";
            // 
            // grpHelp
            // 
            this.grpHelp.Controls.Add(this.cmbHelp);
            this.grpHelp.Controls.Add(this.lblHelp);
            resources.ApplyResources(this.grpHelp, "grpHelp");
            this.grpHelp.Name = "grpHelp";
            this.grpHelp.TabStop = false;
            // 
            // lblHelp
            // 
            resources.ApplyResources(this.lblHelp, "lblHelp");
            this.lblHelp.Name = "lblHelp";
            // 
            // cmbHelp
            // 
            this.cmbHelp.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbHelp.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbHelp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHelp.FormattingEnabled = true;
            resources.ApplyResources(this.cmbHelp, "cmbHelp");
            this.cmbHelp.Name = "cmbHelp";
            // 
            // lineHistory2
            // 
            resources.ApplyResources(this.lineHistory2, "lineHistory2");
            this.lineHistory2.MaximumSize = new System.Drawing.Size(0, 2);
            this.lineHistory2.MinimumSize = new System.Drawing.Size(10, 2);
            this.lineHistory2.Name = "lineHistory2";
            // 
            // OptionsDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.grpHelp);
            this.Controls.Add(this.grpHistory);
            this.Controls.Add(this.grpEvents);
            this.Controls.Add(this.grpItems);
            this.Controls.Add(this.grpServerBrowser);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grpServerBrowser.ResumeLayout(false);
            this.grpServerBrowser.PerformLayout();
            this.grpItems.ResumeLayout(false);
            this.grpItems.PerformLayout();
            this.grpEvents.ResumeLayout(false);
            this.grpEvents.PerformLayout();
            this.grpHistory.ResumeLayout(false);
            this.grpHistory.PerformLayout();
            this.grpHelp.ResumeLayout(false);
            this.grpHelp.PerformLayout();
            this.ResumeLayout(false);

		}
	}
}
