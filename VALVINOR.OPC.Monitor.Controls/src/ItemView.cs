using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MIVEZA.Docking.Contents;
using MIVEZA.Docking.Menus;
using MIVEZA.Docking;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;
using VALVINOR.OPC.Monitor.Auxiliaries;
using MIVEZA.TreeView;
namespace VALVINOR.OPC.Monitor.Controls
{
	public class ItemView : UserControl
	{
		#region Private Fields

		private ServerBrowser serverBrowser;
		private Dictionary<string, IServer> registeredServer = new Dictionary<string, IServer>();
		private NodeCollection clipboardNodes;

		private Mutex _mutex = new Mutex();
		private Hashtable _backgroundWorkerHashtable = new Hashtable();

		#endregion Private Fields

		#region Events

		public event EventHandler ItemViewChanged;

		private void RaiseItemViewChanged()
		{
			if (ItemViewChanged != null)
				ItemViewChanged(this, EventArgs.Empty);
		}


		public event System.EventHandler SelectionChanged;

		private void RaiseSelectionChanged()
		{
			if (SelectionChanged != null)
				SelectionChanged(this, EventArgs.Empty);
		}

		public event MessageAddedEventHandler TooltipChanged;

		private void RaiseTooltipChanged(string newText)
		{
			if (TooltipChanged != null)
			{
				MessageAddedEventArgs args = new MessageAddedEventArgs(newText);
				TooltipChanged(this, args);
			}
		}

		#endregion Events

		#region Public Fields

		internal ServerBrowser ServerBrowser
		{
			get { return serverBrowser; }
			set
			{
				serverBrowser = value;
			}
		}

		internal MIVEZA.TreeView.Control TreeView
		{
			get	{ return treeview; }
		}

		#endregion Public Fields

		#region Public Members

		public ItemView()
			: base()
		{
			InitializeComponent();
			this.SuspendLayout();

			// create treeview
			treeview = new MIVEZA.TreeView.Control(true);
			treeview.Name = "ItemViewTreeview";
			treeview.IsTable = false;
			treeview.TabIndex = 0;
			treeview.Location = new Point(0, 0);
			treeview.Size = new Size(Width, Height - treeview.Top);
			treeview.ShowHeaders = true;
			treeview.HorizontalScrollbar = true;
			treeview.GridStyle = GridStyle.Both;
			treeview.StructureEdit = true;
			treeview.RetryPaste = true;
			treeview.CellEdit = true;
			treeview.DoubleClickEdit = true;
			treeview.AllowDrop = true;
			treeview.ShowDragHint = true;
			treeview.ShowDefaultToolTips = false;
			treeview.DefaultContextMenu = false;
			treeview.Sortable = false;
			treeview.HideSelection = false;
			treeview.OpenEnded = false;
			InitTreeViewColumns();
			InitContextMenu();
			treeview.ContextMenuPopup += new EventHandler(treeview_ContextMenuPopup);
			treeview.QueryDropNodes += new StructureEditEventHandler(treeview_QueryDropNodes);
			treeview.NodesCutting += new StructureEditEventHandler(treeview_NodesCutting);
			treeview.NodesCut += new StructureEditEventHandler(treeview_NodesCut);
			treeview.NodesDeleting += new StructureEditEventHandler(treeview_NodesDeleting);
			treeview.NodesDeleted += new StructureEditEventHandler(treeview_NodesDeleted);
			treeview.NodesInserting += new InsertEventHandler(treeview_NodesInserting);
			treeview.NodesInserted += new InsertEventHandler(treeview_NodesInserted);
			treeview.KeyDown += new System.Windows.Forms.KeyEventHandler(treeview_KeyDown);
			treeview.QueryToolTip += new ToolTipEventHandler(treeview_QueryToolTip);
			treeview.SelectionChanged += new EventHandler(treeview_SelectionChanged);
			treeview.NodeExpanding += new TreeEventHandler(treeview_NodeExpanding);
			treeview.NodeCollapsing += new TreeEventHandler(treeview_NodeCollapsing);
			treeview.CellEditing += new CellEditEventHandler(treeview_CellEditing);
			treeview.CellEdited += new CellEditEventHandler(treeview_CellEdited);
			treeview.CellEditCancelled += new CellEditEventHandler(treeview_CellEditCancelled);
			treeview.NodesCopying += new StructureEditEventHandler(treeview_NodesCopying);
			Resources.AddIconsToImageList(treeview.NodeBitmapList);
			treeview.CreateControl();
			this.Controls.Add(treeview);

			clipboardNodes = new NodeCollection();

			this.SizeChanged += new EventHandler(ItemView_SizeChanged);

			activeVisibleCollection = new Hashtable();

			// BackgroundWorker
			backgroundWorker = new BackgroundWorker();
			backgroundWorker.WorkerReportsProgress = false;
			backgroundWorker.WorkerSupportsCancellation = true;
			backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
			backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);

			tmrItemsChanged = new System.Windows.Forms.Timer();
			tmrItemsChanged.Interval = 50;
			tmrItemsChanged.Tick += new EventHandler(tmrItemsChanged_Tick);
			tmrItemsChanged.Enabled = true;

			itemMutex = new Mutex();
			valueQueue = new Queue<IItem>();
			errorQueue = new Queue<IItem>();


			// register some events
			GlobalEvents.ServerAdded += new EventHandler(GlobalEvents_ServerAdded);
			GlobalEvents.ServerRemoved += new EventHandler(GlobalEvents_ServerRemoved);
			GlobalEvents.PropertyChanged += new Auxiliaries.PropertyChangedEventHandler(GlobalEvents_PropertyChanged);

			this.ResumeLayout();
		}

		public void Shutdown()
		{
			backgroundWorker.CancelAsync();
		}


		public void Clear(bool addDefaultFolder)
		{
			DestroyItemsInNodeCollection(treeview.Nodes, true);
			treeview.Nodes.Clear();

			if (addDefaultFolder)
				AddDefaultFolder(false, true);
		}

		public bool InsertNodes(NodeCollection Nodes)
		{
			return InsertNodes(Nodes, true, null, -1, false);
		}

		private bool InsertNodes(NodeCollection Nodes, bool UseDefaultInsertPosition,
			NodeCollection TargetCollection, int InsertIndex, bool SkipItemCheck)
		{
			// check source nodes
			int dupCounter = 0;
			bool containsItems = false;

			foreach (MIVEZA.TreeView.Node SourceNode in Nodes)
			{
				BrowseItem SourceBrowseItem = SourceNode.UserData as BrowseItem;
				if (SourceBrowseItem != null)
				{
					// check for duplicate folder
					if (SourceBrowseItem.IsFolder)
					{
						dupCounter = 0;

						foreach (MIVEZA.TreeView.Node cmpNd2 in Nodes)
						{
							BrowseItem cmpBrowseItem2 = cmpNd2.UserData as BrowseItem;
							if (cmpBrowseItem2 != null)
							{
								if (cmpBrowseItem2.IsFolder && SourceBrowseItem.Name == cmpBrowseItem2.Name)
									dupCounter++;
							}
							else
							{
								Logger.AddMessage(this, "Item View/InsertNodes: no browseItem, nd: " + cmpNd2.FullPath, LogLevel.Error);
								return false;
							}
						}

						if (dupCounter > 1)
						{
							// rename folder
							string newFolderName = FindFirstFreeFolderName(Nodes, SourceBrowseItem.Name);

							Logger.AddMessage(this, "Item View/InsertNodes: duplicate folder in source > rename, old name: "
								+ SourceBrowseItem.Name + ", new name: " + newFolderName, LogLevel.Error);

							SourceBrowseItem.Name = newFolderName;
							SourceNode.SetText(0, newFolderName);
						}
					}
				}
				else
				{
					Logger.AddMessage(this, "Item View/InsertNodes: no browseItem, node: " + SourceNode.FullPath, LogLevel.Error);
					return false;
				}

				IItem SourceItem = SourceNode.UserData as IItem;
				if (SourceItem != null)
				{
					containsItems = true;

					// check for duplicate item in source
					dupCounter = 0;

					foreach (MIVEZA.TreeView.Node cmpNd1 in Nodes)
					{
						IItem cmpItem1 = cmpNd1.UserData as IItem;
						if (cmpItem1 != null)
						{
							if ((SourceItem.ServerPath + SourceItem.Name + SourceItem.AdditionalConnectInfo)
								== (cmpItem1.ServerPath + cmpItem1.Name + cmpItem1.AdditionalConnectInfo))
								dupCounter++;
						}
					}

					if (dupCounter != 1)
					{
						Logger.AddMessage(this, "Item View/InsertNodes: duplicate item in source: " + SourceItem.Name, LogLevel.Error);
						return false;
					}
				}
			}
			// eo check source nodes


			// get insert position in target OR target is defined
			NodeCollection insertParentNodeCollection = null;
			int insertIndex = -1;

			if (!UseDefaultInsertPosition)
			{
				insertParentNodeCollection = (TargetCollection == null ? treeview.Nodes : TargetCollection);
				insertIndex = InsertIndex;
			}
			else
			{
				GetInsertPosition(out insertParentNodeCollection, out insertIndex);
			}


			// check for duplicate items and compare target nodes with source nodes
			foreach (MIVEZA.TreeView.Node SourceNode in Nodes)
			{
				BrowseItem SourceBrowseItem = SourceNode.UserData as BrowseItem;
				if ((SourceBrowseItem.IsFolder && ChkCollIfFolderExists(SourceBrowseItem.Name, insertParentNodeCollection)))
				{
					string newFolderName = FindFirstFreeFolderName(insertParentNodeCollection, SourceBrowseItem.Name);

					Logger.AddMessage(this, "Item View/InsertNodes: duplicate folder in target > rename, old name: "
						+ SourceBrowseItem.Name + ", new name: " + newFolderName, LogLevel.Error);

					SourceBrowseItem.Name = newFolderName;
					SourceNode.SetText(0, newFolderName);
				}

				if (!SkipItemCheck)
				{
					IItem SourceItem = SourceNode.UserData as IItem;
					if (SourceItem != null && ChkCollIfItemExists(SourceItem, insertParentNodeCollection))
					{
						Logger.AddMessage(this, "Item View/InsertNodes: duplicate item in target: " + SourceItem.Name, LogLevel.Error);
						return false;
					}
				}
			}


			if (containsItems && insertParentNodeCollection.ParentNode == null)
			{
				MIVEZA.TreeView.Node defaultFolder = AddDefaultFolder(false, true);
				defaultFolder.Nodes.AddRange(Nodes);

				NodeCollection defaultFolderCollection = new NodeCollection();
				defaultFolderCollection.Add(defaultFolder);
				NodesInserted(defaultFolderCollection);
			}
			else
			{
				if (insertIndex >= 0)
					insertParentNodeCollection.InsertRange(insertIndex, Nodes);
				else
					insertParentNodeCollection.AddRange(Nodes);

				NodesInserted(Nodes);
			}

			return true;
		}

