/*
 * Shows OPC servers and their browse trees in a one-column tree view, with a context menu to add,
 * remove, refresh and connect servers, add items, and expand or collapse nodes. Top-level nodes
 * count as servers, and each node's UserData holds a BrowseItem that the handlers check to tell
 * servers, folders, items and properties apart. Static GlobalEvents bring changes in: added
 * servers are inserted and sorted, and setting changes refresh trees or update server properties.
 * The control raises its own events so a host can react to removals, selection, menu tooltip text
 * and add-item requests. Selected browse nodes are rebuilt as new item nodes, either during a
 * clipboard query or through CreateSelectedItemNodes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

using MIVEZA.TreeView;

using MIVEZA.Docking;
using MIVEZA.Docking.Menus;

using VALVINOR.OPC.Monitor.Auxiliaries;
using Enums = VALVINOR.OPC.Monitor.Auxiliaries.Enums;

using VALVINOR.OPC.MonitorData;

namespace VALVINOR.OPC.Monitor.Controls
{
	public class ServerBrowser : System.Windows.Forms.UserControl
	{
	#region Member fields

		/// <summary>
		/// Created in the constructor rather than in InitializeComponent; it is the only child
		/// control and is resized to fill this control on every SizeChanged.
		/// </summary>
		private MIVEZA.TreeView.Control treeview;
		/// <summary>
		/// Custom popup shown by treeview_ContextMenuPopup; the tree's own default context menu is
		/// turned off in the constructor.
		/// </summary>
		private MIVEZA.Docking.Menus.PopupMenu menu;
		
		private MIVEZA.Docking.Menus.MenuCommand mnuAddServer;
		private MIVEZA.Docking.Menus.MenuCommand mnuRemoveServer;
		private MIVEZA.Docking.Menus.MenuCommand mnuSeparator1;
		private MIVEZA.Docking.Menus.MenuCommand mnuRefreshServer;
		private MIVEZA.Docking.Menus.MenuCommand mnuConnectServer;
		private MIVEZA.Docking.Menus.MenuCommand mnuSeparator2;
		private MIVEZA.Docking.Menus.MenuCommand mnuAddItems;
		private MIVEZA.Docking.Menus.MenuCommand mnuSeparator3;
		private MIVEZA.Docking.Menus.MenuCommand mnuExpandCollapse;
		private MIVEZA.Docking.Menus.MenuCommand mnuExpandAll;
		private MIVEZA.Docking.Menus.MenuCommand mnuCollapseAll;
		private MIVEZA.Docking.Menus.MenuCommand mnuExpandSelected;
		private MIVEZA.Docking.Menus.MenuCommand mnuCollapseSelected;
		private MIVEZA.Docking.Menus.MenuCommand mnuExpandChildren;
		private MIVEZA.Docking.Menus.MenuCommand mnuCollapseChildren;

		/// <summary>
		/// Backing delegate fields for the public events below; the public accessors update them
		/// and the Raise methods invoke them.
		/// </summary>
		private event VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler ServerRemovedFired;
		private event System.EventHandler ServerBrowserChangedFired;
		private event VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler TooltipChangedFired;
		private event System.EventHandler SelectionChangedFired;
		private event System.EventHandler AddItemsFired;
		
		/// <summary>
		/// When false, the Add Items menu entry is disabled whatever is selected; hosts switch it
		/// through EnableItemMenu.
		/// </summary>
		private bool enableItemMenu = false;
		/// <summary>
		/// Built on the first AddServer call and kept, so later calls reuse the same dialog
		/// instance.
		/// </summary>
		private ConnectServerDialog connectServerDialog = null;

		private System.ComponentModel.IContainer components;

	#endregion Member fields

	#region Events

		/// <summary>
		/// Each accessor updates the backing delegate without a lock: it combines or removes the
		/// handler from a snapshot and uses Interlocked.CompareExchange to store the result only if
		/// the field still holds that snapshot. If another thread changed the field meanwhile, it
		/// retries with the new value, so no concurrent subscription is lost.
		/// </summary>
		public event VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler ServerRemoved
		{ 
			add 
			{ 
				VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler current = this.ServerRemovedFired; 
				VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler comparand; 

				do 
				{ 
					comparand = current; 
					VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler combined = (VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler) System.Delegate.Combine(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.ServerRemovedFired, combined, comparand); 
				} while (current != comparand); 
			}
			remove 
			{ 
				VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler current = this.ServerRemovedFired; 
				VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler comparand; 

				do 
				{ 
					comparand = current; 
					VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler combined = (VALVINOR.OPC.Monitor.Auxiliaries.ServerChangedEventHandler) System.Delegate.Remove(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.ServerRemovedFired, combined, comparand); 
				} while (current != comparand); 
			} 
		}

		/// <summary>
		/// Fires only when there are subscribers and the server is non-null, so handlers never
		/// receive a null server.
		/// </summary>
		private void RaiseServerRemoved(VALVINOR.OPC.Monitor.Auxiliaries.IServer server)
		{
			if(this.ServerRemovedFired != null && server != null)
			{
				this.ServerRemovedFired(this, new ServerChangedEventArgs(server));
			}
		}

		public event System.EventHandler ServerBrowserChanged
		{ 
			add 
			{ 
				System.EventHandler current = this.ServerBrowserChangedFired; 
				System.EventHandler comparand; 

				do 
				{ 
					comparand = current; 
					System.EventHandler combined = (System.EventHandler) System.Delegate.Combine(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.ServerBrowserChangedFired, combined, comparand); 
				} while (current != comparand); 
			}
			remove 
			{ 
				System.EventHandler current = this.ServerBrowserChangedFired; 
				System.EventHandler comparand; 

				do 
				{ 
					comparand = current; 
					System.EventHandler combined = (System.EventHandler) System.Delegate.Remove(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.ServerBrowserChangedFired, combined, comparand); 
				} while (current != comparand); 
			} 
		}

		private void RaiseServerBrowserChanged()
		{
			if(this.ServerBrowserChangedFired != null)
			{
				this.ServerBrowserChangedFired(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Carries the text of the highlighted menu entry, or an empty string when the highlight
		/// leaves an entry, so a host can show it in a status area.
		/// </summary>
		public event VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler TooltipChanged
		{ 
			add 
			{ 
				VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler current = this.TooltipChangedFired; 
				VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler comparand; 

				do 
				{ 
					comparand = current; 
					VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler combined = (VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler) System.Delegate.Combine(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.TooltipChangedFired, combined, comparand); 
				} while (current != comparand); 
			}
			remove 
			{ 
				VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler current = this.TooltipChangedFired; 
				VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler comparand; 

				do 
				{ 
					comparand = current; 
					VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler combined = (VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventHandler) System.Delegate.Remove(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.TooltipChangedFired, combined, comparand); 
				} while (current != comparand); 
			} 
		}

		private void RaiseTooltipChanged(string newText)
		{
			if(this.TooltipChangedFired != null)
			{
				VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventArgs e = new VALVINOR.OPC.Monitor.Auxiliaries.MessageAddedEventArgs(newText);
				this.TooltipChangedFired(this, e);
			}
		}

		public event System.EventHandler SelectionChanged
		{ 
			add 
			{ 
				System.EventHandler current = this.SelectionChangedFired; 
				System.EventHandler comparand; 

				do 
				{ 
					comparand = current; 
					System.EventHandler combined = (System.EventHandler) System.Delegate.Combine(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.SelectionChangedFired, combined, comparand); 
				} while (current != comparand); 
			}
			remove 
			{ 
				System.EventHandler current = this.SelectionChangedFired; 
				System.EventHandler comparand; 

				do 
				{ 
					comparand = current; 
					System.EventHandler combined = (System.EventHandler) System.Delegate.Remove(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.SelectionChangedFired, combined, comparand); 
				} while (current != comparand); 
			} 
		}

		private void RaiseSelectionChanged()
		{
			if(this.SelectionChangedFired != null)
			{
				this.SelectionChangedFired(this, EventArgs.Empty);
			}
		}

		public event System.EventHandler AddItems
		{ 
			add 
			{ 
				System.EventHandler current = this.AddItemsFired; 
				System.EventHandler comparand; 

				do 
				{ 
					comparand = current; 
					System.EventHandler combined = (System.EventHandler) System.Delegate.Combine(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.AddItemsFired, combined, comparand); 
				} while (current != comparand); 
			}
			remove 
			{ 
				System.EventHandler current = this.AddItemsFired; 
				System.EventHandler comparand; 

				do 
				{ 
					comparand = current; 
					System.EventHandler combined = (System.EventHandler) System.Delegate.Remove(comparand, value); 
					current = System.Threading.Interlocked.CompareExchange(ref this.AddItemsFired, combined, comparand); 
				} while (current != comparand); 
			} 
		}

		private void RaiseAddItems()
		{
			if(this.AddItemsFired != null)
			{
				this.AddItemsFired(this, EventArgs.Empty);
			}
		}

    #endregion Events

	#region Properties

		/// <summary>
		/// True only when the selection is non-empty and every selected node is top-level; see
		/// CheckNodeCollectionIfServer.
		/// </summary>
		public bool OnlyServerSelected 
		{
			get 
			{
				return CheckNodeCollectionIfServer(treeview.SelectedNodes);
			}
		}

		/// <summary>
		/// SelectedNodes is a Node array, so this uses the array overload. It is true only when
		/// every selected node carries a non-server BrowseItem.
		/// </summary>
		public bool OnlyItemsSelected 
		{
			get 
			{
				return CheckNodeCollectionIfItems(treeview.SelectedNodes);
			}
		}
		
		public bool EnableItemMenu 
		{
			get { return this.enableItemMenu; }
			set { this.enableItemMenu = value; }
		}

		/// <summary>
		/// The setter replaces the whole root collection: existing roots are cleared, then the
		/// given nodes are added in their order.
		/// </summary>
		internal NodeCollection Nodes 
		{
			get 
			{
				return treeview.Nodes;
			}
			set 
			{
				if(treeview.Nodes.Count > 0)
				{
					treeview.Nodes.Clear();
				}
				treeview.Nodes.AddRange(value);
			}
		}
		
    #endregion Properties

	#region ctor & dtor

		/// <summary>
		/// Used by RemoveServer to load the confirmation text and caption; InitializeComponent
		/// declares its own local of the same name for designer resources.
		/// </summary>
		private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources));
		
		/// <summary>
		/// InitializeComponent runs first so the designer settings apply before the tree view is
		/// sized from this.Size and added as a child. The tree has no headers, no grid and no
		/// double-click editing, and it has a single text-sorted column. That column is what
		/// treeview_QueryCompareNodes compares through Cells[0]. Subscribing to the static
		/// GlobalEvents ties this instance to application-wide server and setting changes.
		/// </summary>
		public ServerBrowser()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.treeview = new MIVEZA.TreeView.Control(true);
			this.treeview.Name = "ServerBrowserTreeview";
			this.treeview.IsTable = false;
			this.treeview.TabIndex = 0;
			this.treeview.Location = new System.Drawing.Point(0, 0);
			this.treeview.Size = this.Size;
			this.treeview.ShowHeaders = false;
			this.treeview.HorizontalScrollbar = false;
			this.treeview.GridStyle = MIVEZA.TreeView.GridStyle.None;
			this.treeview.DefaultContextMenu = false;
			this.treeview.DoubleClickEdit = false;

			this.InitContextMenu();
			this.treeview.ContextMenuPopup += new System.EventHandler(this.treeview_ContextMenuPopup);
			this.treeview.QueryClipboardData += new ClipboardEventHandler(this.treeview_QueryClipboardData);
			this.treeview.SelectionChanged += new System.EventHandler(this.treeview_SelectionChanged);
			this.treeview.QueryCompareNodes += new MIVEZA.TreeView.CompareNodesEventHandler(this.treeview_QueryCompareNodes);
			this.treeview.NodeDoubleClick += new MIVEZA.TreeView.TreeEventHandler(this.treeview_NodeDoubleClick);

			MIVEZA.TreeView.ColumnStyle cs = new MIVEZA.TreeView.ColumnStyle();
			cs.HeaderText = "";
			cs.Width = 100;
			cs.ForeColor = this.ForeColor;
			cs.Alignment = HorizontalAlignment.Left;
			cs.SortMode = MIVEZA.TreeView.SortMode.AllText;
			this.treeview.ColumnStyles.Add(cs);

			Resources.AddIconsToImageList(treeview.NodeBitmapList);
			
			this.treeview.CreateControl();
			this.Controls.Add(this.treeview);

			this.SizeChanged += new System.EventHandler(this.ServerBrowser_SizeChanged);

			// Global Events...
			VALVINOR.OPC.Monitor.Auxiliaries.GlobalEvents.ShowOpcPropertiesChanged +=
				new System.EventHandler(this.GlobalEvents_ShowOpcPropertiesChanged);

			VALVINOR.OPC.Monitor.Auxiliaries.GlobalEvents.ServerAdded +=
				new System.EventHandler(this.GlobalEvents_ServerAdded);

			VALVINOR.OPC.Monitor.Auxiliaries.GlobalEvents.ServerRemoved +=
				new System.EventHandler(this.GlobalEvents_ServerRemoved);

			VALVINOR.OPC.Monitor.Auxiliaries.GlobalEvents.PropertyChanged +=
				new VALVINOR.OPC.Monitor.Auxiliaries.PropertyChangedEventHandler(this.GlobalEvents_PropertyChanged);
		}

	#endregion ctor & dtor

	#region Copy & Drop methods

		/// <summary>
		/// Reacts only to the "DefaultItemPath" property, and only while every selected node is
		/// top-level. Each selected server whose IsBurTarget is true gets a Properties collection
		/// if it has none. The entry is then added with e.Value, or its Value is overwritten.
		/// ServerBrowserChanged is raised once per updated server, so selecting three such servers
		/// fires it three times.
		/// </summary>
		private void GlobalEvents_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch(e.Name)
			{
				case "DefaultItemPath":
					if(this.OnlyServerSelected)
					{
						foreach(Node srvNode in treeview.SelectedNodes)
						{
							BrowseItem bItem = srvNode.UserData as BrowseItem;
							if(bItem != null)
							{
								if(bItem.IsServer)
								{
									if(bItem.Server != null)
									{
										if(bItem.Server.IsBurTarget)
										{
											if(bItem.Properties == null)
											{
												bItem.Properties = new ViewPropertyCollection();
											}

											if(!bItem.Properties.Contains("DefaultItemPath"))
											{
												bItem.Properties.Add(new ViewProperty(true, false, "DefaultItemPath", e.Value, 
													Common.GetPropertyLanguageText("DefaultItemPath"), false, true));
											}
											else
											{
												bItem.Properties["DefaultItemPath"].Value = e.Value;
											}

											this.RaiseServerBrowserChanged();
										}
									}
								}
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// A double-click asks the host to add items only if every selected node is a non-server
		/// BrowseItem; a double-click on a server does nothing here.
		/// </summary>
		private void treeview_NodeDoubleClick(object sender, MIVEZA.TreeView.TreeEventArgs e)
		{
			if(this.CheckNodeCollectionIfItems(treeview.SelectedNodes))
			{
				this.RaiseAddItems();
			}
		}
   
	#endregion Copy & Drop methods

	#region ContextMenu

		/// <summary>
		/// The top level holds server commands, Add Items and a submenu with six expand and
		/// collapse commands, split by "-" separator entries. Connect starts disabled, and
		/// treeview_ContextMenuPopup keeps it disabled. Enabled states for the other entries are
		/// set each time the menu pops up, not here. Selected and Deselected feed the tooltip
		/// event.
		/// </summary>
		private void InitContextMenu()
		{
			this.menu = new PopupMenu();
			this.menu.Selected += new MIVEZA.Docking.Menus.CommandHandler(this.menu_Selected);
			this.menu.Deselected += new MIVEZA.Docking.Menus.CommandHandler(this.menu_Deselected);

			// Add Server
			this.mnuAddServer = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuServerAdd);
			this.mnuAddServer.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuServerAdd_Tooltip;
			this.mnuAddServer.Image = Resources.GetBitmap(5);
			this.mnuAddServer.Click += new System.EventHandler(this.mnuAddServer_Click);
			this.menu.MenuCommands.Add(this.mnuAddServer);

			// Remove Server
			this.mnuRemoveServer = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuServerRemove);
			this.mnuRemoveServer.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuServerRemove_Tooltip;
			this.mnuRemoveServer.Image = Resources.GetBitmap(6);
			this.mnuRemoveServer.Click += new System.EventHandler(this.mnuRemoveServer_Click);
			this.menu.MenuCommands.Add(this.mnuRemoveServer);

			// Separator
			this.mnuSeparator1 = new MenuCommand("-");
			this.menu.MenuCommands.Add(this.mnuSeparator1);

			// Refresh Server
			this.mnuRefreshServer = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuServerRefresh);
			this.mnuRefreshServer.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuServerRefresh_Tooltip;
			this.mnuRefreshServer.Click += new System.EventHandler(this.mnuRefreshServer_Click);
			this.menu.MenuCommands.Add(this.mnuRefreshServer);

			// Connect Server
			this.mnuConnectServer = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuServerConnect);
			this.mnuConnectServer.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuServerConnect_Tooltip;
			this.mnuConnectServer.Enabled = false;
			this.mnuConnectServer.Click += new System.EventHandler(this.mnuConnectServer_Click);
			this.menu.MenuCommands.Add(this.mnuConnectServer);

			// Separator
			this.mnuSeparator2 = new MenuCommand("-");
			this.menu.MenuCommands.Add(this.mnuSeparator2);

			// Add Items
			this.mnuAddItems = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuItemsAddItems);
			this.mnuAddItems.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuItemsAddItems_Tooltip;
			this.mnuAddItems.Image = Resources.GetBitmap(14);
			this.mnuAddItems.Click += new System.EventHandler(this.mnuAddItems_Click);
			this.menu.MenuCommands.Add(this.mnuAddItems);

			// Separator
			this.mnuSeparator3 = new MenuCommand("-");
			this.menu.MenuCommands.Add(this.mnuSeparator3);

			// Expand/Collapse Menu
			this.mnuExpandCollapse = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuExpandCollapse);
			this.mnuExpandCollapse.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuExpandCollapse_Tooltip;
			this.menu.MenuCommands.Add(this.mnuExpandCollapse);

			// Expand All
			this.mnuExpandAll = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuExpandAll);
			this.mnuExpandAll.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuExpandAll_Tooltip;
			this.mnuExpandAll.Image = Resources.GetBitmap(41);
			this.mnuExpandAll.Click += new System.EventHandler(this.mnuExpandAll_Click);
			this.mnuExpandCollapse.MenuCommands.Add(this.mnuExpandAll);

			// Collapse All
			this.mnuCollapseAll = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuCollapseAll);
			this.mnuCollapseAll.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuCollapseAll_Tooltip;
			this.mnuCollapseAll.Image = Resources.GetBitmap(40);
			this.mnuCollapseAll.Click += new System.EventHandler(this.mnuCollapseAll_Click);
			this.mnuExpandCollapse.MenuCommands.Add(this.mnuCollapseAll);

			// Expand selected
			this.mnuExpandSelected = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuExpandSelected);
			this.mnuExpandSelected.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuExpandSelected_Tooltip;
			this.mnuExpandSelected.Image = Resources.GetBitmap(50);
			this.mnuExpandSelected.Click += new System.EventHandler(this.mnuExpandSelected_Click);
			this.mnuExpandCollapse.MenuCommands.Add(this.mnuExpandSelected);

			// Collapse selected
			this.mnuCollapseSelected = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuCollapseSelected);
			this.mnuCollapseSelected.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuCollapseSelected_Tooltip;
			this.mnuCollapseSelected.Image = Resources.GetBitmap(51);
			this.mnuCollapseSelected.Click += new System.EventHandler(this.mnuCollapseSelected_Click);
			this.mnuExpandCollapse.MenuCommands.Add(this.mnuCollapseSelected);

			// Expand children
			this.mnuExpandChildren = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuExpandChildren);
			this.mnuExpandChildren.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuExpandChildren_Tooltip;
			this.mnuExpandChildren.Image = Resources.GetBitmap(52);
			this.mnuExpandChildren.Click += new System.EventHandler(this.mnuExpandChildren_Click);
			this.mnuExpandCollapse.MenuCommands.Add(this.mnuExpandChildren);

			// Collapse children
			this.mnuCollapseChildren = new MenuCommand(global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuCollapseChildren);
			this.mnuCollapseChildren.Description = global::VALVINOR.OPC.Monitor.Controls.Properties.Resources.ContextMenuCollapseChildren_Tooltip;
			this.mnuCollapseChildren.Image = Resources.GetBitmap(53);
			this.mnuCollapseChildren.Click += new System.EventHandler(this.mnuCollapseChildren_Click);
			this.mnuExpandCollapse.MenuCommands.Add(this.mnuCollapseChildren);
		}

		/// <summary>
		/// Forwards the highlighted entry's Description as tooltip text; a null entry or an empty
		/// description sends an empty string instead.
		/// </summary>
		private void menu_Selected(MIVEZA.Docking.Menus.MenuCommand item)
		{
			if(item != null && item.Description.Length > 0)
			{
				this.RaiseTooltipChanged(item.Description);
			}
			else
			{
				this.RaiseTooltipChanged("");
			}
		}

		private void menu_Deselected(MIVEZA.Docking.Menus.MenuCommand item)
		{
			this.RaiseTooltipChanged("");
		}

		/// <summary>
		/// Sets the enabled state of every command from the current tree and selection, then opens
		/// the popup at the mouse position. Expand and Collapse All need at least one node. Remove
		/// and Refresh need an all-top-level selection. Add Items needs both enableItemMenu and
		/// OnlyItemsSelected.
		/// </summary>
		private void treeview_ContextMenuPopup(object sender, EventArgs e)
		{
			if(this.treeview.NodeCount > 0)
			{
				this.mnuExpandAll.Enabled = true;
				this.mnuCollapseAll.Enabled = true;
			}
			else
			{
				this.mnuExpandAll.Enabled = false;
				this.mnuCollapseAll.Enabled = false;
			}

			if(CheckNodeCollectionIfServer(treeview.SelectedNodes))
			{
				this.mnuRemoveServer.Enabled = true;
				this.mnuRefreshServer.Enabled = true;
			}
			else
			{
				this.mnuRemoveServer.Enabled = false;
				this.mnuRefreshServer.Enabled = false;
			}

			this.mnuConnectServer.Enabled = false;

			if(this.enableItemMenu)
			{
				if(this.OnlyItemsSelected)
				{
					this.mnuAddItems.Enabled = true;
				}
				else
				{
					this.mnuAddItems.Enabled = false;
				}
			}
			else
			{
				this.mnuAddItems.Enabled = false;
			}

			// The selected-node and children commands are enabled only when some selected node has
			// children (as Common.ChkCollForChildren reports). The collapse variants also depend
			// on the tree's CanCollapse.
			if(treeview.SelectedNodeCount > 0)
			{
				if(Common.ChkCollForChildren(Common.ConvertNodeArrayToCollection(treeview.SelectedNodes)))
				{
					this.mnuExpandSelected.Enabled = true;
					this.mnuExpandChildren.Enabled = true;
					if(this.treeview.CanCollapse)
					{
						this.mnuCollapseSelected.Enabled = true;
						this.mnuCollapseChildren.Enabled = true;
					}
					else
					{
						this.mnuCollapseSelected.Enabled = false;
						this.mnuCollapseChildren.Enabled = false;
					}
				}
				else
				{
					this.mnuExpandSelected.Enabled = false;
					this.mnuExpandChildren.Enabled = false;
					this.mnuCollapseSelected.Enabled = false;
					this.mnuCollapseChildren.Enabled = false;
				}
			}
			else
			{
				this.mnuExpandSelected.Enabled = false;
				this.mnuCollapseSelected.Enabled = false;
				this.mnuExpandChildren.Enabled = false;
				this.mnuCollapseChildren.Enabled = false;
			}

			this.menu.TrackPopup(new Point(Cursor.Position.X,Cursor.Position.Y));
		}
    
	#endregion ContextMenu

	#region Global Events

		/// <summary>
		/// The sender must be the IServer itself; any other sender is ignored. Its ServerNode is
		/// added as a root inside BeginUpdate and EndUpdate, so the tree redraws once. All roots
		/// are then re-sorted. The new server's subtree is collapsed and then only the server node
		/// is expanded, which shows just its direct children.
		/// </summary>
		private void GlobalEvents_ServerAdded(Object sender, EventArgs e)
		{
			Auxiliaries.IServer srv = sender as Auxiliaries.IServer;
			if(srv != null)
			{
				this.RaiseServerBrowserChanged();

				treeview.BeginUpdate();
				treeview.Nodes.Add(srv.ServerNode);
				treeview.OptimizeColumns();
				treeview.SortNodes(null, true, 0);
				srv.ServerNode.CollapseAll();
				srv.ServerNode.Expand();
				treeview.EndUpdate();
			}
		}

		/// <summary>
		/// Only notifies the host that the browser changed; node removal happens in RemoveServer
		/// and Clear, not here.
		/// </summary>
		private void GlobalEvents_ServerRemoved(Object sender, EventArgs e)
		{
			Auxiliaries.IServer srv = sender as Auxiliaries.IServer;
			if(srv != null)
			{
				this.RaiseServerBrowserChanged();
			}
		}

		/// <summary>
		/// After the OPC-properties display setting changes, every root server rebuilds its tree so
		/// property nodes appear or disappear. The whole tree is then re-sorted and collapsed, all
		/// inside one update block.
		/// </summary>
		private void GlobalEvents_ShowOpcPropertiesChanged(Object sender, EventArgs e)
		{
			if(treeview.Nodes != null && treeview.Nodes.Count > 0)
			{
				this.treeview.BeginUpdate();

				foreach(Node srvNode in treeview.Nodes)
				{
					BrowseItem bItem = srvNode.UserData as BrowseItem;
					if(bItem != null)
					{
						if(bItem.IsServer && bItem.Server != null)
						{
							bItem.Server.RefreshTree();
						}
					}
				}

				this.treeview.SortNodes(null, true, 0);
				this.treeview.CollapseAll();
				this.treeview.EndUpdate();
			}
		}

		/// <summary>
		/// Orders sibling nodes during SortNodes. For nodes that both carry a BrowseItem,
		/// properties come before everything else, then folders, then the rest by the first cell's
		/// text. For example, a property against a folder gives -1, and two items "B" and "A" give
		/// a positive result. If either node lacks a BrowseItem, only the 19/21 icon pair has a
		/// fixed order; all other pairs compare by text.
		/// </summary>
		private void treeview_QueryCompareNodes(object sender, MIVEZA.TreeView.CompareNodesEventArgs e)
		{
			BrowseItem b1 = e.LeftNode.UserData as BrowseItem;
			BrowseItem b2 = e.RightNode.UserData as BrowseItem;

			if(b1 == null || b2 == null)
			{
				// Icon Index 19 = Folder empty RO
				// Icon Index 20 = Folder empty RW
				// Icon Index 21 = Folder empty RW packable mode
				if(e.LeftNode.BitmapIndex == 19 && e.RightNode.BitmapIndex == 21)
				{
					e.Result = -1;
				}
				else if(e.LeftNode.BitmapIndex == 21 && e.RightNode.BitmapIndex == 19)
				{
					e.Result = 1;
				}
				else
				{
					e.Result = String.Compare(e.LeftNode.Cells[0].ToString(), e.RightNode.Cells[0].ToString());
				}

				return;
			}

			if(b1.IsProperty && !b2.IsProperty)
			{
				e.Result = -1;
			}
			else if(!b1.IsProperty && b2.IsProperty)
			{
				e.Result = 1;
			}
			else if(b1.IsFolder && !b2.IsFolder)
			{
				e.Result = -1;
			}
			else if(!b1.IsFolder && b2.IsFolder)
			{
				e.Result = 1;
			}
			else
			{
				e.Result = String.Compare(e.LeftNode.Cells[0].ToString(), e.RightNode.Cells[0].ToString());
			}
		}

		/// <summary>
		/// Rewrites the clipboard payload in place. The original nodes are cloned, the payload
		/// collection is emptied, and the clone is converted back into it as item nodes. If
		/// conversion meets a server or a node without a BrowseItem, the partly filled payload is
		/// cleared, so nothing is pasted.
		/// </summary>
		private void treeview_QueryClipboardData(object sender, MIVEZA.TreeView.ClipboardEventArgs e)
		{
			System.Type t = typeof(ClipboardData);
			ClipboardData cbd = e.DataObject.GetData(t) as ClipboardData;
			if(cbd != null)
			{
				NodeCollection sourceNodeColl = cbd.Nodes.Clone() as NodeCollection;
				cbd.Nodes.Clear();
				if(sourceNodeColl != null)
				{
					if(!AddNodeCollToNodeColl(sourceNodeColl, cbd.Nodes, true))
					{
						cbd.Nodes.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Recursively rebuilds Source as new nodes in Destination. It returns false as soon as a
		/// node is a server or has no BrowseItem; nodes already added stay in Destination, so
		/// callers clear or drop it. Folders become new folder nodes holding a reduced BrowseItem.
		/// Items and properties become nodes whose UserData is an IItem created by their server,
		/// with the display name in column 0 and the server name in column 3. InitialCall is true
		/// only at the top level.
		/// </summary>
		private bool AddNodeCollToNodeColl(NodeCollection Source, NodeCollection Destination, bool InitialCall)
		{
			foreach(Node node in Source)
			{
				BrowseItem bItem = node.UserData as BrowseItem;
				if(bItem != null)
				{
					// Servers in dieser Methode nicht zuläßig
					if(bItem.IsServer)
					{
						return false;
					}
					else if(bItem.IsFolder)
					{
						int ExpandBitmap, CollapseBitmap;
						
						// Picks the collapsed and expanded bitmap indices of the new folder node
						// from the configured folder refresh mode; the default branch uses
						// different indices for the two states.
						switch(Settings.DefaultFolderRefreshMode)
						{
							case Enums.FolderRefreshMode.AlwaysActive:
								ExpandBitmap = 9;
								CollapseBitmap = 9;
								break;
							case Enums.FolderRefreshMode.AlwaysIdle:
								ExpandBitmap = 8;
								CollapseBitmap = 8;
								break;
							default:
								ExpandBitmap = 9;
								CollapseBitmap = 8;
								break;
						}
						
						Node fNode = Common.CreateNode(true, true, -1,
							CollapseBitmap, ExpandBitmap, bItem.DisplayName, null);
						fNode.UserData = new BrowseItem(false, true, false, false,
							false, false, "", bItem.Name, bItem.DisplayName, "", "", null, null);
						// Children are converted into fNode before fNode is added, so a failure
						// deep in a folder leaves that folder out of Destination.
						if(node.Nodes != null && node.Nodes.Count > 0)
						{
							if(!AddNodeCollToNodeColl(node.Nodes, fNode.Nodes, false)) 
							{
								return false;
							}
						}

						Destination.Add(fNode);
					}
					else if(bItem.IsItem)
					{
						// The two flags given to CreateItem here are the reverse of those for a
						// property node further down; readable and writeable flags are copied from
						// the browse item.
						Node iNode = Common.CreateNode(true, false, 12, -1, -1, bItem.DisplayName, null);
						VALVINOR.OPC.Monitor.Auxiliaries.IItem auxItem = bItem.Server.CreateItem(true, false, bItem.Name, bItem.Path, bItem.DisplayName);
						auxItem.IsReadable = bItem.IsReadable;
						auxItem.IsWriteable = bItem.IsWriteable;
						iNode.UserData = auxItem;
						iNode.SetText(0, bItem.DisplayName);
						iNode.SetText(3, bItem.Server.Name);
						Destination.Add(iNode);
					}
					else if(bItem.IsProperty && OPC.Monitor.Auxiliaries.Settings.ShowOpcProperties)
					{
						// Property nodes are kept only in the top-level pass and only while
						// ShowOpcProperties is set; nested properties, or any property when the
						// setting is off, are skipped without making the method fail.
						if(InitialCall)
						{
							// Only the first item can be a property..
							Node pNode = Common.CreateNode(true, false, 15, -1, -1, bItem.DisplayName, null);
							VALVINOR.OPC.Monitor.Auxiliaries.IItem auxItem = bItem.Server.CreateItem(false, true, bItem.Name, bItem.Path, bItem.DisplayName);
							pNode.UserData = auxItem;
							pNode.SetText(0, bItem.DisplayName);
							pNode.SetText(3, bItem.Server.Name);
							Destination.Add(pNode);
						}
					}
				}
				else
				{
					return false;
				}
			}

			return true;
		}
    
	#endregion Global Events

	#region Treeview Events

		/// <summary>
		/// Hosts are notified first, then the shared PropertiesWindow is updated. It shows
		/// properties only when exactly one node is selected and that node's BrowseItem has a
		/// non-empty Properties collection; every other case, including zero or several selected
		/// nodes, clears it.
		/// </summary>
		private void treeview_SelectionChanged(object sender, EventArgs e)
		{
			this.RaiseSelectionChanged();

			if(treeview.SelectedNodeCount == 1)
			{
				BrowseItem bItem = treeview.SelectedNodes[0].UserData as BrowseItem;
				if(bItem != null)
				{
					if(bItem.Properties != null && bItem.Properties.Count > 0)
					{
						PropertiesWindow.Instance.UpdateProperties(bItem.Properties);
					}
					else
					{
						PropertiesWindow.Instance.Clear();
					}
				}
				else
				{
					PropertiesWindow.Instance.Clear();
				}
			}
			else
			{
				PropertiesWindow.Instance.Clear();
			}
		}

		private void mnuAddServer_Click(object sender, EventArgs e)
		{
			AddServer();
		}

		private void mnuRemoveServer_Click(object sender, EventArgs e)
		{
			this.RemoveServer();
		}

		private void mnuRefreshServer_Click(object sender, EventArgs e)
		{
			this.RefreshServer();
		}

		private void mnuConnectServer_Click(object sender, EventArgs e)
		{
			this.ConnectServer();
		}

		private void mnuAddItems_Click(object sender, EventArgs e)
		{
			this.RaiseAddItems();
		}

		/// <summary>
		/// Both whole-tree commands clear the selection after expanding or collapsing.
		/// </summary>
		private void mnuExpandAll_Click(object sender, System.EventArgs e)
		{
			this.treeview.ExpandAll();
			this.treeview.DeselectAll();
		}

		private void mnuCollapseAll_Click(object sender, System.EventArgs e)
		{
			this.treeview.CollapseAll();
			this.treeview.DeselectAll();
		}

		/// <summary>
		/// These four commands call the tree view's own expand and collapse handlers directly, with
		/// this control as sender, so the tree applies the action to its current selection.
		/// </summary>
		private void mnuExpandSelected_Click(object sender, System.EventArgs e)
		{
			this.treeview.ExpandClicked(this, new EventArgs());
		}

		private void mnuCollapseSelected_Click(object sender, System.EventArgs e)
		{
			this.treeview.CollapseClicked(this, new EventArgs());
		}

		private void mnuExpandChildren_Click(object sender, System.EventArgs e)
		{
			this.treeview.ExpandRecursiveClicked(this, new EventArgs());
		}

		private void mnuCollapseChildren_Click(object sender, System.EventArgs e)
		{
			this.treeview.CollapseRecursiveClicked(this, new EventArgs());
		}

    #endregion Treeview Events

	#region Methods

		/// <summary>
		/// Keeps the tree view filling the whole control at the origin and re-fits its column to
		/// the new width.
		/// </summary>
		private void ServerBrowser_SizeChanged(object sender, System.EventArgs e)
		{
			Size newSize = new Size(this.Width, this.Height);
			this.treeview.Size = newSize;
			this.treeview.Location = new System.Drawing.Point(0,0);
			this.treeview.OptimizeColumns();
		}

		public MIVEZA.TreeView.Control TreeView 
		{
			get { return this.treeview; }
		}

		/// <summary>
		/// A null or empty collection returns false; otherwise it returns true only if no node has
		/// a Parent. For example, two roots give true, but a root plus one of its children gives
		/// false. The overload below applies the same rule to a Node array.
		/// </summary>
		private bool CheckNodeCollectionIfServer(NodeCollection Nodes)
		{
			if(Nodes != null && Nodes.Count > 0)
			{
				foreach(Node node in Nodes)
				{
					if(node.Parent != null)
					{
						return false; // Only toplevel nodes are servers
					}
				}
				return true;
			}
			return false;
		}

		private bool CheckNodeCollectionIfServer(Node[] Nodes)
		{
			if(Nodes != null && Nodes.GetLength(0) > 0)
			{
				foreach(Node node in Nodes)
				{
					if(node.Parent != null)
					{
						return false; // Only toplevel nodes are servers
					}
				}
				return true;
			}
			return false;
		}
    
		private bool CheckNodeCollectionIfItems(NodeCollection Nodes)
		{
			return false;
		}

		/// <summary>
		/// True only for a non-empty array where every node's UserData is a BrowseItem that is not
		/// a server. Folders and properties pass as well as items. A node with null or foreign
		/// UserData makes the whole check false.
		/// </summary>
		private bool CheckNodeCollectionIfItems(Node[] Nodes)
		{
			if(Nodes != null && Nodes.GetLength(0) > 0)
			{
				foreach(Node node in Nodes)
				{
					if(node.UserData != null)
					{
						BrowseItem bItem = node.UserData as BrowseItem;
						if(bItem != null && !bItem.IsServer)
						{
							continue;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Shows the connect dialog modally, handing it the tree view. The result is not read and
		/// no node is added here, and SelectionChanged is raised whether the dialog was confirmed
		/// or cancelled.
		/// </summary>
		public void AddServer()
		{
			if(this.connectServerDialog == null)
			{
				this.connectServerDialog = new ConnectServerDialog(this.treeview);
			}

			DialogResult res = connectServerDialog.ShowDialog();
			
			this.RaiseSelectionChanged();
		}

		/// <summary>
		/// Holds the shared Common._mutex for the whole operation, and the finally block releases
		/// it and raises SelectionChanged. Nothing happens unless every selected node is top-level.
		/// Server nodes are collected first. If any of them still contains items, the user must
		/// confirm, with No as the default button. Yes first removes all items from each selected
		/// server. No leaves removeServers false, so nothing is removed.
		/// </summary>
		public void RemoveServer()
		{
			try
			{
				Auxiliaries.Common._mutex.WaitOne();
				
				if(CheckNodeCollectionIfServer(treeview.SelectedNodes))
				{
					bool hasItems = false;
					ArrayList nodeList = new ArrayList();
					foreach(Node node in treeview.SelectedNodes)
					{
						Auxiliaries.BrowseItem bItem = node.UserData as Auxiliaries.BrowseItem;
						if(bItem != null)
						{
							if(bItem.IsServer && bItem.UserData != null && bItem.UserData is Auxiliaries.IServer)
							{
								nodeList.Add(node);

								Auxiliaries.IServer s = bItem.UserData as Auxiliaries.IServer;
								if(s.ContainsItems())
								{
									hasItems = true;
								}
							}
						}
					}
					Auxiliaries.BrowseItem bi;
					bool removeServers = !hasItems;
					
					if(hasItems)
					{
						// The resource text may hold literal "\n" sequences, which are turned into
						// real line breaks before display.
						DialogResult dr = MessageBox.Show(this,
							resources.GetString("ServerBrowserMsgRemove").Replace("\\n","\n"),
							resources.GetString("ServerBrowserRemoveServer"),
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Warning,
							MessageBoxDefaultButton.Button2);

						if(dr == DialogResult.Yes)
						{
							removeServers = true;

							ArrayList itemList = new ArrayList();

							foreach(Node node in treeview.SelectedNodes)
							{
								bi = node.UserData as Auxiliaries.BrowseItem;
								if(bi != null)
								{
									if(bi.IsServer && bi.UserData != null && bi.UserData is Auxiliaries.IServer)
									{
										Auxiliaries.IServer s = bi.UserData as Auxiliaries.IServer;
										s.RemoveAllItems();
									}
								}
							}
						}
					}
					
					if(removeServers)
					{
						// For each collected server node: log the removal and raise ServerRemoved
						// while the server is still undisposed, so handlers can read it. Then
						// unlink the server from its BrowseItem and the node, dispose it and
						// remove the node from the roots. Any exception ends the loop early, with
						// the catch discarding it, and ServerBrowserChanged is then not raised.
						foreach(object node in nodeList)
						{
							Node n = node as Node;
							bi = n.UserData as Auxiliaries.BrowseItem;

							Auxiliaries.IServer s = bi.UserData as Auxiliaries.IServer;

							Auxiliaries.Logger.AddMessage(this, "Server Removed: " + s.Name, 
								VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Info);
							
							RaiseServerRemoved(s);

							bi.UserData = null;
							s.Dispose();
							n.UserData = null;
							
							treeview.Nodes.Remove(n);

							n = null;
						}

						this.RaiseServerBrowserChanged();
					}
				}
			}
			catch{}
			finally
			{
				this.RaiseSelectionChanged();
				Auxiliaries.Common._mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Calls Connect on each selected server, but only when every selected node is top-level;
		/// nodes without a server BrowseItem are skipped.
		/// </summary>
		public void ConnectServer()
		{
			if(CheckNodeCollectionIfServer(treeview.SelectedNodes))
			{
				foreach(Node node in treeview.SelectedNodes)
				{
					Auxiliaries.BrowseItem bItem = node.UserData as Auxiliaries.BrowseItem;
					if(bItem != null)
					{
						if(bItem.IsServer && bItem.UserData != null && bItem.UserData is Auxiliaries.IServer)
						{
							Auxiliaries.IServer s = bItem.UserData as Auxiliaries.IServer;
							s.Connect();
						}
					}
				}
			}
		}

		/// <summary>
		/// For each selected server, GetStatus runs before RefreshTree, and the tree is then
		/// re-sorted and collapsed. EndUpdate sits in finally so painting resumes even after an
		/// error. An exception shows a message box and skips the SelectionChanged call.
		/// </summary>
		public void RefreshServer()
		{
			try
			{
				treeview.BeginUpdate();
				
				if(CheckNodeCollectionIfServer(treeview.SelectedNodes))
				{
					Auxiliaries.BrowseItem bItem;
					VALVINOR.OPC.Monitor.Auxiliaries.IServer srv;
					foreach(Node node in treeview.SelectedNodes)
					{
						bItem = node.UserData as Auxiliaries.BrowseItem;
						if(bItem != null)
						{
							if(bItem.IsServer && bItem.UserData != null && bItem.UserData is Auxiliaries.IServer)
							{
								srv = bItem.UserData as Auxiliaries.IServer;
								srv.GetStatus();
								srv.RefreshTree();
							}
						}
					}

					this.treeview.SortNodes(null, true, 0);
					this.treeview.CollapseAll();
				}
				this.RaiseSelectionChanged();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,VALVINOR.OPC.Monitor.Controls.Properties.Resources.ServerBrowserError,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				treeview.EndUpdate();
			}
		}

		/// <summary>
		/// Removes every root server without asking and without raising ServerRemoved or
		/// ServerBrowserChanged. If any server holds items, items are removed from all servers
		/// before each server is unlinked, disposed and its node removed. Root nodes without a
		/// server BrowseItem stay in the tree. An empty tree only raises SelectionChanged.
		/// </summary>
		public void Clear()
		{
			if(CheckNodeCollectionIfServer(treeview.Nodes))
			{
				bool hasItems = false;
				ArrayList nodeList = new ArrayList();
				foreach(Node node in treeview.Nodes)
				{
					Auxiliaries.BrowseItem bItem = node.UserData as Auxiliaries.BrowseItem;
					if(bItem != null)
					{
						if(bItem.IsServer && bItem.UserData != null && bItem.UserData is Auxiliaries.IServer)
						{
							nodeList.Add(node);

							Auxiliaries.IServer s = bItem.UserData as Auxiliaries.IServer;
							if(s.ContainsItems())
							{
								hasItems = true;
							}
						}
					}
				}
				Auxiliaries.BrowseItem bi;
				
				if(hasItems)
				{
					foreach(Node node in treeview.Nodes)
					{
						bi = node.UserData as Auxiliaries.BrowseItem;
						if(bi != null)
						{
							if(bi.IsServer && bi.UserData != null && bi.UserData is Auxiliaries.IServer)
							{
								Auxiliaries.IServer s = bi.UserData as Auxiliaries.IServer;
								s.RemoveAllItems();
							}
						}
					}
				}
				
				foreach(object node in nodeList)
				{
					Node n = node as Node;
					bi = n.UserData as Auxiliaries.BrowseItem;

					Auxiliaries.IServer s = bi.UserData as Auxiliaries.IServer;
					
					bi.UserData = null;
					s.Dispose();
					n.UserData = null;
					
					treeview.Nodes.Remove(n);

					n = null;
				}
			}
			this.RaiseSelectionChanged();
		}

		/// <summary>
		/// Returns null when the selection fails the item check or when conversion meets a node it
		/// rejects. Otherwise it returns a new, detached collection of item nodes built by
		/// AddNodeCollToNodeColl.
		/// </summary>
		public NodeCollection CreateSelectedItemNodes()
		{
			if(!CheckNodeCollectionIfItems(treeview.SelectedNodes))
			{
				return null;
			}

			NodeCollection sourceNodeColl = Common.ConvertNodeArrayToCollection(treeview.SelectedNodes);
			NodeCollection destNodeColl = new NodeCollection();
			if(AddNodeCollToNodeColl(sourceNodeColl, destNodeColl, true))
			{
				return destNodeColl;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Linear search of the root nodes for the first server whose ServerName and Location both
		/// equal the arguments exactly, using case-sensitive string equality; returns null for an
		/// empty tree or when nothing matches.
		/// </summary>
		public VALVINOR.OPC.Monitor.Auxiliaries.IServer GetServer(string ServerName, string Location)
		{
			if(treeview.NodeCount <= 0) return null;

			foreach(Node node in treeview.Nodes)
			{
				BrowseItem bItem = node.UserData as BrowseItem;
				if(bItem != null)
				{
					if(bItem.IsServer)
					{
						VALVINOR.OPC.Monitor.Auxiliaries.IServer srv = bItem.UserData as VALVINOR.OPC.Monitor.Auxiliaries.IServer;
						if(srv != null)
						{
							if(srv.ServerName == ServerName && srv.Location == Location)
							{
								return srv;
							}
						}
					}
				}
			}
			return null;
		}

    #endregion Methods

		/// <summary>
		/// Disposes the designer container; the tree view, as a child in Controls, is disposed by
		/// the base UserControl.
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
		/// Designer-managed: applies the resources stored for this type to the control; the tree
		/// view and menu are built in the constructor instead.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerBrowser));
            this.SuspendLayout();
            // 
            // ServerBrowser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ServerBrowser";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

		}
		#endregion
	}
}
