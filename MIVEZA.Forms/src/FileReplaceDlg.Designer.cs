namespace MIVEZA.Forms
{
	using System.Drawing;

	partial class FileReplaceDlg
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnNo;
		private System.Windows.Forms.Button btnNoAll;
		private System.Windows.Forms.Button btnYes;
		private System.Windows.Forms.Button btnYesAll;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.Label lblMode;
		private System.Windows.Forms.Label lblNewSize;
		private System.Windows.Forms.Label lblNewTime;
		private System.Windows.Forms.Label lblOldSize;
		private System.Windows.Forms.Label lblOldTime;
		private System.Windows.Forms.Label lblQuestionOne;
		private System.Windows.Forms.Label lblQuestionTwo;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pbLogo;
		private System.Windows.Forms.PictureBox pbNewFile;
		private System.Windows.Forms.PictureBox pbOldFile;
		private System.Windows.Forms.PictureBox pictureBox1;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileReplaceDlg));
			this.pbLogo = new System.Windows.Forms.PictureBox();
			this.pbNewFile = new System.Windows.Forms.PictureBox();
			this.pbOldFile = new System.Windows.Forms.PictureBox();
			this.btnYes = new System.Windows.Forms.Button();
			this.btnYesAll = new System.Windows.Forms.Button();
			this.btnNo = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblHeader = new System.Windows.Forms.Label();
			this.lblQuestionOne = new System.Windows.Forms.Label();
			this.lblQuestionTwo = new System.Windows.Forms.Label();
			this.lblOldSize = new System.Windows.Forms.Label();
			this.lblOldTime = new System.Windows.Forms.Label();
			this.lblNewSize = new System.Windows.Forms.Label();
			this.lblNewTime = new System.Windows.Forms.Label();
			this.btnNoAll = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.lblMode = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbNewFile)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbOldFile)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pbLogo
			// 
			resources.ApplyResources(this.pbLogo, "pbLogo");
			this.pbLogo.Name = "pbLogo";
			this.pbLogo.TabStop = false;
			// 
			// pbNewFile
			// 
			resources.ApplyResources(this.pbNewFile, "pbNewFile");
			this.pbNewFile.Name = "pbNewFile";
			this.pbNewFile.TabStop = false;
			// 
			// pbOldFile
			// 
			resources.ApplyResources(this.pbOldFile, "pbOldFile");
			this.pbOldFile.Name = "pbOldFile";
			this.pbOldFile.TabStop = false;
			// 
			// btnYes
			// 
			resources.ApplyResources(this.btnYes, "btnYes");
			this.btnYes.Name = "btnYes";
			// 
			// btnYesAll
			// 
			resources.ApplyResources(this.btnYesAll, "btnYesAll");
			this.btnYesAll.Name = "btnYesAll";
			// 
			// btnNo
			// 
			resources.ApplyResources(this.btnNo, "btnNo");
			this.btnNo.Name = "btnNo";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// lblHeader
			// 
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.Name = "lblHeader";
			// 
			// lblQuestionOne
			// 
			resources.ApplyResources(this.lblQuestionOne, "lblQuestionOne");
			this.lblQuestionOne.Name = "lblQuestionOne";
			// 
			// lblQuestionTwo
			// 
			resources.ApplyResources(this.lblQuestionTwo, "lblQuestionTwo");
			this.lblQuestionTwo.Name = "lblQuestionTwo";
			// 
			// lblOldSize
			// 
			resources.ApplyResources(this.lblOldSize, "lblOldSize");
			this.lblOldSize.Name = "lblOldSize";
			// 
			// lblOldTime
			// 
			resources.ApplyResources(this.lblOldTime, "lblOldTime");
			this.lblOldTime.Name = "lblOldTime";
			// 
			// lblNewSize
			// 
			resources.ApplyResources(this.lblNewSize, "lblNewSize");
			this.lblNewSize.Name = "lblNewSize";
			// 
			// lblNewTime
			// 
			resources.ApplyResources(this.lblNewTime, "lblNewTime");
			this.lblNewTime.Name = "lblNewTime";
			// 
			// btnNoAll
			// 
			resources.ApplyResources(this.btnNoAll, "btnNoAll");
			this.btnNoAll.Name = "btnNoAll";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.lblMode);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = Images.Confirm;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lblMode
			// 
			resources.ApplyResources(this.lblMode, "lblMode");
			this.lblMode.Name = "lblMode";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// FileReplaceDlg
			// 
			this.AcceptButton = this.btnYes;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pbLogo);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnNoAll);
			this.Controls.Add(this.lblNewTime);
			this.Controls.Add(this.lblNewSize);
			this.Controls.Add(this.lblOldTime);
			this.Controls.Add(this.lblOldSize);
			this.Controls.Add(this.lblQuestionTwo);
			this.Controls.Add(this.lblQuestionOne);
			this.Controls.Add(this.lblHeader);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYesAll);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.pbOldFile);
			this.Controls.Add(this.pbNewFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FileReplaceDlg";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbNewFile)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbOldFile)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