		public void NodesInserted(NodeCollection Nodes)
		{
			bool gotAccess = _mutex.WaitOne(10000);

			if (gotAccess)
			{
				AddNodesToHashtable(Nodes, _backgroundWorkerHashtable, true);

				if (backgroundWorker.IsBusy)
					_mutex.ReleaseMutex();
				else
				{
					backgroundWorker.RunWorkerAsync();
					_mutex.ReleaseMutex();
				}

				RaiseSelectionChanged();
			}
			else
			{
				MessageBox.Show(Properties.Resources.ItemViewErrorNodesInserted,
					AboutBox.AssemblyProduct, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public bool ReadItemsSync()
		{
			if (OnlyItemsSelected())
			{
				foreach (MIVEZA.TreeView.Node node in treeview.SelectedNodes)
				{
					IItem item = node.UserData as IItem;
					if (item != null)
					{
						if (!item.ReadValueSync())
							return false;
					}
					else
						return false;
				}

				return true;
			}

			return false;
		}

		public bool DeleteSelectedNodes()
		{
			if (treeview.SelectedNodeCount > 0)
			{
				treeview.DeleteClicked(this, EventArgs.Empty);
				return true;
			}

			return false;
		}

		public bool OnlyFolderSelected()
		{
			if (treeview.SelectedNodeCount > 0)
			{
				foreach (MIVEZA.TreeView.Node node in treeview.SelectedNodes)
				{
					BrowseItem browseItem = node.UserData as BrowseItem;
					if (browseItem != null)
					{
						if (!browseItem.IsFolder)
							return false;
					}
					else
						return false;
				}
				return true;
			}

			return false;
		}

		public bool OnlyItemsSelected()
		{
			if (treeview.SelectedNodeCount > 0)
			{
				foreach (MIVEZA.TreeView.Node node in treeview.SelectedNodes)
				{
					IItem item = node.UserData as IItem;
					if (item == null)
						return false;
				}

				return true;
			}

			return false;
		}

		private MIVEZA.TreeView.Node FindNode(string FullPath, NodeCollection NodeCollection)
		{
			foreach (MIVEZA.TreeView.Node node in NodeCollection)
			{
				if (node.FullPath == FullPath)
					return node;
				else if (node.Nodes != null && node.Nodes.Count > 0)
				{
					MIVEZA.TreeView.Node subNode = FindNode(FullPath, node.Nodes);
					if (subNode != null)
						return subNode;
				}
			}

			return null;
		}

		public bool SelectNode(string NodePath, bool Incremental)
		{

			MIVEZA.TreeView.Node node = FindNode(NodePath, treeview.Nodes);
			if (node != null)
			{
				node.Select(Incremental);
				return true;
			}
			else
				return false;
		}

		public bool SelectNodes(StringCollection NodePathCollection, bool Incremental)
		{
			bool first = false;

			foreach (string NodePath in NodePathCollection)
			{
				MIVEZA.TreeView.Node node = FindNode(NodePath, treeview.Nodes);
				if (node != null)
				{
					if (!first)
					{
						first = true;
						node.Select(Incremental);
					}
					else
						node.Select(true);
				}
				else
					return false;
			}

			return true;
		}

		#endregion Public Methods

		#region private Methods
		private void InitTreeViewColumns()
		{
			treeview.ColumnSizeChanged += new ColumnEventHandler(treeview_ColumnSizeChanged);

			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(
				Properties.Resources.ItemViewColumnName, 100, ForeColor, HorizontalAlignment.Left));

			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(
				Properties.Resources.ItemViewColumnValue, 100, ForeColor, HorizontalAlignment.Left));

			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(
				Properties.Resources.ItemViewColumnDataType, 100, ForeColor, HorizontalAlignment.Left));

			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(
				Properties.Resources.ItemViewColumnServer, 100, ForeColor, HorizontalAlignment.Left));

			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(
				Properties.Resources.ItemViewColumnQuality, 100, ForeColor, HorizontalAlignment.Left));

			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(
				Properties.Resources.ItemViewColumnTimestamp, 100, ForeColor, HorizontalAlignment.Left));

			// Column: name
			treeview.ColumnStyles[0].CanReorder = false;
			treeview.ColumnStyles[0].Width = Properties.Settings.Default.ItemViewColumnName_Width;

			// column: value
			if (!Properties.Settings.Default.ItemViewColumnValue_Visible)
			{
				treeview.ColumnStyles[1].CanResize = false;
				treeview.ColumnStyles[1].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[1].CanResize = true;
				treeview.ColumnStyles[1].Width = Properties.Settings.Default.ItemViewColumnValue_Width;
			}

			// column: datatype
			if (!Properties.Settings.Default.ItemViewColumnDataType_Visible)
			{
				treeview.ColumnStyles[2].CanResize = false;
				treeview.ColumnStyles[2].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[2].CanResize = true;
				treeview.ColumnStyles[2].Width = Properties.Settings.Default.ItemViewColumnDataType_Width;
			}

			// column: server
			if (!Properties.Settings.Default.ItemViewColumnServer_Visible)
			{
				treeview.ColumnStyles[3].CanResize = false;
				treeview.ColumnStyles[3].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[3].CanResize = true;
				treeview.ColumnStyles[3].Width = Properties.Settings.Default.ItemViewColumnServer_Width;
			}

			// column: quality
			if (!Properties.Settings.Default.ItemViewColumnQuality_Visible)
			{
				treeview.ColumnStyles[4].CanResize = false;
				treeview.ColumnStyles[4].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[4].CanResize = true;
				treeview.ColumnStyles[4].Width = Properties.Settings.Default.ItemViewColumnQuality_Width;
			}

			// column: timestamp
			if (!Properties.Settings.Default.ItemViewColumnTimestamp_Visible)
			{
				treeview.ColumnStyles[5].CanResize = false;
				treeview.ColumnStyles[5].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[5].CanResize = true;
				treeview.ColumnStyles[5].Width = Properties.Settings.Default.ItemViewColumnTimestamp_Width;
			}
		}

		internal bool columnDisplayInitialized = false;
		public void InitTreeViewColumnDisplay()
		{
			if (!columnDisplayInitialized)
			{
				columnDisplayInitialized = true;

				treeview.ColumnStyles[0].DisplayPosition = 0;
				treeview.ColumnStyles[1].DisplayPosition = Properties.Settings.Default.ItemViewColumnValue_DisplayIdx;
				treeview.ColumnStyles[2].DisplayPosition = Properties.Settings.Default.ItemViewColumnDataType_DisplayIdx;
				treeview.ColumnStyles[3].DisplayPosition = Properties.Settings.Default.ItemViewColumnServer_DisplayIdx;
				treeview.ColumnStyles[4].DisplayPosition = Properties.Settings.Default.ItemViewColumnQuality_DisplayIdx;
				treeview.ColumnStyles[5].DisplayPosition = Properties.Settings.Default.ItemViewColumnTimestamp_DisplayIdx;
			}
		}

		private void treeview_ColumnSizeChanged(object sender, ColumnEventArgs e)
		{
			if (e.Column == 0)
			{
				if (treeview.ColumnStyles[0].Width < 100)
					treeview.ColumnStyles[0].Width = 100;

				Properties.Settings.Default.ItemViewColumnName_Width = treeview.ColumnStyles[0].Width;
			}
			else
			{
				if (treeview.ColumnStyles[e.Column].Width < 50)
					treeview.ColumnStyles[e.Column].Width = 50;

				switch (e.Column)
				{
					case 1:
						Properties.Settings.Default.ItemViewColumnValue_Width = treeview.ColumnStyles[1].Width;
						break;

					case 2:
						Properties.Settings.Default.ItemViewColumnDataType_Width = treeview.ColumnStyles[2].Width;
						break;

					case 3:
						Properties.Settings.Default.ItemViewColumnServer_Width = treeview.ColumnStyles[3].Width;
						break;

					case 4:
						Properties.Settings.Default.ItemViewColumnQuality_Width = treeview.ColumnStyles[4].Width;
						break;

					case 5:
						Properties.Settings.Default.ItemViewColumnTimestamp_Width = treeview.ColumnStyles[5].Width;
						break;
				}
			}
		}

		PopupMenu menu;
		MenuCommand mnuReadItems;
		MenuCommand mnuReadNTimes;
		MenuCommand mnuAddFolder;
		MenuCommand mnuSeparator0;
		MenuCommand mnuCut;
		MenuCommand mnuCopy;
		MenuCommand mnuPaste;
		MenuCommand mnuDelete;
		MenuCommand mnuSeparator1;
		MenuCommand mnuFormat;
		MenuCommand mnuFormatBinary;
		MenuCommand mnuFormatOctal;
		MenuCommand mnuFormatDecimal;
		MenuCommand mnuFormatHexadecimal;
		MenuCommand mnuFormatString;
		MenuCommand mnuRefreshMode;
		MenuCommand mnuRefreshModeExpanded;
		MenuCommand mnuRefreshModeActive;
		MenuCommand mnuRefreshModeIdle;
		MenuCommand mnuSeparator2;
		MenuCommand mnuColumns;
		MenuCommand mnuColumnsValue;
		MenuCommand mnuColumnsDatatype;
		MenuCommand mnuColumnsServer;
		MenuCommand mnuColumnsQuality;
		MenuCommand mnuColumnsTimestamp;
		MenuCommand mnuExpandCollapse;
		MenuCommand mnuExpandAll;
		MenuCommand mnuCollapseAll;
		MenuCommand mnuExpandSelected;
		MenuCommand mnuCollapseSelected;
		MenuCommand mnuExpandChildren;
		MenuCommand mnuCollapseChildren;
		private void InitContextMenu()
		{
			// init context menues
			menu = new PopupMenu();
			menu.Selected += new CommandHandler(menu_Selected);
			menu.Deselected += new CommandHandler(menu_Deselected);

			mnuReadItems = new MenuCommand(Properties.Resources.MenuItemsRead);
			mnuReadItems.Description = Properties.Resources.MenuItemsRead_Tooltip;
			mnuReadItems.Click += new EventHandler(mnuReadItems_Click);
			menu.MenuCommands.Add(mnuReadItems);

			// debug ReadNTimes
			if (Debug.DebugMode)
			{
				mnuReadNTimes = new MenuCommand(Properties.Resources.MenuItemsReadNTimes);
				mnuReadNTimes.Description = Properties.Resources.MenuItemsReadNTimes_Tooltip;
				mnuReadNTimes.Click += new EventHandler(mnuReadNTimes_Click);
				menu.MenuCommands.Add(mnuReadNTimes);
			}

			mnuAddFolder = new MenuCommand(Properties.Resources.MenuItemsAddFolder);
			mnuAddFolder.Description = Properties.Resources.MenuItemsAddFolder_Tooltip;
			mnuAddFolder.Image = Resources.GetBitmap(11);
			mnuAddFolder.Click += new EventHandler(mnuAddFolder_Click);
			menu.MenuCommands.Add(mnuAddFolder);

			mnuSeparator0 = new MenuCommand("-");
			menu.MenuCommands.Add(mnuSeparator0);

			mnuCut = new MenuCommand(Properties.Resources.MenuEditCut);
			mnuCut.Shortcut = Shortcut.CtrlX;
			mnuCut.Description = Properties.Resources.MenuEditCut_Tooltip;
			mnuCut.Image = Resources.GetBitmap(32);
			mnuCut.Click += new EventHandler(mnuCut_Click);
			menu.MenuCommands.Add(mnuCut);

			mnuCopy = new MenuCommand(Properties.Resources.MenuEditCopy);
			mnuCopy.Shortcut = Shortcut.CtrlC;
			mnuCopy.Description = Properties.Resources.MenuEditCopy_Tooltip;
			mnuCopy.Image = Resources.GetBitmap(33);
			mnuCopy.Click += new EventHandler(mnuCopy_Click);
			menu.MenuCommands.Add(mnuCopy);

			mnuPaste = new MenuCommand(Properties.Resources.MenuEditPaste);
			mnuPaste.Shortcut = Shortcut.CtrlV;
			mnuPaste.Description = Properties.Resources.MenuEditPaste_Tooltip;
			mnuPaste.Image = Resources.GetBitmap(34);
			mnuPaste.Click += new EventHandler(mnuPaste_Click);
			menu.MenuCommands.Add(mnuPaste);

			mnuDelete = new MenuCommand(Properties.Resources.MenuItemsDelete);
			mnuDelete.Shortcut = Shortcut.Del;
			mnuDelete.Description = Properties.Resources.MenuItemsDelete_Tooltip;
			mnuDelete.Image = Resources.GetBitmap(38);
			mnuDelete.Click += new EventHandler(mnuDelete_Click);
			menu.MenuCommands.Add(mnuDelete);

			mnuSeparator1 = new MenuCommand("-");
			menu.MenuCommands.Add(mnuSeparator1);

			mnuFormat = new MenuCommand(Properties.Resources.MenuItemsFormat);
			mnuFormat.Description = Properties.Resources.MenuItemsFormat_Tooltip;
			menu.MenuCommands.Add(mnuFormat);

			mnuFormatBinary = new MenuCommand(Properties.Resources.MenuItemsFormatBinary);
			mnuFormatBinary.Description = Properties.Resources.MenuItemsFormatBinary_Tooltip;
			mnuFormatBinary.Click += new EventHandler(mnuFormatBinary_Click);
			mnuFormat.MenuCommands.Add(mnuFormatBinary);

			mnuFormatOctal = new MenuCommand(Properties.Resources.MenuItemsFormatOctal);
			mnuFormatOctal.Description = Properties.Resources.MenuItemsFormatOctal_Tooltip;
			mnuFormatOctal.Click += new EventHandler(mnuFormatOctal_Click);
			mnuFormat.MenuCommands.Add(mnuFormatOctal);

			mnuFormatDecimal = new MenuCommand(Properties.Resources.MenuItemsFormatDecimal);
			mnuFormatDecimal.Description = Properties.Resources.MenuItemsFormatDecimal_Tooltip;
			mnuFormatDecimal.Click += new EventHandler(mnuFormatDecimal_Click);
			mnuFormat.MenuCommands.Add(mnuFormatDecimal);

			mnuFormatHexadecimal = new MenuCommand(Properties.Resources.MenuItemsFormatHexadecimal);
			mnuFormatHexadecimal.Description = Properties.Resources.MenuItemsFormatHexadecimal_Tooltip;
			mnuFormatHexadecimal.Click += new EventHandler(mnuFormatHexadecimal_Click);
			mnuFormat.MenuCommands.Add(mnuFormatHexadecimal);

			mnuFormatString = new MenuCommand(Properties.Resources.MenuItemsFormatString);
			mnuFormatString.Description = Properties.Resources.MenuItemsFormatString_Tooltip;
			mnuFormatString.Click += new EventHandler(mnuFormatString_Click);
			mnuFormat.MenuCommands.Add(mnuFormatString);

			mnuRefreshMode = new MenuCommand(Properties.Resources.MenuItemsRefreshMode);
			mnuRefreshMode.Description = Properties.Resources.MenuItemsRefreshMode_Tooltip;
			menu.MenuCommands.Add(mnuRefreshMode);

			mnuRefreshModeExpanded = new MenuCommand(Properties.Resources.MenuItemsRefreshModeExpanded);
			mnuRefreshModeExpanded.Description = Properties.Resources.MenuItemsRefreshModeExpanded_Tooltip;
			mnuRefreshModeExpanded.Click += new EventHandler(mnuRefreshModeExpanded_Click);
			mnuRefreshMode.MenuCommands.Add(mnuRefreshModeExpanded);

			mnuRefreshModeActive = new MenuCommand(Properties.Resources.MenuItemsRefreshModeActive);
			mnuRefreshModeActive.Description = Properties.Resources.MenuItemsRefreshModeActive_Tooltip;
			mnuRefreshModeActive.Click += new EventHandler(mnuRefreshModeActive_Click);
			mnuRefreshMode.MenuCommands.Add(mnuRefreshModeActive);

			mnuRefreshModeIdle = new MenuCommand(Properties.Resources.MenuItemsRefreshModeIdle);
			mnuRefreshModeIdle.Description = Properties.Resources.MenuItemsRefreshModeIdle_Tooltip;
			mnuRefreshModeIdle.Click += new EventHandler(mnuRefreshModeIdle_Click);
			mnuRefreshMode.MenuCommands.Add(mnuRefreshModeIdle);

			mnuSeparator2 = new MenuCommand("-");
			menu.MenuCommands.Add(mnuSeparator2);

			mnuColumns = new MenuCommand(Properties.Resources.ItemViewColumns);
			mnuColumns.Description = Properties.Resources.ItemViewColumns_Tooltip;
			menu.MenuCommands.Add(mnuColumns);

			mnuColumnsValue = new MenuCommand(Properties.Resources.ItemViewColumnValue);
			mnuColumnsValue.Click += new EventHandler(mnuColumnsValue_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsValue);

			mnuColumnsDatatype = new MenuCommand(Properties.Resources.ItemViewColumnDataType);
			mnuColumnsDatatype.Click += new EventHandler(mnuColumnsDatatype_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsDatatype);

			mnuColumnsServer = new MenuCommand(Properties.Resources.ItemViewColumnServer);
			mnuColumnsServer.Click += new EventHandler(mnuColumnsServer_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsServer);

			mnuColumnsQuality = new MenuCommand(Properties.Resources.ItemViewColumnQuality);
			mnuColumnsQuality.Click += new EventHandler(mnuColumnsQuality_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsQuality);

			mnuColumnsTimestamp = new MenuCommand(Properties.Resources.ItemViewColumnTimestamp);
			mnuColumnsTimestamp.Click += new EventHandler(mnuColumnsTimestamp_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsTimestamp);

			mnuExpandCollapse = new MenuCommand(Properties.Resources.ContextMenuExpandCollapse);
			mnuExpandCollapse.Description = Properties.Resources.ContextMenuExpandCollapse_Tooltip;
			menu.MenuCommands.Add(mnuExpandCollapse);

			mnuExpandAll = new MenuCommand(Properties.Resources.ContextMenuExpandAll);
			mnuExpandAll.Description = Properties.Resources.ContextMenuExpandAll_Tooltip;
			mnuExpandAll.Image = Resources.GetBitmap(41);
			mnuExpandAll.Click += new EventHandler(mnuExpandAll_Click);
			mnuExpandCollapse.MenuCommands.Add(mnuExpandAll);

			mnuCollapseAll = new MenuCommand(Properties.Resources.ContextMenuCollapseAll);
			mnuCollapseAll.Description = Properties.Resources.ContextMenuCollapseAll_Tooltip;
			mnuCollapseAll.Image = Resources.GetBitmap(40);
			mnuCollapseAll.Click += new EventHandler(mnuCollapseAll_Click);
			mnuExpandCollapse.MenuCommands.Add(mnuCollapseAll);

			mnuExpandSelected = new MenuCommand(Properties.Resources.ContextMenuExpandSelected);
			mnuExpandSelected.Description = Properties.Resources.ContextMenuExpandSelected_Tooltip;
			mnuExpandSelected.Image = Resources.GetBitmap(50);
			mnuExpandSelected.Click += new EventHandler(mnuExpandSelected_Click);
			mnuExpandCollapse.MenuCommands.Add(mnuExpandSelected);

			mnuCollapseSelected = new MenuCommand(Properties.Resources.ContextMenuCollapseSelected);
			mnuCollapseSelected.Description = Properties.Resources.ContextMenuCollapseSelected_Tooltip;
			mnuCollapseSelected.Image = Resources.GetBitmap(51);
			mnuCollapseSelected.Click += new EventHandler(mnuCollapseSelected_Click);
			mnuExpandCollapse.MenuCommands.Add(mnuCollapseSelected);

			mnuExpandChildren = new MenuCommand(Properties.Resources.ContextMenuExpandChildren);
			mnuExpandChildren.Description = Properties.Resources.ContextMenuExpandChildren_Tooltip;
			mnuExpandChildren.Image = Resources.GetBitmap(52);
			mnuExpandChildren.Click += new EventHandler(mnuExpandChildren_Click);
			mnuExpandCollapse.MenuCommands.Add(mnuExpandChildren);

			mnuCollapseChildren = new MenuCommand(Properties.Resources.ContextMenuCollapseChildren);
			mnuCollapseChildren.Description = Properties.Resources.ContextMenuCollapseChildren_Tooltip;
			mnuCollapseChildren.Image = Resources.GetBitmap(53);
			mnuCollapseChildren.Click += new EventHandler(mnuCollapseChildren_Click);
			mnuExpandCollapse.MenuCommands.Add(mnuCollapseChildren);
		}

		public void SetRefreshModeExpanded()
		{
			if (PropertiesWindow.Instance != null)
			{
				if (this.OnlyFolderSelected())
				{
					NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);
					bool recursive = ChkRecursive(nodes, Properties.Resources.Property_FolderRefreshMode);
					SetPropertyInNodeCollection(nodes, "FolderRefreshMode", FolderRefreshMode.ActiveWhenExpanded, recursive, true);
				}
			}
		}

		public void SetRefreshModeActive()
		{
			if (PropertiesWindow.Instance != null)
			{
				if (this.OnlyFolderSelected())
				{
					NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);
					bool recursive = ChkRecursive(nodes, Properties.Resources.Property_FolderRefreshMode);
					SetPropertyInNodeCollection(nodes, "FolderRefreshMode", FolderRefreshMode.AlwaysActive, recursive, true);
				}
			}
		}

		public void SetRefreshModeIdle()
		{
			if (PropertiesWindow.Instance != null)
			{
				if (this.OnlyFolderSelected())
				{
					NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);
					bool recursive = ChkRecursive(nodes, Properties.Resources.Property_FolderRefreshMode);
					SetPropertyInNodeCollection(nodes, "FolderRefreshMode", FolderRefreshMode.AlwaysIdle, recursive, true);
				}
			}
		}

		private void mnuRefreshModeExpanded_Click(object sender, EventArgs e)
		{
			this.SetRefreshModeExpanded();
		}

		private void mnuRefreshModeActive_Click(object sender, EventArgs e)
		{
			this.SetRefreshModeActive();
		}

		private void mnuRefreshModeIdle_Click(object sender, EventArgs e)
		{
			this.SetRefreshModeIdle();
		}

		#region context menu tooltips
		protected void menu_Selected(MenuCommand item)
		{
			if (item != null && item.Description.Length > 0)
			{
				RaiseTooltipChanged(item.Description);
			}
			else
				RaiseTooltipChanged("");
		}

		protected void menu_Deselected(MenuCommand item)
		{
			RaiseTooltipChanged("");
		}
		#endregion context menu tooltips

		#region BackgroundWorker
		private BackgroundWorker backgroundWorker;
		Hashtable activeVisibleCollection;




		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (backgroundWorker.CancellationPending)
				return;

			if (_mutex.WaitOne(10000))
			{
				if (_backgroundWorkerHashtable.Count > 0 && !backgroundWorker.IsBusy)
					backgroundWorker.RunWorkerAsync();
				_mutex.ReleaseMutex();
			}
		}

		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			Hashtable list = new Hashtable();
			Hashtable displayItemCollection = new Hashtable();

			while (!backgroundWorker.CancellationPending)
			{
				bool gotAccess = this._mutex.WaitOne(10000);

				if (gotAccess)
				{
					// COPY ITEMS THAT SHOULD BE INITIALIZED TO LOCAL HASHTABLE
					if (_backgroundWorkerHashtable.Count > 0)
					{
						list.Clear();
						foreach (DictionaryEntry temp in _backgroundWorkerHashtable)
						{
							list.Add(temp.Key, temp.Value);

							if (backgroundWorker.CancellationPending)
								return;
						}

						_backgroundWorkerHashtable.Clear();
						this._mutex.ReleaseMutex();
					}
					else
					{
						this._mutex.ReleaseMutex();
						return;
					}
				}
				else
				{
					MessageBox.Show(Properties.Resources.ItemViewErrorBackgroundWorker,
						AboutBox.AssemblyProduct, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}



				// CREATE ITEMS (ADD TO SERVER), INITIALIZE ITEMS

				foreach (DictionaryEntry entry in list)
				{
					if (backgroundWorker.CancellationPending)
						return;

					MIVEZA.TreeView.Node Node = entry.Value as MIVEZA.TreeView.Node;
					if (Node != null)
					{
						if (Node.UserData is IItem)
						{
							IItem Item = Node.UserData as IItem;

							if (!registeredServer.ContainsKey(Item.Server.Name))
								throw new Exception("Item View/DoWork: server not in collection:" + Item.Server.Name);


							if (!displayItemCollection.Contains(Item.Server.Name))
								displayItemCollection.Add(Item.Server.Name, Item.Server);


							bool IsActive = false;
							int UpdateRate = Settings.DefaultFolderUpdateRate;

							// get item active state and update rate from parent folder
							if (Node.Parent != null)
							{
								BrowseItem FolderBrowseItem = Node.Parent.UserData as BrowseItem;
								if (FolderBrowseItem.IsFolder)
								{
									if (FolderBrowseItem.Properties != null)
									{
										if (FolderBrowseItem.Properties.Contains("FolderRefreshMode"))
										{
											FolderRefreshMode TempFolderRefreshMode = (FolderRefreshMode)FolderBrowseItem.Properties["FolderRefreshMode"].Value;
											if ((TempFolderRefreshMode == FolderRefreshMode.AlwaysActive) ||
												((TempFolderRefreshMode == FolderRefreshMode.ActiveWhenExpanded)))
												IsActive = true;
										}

										if (FolderBrowseItem.Properties.Contains("UpdateRate"))
											UpdateRate = (int)FolderBrowseItem.Properties["UpdateRate"].Value;
									}
								}
							}

							// create/initialize
							Item.Node = Node;
							Item.UpdateRate = UpdateRate;
							Item.IsActive = IsActive;
							Item.Initialize();
						}
					}
				}

				// CONNECT TO NEW ITEMS
				foreach (DictionaryEntry entry in displayItemCollection)
				{
					IServer Server = entry.Value as IServer;
					Server.ConnectNewItems();
				}
			}
		}
		#endregion  BackgroundWorker


		#region EventHandler TreeView, Timer
		private void treeview_NodeCollapsing(object sender, MIVEZA.TreeView.TreeEventArgs e)
		{
			Debug.Print("Item View/NodeCollapsing: " + e.Node.FullPath);

			BrowseItem browseItem = e.Node.UserData as BrowseItem;
			if (browseItem != null)
			{
				if (browseItem.IsFolder)
				{
					if (browseItem.Properties.Contains("FolderRefreshMode"))
					{
						FolderRefreshMode RefreshMode = (FolderRefreshMode)browseItem.Properties["FolderRefreshMode"].Value;
						if (RefreshMode == FolderRefreshMode.ActiveWhenExpanded)
						{
							if ((browseItem.IsFolder) && (e.Node.Nodes != null) && (e.Node.Nodes.Count >= 1))
							{
								foreach (MIVEZA.TreeView.Node node in e.Node.Nodes)
								{
									IItem item = node.UserData as IItem;
									if (item != null)
									{
										if (item.IsItem || item.IsProperty)
											item.IsActive = false;
									}
								}
							}
						}
					}
				}
				else if (browseItem.IsItem || browseItem.IsProperty)
				{
					if (browseItem.IsArray)
						e.Node.Nodes.Clear();
				}
			}
		}


		private void treeview_NodeExpanding(object sender, MIVEZA.TreeView.TreeEventArgs e)
		{
			Debug.Print("Item View/NodeExpanding: " + e.Node.FullPath);

			BrowseItem browseItem = e.Node.UserData as BrowseItem;
			if (browseItem != null)
			{
				if (browseItem.IsFolder)
				{
					if (browseItem.Properties.Contains("FolderRefreshMode"))
					{
						FolderRefreshMode RefreshMode = (FolderRefreshMode)browseItem.Properties["FolderRefreshMode"].Value;
						if (RefreshMode == FolderRefreshMode.ActiveWhenExpanded)
						{
							if ((browseItem.IsFolder) && (e.Node.Nodes != null) && (e.Node.Nodes.Count >= 1))
							{
								foreach (MIVEZA.TreeView.Node node in e.Node.Nodes)
								{
									IItem item = node.UserData as IItem;
									if (item != null)
									{
										if (item.IsItem || item.IsProperty)
											item.IsActive = true;
									}
								}
							}
						}
					}
				}
				else if (browseItem.IsItem || browseItem.IsProperty)
				{
					IItem item = browseItem as IItem;
					UpdateArrayNodes(item, e.Node, false);
				}
			}
		}

		private void UpdateArrayNodes(IItem Item, MIVEZA.TreeView.Node Node, bool ClearNodes)
		{
			if (Item.IsArray && Node.IsExpandable)
			{
				Array Values = Item.Value as Array;
				bool HasFormat = false;
				NumericFormat numericFormat = NumericFormat.Decimal;
				bool HasBooleanFormat = false;
				BooleanFormat booleanFormat = BooleanFormat.Binary;

				if (Item.Properties.Contains("NumericFormat"))
				{
					numericFormat = (NumericFormat)Item.Properties["NumericFormat"].Value;
					HasFormat = true;
				}
				else if (Item.Properties.Contains("BooleanFormat"))
				{
					booleanFormat = (BooleanFormat)Item.Properties["BooleanFormat"].Value;
					HasBooleanFormat = true;
				}
				NodeCollection nodes = new NodeCollection();

				for (int i = 0; i < Values.Length; i++)
				{
					string FormattedValue = "";
					if (HasFormat)
						FormattedValue = Auxiliaries.Common.NumericToFormat(Values.GetValue(i), numericFormat);
					else if (HasBooleanFormat)
						FormattedValue = Auxiliaries.Common.BooleanToFormat((bool)Values.GetValue(i), booleanFormat);
					else
						FormattedValue = Auxiliaries.Common.OtherToFormat(Values.GetValue(i), Item.DataType);

					ArrayList cells = new ArrayList();
					cells.Add(i.ToString());
					cells.Add(FormattedValue);
					Node nd = new Node(true, 12, cells);

					nd.UserData = new BrowseItem(false, false, false, false, false, true, "", "", i.ToString(), "", "", Item.Server, Item);

					nodes.Add(nd);
				}

				treeview.BeginUpdate();

				if (ClearNodes)
					Node.Nodes.Clear();

				Node.Nodes.AddRange(nodes);
				treeview.EndUpdate();
			}
		}

		/// <summary>
		/// Compares two node collections. Compares length first and then each single node
		/// with all nodes in the other collection.
		/// </summary>
		/// <param name="Nodes1"></param>
		/// <param name="Nodes2"></param>
		/// <returns>True if the node collection are identical, false otherwise.</returns>
		private bool CompareNodeArrays(MIVEZA.TreeView.Node[] Nodes1, MIVEZA.TreeView.Node[] Nodes2)
		{
			if (Nodes1 == null ^ Nodes2 == null)
				return false;

			if (Nodes1 == null && Nodes2 == null)
				return true;

			if (Nodes1.Length != Nodes2.Length)
				return false;

			NodeCollection FastNodes2 = Common.ConvertNodeArrayToCollection(Nodes2);

			for (int i = 0; i < Nodes1.Length; i++)
				if (!FastNodes2.Contains(Nodes1[i]))
					return false;

			return true;
		}



		private MIVEZA.TreeView.Node[] oldSelectedNodes = null;
		private void treeview_SelectionChanged(object sender, EventArgs e)
		{
			RaiseSelectionChanged();

			// update property window
			if (PropertiesWindow.Instance != null)
			{
				bool AreNodesEqual = CompareNodeArrays(oldSelectedNodes, treeview.SelectedNodes);
				if (!AreNodesEqual)
				{
					PropertiesWindow.Instance.UpdateProperties(treeview);
					oldSelectedNodes = (MIVEZA.TreeView.Node[])treeview.SelectedNodes.Clone();
				}
			}
		}

		private void treeview_QueryToolTip(object sender, ToolTipEventArgs e)
		{
			e.Text = string.Empty;
		}

		private void treeview_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{

		}
		#endregion EventHandler keyboard, TreeView, Timer

		#region ContextMenu: Format, Refresh, Delete, New Read, get control state
		public void SetFormatMenu(MIVEZA.Docking.Menus.MenuCommand format,
			MIVEZA.Docking.Menus.MenuCommand formatBinary, MIVEZA.Docking.Menus.MenuCommand formatOctal,
			MIVEZA.Docking.Menus.MenuCommand formatDecimal, MIVEZA.Docking.Menus.MenuCommand formatHexadecimal,
			MIVEZA.Docking.Menus.MenuCommand formatString)
		{
			if (treeview.SelectedNodeCount <= 0)
			{
				format.Enabled = false;
				format.MenuCommands.Clear();
			}
			else
			{
				format.Enabled = true;
				// add format sub menus if missing
				if (!format.MenuCommands.Contains(formatBinary))
				{
					format.MenuCommands.Add(formatBinary);
					format.MenuCommands.Add(formatOctal);
					format.MenuCommands.Add(formatDecimal);
					format.MenuCommands.Add(formatHexadecimal);
					format.MenuCommands.Add(formatString);
				}

				// enable - need for excluding boolean format by clsing the menu
				formatBinary.Enabled = true;
				formatOctal.Enabled = true;
				formatDecimal.Enabled = true;
				formatHexadecimal.Enabled = true;
				formatString.Enabled = true;

				// set state
				if (treeview.SelectedNodeCount == 1)
				{
					BrowseItem browseItem = treeview.SelectedNodes[0].UserData as BrowseItem;

					if (browseItem != null)
					{
						// folder: uncheck sub format nodes
						if (browseItem.IsFolder)
						{
							formatBinary.Checked = false;
							formatOctal.Checked = false;
							formatDecimal.Checked = false;
							formatHexadecimal.Checked = false;
							formatString.Checked = false;
							return;
						}
						else if (browseItem.IsItem || browseItem.IsProperty)
						{
							if (browseItem.Properties.Contains("NumericFormat"))
							{
								NumericFormat numericNodeFormat = (NumericFormat)browseItem.Properties["NumericFormat"].Value;
								formatBinary.Checked = (numericNodeFormat == NumericFormat.Binary);
								formatOctal.Checked = (numericNodeFormat == NumericFormat.Octal);
								formatDecimal.Checked = (numericNodeFormat == NumericFormat.Decimal);
								formatHexadecimal.Checked = (numericNodeFormat == NumericFormat.Hexadecimal);
								formatString.Checked = (numericNodeFormat == NumericFormat.String);
							}
							else if (browseItem.Properties.Contains("BooleanFormat"))
							{
								BooleanFormat booleanNodeFormat = (BooleanFormat)browseItem.Properties["BooleanFormat"].Value;
								formatBinary.Checked = (booleanNodeFormat == BooleanFormat.Binary);
								formatOctal.Checked = false;
								formatOctal.Enabled = false;   // not valid for onoff and numeric
								formatDecimal.Checked = (booleanNodeFormat == BooleanFormat.Decimal);
								formatHexadecimal.Checked = false;
								formatHexadecimal.Enabled = false; // not valid for onoff and numeric
								formatString.Checked = (booleanNodeFormat == BooleanFormat.String);
							}
							else
							{
								format.Enabled = false;
								format.MenuCommands.Clear();
							}
						}
						else
						{
							format.Enabled = false;
							format.MenuCommands.Clear();
						}
					}
					else
					{
						format.Enabled = false;
						format.MenuCommands.Clear();
					}
				}

				// more than 1 selected
				else
				{
					formatBinary.Checked = false;
					formatOctal.Checked = false;
					formatDecimal.Checked = false;
					formatHexadecimal.Checked = false;
					formatString.Checked = false;
				}
			}

		}

		public void SetRefreshModeMenu(MIVEZA.Docking.Menus.MenuCommand refreshMode,
			MIVEZA.Docking.Menus.MenuCommand refreshModeExpanded, MIVEZA.Docking.Menus.MenuCommand refreshModeActive,
			MIVEZA.Docking.Menus.MenuCommand refreshModeIdle)
		{
			if (OnlyFolderSelected())
			{
				// is folder
				refreshMode.Enabled = true;
				if (!refreshMode.MenuCommands.Contains(refreshModeActive))
				{
					refreshMode.MenuCommands.Add(refreshModeExpanded);
					refreshMode.MenuCommands.Add(refreshModeActive);
					refreshMode.MenuCommands.Add(refreshModeIdle);
				}

				if (treeview.SelectedNodeCount == 1)
				{
					BrowseItem browseItem = treeview.SelectedNodes[0].UserData as BrowseItem;

					if (browseItem != null)
					{
						FolderRefreshMode folderRefreshMode = (FolderRefreshMode)browseItem.Properties["FolderRefreshMode"].Value;
						refreshModeExpanded.Checked = (folderRefreshMode == FolderRefreshMode.ActiveWhenExpanded);
						refreshModeActive.Checked = (folderRefreshMode == FolderRefreshMode.AlwaysActive);
						refreshModeIdle.Checked = (folderRefreshMode == FolderRefreshMode.AlwaysIdle);
					}
					else
					{
						refreshMode.Enabled = false;
						refreshMode.MenuCommands.Clear();
					}
				}
				else
				{
					refreshModeExpanded.Checked = false;
					refreshModeActive.Checked = false;
					refreshModeIdle.Checked = false;
				}
			}

			else
			{
				refreshMode.Enabled = false;
				refreshMode.MenuCommands.Clear();
			}
		}

		private void treeview_ContextMenuPopup(object sender, EventArgs e)
		{
			// controls
			SetFormatMenu(mnuFormat, mnuFormatBinary, mnuFormatOctal, mnuFormatDecimal, mnuFormatHexadecimal, mnuFormatString);
			SetRefreshModeMenu(mnuRefreshMode, mnuRefreshModeExpanded, mnuRefreshModeActive, mnuRefreshModeIdle);

			mnuCut.Enabled = CanCut;
			mnuCopy.Enabled = CanCopy;
			mnuPaste.Enabled = CanPaste;

			if (treeview.NodeCount <= 0)
			{
				mnuExpandAll.Enabled = false;
				mnuCollapseAll.Enabled = false;
			}
			else
			{
				mnuExpandAll.Enabled = true;
				mnuCollapseAll.Enabled = true;
			}

			if (CanNodesBeDeleted())
				mnuDelete.Enabled = true;
			else
				mnuDelete.Enabled = false;


			// read
			if (OnlyItemsSelected())
			{
				mnuReadItems.Enabled = true;

				if (Debug.DebugMode)
					mnuReadNTimes.Enabled = (treeview.SelectedNodeCount == 1);
			}
			else
			{
				mnuReadItems.Enabled = false;

				if (Debug.DebugMode)
					mnuReadNTimes.Enabled = false;
			}

			// columns
			mnuColumnsValue.Checked = treeview.ColumnStyles[1].CanResize;
			mnuColumnsDatatype.Checked = treeview.ColumnStyles[2].CanResize;
			mnuColumnsServer.Checked = treeview.ColumnStyles[3].CanResize;
			mnuColumnsQuality.Checked = treeview.ColumnStyles[4].CanResize;
			mnuColumnsTimestamp.Checked = treeview.ColumnStyles[5].CanResize;

			// expand / collapse more than one folder selected
			if (treeview.SelectedNodeCount <= 0)
			{
				mnuExpandSelected.Enabled = false;
				mnuCollapseSelected.Enabled = false;
				mnuExpandChildren.Enabled = false;
				mnuCollapseChildren.Enabled = false;
			}
			else if (Common.ChkCollForChildren(Common.ConvertNodeArrayToCollection(treeview.SelectedNodes)))
			{
				mnuExpandSelected.Enabled = true;
				mnuExpandChildren.Enabled = true;
				if (treeview.CanCollapse) // parent
				{
					mnuCollapseSelected.Enabled = true;
					mnuCollapseChildren.Enabled = true;
				}
				else
				{
					mnuCollapseSelected.Enabled = false;
					mnuCollapseChildren.Enabled = false;
				}
			}
			else
			{
				mnuExpandSelected.Enabled = false;
				mnuExpandChildren.Enabled = false;
				mnuCollapseSelected.Enabled = false;
				mnuCollapseChildren.Enabled = false;
			}

			// show
			menu.TrackPopup(new System.Drawing.Point(Cursor.Position.X, Cursor.Position.Y));
		}

		#endregion  ContextMenu: Format, Refresh, Delete, New Read, get control state

		#region EventHandler  ContextMenu: Format, Refresh, Delete, New Read

		private void mnuReadItems_Click(object sender, EventArgs e)
		{
			if (!ReadItemsSync())
				MessageBox.Show(this, Properties.Resources.ItemViewErrorSyncRead,
					AboutBox.AssemblyProduct, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void mnuReadNTimes_Click(object sender, EventArgs e)
		{
			NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);
			ReadWriteItems readWriteDialog = new ReadWriteItems();
			readWriteDialog.Nodes = nodes;
			readWriteDialog.ShowDialog();
		}

		private void mnuAddFolder_Click(object sender, EventArgs e)
		{
			AddDefaultFolder(true, false);
		}

		private void mnuCut_Click(object sender, EventArgs e)
		{
			CutSelectedNodes();
		}

		private void mnuCopy_Click(object sender, EventArgs e)
		{
			CopySelectedNodes();
		}

		private void mnuPaste_Click(object sender, EventArgs e)
		{
			PasteClipboardNodes();
		}

		private void mnuDelete_Click(object sender, EventArgs e)
		{
			DeleteSelectedNodes();
		}

		private void mnuFormatBinary_Click(object sender, EventArgs e)
		{
			SetDisplayFormatBinary();
		}

		private void mnuFormatOctal_Click(object sender, EventArgs e)
		{
			SetDisplayFormatOctal();
		}

		private void mnuFormatDecimal_Click(object sender, EventArgs e)
		{
			SetDisplayFormatDecimal();
		}

		private void mnuFormatHexadecimal_Click(object sender, EventArgs e)
		{
			SetDisplayFormatHexadecimal();
		}

		private void mnuFormatString_Click(object sender, EventArgs e)
		{
			SetDisplayFormatString();
		}

		private void mnuExpandAll_Click(object sender, EventArgs e)
		{
			treeview.ExpandAll();
			treeview.DeselectAll();
		}

		private void mnuCollapseAll_Click(object sender, EventArgs e)
		{
			treeview.CollapseAll();
			treeview.DeselectAll();
			treeview.TopRow = 0;
		}

		private void mnuExpandSelected_Click(object sender, EventArgs e)
		{
			treeview.ExpandClicked(this, EventArgs.Empty);
		}

		private void mnuCollapseSelected_Click(object sender, EventArgs e)
		{
			treeview.CollapseClicked(this, EventArgs.Empty);
		}

		private void mnuExpandChildren_Click(object sender, EventArgs e)
		{
			treeview.ExpandRecursiveClicked(this, EventArgs.Empty);
		}

		private void mnuCollapseChildren_Click(object sender, EventArgs e)
		{
			treeview.CollapseRecursiveClicked(this, EventArgs.Empty);
		}

		private void mnuColumnsValue_Click(object sender, EventArgs e)
		{
			if (mnuColumnsValue.Checked)
			{
				treeview.ColumnStyles[1].CanResize = false;
				treeview.ColumnStyles[1].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[1].CanResize = true;
				treeview.ColumnStyles[1].Width = Properties.Settings.Default.ItemViewColumnValue_Width;
			}

			Properties.Settings.Default.ItemViewColumnValue_Visible = treeview.ColumnStyles[1].CanResize;
		}

		private void mnuColumnsDatatype_Click(object sender, EventArgs e)
		{
			if (mnuColumnsDatatype.Checked)
			{
				treeview.ColumnStyles[2].CanResize = false;
				treeview.ColumnStyles[2].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[2].CanResize = true;
				treeview.ColumnStyles[2].Width = Properties.Settings.Default.ItemViewColumnDataType_Width;
			}

			Properties.Settings.Default.ItemViewColumnDataType_Visible = treeview.ColumnStyles[2].CanResize;
		}

		private void mnuColumnsServer_Click(object sender, EventArgs e)
		{
			if (mnuColumnsServer.Checked)
			{
				treeview.ColumnStyles[3].CanResize = false;
				treeview.ColumnStyles[3].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[3].CanResize = true;
				treeview.ColumnStyles[3].Width = Properties.Settings.Default.ItemViewColumnServer_Width;
			}

			Properties.Settings.Default.ItemViewColumnServer_Visible = treeview.ColumnStyles[3].CanResize;
		}

		private void mnuColumnsQuality_Click(object sender, EventArgs e)
		{
			if (mnuColumnsQuality.Checked)
			{
				treeview.ColumnStyles[4].CanResize = false;
				treeview.ColumnStyles[4].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[4].CanResize = true;
				treeview.ColumnStyles[4].Width = Properties.Settings.Default.ItemViewColumnQuality_Width;
			}

			Properties.Settings.Default.ItemViewColumnQuality_Visible = treeview.ColumnStyles[4].CanResize;
		}

		private void mnuColumnsTimestamp_Click(object sender, EventArgs e)
		{
			if (mnuColumnsTimestamp.Checked)
			{
				treeview.ColumnStyles[5].CanResize = false;
				treeview.ColumnStyles[5].Width = 0;
			}
			else
			{
				treeview.ColumnStyles[5].CanResize = true;
				treeview.ColumnStyles[5].Width = Properties.Settings.Default.ItemViewColumnTimestamp_Width;
			}

			Properties.Settings.Default.ItemViewColumnTimestamp_Visible = treeview.ColumnStyles[5].CanResize;
		}
		#endregion EventHandler ContextMenu: Format, Refresh, Delete, New Read

		#region ItemView, Insert, Delete, Destroy, Copy, free name functions

		public void SetDisplayFormatBinary()
		{
			if (treeview.SelectedNodeCount > 0)
			{
				NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);

				bool recursive = ChkRecursive(nodes, Properties.Resources.Property_NumericFormat);
				SetPropertyInNodeCollection(nodes, "NumericFormat", NumericFormat.Binary, recursive, true);
				SetPropertyInNodeCollection(nodes, "BooleanFormat", BooleanFormat.Binary, recursive, true);
			}
		}

		public void SetDisplayFormatOctal()
		{
			if (treeview.SelectedNodeCount > 0)
			{
				NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);
				bool recursive = ChkRecursive(nodes, Properties.Resources.Property_NumericFormat);
				SetPropertyInNodeCollection(nodes, "NumericFormat", NumericFormat.Octal, recursive, true);
			}
		}

		public void SetDisplayFormatDecimal()
		{
			if (treeview.SelectedNodeCount > 0)
			{
				NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);
				bool recursive = ChkRecursive(nodes, Properties.Resources.Property_NumericFormat);
				SetPropertyInNodeCollection(nodes, "NumericFormat", NumericFormat.Decimal, recursive, true);
				SetPropertyInNodeCollection(nodes, "BooleanFormat", BooleanFormat.Decimal, recursive, true);
			}
		}

		public void SetDisplayFormatHexadecimal()
		{
			if (treeview.SelectedNodeCount > 0)
			{
				NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);
				bool recursive = ChkRecursive(nodes, Properties.Resources.Property_NumericFormat);
				SetPropertyInNodeCollection(nodes, "NumericFormat", NumericFormat.Hexadecimal, recursive, true);
			}
		}

		public void SetDisplayFormatString()
		{
			if (treeview.SelectedNodeCount > 0)
			{
				NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);
				bool recursive = ChkRecursive(nodes, Properties.Resources.Property_NumericFormat);
				SetPropertyInNodeCollection(nodes, "NumericFormat", NumericFormat.String, recursive, true);
				SetPropertyInNodeCollection(nodes, "BooleanFormat", BooleanFormat.String, recursive, true);
			}
		}

		#region ChkCollection Functions
		private bool ChkCollIfFolderExists(string FolderName, NodeCollection Nodes)
		{
			bool folderExists = false;
			foreach (MIVEZA.TreeView.Node node in Nodes)
			{
				BrowseItem browseItem = node.UserData as BrowseItem;
				if (browseItem != null)
				{
					if (browseItem.IsFolder && browseItem.Name == FolderName)
						folderExists = true;
				}
				else
					folderExists = true;
			}

			return folderExists;
		}

		private bool ChkCollIfItemExists(IItem Item, NodeCollection Nodes)
		{
			bool itemExists = false;

			string fullPath = Item.ServerPath + "/";
			if (Nodes.ParentNode != null)
				fullPath += Nodes.ParentNode.FullPath + ".";
			fullPath += Item.Name;

			foreach (MIVEZA.TreeView.Node node in Nodes)
			{
				IItem otherItem = node.UserData as IItem;
				if (otherItem != null)
				{
					if (otherItem.FullPath == fullPath)
					{
						itemExists = true;
						break;
					}
				}
			}

			return itemExists;
		}

		private bool ChkCollForDuplicates(NodeCollection Nodes, bool RenameFolders, bool RemoveItems, out bool ContainsItems)
		{
			int dupCounter = 0;
			NodeCollection duplicates = new NodeCollection();
			ContainsItems = false;

			foreach (MIVEZA.TreeView.Node node1 in Nodes)
			{
				BrowseItem browseItem1 = node1.UserData as BrowseItem;
				if (browseItem1 != null)
				{
					// check folder
					if (browseItem1.IsFolder)
					{
						dupCounter = 0;

						// find duplicates
						foreach (MIVEZA.TreeView.Node node2 in Nodes)
						{
							BrowseItem browseItem2 = node2.UserData as BrowseItem;
							if (browseItem2 != null)
							{
								if (browseItem2.IsFolder && browseItem1.Name == browseItem2.Name)
									dupCounter++;
							}
							else
							{
								Logger.AddMessage(this, "Item View/ChkCollForDuplicates, no BrowseItem, nd: " + node2.FullPath, LogLevel.Error);
								return false;
							}
						}

						if (dupCounter > 1)
						{
							if (RenameFolders)
							{
								string newFolderName = FindFirstFreeFolderName(Nodes, browseItem1.Name);
								Logger.AddMessage(this, "Item View/ChkCollForDuplicates, found duplicate folder, old name: " + browseItem1.Name + ", new name: " + newFolderName, LogLevel.Error);
								browseItem1.Name = newFolderName;
								browseItem1.DisplayName = newFolderName;
								node1.SetText(0, newFolderName);
							}
							else
							{
								Logger.AddMessage(this, "Item View/ChkCollForDuplicates, found duplicate folder, name: " + browseItem1.Name, LogLevel.Error);
								return true;
							}
						}
					}

						// check item
					else if (browseItem1.IsItem || browseItem1.IsProperty)
					{
						ContainsItems = true;

						// find duplicates
						dupCounter = 0;
						foreach (MIVEZA.TreeView.Node node2 in Nodes)
						{
							IItem tempItem = node2.UserData as IItem;
							if (tempItem != null)
							{
								if ((browseItem1.ServerPath + browseItem1.Name + browseItem1.AdditionalConnectInfo)
									== (tempItem.ServerPath + tempItem.Name + tempItem.AdditionalConnectInfo))
									dupCounter++;
							}
						}

						if (dupCounter > 1)
						{
							Logger.AddMessage(this, "Item View/ChkCollForDuplicates, found duplicate item, name: " + browseItem1.Name, LogLevel.Error);
							if (RemoveItems)
								duplicates.Add(node1);
							else
								return true;
						}
					}
				}
				else
				{
					Logger.AddMessage(this, "Item View/ChkCollForDuplicates, no BrowseItem, node: " + node1.FullPath, LogLevel.Error);
					return true;
				}
			}

			// remove duplicates
			if (RemoveItems)
				foreach (MIVEZA.TreeView.Node duplicate in duplicates)
					Nodes.Remove(duplicate);

			return false;
		}

		private void GetInsertPosition(out NodeCollection ParentNodeCollection, out int InsertIndex)
		{
			ParentNodeCollection = treeview.Nodes;
			InsertIndex = -1;

			if (treeview.SelectedNodeCount == 1)
			{
				MIVEZA.TreeView.Node selectedNode = treeview.SelectedNodes[0];
				BrowseItem selectedBrowseItem = selectedNode.UserData as BrowseItem;

				if (selectedBrowseItem != null)
				{
					// selected item is a folder > add new items to this folder
					if (selectedBrowseItem.IsFolder)
					{
						ParentNodeCollection = selectedNode.Nodes;
						return;
					}

					// selected item is an item / property > add new item to underlaying folder on the same position
					else if (selectedBrowseItem.IsItem || selectedBrowseItem.IsProperty)
					{
						if (selectedNode.Parent != null)
						{
							ParentNodeCollection = selectedNode.Parent.Nodes;
							InsertIndex = selectedNode.Index + 1;
							return;
						}
					}

						// selected item is an array > add new item to underlaying folder on position below array
					else if (selectedBrowseItem.IsArrayItem)
					{
						if (selectedNode.Parent != null)
							if (selectedNode.Parent.Parent != null)
							{
								ParentNodeCollection = selectedNode.Parent.Parent.Nodes;
								InsertIndex = selectedNode.Parent.Index + 1;
							}

						return;
					}
				}
			}
		}

		#endregion ChkCollection Functions

		public MIVEZA.TreeView.Node AddDefaultFolder(bool EditNewFolder, bool AtRootLevel)
		{
			return AddFolder(Properties.Resources.ItemViewFolder, EditNewFolder, AtRootLevel);
		}

		public MIVEZA.TreeView.Node AddFolder(string FolderName, bool EditNewFolder, bool AtRootLevel)
		{
			NodeCollection parentNodeCollection = null;
			int insertIndex = -1;

			// insert relative to the current selection
			if (!AtRootLevel)
			{
				GetInsertPosition(out parentNodeCollection, out insertIndex);
			}

			// insert at root level
			else
			{
				parentNodeCollection = treeview.Nodes;
			}

			FolderName = FindFirstFreeFolderName(parentNodeCollection, FolderName);

			int SelectedIdx = (Settings.DefaultFolderRefreshMode == FolderRefreshMode.AlwaysActive ? 9 : 8);
			int NotSelectedIdx = (Settings.DefaultFolderRefreshMode != FolderRefreshMode.AlwaysIdle ? 9 : 8);

			MIVEZA.TreeView.Node newNode = Common.CreateNode(true, true, -1, SelectedIdx, NotSelectedIdx, FolderName, null);

			// create browseitem
			if (parentNodeCollection.ParentNode == null)
			{
				BrowseItem browseItem = new BrowseItem(false, true, false, false, false, false,
					"", FolderName, FolderName, "", FolderName, null, null);

				Common.CreateDefaultProperties(browseItem);
				newNode.UserData = browseItem;
				treeview.Nodes.Add(newNode);
			}
			else
			{
				BrowseItem browseItem = new BrowseItem(false, true, false, false, false, false,
					"", FolderName, FolderName, parentNodeCollection.ParentNode.FullPath,
					parentNodeCollection.ParentNode.FullPath + "." + FolderName, null, null);

				Common.CreateDefaultProperties(browseItem);
				newNode.UserData = browseItem;
				parentNodeCollection.ParentNode.Expand();
				if (insertIndex >= 0)
					parentNodeCollection.Insert(insertIndex, newNode);
				else
					parentNodeCollection.Add(newNode);
			}

			RaiseItemViewChanged();
			newNode.Expand();
			newNode.Select(false);
			if (EditNewFolder)
				newNode.BeginEdit(0);

			Debug.Print("Item View/AddFolder, folder added: " + FolderName);
			return newNode;
		}

		private void UpdateIconsRecursive(MIVEZA.TreeView.Node Node, int errorsToAdd)
		{
			MIVEZA.TreeView.Node NewNode = Node;
			if (Node == null)
				return;

			BrowseItem Item = Node.UserData as BrowseItem;
			if (Item == null)
				return;

			if (Item.IsItem || Item.IsProperty)
			{
				if (Node.Parent != null)
				{
					NewNode = Node.Parent;
					Item = NewNode.UserData as BrowseItem;
					if (Item == null)
						return;
				}
			}

			if ((Item.IsFolder) && (Item.Properties.Contains("AmountRecursiveErrors")))
			{
				ViewProperty AmountProperty = Item.Properties["AmountRecursiveErrors"];

				int Amount = (AmountProperty.Value is int ? (int)AmountProperty.Value : 0);
				Amount += errorsToAdd;
				Amount = (Amount < 0 ? 0 : Amount);
				AmountProperty.Value = Amount;

				SetNodeIcon(NewNode);
			}

			// check parent node
			if (NewNode.Parent != null)
				UpdateIconsRecursive(NewNode.Parent, errorsToAdd);
		}

		private void SetNodeIcon(MIVEZA.TreeView.Node node)
		{
			if (node == null)
				return;
			if (node.UserData == null)
				return;

			BrowseItem Item = node.UserData as BrowseItem;

			if (Item == null)
				return;

			if (Item.IsFolder)
			{
				if ((Item.Properties == null) || (!Item.Properties.Contains("AmountRecursiveErrors")) ||
					(!Item.Properties.Contains("FolderRefreshMode")) || ((int)Item.Properties["AmountRecursiveErrors"].Value > 0))
				{
					if (node.CollapsedBitmapIndex != 10)
					{
						node.CollapsedBitmapIndex = 10;
						node.ExpandedBitmapIndex = 10;
					}
				}
				else
				{
					FolderRefreshMode TempFolderRefreshMode = (FolderRefreshMode)Item.Properties["FolderRefreshMode"].Value;
					int SelectedIdx = (TempFolderRefreshMode == FolderRefreshMode.AlwaysActive ? 9 : 8);
					int NotSelectedIdx = (TempFolderRefreshMode != FolderRefreshMode.AlwaysIdle ? 9 : 8);

					if ((node.CollapsedBitmapIndex != SelectedIdx) || (node.ExpandedBitmapIndex != NotSelectedIdx))
					{
						node.CollapsedBitmapIndex = SelectedIdx;
						node.ExpandedBitmapIndex = NotSelectedIdx;
					}
				}
			}
			else if (Item.IsItem)
			{
				IItem TempItem = Item as IItem;

				if ((TempItem == null) || (TempItem.HasError))
				{
					if (node.BitmapIndex != 13)
					{
						node.BitmapIndex = 13;
					}
				}
				else
				{
					if (node.BitmapIndex != 12)
					{
						node.BitmapIndex = 12;
					}
				}
			}
			else if (Item.IsProperty)
			{
				IItem TempItem = Item as IItem;

				if ((TempItem == null) || (TempItem.HasError))
				{
					if (node.BitmapIndex != 16)
					{
						node.BitmapIndex = 16;
					}
				}
				else
				{
					if (node.BitmapIndex != 15)
					{
						node.BitmapIndex = 15;
					}
				}
			}
		}

		public bool CanCut
		{
			get
			{
				if (treeview.SelectedNodeCount <= 0)
					return false;

				foreach (MIVEZA.TreeView.Node node in treeview.SelectedNodes)
				{
					BrowseItem item = node.UserData as BrowseItem;
					if (item == null || item.IsArrayItem)
						return false;
				}

				return true;
			}
		}

		public bool CanCopy
		{
			get
			{
				if (treeview.SelectedNodeCount <= 0)
					return false;

				foreach (MIVEZA.TreeView.Node node in treeview.SelectedNodes)
				{
					BrowseItem item = node.UserData as BrowseItem;
					if (item == null || item.IsArrayItem)
						return false;
				}

				return true;
			}
		}

		public bool CanPaste
		{
			get
			{
				if (clipboardNodes.Count <= 0)
					return false;

				return true;
			}
		}


		public void CutSelectedNodes()
		{
			if (treeview.SelectedNodeCount <= 0)
				return;

			clipboardNodes.Clear();
			foreach (MIVEZA.TreeView.Node node in treeview.SelectedNodes)
				clipboardNodes.Add(node.Clone() as MIVEZA.TreeView.Node);

			treeview.DeleteClicked(this, EventArgs.Empty);
		}

		public void CopySelectedNodes()
		{
			if (treeview.SelectedNodeCount <= 0)
				return;

			clipboardNodes.Clear();
			foreach (MIVEZA.TreeView.Node node in treeview.SelectedNodes)
				clipboardNodes.Add(node.Clone() as MIVEZA.TreeView.Node);
		}

		public void PasteClipboardNodes()
		{
			if (clipboardNodes.Count <= 0)
				return;

			NodeCollection pasteNodes = new NodeCollection();
			foreach (MIVEZA.TreeView.Node node in clipboardNodes)
				pasteNodes.Add(node.Clone() as MIVEZA.TreeView.Node);

			InsertNodes(pasteNodes);
		}

		private void DestroyItemsInNodeCollection(NodeCollection nodes, bool setRecursiveErrors)
		{
			Hashtable serversNodeBelongsTo = new Hashtable();

			// go through all the nodes
			foreach (MIVEZA.TreeView.Node nd in nodes)
			{
				BrowseItem browseItem = nd.UserData as BrowseItem;
				if (browseItem != null)
				{
					// browse item is a folder > check subnodes
					if (browseItem.IsFolder)
					{
						// check subnodes
						if ((nd.Nodes != null) && (nd.Nodes.Count >= 1))
						{
							DestroyItemsInNodeCollection(nd.Nodes, false);
						}

						// set throubleshooting info
						if ((setRecursiveErrors) && (nd.Parent != null) && (browseItem.Properties != null))
						{
							if (browseItem.Properties.Contains("AmountRecursiveErrors"))
							{
								int errors = (int)browseItem.Properties["AmountRecursiveErrors"].Value;
								this.UpdateIconsRecursive(nd.Parent, errors * -1);
							}
						}
					}

					// browse item is an item > destroy it and remove from server
					else if (browseItem.IsItem || browseItem.IsProperty)
					{
						IItem item = browseItem as IItem;
						if (item != null)
						{
							// fix throubleshooting info - item still exists
							if (item.HasError)
							{
								UpdateIconsRecursive(nd, -1);
							}

							// destroy item
							nd.UserData = null;

							if (!serversNodeBelongsTo.Contains(item.Server.Name))
								serversNodeBelongsTo.Add(item.Server.Name, item.Server);

							item.Shutdown();
							item = null;
						}
					}
				}
			}

			// delete items
			foreach (DictionaryEntry server2del in serversNodeBelongsTo)
			{
				IServer tempServer = server2del.Value as IServer;
				tempServer.RemoveItems();
			}
		}

		private void SetFolderActive(MIVEZA.TreeView.Node folderNode, bool active, bool recursive)
		{
			if (folderNode == null)
				return;
			if (folderNode.Nodes == null)
				return;
			if (folderNode.UserData == null)
				return;
			if (!(folderNode.UserData is BrowseItem))
				return;

			BrowseItem browseItem = folderNode.UserData as BrowseItem;
			if (!browseItem.IsFolder)
				return;
			if (browseItem.Properties == null)
				return;

			ComponentResourceManager resources = new ComponentResourceManager(typeof(VALVINOR.OPC.Monitor.Auxiliaries.Properties.Resources));
			ElementStatus newElementStatus = (active ? ElementStatus.On : ElementStatus.Off);
			if (browseItem.Properties.Contains("ElementStatus"))
				browseItem.Properties["ElementStatus"].Value = newElementStatus;
			else
				browseItem.Properties.Add(new ViewProperty(false, false, "ElementStatus", newElementStatus,
					resources.GetString("PropertyStatus"), false, false));

			foreach (MIVEZA.TreeView.Node node2 in folderNode.Nodes)
			{
				if (node2.UserData != null)
					if (node2.UserData is BrowseItem)
						browseItem = node2.UserData as BrowseItem;
			}
		}
		#endregion  ItemView, Insert, Delete, Destroy, Copy, free name functions

		#region TreeView EventHandler (Query Dropping, Insert, Copy, Cut, Delete)
		private void treeview_QueryDropNodes(object sender, StructureEditEventArgs e)
		{
			if (backgroundWorker.IsBusy)
			{
				e.Cancel = true;
				return;
			}

			if (e.Target != null)
			{
				BrowseItem TargetItem = e.Target.UserData as BrowseItem;
				// check target node
				if (TargetItem != null)
				{
					// do not allow inserts to array or array items
					if (TargetItem.IsArray || TargetItem.IsArrayItem)
					{
						e.Cancel = true;
						return;
					}
				}
				else
				{
					e.Cancel = true;
					return;
				}


				// check source nodes
				if ((e.Nodes != null) && (e.Nodes.Count > 0))
				{
					foreach (MIVEZA.TreeView.Node srcNode in e.Nodes)
					{
						if (srcNode.FullPath == e.Target.FullPath)
						{
							e.Cancel = true;
							return;
						}
						else if (e.Target.FullPath.StartsWith(srcNode.FullPath))
						{
							MIVEZA.TreeView.Node parent = e.Target.Parent;
							while (parent != null)
							{
								if (parent.FullPath == srcNode.FullPath)
								{
									e.Cancel = true;
									return;
								}
								else
									parent = parent.Parent;
							}
						}
					}
				}
				else
				{
					e.Cancel = true;
					return;
				}
			}

			e.Cancel = false;
		}

		private void AddNodesToHashtable(NodeCollection nodes, Hashtable table, bool setRecursiveErrors)
		{
			if ((nodes == null) || (nodes.Count <= 0))
				return;

			RaiseItemViewChanged();
			foreach (MIVEZA.TreeView.Node nd in nodes)
			{
				if (nd.UserData != null && nd.UserData is BrowseItem)
				{
					BrowseItem browseItem = nd.UserData as BrowseItem;

					// update path
					browseItem.Path = (nd.Parent == null ? browseItem.Path : nd.Parent.FullPath);
					browseItem.FullPath = (browseItem.ServerPath == "" ? nd.FullPath : browseItem.ServerPath + "/" + browseItem.Path + "." + browseItem.Name);

					// update / create properties
					Common.CreateDefaultProperties(browseItem);

					// folder > recursion
					if (browseItem.IsFolder)
					{
						// recursion
						if ((nd.Nodes != null) && (nd.Nodes.Count >= 1))
						{
							AddNodesToHashtable(nd.Nodes, table, false);
						}

						// set throubleshooting info
						if ((browseItem.Properties != null) && (browseItem.Properties.Contains("AmountRecursiveErrors")))
						{
							ViewProperty AmountProperty = browseItem.Properties["AmountRecursiveErrors"];
							AmountProperty.Value = 0;
						}
					}

					// item > add to hashtable
					else if (browseItem.IsItem || browseItem.IsProperty)
					{
						table.Add(browseItem.FullPath, nd);

						IItem Item = browseItem as IItem;
						if (Item != null)
						{
							Item.DataTypeChanged += new EventHandler(item_DataTypeChanged);
							if (Item.HasError)
								UpdateIconsRecursive(nd, 1);
						}
					}
				}
			}
		}

		private void item_DataTypeChanged(object sender, EventArgs e)
		{
			IItem item = sender as IItem;
			if (item != null)
			{
				if (item.DataType != null && item.DataType.IsArray)
					item.IsArray = true;
			}
		}

		private void treeview_NodesInserting(object sender, InsertEventArgs e)
		{
			Debug.Print("Item View/NodesInserting");

			if ((e.TargetNodes == null) || (e.TargetNodes.Count <= 0))
			{
				e.Cancel = true;
				return;
			}

			// INSERT POSITION
			NodeCollection insertParentCollection = (e.Parent == null ? treeview.Nodes : e.Parent.Nodes);

			// CHECK TARGET NODES FOR DOUBLED FOLDER NAMES
			// RENAME ALL FOLDER
			bool containsItems = false;
			bool isDuplicate = ChkCollForDuplicates(e.TargetNodes, true, false, out containsItems);
			if (isDuplicate)
			{
				e.Cancel = true;
				return;
			}

			// CHECK TARGET AND SOURCE NODES AGAINST INSERTPARENTNODE
			NodeCollection sourceNodes2Ignore = new NodeCollection();
			foreach (MIVEZA.TreeView.Node insertParentNode in insertParentCollection)
			{
				BrowseItem insertBrowseItem = insertParentNode.UserData as BrowseItem;
				if (insertBrowseItem != null)
				{
					// check against source node in insert list
					foreach (MIVEZA.TreeView.Node sourceNode in e.SourceNodes)
					{
						BrowseItem sourceBrowseItem = sourceNode.UserData as BrowseItem;
						if (sourceBrowseItem != null)
						{
							// cannot insert array fields
							if (sourceBrowseItem.IsArrayItem)
							{
								Logger.AddMessage(this, "Item View/NodesInserting, cannot insert array elements", LogLevel.Error);
								e.Cancel = true;
								return;
							}

							// check for same nodes
							if (insertParentNode != sourceNode)
							{
								// check duplicate item in target
								if (insertBrowseItem.IsItem || insertBrowseItem.IsProperty)
								{
									if (insertBrowseItem.IsItem == sourceBrowseItem.IsItem && insertBrowseItem.IsProperty == sourceBrowseItem.IsProperty)
									{
										if (insertBrowseItem.Name == sourceBrowseItem.Name &&
											(insertBrowseItem.AdditionalConnectInfo == sourceBrowseItem.AdditionalConnectInfo) &&
											(insertBrowseItem.ServerPath == sourceBrowseItem.ServerPath))
										{
											Logger.AddMessage(this, "Item View/NodesInserting, duplicate item: " + insertBrowseItem.Name, LogLevel.Error);
											e.Cancel = true;
											return;
										}
									}
								}
							}
							else
								sourceNodes2Ignore.Add(insertParentNode);
						}
						else
						{
							Logger.AddMessage(this, "Item View/NodesInserting, no source BrowseItem: " + insertParentNode.FullPath, LogLevel.Error);
							e.Cancel = true;
							return;
						}
					}
				}
				else
				{
					Logger.AddMessage(this, "Item View/NodesInserting, no target BrowseItem: " + insertParentNode.FullPath, LogLevel.Error);
					e.Cancel = true;
					return;
				}
			}


			// ALL TARGET, INSERT NODES AND SOURCE NODES - RECHECK AGAIN
			foreach (MIVEZA.TreeView.Node targetNode in e.TargetNodes)
			{
				BrowseItem targetBrowseItem = targetNode.UserData as BrowseItem;
				if (targetBrowseItem != null)
				{
					// if target node is a folder - check
					if (targetBrowseItem.IsFolder)
					{
						foreach (MIVEZA.TreeView.Node cmpNode1 in insertParentCollection)
						{
							BrowseItem cmpBrowseItem1 = cmpNode1.UserData as BrowseItem;

							if (cmpBrowseItem1 != null)
							{
								if (cmpBrowseItem1.IsFolder && cmpBrowseItem1.Name == targetBrowseItem.Name && !sourceNodes2Ignore.Contains(cmpNode1))
								{
									string newFolderName = FindFirstFreeFolderName(insertParentCollection, cmpBrowseItem1.Name);
									Logger.AddMessage(this, "Item View/NodesInserting, duplicate folder in target > rename, old name: " + cmpBrowseItem1.Name + ", new name: " + newFolderName, LogLevel.Error);
									targetBrowseItem.Name = newFolderName;
									targetBrowseItem.DisplayName = newFolderName;
									targetNode.SetText(0, newFolderName);
								}
							}
						}
					}
				}
				else
				{
					Logger.AddMessage(this, "Item View/NodesInserting, no BrowseItem: " + targetNode.FullPath, LogLevel.Info);
					e.Cancel = true;
					return;
				}
			}

			// insert new items into a new default folder
			if (containsItems && e.Parent == null)
			{
				string folderName = FindFirstFreeFolderName(treeview.Nodes, Properties.Resources.ItemViewFolder);
				int SelectedIdx = (Settings.DefaultFolderRefreshMode == FolderRefreshMode.AlwaysActive ? 9 : 8);
				int NotSelectedIdx = (Settings.DefaultFolderRefreshMode != FolderRefreshMode.AlwaysIdle ? 9 : 8);

				MIVEZA.TreeView.Node defaultFolder = Common.CreateNode(true, true, -1, SelectedIdx, NotSelectedIdx, folderName, null);
				defaultFolder.UserData = new BrowseItem(false, true, false, false, false, false,
					"", folderName, folderName, "", "", null, null);

				foreach (MIVEZA.TreeView.Node targetNode in e.TargetNodes)
					defaultFolder.Nodes.Add(targetNode);

				// only the new folder is inserted by the control, so we need to inform our
				// business logic
				e.TargetNodes.Clear();
				e.TargetNodes.Add(defaultFolder);
			}
		}

		private void treeview_NodesInserted(object sender, InsertEventArgs e)
		{
			Debug.Print("Item View/NodesInserted");
			NodesInserted(e.TargetNodes);
		}

		private void treeview_NodesCopying(object sender, StructureEditEventArgs e)
		{
			Debug.Print("Item View/NodeCopying, operation: " + e.Operation.ToString()
				 + ", trigger: " + e.Trigger.ToString());


		}

		private void treeview_NodesCutting(object sender, StructureEditEventArgs e)
		{
			Debug.Print("Item View/NodesCutting, operation: " + e.Operation.ToString()
				 + ", trigger: " + e.Trigger.ToString());

			// cannot cut array items
			if (e.Nodes != null)
				if (e.Nodes.Count >= 1)
				{
					foreach (MIVEZA.TreeView.Node node in e.Nodes)
					{
						BrowseItem browseItem = node.UserData as BrowseItem;
						if (browseItem != null && browseItem.IsArrayItem)
						{
							e.Cancel = true;
							return;
						}
					}
				}
		}

		private void treeview_NodesCut(object sender, StructureEditEventArgs e)
		{
			Debug.Print("Item View/NodesCut, operation: " + e.Operation.ToString()
				 + ", trigger: " + e.Trigger.ToString());

			if (e.Nodes != null)
				if (e.Nodes.Count >= 1)
					DestroyItemsInNodeCollection(e.Nodes, true);
		}

		private void treeview_NodesDeleting(object sender, StructureEditEventArgs e)
		{
			Debug.Print("Item View/NodesDeleting, operation: " + e.Operation.ToString()
				 + ", trigger: " + e.Trigger.ToString());

			// cannot delete array items
			if (e.Nodes != null)
				if (e.Nodes.Count >= 1)
				{
					foreach (MIVEZA.TreeView.Node node in e.Nodes)
					{
						BrowseItem browseItem = node.UserData as BrowseItem;
						if (browseItem != null && browseItem.IsArrayItem)
						{
							e.Cancel = true;
							return;
						}
					}
				}
		}

		public bool CanNodesBeDeleted()
		{
			if (treeview.SelectedNodeCount > 0)
			{
				foreach (MIVEZA.TreeView.Node node in treeview.SelectedNodes)
				{
					BrowseItem item = node.UserData as BrowseItem;
					if (item != null)
					{
						if (item.IsArrayItem)
							return false;
					}
					else
						return false;
				}

				return true;
			}

			return false;
		}

		private void treeview_NodesDeleted(object sender, StructureEditEventArgs e)
		{
			Debug.Print("Item View/NodesDeleted, operation: " + e.Operation.ToString()
				 + ", trigger: " + e.Trigger.ToString());

			if (e.Nodes != null)
				if (e.Nodes.Count >= 1)
					DestroyItemsInNodeCollection(e.Nodes, true);
		}
		#endregion TreeView EventHandler (Query Dragging, Insert, Copy, Cut, Delete)

		#region Threading (read monitor data from server) EventHandler, Timer
		private Queue<IItem> CreateShallowCopy(Queue<IItem> sourceQueue)
		{
			bool gotAccess = false;
			Queue<IItem> targetQueue = new Queue<IItem>();
			try
			{
				gotAccess = itemMutex.WaitOne(1000, false);
				if (gotAccess)
				{
					foreach (IItem item in sourceQueue)
						targetQueue.Enqueue(item);

					sourceQueue.Clear();
				}
				else
				{
					Logger.AddMessage(this, "mutex timeout at ItemView/CreateShallowCopy", LogLevel.Debug);
					return null;
				}

				return targetQueue.Count > 0 ? targetQueue : null;
			}
			catch (Exception ex)
			{
				Logger.AddMessage(this, "Item View/CreateShallowCopy, exception: " + ex.Message, LogLevel.Debug);
				return null;
			}
			finally
			{
				if (gotAccess)
					itemMutex.ReleaseMutex();
			}
		}

		private void tmrItemsChanged_Tick(object sender, EventArgs e)
		{
			Queue<IItem> tmpValues = CreateShallowCopy(valueQueue);
			Queue<IItem> tmpErrors = CreateShallowCopy(errorQueue);

			if ((tmpValues != null && tmpValues.Count > 0) || (tmpErrors != null && tmpErrors.Count > 0))
			{
				try
				{
					if (tmpValues != null)
					{
						while (tmpValues.Count > 0)
						{
							IItem item = tmpValues.Dequeue();
							if (item != null && !item.IsDisposed && item.Node != null)
							{
								MIVEZA.TreeView.Node node = item.Node;

								// update data type
								if (!item.TriggerSingleUpdate && item.DataType != null && item.DataType.ProviderName != "")
								{
									item.TriggerSingleUpdate = true;
									node.SetText(2, item.DataType.ProviderName);
								}

								if (!(treeview.EditColumn == 1 && treeview.EditRow == node.Row))
								{
									node.SetText(4, item.TextQuality);
									node.SetText(5, item.TextTimestamp);

									node.SetText(1, item.TextValue);

									// if it is an array and expanded, we have to update the array child nodes
									if (item.IsArray)
									{
										Array Values = item.Value as Array;

										node.IsExpandable = true;

										if ((node.Nodes != null) && (node.Nodes.Count > 0) && (node.IsExpanded))
										{
											if (node.Nodes.Count != Values.Length)
											{
												if (Values.Length > node.Nodes.Count)
												{
													for (int i = node.Nodes.Count; i < Values.Length; i++)
													{
														MIVEZA.TreeView.Node newNode = new MIVEZA.TreeView.Node(true, 12, i.ToString());
														newNode.UserData = new BrowseItem(false, false, false, false, false, true, "", "", i.ToString(), "", "", item.Server, item);
														node.Nodes.Add(newNode);
													}
												}
												else
												{
													for (int i = (node.Nodes.Count); i > Values.Length; i--)
														node.Nodes[i - 1].Remove();
												}
											}

											// update fields
											if (node.Nodes.Count > 0 && node.IsVisible)
											{
												if (item.Properties.Contains("NumericFormat"))
												{
													NumericFormat format = (NumericFormat)item.Properties["NumericFormat"].Value;
													for (int cntr = 0; cntr < node.Nodes.Count; cntr++)
														node.Nodes[cntr].SetText(1, Auxiliaries.Common.NumericToFormat(Values.GetValue(cntr), format));
												}
												else if (item.Properties.Contains("BooleanFormat"))
												{
													BooleanFormat format = (BooleanFormat)item.Properties["BooleanFormat"].Value;
													for (int cntr = 0; cntr < node.Nodes.Count; cntr++)
													{
														bool tempBool = (bool)Values.GetValue(cntr);
														node.Nodes[cntr].SetText(1, Auxiliaries.Common.BooleanToFormat(tempBool, format));
													}
												}
												else
												{
													for (int cntr = 0; cntr < node.Nodes.Count; cntr++)
														node.Nodes[cntr].SetText(1, Auxiliaries.Common.OtherToFormat(Values.GetValue(cntr), item.DataType));
												}
											}
										}
									}
								}
							}
						}
					}

					if (tmpErrors != null)
					{
						while (tmpErrors.Count > 0)
						{
							IItem item = tmpErrors.Dequeue();
							if (item != null && !item.IsDisposed && item.Node != null)
							{
								MIVEZA.TreeView.Node node = item.Node;

								bool showsError = (node.BitmapIndex == 13 || node.BitmapIndex == 16);

								// CHANGED TO ERROR
								if (item.HasError && !showsError)
								{
									SetNodeIcon(node);
									UpdateIconsRecursive(node, 1);
									node.SetText(1, item.TextValue);

									node.SetText(4, item.TextQuality);
									node.SetText(5, item.TextTimestamp);

									if (node.Nodes != null && node.Nodes.Count > 0)
										node.Nodes.Clear();
								}

								// BACK ON NORMAL FROM ERROR
								else if (!item.HasError && showsError)
								{
									SetNodeIcon(node);
									UpdateIconsRecursive(node, -1);
								}
							}
						}
					}
				}

				catch
				{
				}
			}
		}

		private void ItemViewValueChanged(object sender, Auxiliaries.ItemChangedEventArgs e)
		{
			bool gotAccess = false;

			try
			{
				gotAccess = itemMutex.WaitOne(1000, false);
				if (!gotAccess)
				{
					Logger.AddMessage(this, "mutex timeout at ItemView/ItemViewValueChanged", LogLevel.Debug);
					return;
				}

				foreach (IItem item in e.Items)
				{
					if (!valueQueue.Contains(item))
						valueQueue.Enqueue(item);
				}
			}
			catch (Exception ex)
			{
				Logger.AddMessage(this, "Item View/ItemViewValueChanged, exception: " + ex.Message, LogLevel.Debug);
			}
			finally
			{
				if (gotAccess)
					itemMutex.ReleaseMutex();
			}
		}

		private void ItemViewErrorChanged(object sender, Auxiliaries.ItemChangedEventArgs e)
		{
			bool gotAccess = false;

			try
			{
				gotAccess = itemMutex.WaitOne(1000, false);
				if (!gotAccess)
				{
					Logger.AddMessage(this, "mutex timeout at ItemView/ItemViewErrorChanged", LogLevel.Debug);
					return;
				}

				foreach (IItem item in e.Items)
				{
					if (!errorQueue.Contains(item))
						errorQueue.Enqueue(item);
				}
			}
			catch (Exception ex)
			{
				Logger.AddMessage(this, "Item View/ItemViewErrorChanged, exception: " + ex.Message, LogLevel.Debug);
			}
			finally
			{
				if (gotAccess)
					itemMutex.ReleaseMutex();
			}
		}

		private Mutex itemMutex;
		private Queue<IItem> valueQueue;
		private Queue<IItem> errorQueue;
		private System.Windows.Forms.Timer tmrItemsChanged;
		#endregion Threading EventHandler, Timer

		#region eventhandler global events
		private void GlobalEvents_ServerAdded(object sender, EventArgs e)
		{
			IServer Server = sender as IServer;
			if ((Server != null) && (Server.IsDataServer))
				if (!registeredServer.ContainsKey(Server.Name))
				{
					registeredServer.Add(Server.Name, Server);
					Server.ValueChanged += new Auxiliaries.ItemChangedEventHandler(ItemViewValueChanged);
					Server.ErrorChanged += new Auxiliaries.ItemChangedEventHandler(ItemViewErrorChanged);
				}
		}

		private void GlobalEvents_ServerRemoved(object sender, EventArgs e)
		{
			IServer Server = sender as IServer;
			if ((Server != null) && (registeredServer.ContainsKey(Server.Name)))
			{
				registeredServer.Remove(Server.Name);
				Server.ValueChanged -= new Auxiliaries.ItemChangedEventHandler(ItemViewValueChanged);
				Server.ErrorChanged -= new Auxiliaries.ItemChangedEventHandler(ItemViewErrorChanged);
			}
		}

		private void GlobalEvents_PropertyChanged(object sender, Auxiliaries.PropertyChangedEventArgs e)
		{
			if (e.Name == "DefaultItemPath")
			{

				if ((serverBrowser != null) && (serverBrowser.OnlyServerSelected)
					&& (serverBrowser.TreeView.SelectedNodeCount == 1))
				{
					BrowseItem browseItem = (BrowseItem)serverBrowser.TreeView.SelectedNodes[0].UserData;
					if (browseItem != null)
					{
						SetPropertyItemPath(treeview.Nodes, browseItem.ServerPath, (string)e.Value);
					}
				}
			}

			// pre check selection
			if (treeview.SelectedNodeCount <= 0)
				return;

			NodeCollection nodes = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);

			// set prop recursive?
			bool recursive = ChkRecursive(nodes, e.TextName);

			SetPropertyInNodeCollection(nodes, e.Name, e.Value, recursive, true);
			RaiseItemViewChanged();
		}

		private void SetPropertyItemPath(NodeCollection nodes, string serverPath, string newpassword)
		{
			foreach (MIVEZA.TreeView.Node node in nodes)
			{
				if ((node.UserData != null) && (node.UserData is BrowseItem))
				{
					BrowseItem tempBrowseItem = node.UserData as BrowseItem;
					if ((tempBrowseItem.Properties != null) && (tempBrowseItem.Properties.Contains("ItemPath")))
					{
						if (tempBrowseItem.ServerPath == serverPath)
						{
							ViewProperty timeout = tempBrowseItem.Properties["ItemPath"];
							timeout.Value = newpassword;
							SetProperty(node, "ItemPath", newpassword);
						}
					}
				}

				if ((node.Nodes != null) && (node.Nodes.Count > 0))
					SetPropertyItemPath(node.Nodes, serverPath, newpassword);
			}
		}

		private bool ChkRecursive(NodeCollection Nodes, string TextName)
		{
			if ((Nodes == null) || (Nodes.Count <= 0))
				throw new Exception("Item View/ChkRecursive, no nodes supplied");

			if (ItemView.rememberRecursive)
				return ItemView.rememberRecursiveValue;

			foreach (MIVEZA.TreeView.Node nd in Nodes)
			{
				if ((nd.UserData != null) && (nd.UserData is BrowseItem))
				{
					BrowseItem browseItem = nd.UserData as BrowseItem;
					if ((browseItem.IsFolder) && (nd.Nodes != null) && (nd.Nodes.Count > 0))
						foreach (MIVEZA.TreeView.Node subNd in nd.Nodes)
							if ((subNd.UserData != null) && (subNd.UserData is BrowseItem))
							{
								BrowseItem subBrowseItem = subNd.UserData as BrowseItem;
								if (subBrowseItem.IsFolder)
								{
									bool Remember = false;
									AskDialog qd = new AskDialog();
									DialogResult answer = qd.ShowDialog(this, VALVINOR.OPC.Monitor.Controls.Properties.Resources.PropertiesRecursiveText1
									  + " \"" + TextName + "\" " + VALVINOR.OPC.Monitor.Controls.Properties.Resources.PropertiesRecursiveText2, TextName, out Remember);
									bool result = (answer == DialogResult.Yes);
									if (Remember)
									{
										ItemView.rememberRecursive = true;
										ItemView.rememberRecursiveValue = (result == true ? true : false);
									}

									return (result == true ? true : false);
								}
							}
							else
								throw new Exception("Item View/ChkRecursive: invalid nd userdata: " + nd.FullPath);
				}
				else
					throw new Exception("Item View/ChkRecursive: invalid node userdata: " + nd.FullPath);
			}

			return false;
		}

		static private bool rememberRecursive = false;
		static private bool rememberRecursiveValue = false;
		private void SetPropertyInNodeCollection(NodeCollection Nodes, string PropertyName, object PropertyValue, bool Recursive, bool InitialCall)
		{
			// check input
			if ((Nodes == null) || (Nodes.Count <= 0))
				throw new Exception("Item View/SetPropertyInNodeCollection, no nodes supplied");

			// set properties
			foreach (MIVEZA.TreeView.Node Node in Nodes)
			{
				if ((Node.UserData != null) && (Node.UserData is BrowseItem))
				{
					BrowseItem TempBrowseItem = Node.UserData as BrowseItem;

					// set permanent props for each
					if ((TempBrowseItem.Properties != null) && (TempBrowseItem.Properties.Contains(PropertyName)))
						if (TempBrowseItem.IsFolder || InitialCall)
						{
							ViewProperty folderRefreshMode = TempBrowseItem.Properties[PropertyName];
							folderRefreshMode.Value = PropertyValue;
							SetProperty(Node, PropertyName, PropertyValue);
						}

					if (TempBrowseItem.IsFolder && (Node.Nodes != null) && (Node.Nodes.Count > 0))
					{
						// set prop in folder
						foreach (MIVEZA.TreeView.Node SubNode in Node.Nodes)
						{
							if ((SubNode.UserData != null) && (SubNode.UserData is BrowseItem))
							{
								BrowseItem SubBrowseItem = SubNode.UserData as BrowseItem;

								if ((!SubBrowseItem.IsFolder) && (SubBrowseItem.Properties != null) && (SubBrowseItem.Properties.Contains(PropertyName)))
								{
									ViewProperty refreshMode = SubBrowseItem.Properties[PropertyName];
									refreshMode.Value = PropertyValue;
									SetProperty(SubNode, PropertyName, PropertyValue);
								}
							}
							else
								throw new Exception("Item View/SetPropertyInNodeCollection, invalid nd userdata: " + Node.FullPath);
						}

						if (Recursive)
							SetPropertyInNodeCollection(Node.Nodes, PropertyName, PropertyValue, true, false);
					}
				}
				else
					throw new Exception("Item View/SetPropertyInNodeCollection, invalid node userdata: " + Node.FullPath);
			}
		}

		public void SetProperty(MIVEZA.TreeView.Node Node, string PropertyName, object PropertyValue)
		{
			BrowseItem browseItem = null;
			IItem item = null;

			switch (PropertyName)
			{
				case "FolderRefreshMode":
					FolderRefreshMode refreshMode = (FolderRefreshMode)PropertyValue;

					browseItem = Node.UserData as BrowseItem;
					if (browseItem.IsFolder)
					{
						SetNodeIcon(Node);
						if ((Node.Nodes != null) && (Node.Nodes.Count > 0))
						{
							foreach (MIVEZA.TreeView.Node SubNode in Node.Nodes)
							{
								item = SubNode.UserData as IItem;

								if (item != null)
								{
									if ((refreshMode == FolderRefreshMode.AlwaysActive) ||
										((refreshMode == FolderRefreshMode.ActiveWhenExpanded) && (Node.IsExpanded)))
										item.IsActive = true;
									else
										item.IsActive = false;

									SetNodeIcon(SubNode);
								}
							}
						}
					}
					break;

				case "NumericFormat":
				case "BooleanFormat":
					item = Node.UserData as IItem;

					if (item != null)
					{
						// force reformatting of the value
						item.Value = item.Value;
						Node.SetText(1, item.TextValue);

						if (item.IsArray && Node.IsExpanded)
							UpdateArrayNodes(item, Node, true);
					}
					break;

				case "UpdateRate":
					browseItem = Node.UserData as BrowseItem;
					if (browseItem.IsFolder)
						foreach (MIVEZA.TreeView.Node SubNode in Node.Nodes)
						{
							item = SubNode.UserData as IItem;

							if (item != null)
								item.UpdateRate = (int)PropertyValue;
						}
					break;

				case "ItemPath":
					item = Node.UserData as IItem;

					if (item != null)
						item.ItemPath = (string)PropertyValue;
					break;
			}
		}

		#endregion eventhandler global events


		#region celledit
		private void ItemView_SizeChanged(object sender, EventArgs e)
		{
			treeview.Size = new System.Drawing.Size(Width, Height);
		}

		private void treeview_CellEditing(object sender, CellEditEventArgs e)
		{

			if ((e.Node == null) || (e.Node.UserData == null))
			{
				e.Cancel = true;
				return;
			}

			BrowseItem Item = e.Node.UserData as BrowseItem;

			if (Item == null)
			{
				e.Cancel = true;
				return;
			}

			if (Item.IsFolder)
			{
				if (e.Column != 0)
				{
					e.Cancel = true;
					return;
				}
			}
			else if (Item.IsItem || Item.IsProperty || Item.IsArrayItem)
			{
				if (e.Column != 1)
					e.Cancel = true;

				// update array for edit or expand
				if (Item.IsArray)
				{
					if (!e.Node.IsExpanded && e.Node.IsExpandable)
						e.Node.ExpandAll();

					// do not edit arrays
					e.Cancel = true;
				}

				// get item
				IItem item = ((Item.IsArrayItem) ? Item.UserData as IItem : Item as IItem);

				if (item == null)
					e.Cancel = true;

				if ((item != null) && !item.IsWriteable)
				{
					e.Cancel = true;
					Logger.AddMessage(this, Properties.Resources.ItemNotWriteable + " " + Item.FullPath,
					  LogLevel.Debug);
				}

				// watch the edit control for the enter key
				if (e.Trigger == default(OperationTrigger))
				{
					enterPressedOnEdit = false;
					e.EditControl.KeyDown += new System.Windows.Forms.KeyEventHandler(EditControl_KeyDown);
					return;
				}
			}
			else
				e.Cancel = true;
		}

		private void EditControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
				enterPressedOnEdit = true;
			else
				enterPressedOnEdit = false;
		}

		private void treeview_CellEdited(object sender, CellEditEventArgs e)
		{
			try
			{
				e.EditControl.KeyDown -= new System.Windows.Forms.KeyEventHandler(EditControl_KeyDown);
			}
			catch
			{
			}

			if (e.Node == null)
				return;

			BrowseItem Item = e.Node.UserData as BrowseItem;

			if (Item.IsFolder)
			{
				if (e.Column != 0)
				{
					e.Cancel = true;
					return;
				}

				// check for doubled foldername
				NodeCollection nodes = (e.Node.Parent != null && e.Node.Parent.Nodes != null ?
					e.Node.Parent.Nodes : treeview.Nodes);

				string FolderName = e.Node.Cells[0].ToString();

				if (ChkCollIfFolderExists(FolderName, nodes))
				{
					e.Cancel = true;
					return;
				}
				else if (FolderName.Trim() == "")
				{
					e.Cancel = true;
					return;
				}

				// set folder name
				Item.Name = FolderName;
				Item.FullPath = (Item.Path != null && Item.Path != "" ? Item.Path + "." + Item.Name : Item.Name);
				Item.Properties["Name"].Value = Item.Name;

				// update all child nodes of folder
				if (e.Node.Nodes != null && e.Node.Nodes.Count > 0)
					UpdateFolderName(Item, e.Node.Nodes, Item.FullPath);

				// update property pane
				if (PropertiesWindow.Instance != null)
					PropertiesWindow.Instance.UpdateProperties(treeview);
				RaiseItemViewChanged();
			}

			else if (Item.IsItem || Item.IsProperty)
			{
				IItem item = Item as IItem;

				if (item != null)
				{
					string newNodeValue = e.Node.Cells[1].ToString();
					try
					{
						bool okay = item.WriteValue(newNodeValue);
						if (!okay)
							e.Cancel = true;

						e.Node.SetText(e.Column, e.Text);
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, Properties.Resources.ItemViewErrorWriteValue + "\n" + ex.Message,
							AboutBox.AssemblyProduct, MessageBoxButtons.OK, MessageBoxIcon.Error);
						Logger.AddMessage(this, Properties.Resources.ItemViewErrorWriteValue + " " + Item.FullPath + ", " + ex.Message,
								LogLevel.Debug);
						e.Cancel = true;
					}
				}
			}

			else if (Item.IsArrayItem)
			{
				IItem arrayItemParent = Item.UserData as IItem;

				if (arrayItemParent != null)
				{
					string arrayItemNewValue = e.Node.Cells[1].ToString();
					if (!arrayItemParent.WriteArrayValue(arrayItemNewValue, Item.DisplayName))
						e.Cancel = true;
				}
				else
					e.Cancel = true;
			}
			else
				e.Cancel = true;

			enterPressedOnEdit = false;
		}

		public void SelectFirstNode()
		{
			if (treeview.NodeCount > 0)
			{
				treeview.Nodes[0].Select(false);
			}
		}

		private bool enterPressedOnEdit = false;

		private void treeview_CellEditCancelled(object sender, CellEditEventArgs e)
		{
			try
			{
				e.EditControl.KeyDown -= new System.Windows.Forms.KeyEventHandler(EditControl_KeyDown);
			}
			catch
			{
			}

			if ((e.Node != null) && (enterPressedOnEdit))
			{
				BrowseItem Item = e.Node.UserData as BrowseItem;

				if ((Item != null) && (Item.IsItem))
				{
					IItem item = Item as IItem;

					if (item != null)
					{
						object cellValue = e.Node.Cells[1];
						string newNodeValue = (cellValue != null ? cellValue.ToString() : "");
						bool okay = item.WriteValue(newNodeValue);
						if (!okay)
							e.Cancel = true;
					}
				}
			}

			enterPressedOnEdit = false;
		}

		private void UpdateFolderName(BrowseItem parentBrowseItem, NodeCollection nodes, string path)
		{
			if (parentBrowseItem == null)
				return;

			if ((nodes == null) || (path == null) || (path == ""))
				return;

			foreach (MIVEZA.TreeView.Node node in nodes)
			{
				BrowseItem browseItem = node.UserData as BrowseItem;
				if (browseItem != null)
				{
					if (browseItem.IsFolder)
					{
						browseItem.Path = parentBrowseItem.FullPath;
						browseItem.FullPath = browseItem.Path + "." + browseItem.Name;
						browseItem.Properties["Path"].Value = browseItem.Path;

						//update all child nodes of folder
						if (node.Nodes != null && node.Nodes.Count > 0)
							UpdateFolderName(browseItem, node.Nodes, path + "." + browseItem.Name);
					}
					else if (browseItem.IsItem || browseItem.IsProperty)
					{
						IItem item = browseItem as IItem;
						if (item != null)
						{
							item.Path = path;
							browseItem.Properties["Path"].Value = browseItem.Path;
						}
					}
				}
			}
		}

		private void btnInsertFolder_Click(object sender, EventArgs e)
		{
			AddDefaultFolder(true, false);
		}

		/// <summary>
		/// returns 0 when no digit is found
		/// </summary>
		/// <param name="NameToCheck"></param>
		/// <param name="NameWithoutTrailingNumer"></param>
		/// <returns></returns>
		private int GetTrailingNumber(string NameToCheck, out string NameWithoutTrailingNumer)
		{
			Regex TrailingNumber = new Regex(@"[0-9]+$", RegexOptions.Compiled);
			System.Text.RegularExpressions.Match resultTrailingNumber = TrailingNumber.Match(NameToCheck);
			if (resultTrailingNumber.Value != "")
			{
				NameWithoutTrailingNumer = NameToCheck.Remove(NameToCheck.Length - resultTrailingNumber.Value.Length);
				return System.Convert.ToInt32(resultTrailingNumber.Value);
			}
			else
			{
				NameWithoutTrailingNumer = NameToCheck;
				return 0;
			}
		}

		private string FindFirstFreeFolderName(NodeCollection Target, string NameToCheck)
		{
			NameToCheck = NameToCheck.Trim();

			if ((Target == null) || (Target.Count == 0))
				return NameToCheck;

			if (ChkCollIfFolderExists(NameToCheck, Target))
			{
				string NameWithoutTrailingNumer;
				int IntegerTempName = GetTrailingNumber(NameToCheck, out NameWithoutTrailingNumer);
				int ChangingNumber = 0;

				do
				{
					ChangingNumber++;
					if (ChangingNumber == IntegerTempName)
						ChangingNumber++;
				} while (ChkCollIfFolderExists(NameWithoutTrailingNumer + ChangingNumber.ToString(), Target));

				return NameWithoutTrailingNumer + ChangingNumber.ToString();
			}
			else
			{
				return NameToCheck;
			}
		}
		#endregion celledit

		#endregion Public Members

		#region form designer

		private MIVEZA.TreeView.Control treeview;

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemView));
			this.SuspendLayout();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.DoubleBuffered = true;
			this.Name = "ItemView";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
