/*
 * Hosts a Desktop control as the main window, restores the window bounds from user settings, and
 * opens a local TCP remoting channel that exposes ControlInterface as a singleton. Desktop events
 * for file-name and modified-flag changes are moved onto the window thread to rebuild the title.
 * On closing, the form asks to save a modified project and, unless the user cancels, shuts the
 * desktop down and stores docking, settings and window bounds. The IObserver members hand each
 * remote command to the desktop on the window thread and pass back its result.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VALVINOR.OPC.Monitor.Auxiliaries;
using VALVINOR.OPC.Monitor.Controls;
using System.Collections;
using System.Collections.Specialized;
using VALVINOR.OPC.Monitor.Remoting;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;

namespace VALVINOR.OPC.Monitor
{
  public partial class MainForm : Form, IObserver
  {
		/// <summary>
		/// Stays null until MainForm_Load runs, and every handler and IObserver member below
		/// dereferences it.
		/// </summary>
		public Desktop _desktop = null;
    
    /// <summary>
    /// Has the same signature as SetAppHeader, so Invoke can run it on the window thread.
    /// </summary>
    private delegate void SetAppHeaderDelegate();
    
    public MainForm()
    {
      InitializeComponent();
			Shown += new EventHandler(MainForm_Shown);
    }

		private void MainForm_Shown(object sender, EventArgs e)
		{
			// Switching TopMost on and then off brings the window to the front once, without
			// keeping it above other windows.
			TopMost = true;
			TopMost = false;
		}

		private String AssemblyProduct
		{
			get
			{
				object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
				// With no product attribute this returns an empty string, so the title would then
				// start with " - ".
				if (attributes.Length == 0)
				{
					return "";
				}
				return ((System.Reflection.AssemblyProductAttribute)attributes[0]).Product;
			}
		}
    
    /// <summary>
    /// Fenster wird geladen.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
			this._desktop = new Controls.Desktop();
      this._desktop.Dock = DockStyle.Fill;

      // Handlers are attached before NewProject is called below, so any change events it raises
      // already reach SetAppHeader.
      this._desktop.CurrentFileNameChanged += this._desktop_CurrentFileNameChanged;
      this._desktop.ProjectModifiedChanged += this._desktop_ProjectModifiedChanged;
      this._desktop.RestoreWindowLayout += this._desktop_RestoreWindowLayout;
      
      this.Text = this.AssemblyProduct;

      Controls.Add(this._desktop);

      // On first run the setting defaults apply: position 0,0, size 1024 by 768, state Maximized.
      this.Left = VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowPositionX;
      this.Top = VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowPositionY;
      this.Width = VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowSizeX;
      this.Height = VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowSizeY;
      this.WindowState = VALVINOR.OPC.Monitor.Properties.Settings.Default.LastWindowState;

			this._desktop.NewProject();

			SplashScreen.HideSplashScreen();

      // .NET Remoting for external apps
      IDictionary channelProperties = new Hashtable();
      // Setting rejectRemoteRequests makes the channel accept connections only from the local
      // machine; the null sink providers select the default formatters.
      channelProperties["port"] = 8080;
      channelProperties["rejectRemoteRequests"] = true;
      TcpChannel channel = new TcpChannel(channelProperties, null, null);
      ChannelServices.RegisterChannel(channel, false);
      // In Singleton mode one ControlInterface instance serves every client call.
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(ControlInterface), "VALVINOR.OPC.Monitor.Remoting", WellKnownObjectMode.Singleton);
      // The form is passed as an IObserver, whose members below marshal each call onto the window
      // thread.
      Cache.Attach(this);
    }
    
    /// <summary>
    /// Wiederherstellen des Fensterlayouts von Benutzer angefordert.
    /// </summary>
    private void _desktop_RestoreWindowLayout(object sender, EventArgs e)
    {
      // The fixed 1024 by 768 rectangle at the origin becomes the restore size once the window is
      // maximized.
      this.Top = 0;
      this.Left = 0;
      this.Width = 1024;
      this.Height = 768;
      this.WindowState = FormWindowState.Maximized;
    }
    
    /// <summary>
    /// DokumentenÄnderung signalisiert.
    /// </summary>
    private void _desktop_ProjectModifiedChanged(object sender, EventArgs e)
    {
      // The event may be raised off the window thread; Invoke blocks until the title has been
      // updated.
      if (this.InvokeRequired)
      {
        this.Invoke(new SetAppHeaderDelegate(this.SetAppHeader));
      }
      else
      {
        this.SetAppHeader();
      }
    }

    /// <summary>
    /// Dateiname geändert signalisiert.
    /// </summary>
    private void _desktop_CurrentFileNameChanged(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new SetAppHeaderDelegate(this.SetAppHeader));
      }
      else
      {
        this.SetAppHeader();
      }
    }
    
    /// <summary>
    /// Setzt Titelzeile der Applikation.
    /// </summary>
    private void SetAppHeader()
    {
			// For example, product "P", file "x" and a modified project give the title "P - x*".
			this.Text = this.AssemblyProduct + " - " + this._desktop.CurrentFileName;
      if (this._desktop.ProjectModified)
      {
        this.Text += "*";
      }
    }
 
    /// <summary>
    /// Fenster wird geschlossen.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Supplies the localised save prompt from the Controls resources.
      System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(Controls.Properties.Resources));

      if (this._desktop.ProjectModified)
      {
        // An empty file name is replaced by the default project name in the prompt.
        DialogResult r = MessageBox.Show(
          this,
          resources.GetString("ProjectAskSave") + " " + (this._desktop.CurrentFileName == "" ? VALVINOR.OPC.Monitor.Controls.Properties.Settings.Default.DefaultProjectName : this._desktop.CurrentFileName) + "?",
          Application.ProductName,
          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

        if (r == DialogResult.Yes)
        {
          // If saving fails, the close is cancelled so the unsaved project stays open; answering
          // No falls through and closes without saving.
          e.Cancel = !this._desktop.SaveProject(false, false);
        }
        else if (r == DialogResult.Cancel)
        {
          e.Cancel = true;
        }
      }

      // A cancelled close skips shutdown and all persistence.
      if (!e.Cancel)
      {
        this._desktop.Shutdown();

        this._desktop.SaveDockingConfigToFile();
        this._desktop.SaveSettings();

        // Fenstergröße und -position speichern
        if (this.WindowState == FormWindowState.Normal)
        {
          VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowPositionX = this.Left;
          VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowPositionY = this.Top;
          VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowSizeX = this.Width;
          VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowSizeY = this.Height;
        }
        else
        {
          // While the window is maximized or minimized, its own bounds describe that state, so
          // RestoreBounds supplies the normal-state rectangle.
          VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowPositionX = this.RestoreBounds.Left;
          VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowPositionY = this.RestoreBounds.Top;
          VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowSizeX = this.RestoreBounds.Width;
          VALVINOR.OPC.Monitor.Properties.Settings.Default.WindowSizeY = this.RestoreBounds.Height;
        }

        // A minimized state is stored as Normal so the next start does not open minimized.
        VALVINOR.OPC.Monitor.Properties.Settings.Default.LastWindowState = this.WindowState == FormWindowState.Minimized ? FormWindowState.Normal : this.WindowState;

        // The properties are written through CustomSettingsProvider, as the setting attributes
        // declare.
        VALVINOR.OPC.Monitor.Properties.Settings.Default.Save();
      }
    }

    #region IObserver Members

    // .NET Remoting Interface-Methods for external Apps: the calls come on the channel's threads and run on the
    // window's thread, which owns the controls.

    void IObserver.ConnectServer(string ServerName, string Location)
    {
      // Invoke blocks the remoting thread until the desktop call finishes, and an exception it
      // throws is rethrown to the caller.
      Invoke(new Action(() => this._desktop.ConnectServer(ServerName, Location)));
    }

    bool IObserver.SelectNode(string NodePath, bool Incremental)
    {
			// Invoke returns object, so the cast unboxes the bool result of the Func.
			return (bool)Invoke(new Func<bool>(() => this._desktop.SelectNode(NodePath, Incremental)));
    }


    bool IObserver.SelectNodes(StringCollection NodePathCollection, bool Incremental)
    {
			return (bool)Invoke(new Func<bool>(() => this._desktop.SelectNodes(NodePathCollection, Incremental)));
    }


    void IObserver.ClearSelection()
    {
			Invoke(new Action(() => this._desktop.ClearSelection()));
    }

    
    void IObserver.CreateFolder(string FolderName, int UpdateRate)
    {
      Invoke(new Action(() => this._desktop.CreateFolder(FolderName, UpdateRate)));
    }


    bool IObserver.SetUpdateRate(int UpdateRate)
    {
			return (bool)Invoke(new Func<bool>(() => this._desktop.SetUpdateRate(UpdateRate)));
    }


    bool IObserver.AddItem(string ServerName, string Location, string ItemPath)
    {
			return (bool)Invoke(new Func<bool>(() => this._desktop.AddItem(ServerName, Location, ItemPath)));
    }


    bool IObserver.AddItems(string ServerName, string Location, StringCollection ItemPathCollection)
    {
			return (bool)Invoke(new Func<bool>(() => this._desktop.AddItems(ServerName, Location, ItemPathCollection)));
    }


    bool IObserver.DeleteItems()
    {
			return (bool)Invoke(new Func<bool>(() => this._desktop.DeleteItems()));
    }

    
    bool IObserver.ReadItems()
    {
			return (bool)Invoke(new Func<bool>(() => this._desktop.ReadItems()));
    }


    bool IObserver.WriteItems(string ValueToWrite)    
    {
			return (bool)Invoke(new Func<bool>(() => this._desktop.WriteItems(ValueToWrite)));
    }

    void IObserver.NewProject()
    {
			// Unlike the parameterless call used on load, this passes false to NewProject.
			Invoke(new Action(() => this._desktop.NewProject(false)));
    }

    #endregion


	}
}
