/*
 * Shows a topmost "please wait" form on its own thread while the calling thread keeps working.
 * ShowWaitMessage starts that thread only if none is running, so a second call while the form is
 * shown does nothing. The worker shows the form and pumps messages until the shared _trigger flag
 * becomes true. HideWaitMessage sets the flag and blocks until the worker clears it after closing
 * the form. Calls are meant to be paired.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	public class WaitMessageForm : System.Windows.Forms.Form
	{
		#region Static Variables

		static private WaitMessageForm	_instance;
		static private Thread			_thread;
		/// <summary>
		/// Declared volatile so each thread's polling loop sees the other thread's writes to the
		/// flag.
		/// </summary>
		static private volatile bool	_trigger;

		#endregion

		#region Other Variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.PictureBox pictureBox1;
		#endregion

		#region Constructor

		public WaitMessageForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Static Methods

		static public void ShowWaitMessage(string reason, IWin32Window owner)
		{
			if (_thread == null)
			{
				// reset trigger before the worker starts, so a hide that comes first is not lost
				_trigger = false;
				_thread = new Thread(new ParameterizedThreadStart(WaitMessageForm.ThreadShowWaitMessage));
				_thread.Start(reason);
			}
		}

		/// <summary>
		/// Does nothing if no form is shown. Otherwise it blocks the caller until the worker has
		/// closed and disposed the form.
		/// </summary>
		static public void HideWaitMessage()
		{
			if (_thread != null)
			{
				_trigger = true;

				//Wait for thread to close
				while (_trigger) ;

				_thread = null;
			}
		}

		#endregion

		#region Clean up Methods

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
		#endregion

		#region Static Threaded Methods

		static private void ThreadShowWaitMessage(object tmpPar)
		{
			//Create form instance
			_instance = new WaitMessageForm();
			_instance.lblMessage.Text = tmpPar as string;
			_instance.TopMost = true;
			_instance.Show();

			//Wait until thread trigger is set
			while (!_trigger)
			{
				Thread.Sleep(10);
				// The worker thread has no message loop of its own, so DoEvents keeps the form
				// painting and responsive.
				Application.DoEvents();
			}

			//Close window and dispose
			_instance.Close();
			_instance.Dispose();
			_instance = null;
			// Clearing the flag is the signal that ends HideWaitMessage's wait loop, so it must
			// come after the form is closed and disposed.
			_trigger = false;
		}

		#endregion

		private void InitializeComponent()
		{
            this.lblMessage = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(70, 17);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(337, 37);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Wait Reason Message";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::VALVINOR.OPC.Monitor.Auxiliaries.Properties.Resources.mozilla_giallo;
            this.pictureBox1.Location = new System.Drawing.Point(12, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(39, 37);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // WaitMessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(421, 72);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitMessageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
	}
}
