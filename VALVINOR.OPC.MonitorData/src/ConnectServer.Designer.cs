using System;
using System.Drawing;
using System.ComponentModel;

namespace VALVINOR.OPC.MonitorData
{
	#region Definition of class ConnectServer

	partial class ConnectServer
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblConnect;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.RadioButton rbLocal;
		private System.Windows.Forms.RadioButton rbRemote;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.ComboBox cmbLocation;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VALVINOR.OPC.MonitorData.ConnectServer));
            this.lblConnect = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.rbLocal = new System.Windows.Forms.RadioButton();
            this.rbRemote = new System.Windows.Forms.RadioButton();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.cmbLocation = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblConnect
            // 
            resources.ApplyResources(this.lblConnect, "lblConnect");
            this.lblConnect.Name = "lblConnect";
            // 
            // lblLocation
            // 
            resources.ApplyResources(this.lblLocation, "lblLocation");
            this.lblLocation.Name = "lblLocation";
            // 
            // rbLocal
            // 
            resources.ApplyResources(this.rbLocal, "rbLocal");
            this.rbLocal.Checked = true;
            this.rbLocal.Name = "rbLocal";
            this.rbLocal.TabStop = true;
            this.rbLocal.UseVisualStyleBackColor = true;
            // 
            // rbRemote
            // 
            resources.ApplyResources(this.rbRemote, "rbRemote");
            this.rbRemote.Name = "rbRemote";
            this.rbRemote.UseVisualStyleBackColor = true;
            this.rbRemote.CheckedChanged += new System.EventHandler(this.rbRemote_CheckedChanged);
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // cmbLocation
            // 
            this.cmbLocation.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmbLocation.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.cmbLocation, "cmbLocation");
            this.cmbLocation.FormattingEnabled = true;
            this.cmbLocation.Name = "cmbLocation";
            // 
            // ConnectServer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.cmbLocation);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.rbRemote);
            this.Controls.Add(this.rbLocal);
            this.Controls.Add(this.lblLocation);
            this.Controls.Add(this.lblConnect);
            this.DoubleBuffered = true;
            this.Name = "ConnectServer";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ConnectServer_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConnectServer_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
	#endregion // Definition of class ConnectServer
}
