using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MIVEZA.Docking.Menus;
using MIVEZA.TreeView;
using VALVINOR.OPC.Monitor.Auxiliaries;
using VALVINOR.OPC.MonitorData;

namespace VALVINOR.OPC.Monitor.Controls
{
	/// <summary>
	/// The monitor's shell: the menus, tool bar and status bar, the server browser and properties panes, the workbook and
	/// the output pane; the project (new, open, save, recent files), the options, and the operations that other programs
	/// ask for through the remoting interface.
	/// </summary>
	public class Desktop : UserControl
	{
		private const string Extension = "omp";
		private readonly ServerBrowser serverBrowser = new ServerBrowser { Dock = DockStyle.Fill };
		private readonly PropertiesWindow properties = new PropertiesWindow { Dock = DockStyle.Fill };
		private readonly MainWindow workbook = new MainWindow { Dock = DockStyle.Fill };
		private readonly OutputControl output = new OutputControl { Dock = DockStyle.Fill };
		private readonly SplitContainer leftRight = new SplitContainer { Dock = DockStyle.Fill, Name = "leftRight" };
		private readonly SplitContainer browserProperties = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Name = "browserProperties" };
		private readonly SplitContainer workbookOutput = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Name = "workbookOutput" };
		private readonly ToolStripStatusLabel statusText = new ToolStripStatusLabel();
		private readonly MenuCommand recentFiles = new MenuCommand("");
		private string currentFileName = "";
		private bool projectModified;

		public event EventHandler CurrentFileNameChanged;
		public event EventHandler ProjectModifiedChanged;
		public event EventHandler RestoreWindowLayout;

		public Desktop()
		{
			leftRight.Panel1.Controls.Add(browserProperties);
			leftRight.Panel2.Controls.Add(workbookOutput);
			browserProperties.Panel1.Controls.Add(serverBrowser);
			browserProperties.Panel2.Controls.Add(properties);
			workbookOutput.Panel1.Controls.Add(workbook);
			workbookOutput.Panel2.Controls.Add(output);

			var menu = new MenuStrip();
			var file = Menu(menu.Items, Properties.Resources.MenuFile);
			Menu(file.DropDownItems, Properties.Resources.MenuFileNew, (s, e) => NewProject(true));
			Menu(file.DropDownItems, Properties.Resources.MenuFileOpen, (s, e) => OpenProject());
			Menu(file.DropDownItems, Properties.Resources.MenuFileSave, (s, e) => SaveProject(false, false));
			Menu(file.DropDownItems, Properties.Resources.MenuFileSaveAs, (s, e) => SaveProject(true, false));
			var recent = Menu(file.DropDownItems, Properties.Resources.MenuFileRecentFiles);
			recent.DropDownItems.Add("");
			recent.DropDownOpening += (s, e) => ShowRecentFiles(recent);
			Menu(file.DropDownItems, Properties.Resources.MenuFileExit, (s, e) => FindForm()?.Close());
			var server = Menu(menu.Items, Properties.Resources.MenuServer);
			Menu(server.DropDownItems, Properties.Resources.MenuServerAdd, (s, e) => serverBrowser.AddServer());
			Menu(server.DropDownItems, Properties.Resources.MenuServerRemove, (s, e) => serverBrowser.RemoveServer());
			Menu(server.DropDownItems, Properties.Resources.MenuServerConnect, (s, e) => serverBrowser.ConnectServer());
			Menu(server.DropDownItems, Properties.Resources.MenuServerRefresh, (s, e) => serverBrowser.RefreshServer());
			var items = Menu(menu.Items, Properties.Resources.MenuItems);
			Menu(items.DropDownItems, Properties.Resources.MenuItemsRead, (s, e) => ReadItems());
			var tools = Menu(menu.Items, Properties.Resources.MenuTools);
			Menu(tools.DropDownItems, Properties.Resources.MenuToolsOptions, (s, e) => new OptionsDialog().ShowDialog());
			Menu(tools.DropDownItems, Properties.Resources.MenuToolsRestoreLayout, (s, e) => RestoreWindowLayout?.Invoke(this, EventArgs.Empty));

			var toolBar = new ToolStrip();
			toolBar.Items.Add(Properties.Resources.MenuFileNew, Resources.GetBitmap(25), (s, e) => NewProject(true));
			toolBar.Items.Add(Properties.Resources.MenuFileOpen, Resources.GetBitmap(26), (s, e) => OpenProject());
			toolBar.Items.Add(Properties.Resources.MenuFileSave, Resources.GetBitmap(27), (s, e) => SaveProject(false, false));
			var status = new StatusStrip();
			status.Items.Add(statusText);

			Controls.Add(leftRight);
			Controls.Add(toolBar);
			Controls.Add(menu);
			Controls.Add(status);

			serverBrowser.AddItems += (s, e) => workbook.ItemView.InsertNodes(serverBrowser.CreateSelectedItemNodes());
			serverBrowser.TooltipChanged += (s, e) => statusText.Text = e.Message;
			workbook.TooltipChanged += (s, e) => statusText.Text = e.Message;
			workbook.ProjectModified += (s, e) => ProjectModified = true;
			GlobalEvents.ServerAdded += (s, e) => ProjectModified = true;
			GlobalEvents.ServerRemoved += (s, e) => ProjectModified = true;
			RecentFiles.Init(recentFiles);
			LoadDockingConfig();
		}

		/// <summary>The tree-grid that a view shows.</summary>
		private static MIVEZA.TreeView.Control TreeOf(System.Windows.Forms.Control view)
		{
			return view.Controls.OfType<MIVEZA.TreeView.Control>().First();
		}

		private static ToolStripMenuItem Menu(ToolStripItemCollection parent, string text, EventHandler click = null)
		{
			var item = new ToolStripMenuItem(text);
			if (click != null)
				item.Click += click;
			parent.Add(item);
			return item;
		}

		private void ShowRecentFiles(ToolStripMenuItem recent)
		{
			recent.DropDownItems.Clear();
			foreach (MenuCommand command in recentFiles.MenuCommands)
			{
				string path = command.Tag as string;
				var item = new ToolStripMenuItem(command.Text) { Enabled = command.Enabled, ToolTipText = command.Description };
				item.Click += (s, e) => OpenProject(path);
				recent.DropDownItems.Add(item);
			}
		}

		/// <summary>The project file's path; "" for a new project.</summary>
		public string CurrentFileName
		{
			get { return currentFileName; }
			private set
			{
				currentFileName = value;
				CurrentFileNameChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>Whether the project has changed since it was opened or saved.</summary>
		public bool ProjectModified
		{
			get { return projectModified; }
			private set
			{
				if (value == projectModified)
					return;
				projectModified = value;
				ProjectModifiedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		#region Project

		public void NewProject()
		{
			NewProject(true);
		}

		/// <summary>Empties the views and lets the servers go; asks first to save a changed project when askSave.</summary>
		public void NewProject(bool askSave)
		{
			if (askSave && ProjectModified && !AskSave())
				return;
			workbook.ClearItemView(true);
			workbook.ClearAlarmView();
			workbook.ClearEventView();
			workbook.ClearHistoryView();
			serverBrowser.Clear();
			CurrentFileName = "";
			ProjectModified = false;
		}

		/// <summary>Asks whether to save the changed project; false when the user cancels or the save fails.</summary>
		private bool AskSave()
		{
			string name = CurrentFileName == "" ? Properties.Settings.Default.DefaultProjectName : CurrentFileName;
			DialogResult answer = MessageBox.Show(this, Properties.Resources.ProjectAskSave + " " + name + "?", Application.ProductName,
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
			return answer == DialogResult.No || (answer == DialogResult.Yes && SaveProject(false, false));
		}

		private void OpenProject()
		{
			using (var dialog = new OpenFileDialog { Filter = "*." + Extension + "|*." + Extension, InitialDirectory = Properties.Settings.Default.LastUsedSavePath })
				if (dialog.ShowDialog(this) == DialogResult.OK)
					OpenProject(dialog.FileName);
		}

		/// <summary>Opens a project file (versions 1.0 to 1.2): its servers and its item view's folders and items.</summary>
		public bool OpenProject(string path)
		{
			if (ProjectModified && !AskSave())
				return false;
			NewProject(false);
			NodeCollection nodes;
			string opened = FileHandling.LoadXmlFile(path, out nodes, this);
			WaitMessageForm.HideWaitMessage();
			if (opened == "")
				return false;
			workbook.ClearItemView(false);
			if (nodes != null)
			{
				workbook.ItemView.InsertNodes(nodes);
				foreach (Node folder in nodes)
					if ((folder.UserData as BrowseItem)?.Properties?.Contains("IsExpanded") == true && (bool)((BrowseItem)folder.UserData).Properties["IsExpanded"].Value)
						folder.Expand();
			}
			RecentFiles.AddFile(path);
			CurrentFileName = path;
			ProjectModified = false;
			return true;
		}

		/// <summary>
		/// Saves the project to its file, or with a save dialog when saveAs or when it has none; a silent save of a project
		/// without a file goes to the default name in the last folder. True when it was saved.
		/// </summary>
		public bool SaveProject(bool saveAs, bool silent)
		{
			bool ask = !silent && (saveAs || CurrentFileName == "");
			string folder = CurrentFileName == "" ? Properties.Settings.Default.LastUsedSavePath : Path.GetDirectoryName(CurrentFileName);
			string name = CurrentFileName == "" ? Properties.Settings.Default.DefaultProjectName : Path.GetFileName(CurrentFileName);
			string saved = FileHandling.SaveNodeCollectionAs(folder, name, Extension, ask, TreeOf(workbook.ItemView).Nodes, TreeOf(serverBrowser).Nodes, this);
			WaitMessageForm.HideWaitMessage();
			if (string.IsNullOrEmpty(saved) || !File.Exists(saved))
				return false;
			Properties.Settings.Default.LastUsedSavePath = Path.GetDirectoryName(saved);
			RecentFiles.AddFile(saved);
			CurrentFileName = saved;
			ProjectModified = false;
			return true;
		}

		#endregion

		#region Closing

		/// <summary>Stops the views' work and lets the servers go.</summary>
		public void Shutdown()
		{
			workbook.ItemView.Shutdown();
			serverBrowser.Clear();
		}

		private static string DockingConfigFile
		{
			get { return Path.Combine(CustomSettingsProvider.SettingsDirectory, "Docking.config"); }
		}

		/// <summary>Stores the panes' splitter places.</summary>
		public void SaveDockingConfigToFile()
		{
			var document = new XmlDocument();
			var root = document.AppendChild(document.CreateElement("Docking"));
			foreach (var split in new[] { leftRight, browserProperties, workbookOutput })
			{
				var element = (XmlElement)root.AppendChild(document.CreateElement("Splitter"));
				element.SetAttribute("Name", split.Name);
				element.SetAttribute("Distance", split.SplitterDistance.ToString());
			}
			Directory.CreateDirectory(Path.GetDirectoryName(DockingConfigFile));
			document.Save(DockingConfigFile);
		}

		private void LoadDockingConfig()
		{
			if (!File.Exists(DockingConfigFile))
				return;
			var document = new XmlDocument { XmlResolver = null };
			document.Load(DockingConfigFile);
			foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("Splitter"))
			{
				var split = new[] { leftRight, browserProperties, workbookOutput }.FirstOrDefault(s => s.Name == element.GetAttribute("Name"));
				int distance;
				if (split != null && int.TryParse(element.GetAttribute("Distance"), out distance) && distance > 0)
					split.SplitterDistance = distance;
			}
		}

		public void SaveSettings()
		{
			Properties.Settings.Default.Save();
		}

		#endregion

		#region Operations for other programs

		/// <summary>Connects a data server of a computer and shows it in the server browser.</summary>
		public void ConnectServer(string serverName, string location)
		{
			if (serverBrowser.GetServer(serverName, location) == null)
				new Server(serverName, location, true, false, true);
		}

		public bool SelectNode(string nodePath, bool incremental)
		{
			return workbook.ItemView.SelectNode(nodePath, incremental);
		}

		public bool SelectNodes(StringCollection nodePaths, bool incremental)
		{
			return workbook.ItemView.SelectNodes(nodePaths, incremental);
		}

		public void ClearSelection()
		{
			TreeOf(workbook.ItemView).DeselectAll();
		}

		/// <summary>Adds a folder at the top level of the item view with the given update rate.</summary>
		public void CreateFolder(string folderName, int updateRate)
		{
			Node folder = workbook.ItemView.AddFolder(folderName, false, true);
			if (folder != null)
				SetFolderUpdateRates(new[] { folder }, updateRate);
		}

		/// <summary>Sets the update rate of the selected folders.</summary>
		public bool SetUpdateRate(int updateRate)
		{
			Node[] folders = TreeOf(workbook.ItemView).SelectedNodes.Where(n => (n.UserData as BrowseItem)?.IsFolder == true).ToArray();
			SetFolderUpdateRates(folders, updateRate);
			return folders.Length > 0;
		}

		/// <summary>
		/// Sets the folders' update rate as the properties pane does: each folder keeps it as its property (shown in the
		/// pane, saved with the project) and gives it to its items.
		/// </summary>
		private void SetFolderUpdateRates(Node[] folders, int updateRate)
		{
			foreach (Node folder in folders)
			{
				((BrowseItem)folder.UserData).Properties["UpdateRate"].Value = updateRate;
				workbook.ItemView.SetProperty(folder, "UpdateRate", updateRate);
			}
			properties.UpdateProperties(TreeOf(workbook.ItemView));
		}

		public bool AddItem(string serverName, string location, string itemPath)
		{
			return AddItems(serverName, location, new StringCollection { itemPath });
		}

		/// <summary>Adds items of a connected server to the selected folder (or the first one) of the item view.</summary>
		public bool AddItems(string serverName, string location, StringCollection itemPaths)
		{
			IServer server = serverBrowser.GetServer(serverName, location);
			if (server == null || itemPaths == null || itemPaths.Count == 0)
				return false;
			var nodes = new NodeCollection();
			foreach (string path in itemPaths)
			{
				Node node = Common.CreateNode(true, false, 12, -1, -1, path, null);
				IItem item = server.CreateItem(true, false, path, "", path);
				item.IsReadable = true;
				item.IsWriteable = true;
				node.UserData = item;
				node.SetText(0, path);
				node.SetText(3, server.Name);
				nodes.Add(node);
			}
			return workbook.ItemView.InsertNodes(nodes);
		}

		public bool DeleteItems()
		{
			return workbook.ItemView.DeleteSelectedNodes();
		}

		public bool ReadItems()
		{
			return workbook.ItemView.ReadItemsSync();
		}

		/// <summary>Writes the value (IEC text) to every selected item.</summary>
		public bool WriteItems(string valueToWrite)
		{
			IItem[] items = TreeOf(workbook.ItemView).SelectedNodes.Select(n => n.UserData as IItem).Where(i => i != null).ToArray();
			bool written = items.Length > 0;
			foreach (IItem item in items)
				written &= item.WriteValue(valueToWrite);
			return written;
		}

		#endregion
	}
}
