/*
 * Gathers event notifications from every registered server into a pending queue and shows them as
 * rows of a seven-column table, newest first. A mutex guards the queue and the server list, and
 * every holder waits at most one second, then logs and gives up. A 50 ms Windows Forms timer moves
 * the queue into the table on the UI thread. It keeps only rows whose server is still registered
 * and trims the table to the configured maximum. Servers are tracked by name through global add
 * and remove events, and removing one deletes its rows. Column visibility, widths and display
 * order are kept in settings; a hidden column has width 0 and CanResize false, and the context
 * menu reads that back as its check marks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using VALVINOR.OPC.Monitor.Auxiliaries;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;
using MIVEZA.TreeView;
using MIVEZA.Docking;
using MIVEZA.Docking.Menus;
using VALVINOR.OPC.Monitor.Controls.Properties;

namespace VALVINOR.OPC.Monitor.Controls
{	
	/// <summary>
	/// Displays the events reported by the connected servers in a table.
	/// </summary>
	public class EventView : System.Windows.Forms.UserControl
	{		
		/// <summary>
		/// Built in code rather than by the designer. All columns are addressed by fixed indices 0
		/// to 6, in the order InitTreeViewColumns adds them.
		/// </summary>
		private MIVEZA.TreeView.Control treeview;
		
		/// <summary>
		/// Keyed by server name. Only events from servers listed here are turned into rows, so
		/// removing a name here also drops that server's events that are still pending.
		/// </summary>
		private Dictionary<string, IServer> serverCollection;		
		/// <summary>
		/// Guards eventQueue and serverCollection. Each waiter gives up after 1000 ms and logs the
		/// timeout instead of blocking the caller.
		/// </summary>
		private Mutex eventMutex;
		/// <summary>
		/// Filled by EventViewEventNotification and emptied on each timer tick through
		/// CreateShallowCopy.
		/// </summary>
		private Queue<ViewPropertyCollection> eventQueue;
		/// <summary>
		/// Because this is a Windows Forms timer, Tick runs on the UI thread, where the tree view
		/// may be changed.
		/// </summary>
		private System.Windows.Forms.Timer tmrEventUpdate;
		
		/// <summary>
		/// One popup menu is built once in InitContextMenu and shown again on every right-click.
		/// </summary>
		private PopupMenu menu;
		private MenuCommand mnuClear;		
		private MenuCommand mnuSeparator1;
		private MenuCommand mnuColumns;
		private MenuCommand mnuColumnsSource;
		private MenuCommand mnuColumnsServer;
		private MenuCommand mnuColumnsType;
		private MenuCommand mnuColumnsSeverity;
		private MenuCommand mnuColumnsMessage;
		private MenuCommand mnuColumnsTimestamp;
		private MenuCommand mnuColumnsActor;
		private MenuCommand mnuAutoScroll;
		
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Gives other code direct access to the table control, including its nodes and column
		/// styles.
		/// </summary>
		public MIVEZA.TreeView.Control TreeView
		{
			get { return this.treeview; }
		}
			
		/// <summary>
		/// Event raised when the tooltip text of a selected
		/// context menu item changes.
		/// </summary>
		public event MessageAddedEventHandler TooltipChanged;
		
		/// <summary>
		/// Wraps the text in MessageAddedEventArgs and raises TooltipChanged; with no subscribers
		/// nothing happens.
		/// </summary>
		private void RaiseTooltipChanged(string newText)
        {
            if (TooltipChanged != null)
            {
                MessageAddedEventArgs e = new MessageAddedEventArgs(newText);
                TooltipChanged(this, e);
            }
        }
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public EventView()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Properties.Resources));
			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
				
			// // // // // // // // // // // //
			// TreeView                      //
			// // // // // // // // // // // //
			
			this.treeview = new MIVEZA.TreeView.Control(false);

			this.treeview.Name = "EventViewTreeview";
			// Table mode shows the nodes as flat rows with one cell per column instead of an
			// indented tree.
			this.treeview.IsTable = true;
			this.treeview.TabIndex = 0;
			this.treeview.Location = new System.Drawing.Point(0, 0);
			// The tree view sits at Top 0, so this fills the whole control height;
			// EventView_SizeChanged keeps it that size later.
			this.treeview.Size = new Size(this.Width, this.Height - treeview.Top);
			// OPTIONS:
			this.treeview.ShowHeaders = true;
			this.treeview.HorizontalScrollbar = true;
			this.treeview.VerticalScrollbar = true;
			this.treeview.GridStyle = GridStyle.Both;
			// Editing, drag and drop, the control's own context menu and its tooltips are all
			// switched off, so the table is read-only and only the popup built here appears.
			this.treeview.StructureEdit = false;
			this.treeview.RetryPaste = false;
			this.treeview.CellEdit = false;
			this.treeview.DoubleClickEdit = false;
			this.treeview.AllowDrop = false;
			this.treeview.ShowDragHint = false;
			this.treeview.DefaultContextMenu = false;
			this.treeview.ShowDefaultToolTips = false;
			// Sorting stays off so rows keep insertion order, newest at index 0.
			// UpdateEventEntries depends on that order because it trims by index from the end.
			this.treeview.Sortable = false;
			// COLUMNS:			
			InitTreeViewColumns();
			// CONTEXT MENU:
			InitContextMenu();
			// EVENTS:
			this.treeview.ContextMenuPopup += new EventHandler(treeview_ContextMenuPopup);
			// A single selected row pushes its properties to the properties window.
			this.treeview.SelectionChanged += new EventHandler(treeview_SelectionChanged);			
			// Keeps a minimum column width and saves resized widths to settings.
			this.treeview.ColumnSizeChanged += new ColumnEventHandler(treeview_ColumnSizeChanged);
			// CREATE CONTROL:
			treeview.CreateControl();
			// The control is created before it is added, so its handle exists by the time rows can
			// arrive.
			this.Controls.Add(treeview);
			
			// Resizes the table together with this control.
			this.SizeChanged += new System.EventHandler(this.EventView_SizeChanged);

            // create and initialize the data collections
            this.eventQueue = new Queue<ViewPropertyCollection>();
            // The queue and the mutex are created before the timer is enabled, because every tick
            // uses both through CreateShallowCopy.
            this.eventMutex = new Mutex();
            this.tmrEventUpdate = new System.Windows.Forms.Timer();
            // A 50 ms interval gives at most about 20 table updates per second; events arriving in
            // between are inserted together in one batch.
            this.tmrEventUpdate.Interval = 50;
            this.tmrEventUpdate.Tick += new System.EventHandler(this.tmrEventUpdate_Tick);
            this.tmrEventUpdate.Enabled = true;
			
			// create the lists to hold the referenced objects
			this.serverCollection = new Dictionary<string, IServer>();
			
			// event handling for server Addition or Removal
			GlobalEvents.ServerAdded += new EventHandler(GlobalEvents_ServerAdded);
			// These global handlers are attached only after serverCollection exists, because they
			// read and change it.
			GlobalEvents.ServerRemoved += new EventHandler(GlobalEvents_ServerRemoved);
			
			// Raised when the maximum number of entries changes, so the table is trimmed right
			// away instead of on the next batch.
			GlobalEvents.EventEntriesChanged += new EventHandler(GlobalEvents_EventEntriesChanged);			
		}
		
		/// <summary>
		/// Raises the changed column to at least 50 px. It then saves the width of every column
		/// that can be resized; hidden columns have CanResize false, so their last saved width is
		/// kept for when they are shown again. For example, dragging a column down to 30 px snaps
		/// it back to 50.
		/// </summary>
		private void treeview_ColumnSizeChanged(object sender, ColumnEventArgs e)
		{
			if (treeview.ColumnStyles[e.Column].Width < 50)
            {
                treeview.ColumnStyles[e.Column].Width = 50;
            }
            
            // write the column widths in the settings
            if (this.treeview.ColumnStyles[0].CanResize) Properties.Settings.Default.EventViewColumnSource_Width = this.treeview.ColumnStyles[0].Width;
            // Indices 1 to 6 map to Server, Type, Severity, Message, Timestamp and Actor, as laid
            // out in InitTreeViewColumns.
            if (this.treeview.ColumnStyles[1].CanResize) Properties.Settings.Default.EventViewColumnServer_Width = this.treeview.ColumnStyles[1].Width;
            if (this.treeview.ColumnStyles[2].CanResize) Properties.Settings.Default.EventViewColumnType_Width = this.treeview.ColumnStyles[2].Width;
            if (this.treeview.ColumnStyles[3].CanResize) Properties.Settings.Default.EventViewColumnSeverity_Width = this.treeview.ColumnStyles[3].Width;
            if (this.treeview.ColumnStyles[4].CanResize) Properties.Settings.Default.EventViewColumnMessage_Width = this.treeview.ColumnStyles[4].Width;
            if (this.treeview.ColumnStyles[5].CanResize) Properties.Settings.Default.EventViewColumnTimestamp_Width = this.treeview.ColumnStyles[5].Width;
            if (this.treeview.ColumnStyles[6].CanResize) Properties.Settings.Default.EventViewColumnActor_Width = this.treeview.ColumnStyles[6].Width;
		}
		
		/// <summary>
		/// Adds the seven columns at 100 px each, then applies the saved visibility and width to
		/// each. The order here fixes the index of each column for the whole class and must match
		/// the order of cells built in tmrEventUpdate_Tick.
		/// </summary>
		private void InitTreeViewColumns()
		{
			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnSource, 100, this.ForeColor, HorizontalAlignment.Left));
			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnServer, 100, this.ForeColor, HorizontalAlignment.Left));
			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnType, 100, this.ForeColor, HorizontalAlignment.Left));
			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnSeverity, 100, this.ForeColor, HorizontalAlignment.Left));
			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnMessage, 100, this.ForeColor, HorizontalAlignment.Left));
			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnTimestamp, 100, this.ForeColor, HorizontalAlignment.Left));
			treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnActorId, 100, this.ForeColor, HorizontalAlignment.Left));				
			
			// columns visibility
		    if (Properties.Settings.Default.EventViewColumnSource_Visible == false)
		    {
		        // A hidden column is shown as width 0 with resizing turned off. Other code reads
		        // CanResize as the visibility flag.
		        this.treeview.ColumnStyles[0].CanResize = false;
		        this.treeview.ColumnStyles[0].Width = 0;
		    }
		    else
		    {
			    // A visible column gets back its last saved width.
			    this.treeview.ColumnStyles[0].CanResize = true;
			    this.treeview.ColumnStyles[0].Width = Properties.Settings.Default.EventViewColumnSource_Width;
		    }
		    
		    if (Properties.Settings.Default.EventViewColumnServer_Visible == false)
		    {
		        this.treeview.ColumnStyles[1].CanResize = false;
		        this.treeview.ColumnStyles[1].Width = 0;
		    }
		    else
		    {
			    this.treeview.ColumnStyles[1].CanResize = true;
			    this.treeview.ColumnStyles[1].Width = Properties.Settings.Default.EventViewColumnServer_Width;
		    }
	    	
		    if (Properties.Settings.Default.EventViewColumnType_Visible == false)
		    {
		        this.treeview.ColumnStyles[2].CanResize = false;
		        this.treeview.ColumnStyles[2].Width = 0;
		    }
		    else
		    {
			    this.treeview.ColumnStyles[2].CanResize = true;
			    this.treeview.ColumnStyles[2].Width = Properties.Settings.Default.EventViewColumnType_Width;
		    }			
		    
		    if (Properties.Settings.Default.EventViewColumnSeverity_Visible == false)
		    {
		        this.treeview.ColumnStyles[3].CanResize = false;
		        this.treeview.ColumnStyles[3].Width = 0;
		    }
		    else
		    {
			    this.treeview.ColumnStyles[3].CanResize = true;
			    this.treeview.ColumnStyles[3].Width = Properties.Settings.Default.EventViewColumnSeverity_Width;
		    }
	    	
		    if (Properties.Settings.Default.EventViewColumnMessage_Visible == false)
		    {
		        this.treeview.ColumnStyles[4].CanResize = false;
		        this.treeview.ColumnStyles[4].Width = 0;
		    }
		    else
		    {
			    this.treeview.ColumnStyles[4].CanResize = true;
			    this.treeview.ColumnStyles[4].Width = Properties.Settings.Default.EventViewColumnMessage_Width;
		    }			
		    
		    if (Properties.Settings.Default.EventViewColumnTimestamp_Visible == false)
		    {
		        this.treeview.ColumnStyles[5].CanResize = false;
		        this.treeview.ColumnStyles[5].Width = 0;
		    }
		    else
		    {
			    this.treeview.ColumnStyles[5].CanResize = true;
			    this.treeview.ColumnStyles[5].Width = Properties.Settings.Default.EventViewColumnTimestamp_Width;
		    }
	    	
		    if (Properties.Settings.Default.EventViewColumnActor_Visible == false)
		    {
		        this.treeview.ColumnStyles[6].CanResize = false;
		        this.treeview.ColumnStyles[6].Width = 0;
		    }
		    else
		    {
			    this.treeview.ColumnStyles[6].CanResize = true;
			    this.treeview.ColumnStyles[6].Width = Properties.Settings.Default.EventViewColumnActor_Width;
		    }
		}
		
		// update column display if needed ( initial load )
		internal bool columnDisplayInitialized;
	    /// <summary>
	    /// Applies the saved display order of the columns. Only the first call does anything,
	    /// because the flag is set at once and nothing in this class resets it.
	    /// </summary>
	    public void InitTreeViewColumnDisplay()
	    {
	    	if (columnDisplayInitialized == false)
	    	{
	    		columnDisplayInitialized = true;
	    		
		    	// DisplayPosition changes where a column appears on screen. Its index in
		    	// ColumnStyles stays the same, so the code that fills cells by index still works.
		    	treeview.ColumnStyles[0].DisplayPosition = Properties.Settings.Default.EventViewColumnSource_DisplayIdx;
		    	treeview.ColumnStyles[1].DisplayPosition = Properties.Settings.Default.EventViewColumnServer_DisplayIdx;
		    	treeview.ColumnStyles[2].DisplayPosition = Properties.Settings.Default.EventViewColumnType_DisplayIdx;
		    	treeview.ColumnStyles[3].DisplayPosition = Properties.Settings.Default.EventViewColumnSeverity_DisplayIdx;
		    	treeview.ColumnStyles[4].DisplayPosition = Properties.Settings.Default.EventViewColumnMessage_DisplayIdx;
		    	treeview.ColumnStyles[5].DisplayPosition = Properties.Settings.Default.EventViewColumnTimestamp_DisplayIdx;
		    	treeview.ColumnStyles[6].DisplayPosition = Properties.Settings.Default.EventViewColumnActor_DisplayIdx;
	    	}
	    }
		
		/// <summary>
		/// Sets each column's check mark from its CanResize flag and the auto-scroll check mark
		/// from settings, then shows the menu at the cursor. The click handlers read these marks as
		/// the state before the click, so this sync must come before TrackPopup.
		/// </summary>
		private void treeview_ContextMenuPopup(object sender, System.EventArgs e)
		{
			mnuColumnsSource.Checked = treeview.ColumnStyles[0].CanResize;
			mnuColumnsServer.Checked = treeview.ColumnStyles[1].CanResize;
			mnuColumnsType.Checked = treeview.ColumnStyles[2].CanResize;
			mnuColumnsSeverity.Checked = treeview.ColumnStyles[3].CanResize;
			mnuColumnsMessage.Checked = treeview.ColumnStyles[4].CanResize;
			mnuColumnsTimestamp.Checked = treeview.ColumnStyles[5].CanResize;
			mnuColumnsActor.Checked = treeview.ColumnStyles[6].CanResize;
			
			mnuAutoScroll.Checked = Properties.Settings.Default.EventsAutoScroll;
			
            // Cursor.Position is in screen coordinates, and that is where the popup is placed.
            menu.TrackPopup(new Point(Cursor.Position.X, Cursor.Position.Y));
		}
		
		/// <summary>
		/// Builds the menu once: Clear, a separator, a Columns submenu with one entry per column,
		/// and Auto-scroll. Entries that have a Description give tooltip text through
		/// menu_Selected.
		/// </summary>
		private void InitContextMenu()
		{
			menu = new PopupMenu();
			// Selected and Deselected are wired so menu hover can raise TooltipChanged.
			menu.Selected += new CommandHandler(this.menu_Selected);
			menu.Deselected += new CommandHandler(this.menu_Deselected);
			
			mnuClear = new MenuCommand(Properties.Resources.MenuEventsClear);
			mnuClear.Description = Properties.Resources.MenuEventsClear_Tooltip;
			mnuClear.Image = Resources.GetBitmap(43);						
			mnuClear.Click += new EventHandler(mnuClear_Click);
			menu.MenuCommands.Add(mnuClear);
			
			mnuSeparator1 = new MenuCommand("-");
			menu.MenuCommands.Add(mnuSeparator1);
			
			mnuColumns = new MenuCommand(Properties.Resources.EventViewColumns);
			mnuColumns.Description = Properties.Resources.EventViewColumns_Tooltip;
			menu.MenuCommands.Add(mnuColumns);
			
			mnuColumnsSource = new MenuCommand(Properties.Resources.HistoryViewColumnSource);
			mnuColumnsSource.Click += new EventHandler(this.mnuColumnsSource_Click);
			// The column entries go under mnuColumns, not the top-level menu, so they appear as a
			// submenu.
			mnuColumns.MenuCommands.Add(mnuColumnsSource);
			
			mnuColumnsServer = new MenuCommand(Properties.Resources.HistoryViewColumnServer);
			mnuColumnsServer.Click += new EventHandler(this.mnuColumnsServer_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsServer);
			
			mnuColumnsType = new MenuCommand(Properties.Resources.HistoryViewColumnType);
			mnuColumnsType.Click += new EventHandler(this.mnuColumnsType_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsType);
			
			mnuColumnsSeverity = new MenuCommand(Properties.Resources.HistoryViewColumnSeverity);
			mnuColumnsSeverity.Click += new EventHandler(this.mnuColumnsSeverity_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsSeverity);
			
			mnuColumnsMessage = new MenuCommand(Properties.Resources.HistoryViewColumnMessage);
			mnuColumnsMessage.Click += new EventHandler(this.mnuColumnsMessage_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsMessage);
			
			mnuColumnsTimestamp = new MenuCommand(Properties.Resources.HistoryViewColumnTimestamp);
			mnuColumnsTimestamp.Click += new EventHandler(this.mnuColumnsTimestamp_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsTimestamp);
			
			mnuColumnsActor = new MenuCommand(Properties.Resources.HistoryViewColumnActorId);
			mnuColumnsActor.Click += new EventHandler(this.mnuColumnsActor_Click);
			mnuColumns.MenuCommands.Add(mnuColumnsActor);
			
			mnuAutoScroll = new MenuCommand(Properties.Resources.AutoScroll);
			mnuAutoScroll.Description = Properties.Resources.AutoScroll_Tooltip;
			mnuAutoScroll.Click += new EventHandler(this.mnuAutoScroll_Click);			
			menu.MenuCommands.Add(mnuAutoScroll);
		}
		
		/// <summary>
		/// Display a tooltip when a menu is selected
		/// <param name="item">Menu item that was selected</param>
		/// </summary>
		protected void menu_Selected(MenuCommand item)
		{
			// display a tooltip
			if ((item != null) && (item.Description.Length > 0))
			{
				// notify tooltip change
				this.RaiseTooltipChanged(item.Description);
			}
			else
			{
				// clear tooltip
				this.RaiseTooltipChanged("");
			}
		}

		/// <summary>
		/// Clear out the tooltip text when an item is deselected
		/// </summary>
		protected void menu_Deselected(MenuCommand item)
		{
			// Any deselection clears the tooltip, whichever item had it.
			this.RaiseTooltipChanged("");
		}
		
		/// <summary>
		/// Clears the properties window and then every row. Events still pending in eventQueue are
		/// not touched, so they appear on the next tick.
		/// </summary>
		public void Clear()
		{
			// NOTIFY PROPERTIES WINDOW:
			PropertiesWindow.Instance.Clear();
			
			// CLEAR TREEVIEW:
			treeview.Nodes.Clear();
			
			// Waits for pending finalizers and then runs a collection, once all rows have been
			// dropped.
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
		}
		
        /// <summary>
        /// Same effect as calling Clear directly.
        /// </summary>
        private void mnuClear_Click(object sender, EventArgs e)
        {
            this.Clear();
        }
        
        /// <summary>
        /// Checked still holds the state set when the menu opened, so a checked entry means the
        /// column is visible and is now hidden. The width it gets back comes from the value
        /// treeview_ColumnSizeChanged last saved. The new visibility is then saved from CanResize.
        /// </summary>
        private void mnuColumnsSource_Click(object sender, System.EventArgs e)
        {
            if (mnuColumnsSource.Checked)
            {
                this.treeview.ColumnStyles[0].CanResize = false;
                this.treeview.ColumnStyles[0].Width = 0;
            }
            else
            {
                this.treeview.ColumnStyles[0].CanResize = true;
                this.treeview.ColumnStyles[0].Width = Properties.Settings.Default.EventViewColumnSource_Width;
            }
            Properties.Settings.Default.EventViewColumnSource_Visible = this.treeview.ColumnStyles[0].CanResize;
        }
        
        /// <summary>
        /// Same toggle as the Source column, for column index 1.
        /// </summary>
        private void mnuColumnsServer_Click(object sender, System.EventArgs e)
        {
            if (mnuColumnsServer.Checked)
            {
                this.treeview.ColumnStyles[1].CanResize = false;
                this.treeview.ColumnStyles[1].Width = 0;
            }
            else
            {
                this.treeview.ColumnStyles[1].CanResize = true;
                this.treeview.ColumnStyles[1].Width = Properties.Settings.Default.EventViewColumnServer_Width;
            }
            Properties.Settings.Default.EventViewColumnServer_Visible = this.treeview.ColumnStyles[1].CanResize;
        }
        
        /// <summary>
        /// Same toggle for column index 2.
        /// </summary>
        private void mnuColumnsType_Click(object sender, System.EventArgs e)
        {
            if (mnuColumnsType.Checked)
            {
                this.treeview.ColumnStyles[2].CanResize = false;
                this.treeview.ColumnStyles[2].Width = 0;
            }
            else
            {
                this.treeview.ColumnStyles[2].CanResize = true;
                this.treeview.ColumnStyles[2].Width = Properties.Settings.Default.EventViewColumnType_Width;
            }
            Properties.Settings.Default.EventViewColumnType_Visible = this.treeview.ColumnStyles[2].CanResize;
        }
        
        /// <summary>
        /// Same toggle for column index 3.
        /// </summary>
        private void mnuColumnsSeverity_Click(object sender, System.EventArgs e)
        {
            if (mnuColumnsSeverity.Checked)
            {
                this.treeview.ColumnStyles[3].CanResize = false;
                this.treeview.ColumnStyles[3].Width = 0;
            }
            else
            {
                this.treeview.ColumnStyles[3].CanResize = true;
                this.treeview.ColumnStyles[3].Width = Properties.Settings.Default.EventViewColumnSeverity_Width;
            }
            Properties.Settings.Default.EventViewColumnSeverity_Visible = this.treeview.ColumnStyles[3].CanResize;
        }
        
        /// <summary>
        /// Same toggle for column index 4.
        /// </summary>
        private void mnuColumnsMessage_Click(object sender, System.EventArgs e)
        {
            if (mnuColumnsMessage.Checked)
            {
                this.treeview.ColumnStyles[4].CanResize = false;
                this.treeview.ColumnStyles[4].Width = 0;
            }
            else
            {
                this.treeview.ColumnStyles[4].CanResize = true;
                this.treeview.ColumnStyles[4].Width = Properties.Settings.Default.EventViewColumnMessage_Width;
            }
            Properties.Settings.Default.EventViewColumnMessage_Visible = this.treeview.ColumnStyles[4].CanResize;
        }
        
        /// <summary>
        /// Same toggle for column index 5.
        /// </summary>
        private void mnuColumnsTimestamp_Click(object sender, System.EventArgs e)
        {
            if (mnuColumnsTimestamp.Checked)
            {
                this.treeview.ColumnStyles[5].CanResize = false;
                this.treeview.ColumnStyles[5].Width = 0;
            }
            else
            {
                this.treeview.ColumnStyles[5].CanResize = true;
                this.treeview.ColumnStyles[5].Width = Properties.Settings.Default.EventViewColumnTimestamp_Width;
            }
            Properties.Settings.Default.EventViewColumnTimestamp_Visible = this.treeview.ColumnStyles[5].CanResize;
        }
        
        /// <summary>
        /// Same toggle for column index 6.
        /// </summary>
        private void mnuColumnsActor_Click(object sender, System.EventArgs e)
        {
            if (mnuColumnsActor.Checked)
            {
                this.treeview.ColumnStyles[6].CanResize = false;
                this.treeview.ColumnStyles[6].Width = 0;
            }
            else
            {
                this.treeview.ColumnStyles[6].CanResize = true;
                this.treeview.ColumnStyles[6].Width = Properties.Settings.Default.EventViewColumnActor_Width;
            }
            Properties.Settings.Default.EventViewColumnActor_Visible = this.treeview.ColumnStyles[6].CanResize;
        }
        
        /// <summary>
        /// Saves the opposite of the check mark set at popup time, so each click flips the setting.
        /// </summary>
        private void mnuAutoScroll_Click(object sender, System.EventArgs e)
        {
            Properties.Settings.Default.EventsAutoScroll = !mnuAutoScroll.Checked;
        }
		
		/// <summary>
		/// Exactly one selected row shows its property collection. A row without a
		/// ViewPropertyCollection leaves the window as it is, and zero or several selected rows
		/// clear it.
		/// </summary>
		private void treeview_SelectionChanged(object sender, System.EventArgs e)
        {
            if (treeview.SelectedNodeCount == 1)
            {
                ViewPropertyCollection viewCollection = treeview.SelectedNodes[0].UserData as ViewPropertyCollection;
                if (viewCollection != null)
                {
                    PropertiesWindow.Instance.UpdateProperties(viewCollection);
                }
            }
            else
            {
                PropertiesWindow.Instance.Clear();
            }
        }
		
		/// <summary>
		/// Under the mutex, detaches from the server's notifications, drops its name and deletes
		/// its rows. If the lock times out, nothing changes and the handler stays attached.
		/// </summary>
		private void GlobalEvents_ServerRemoved(object sender, EventArgs e)
        {
            bool mutexLocked = false;
            try
            {
                // Waits up to 1000 ms; the second argument false means no synchronization context
                // is exited before the wait.
                mutexLocked = this.eventMutex.WaitOne(1000, false);
                if (!mutexLocked)
                {
                    Logger.AddMessage(this, "mutex timeout at EventView/GlobalEvents_ServerRemoved");
                    return;
                }
                IServer server = sender as IServer;
                if (server != null)
                {
                    // Removing a newly made delegate works because delegates with the same target
                    // and method compare equal.
                    server.EventNotification -= new EventNotificationEventHandler(this.EventViewEventNotification);
                    if (this.serverCollection.ContainsKey(server.Name))
                    {
                        this.serverCollection.Remove(server.Name);
                    }
                    // if a server is removed, remove all entries of this server as well
                    if (this.treeview.Nodes.Count > 0)
                    {
                        // Matching rows are gathered first and removed in a second loop, because a
                        // collection cannot change while foreach walks it.
                        NodeCollection nodeCollection = new NodeCollection();
                        foreach (Node node in this.treeview.Nodes)
                        {
                            ViewPropertyCollection viewCollection = node.UserData as ViewPropertyCollection;
                            if (viewCollection != null)
                            {
                                // Rows are matched by the display text of their server cell, so
                                // any row whose server text equals this name is removed.
                                if (server.Name == viewCollection["AlarmColumnServer"].TextValue)
                                {
                                    nodeCollection.Add(node);
                                }
                            }
                        }
                        // delete outside foreach loop - iterated collection cannot be changed
                        foreach (Node node in nodeCollection)
                        {
                            this.treeview.Nodes.Remove(node);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddMessage(this, "EventView/GlobalEvents_ServerRemoved, exception: " + ex.Message);
            }
            finally
            {
                // ReleaseMutex is called only when WaitOne succeeded, because releasing a mutex
                // the thread does not own throws.
                if (mutexLocked)
                {
                    this.eventMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Under the mutex, registers the server by name and subscribes to its notifications. A
        /// name already present is ignored, so a repeated add does not subscribe twice.
        /// </summary>
        private void GlobalEvents_ServerAdded(object sender, EventArgs e)
        {
            bool mutexLocked = false;
            try
            {
                mutexLocked = this.eventMutex.WaitOne(1000, false);
                if (!mutexLocked)
                {
                    Logger.AddMessage(this, "mutex timeout at EventView/GlobalEvents_ServerAdded");
                    return;
                }
                IServer server = sender as IServer;
                if (server != null)
                {
                    if (!this.serverCollection.ContainsKey(server.Name))
                    {
                        this.serverCollection.Add(server.Name, server);
                        server.EventNotification += new EventNotificationEventHandler(this.EventViewEventNotification);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddMessage(this, "EventView/GlobalEvents_ServerAdded, exception: " + ex.Message);
            }
            finally
            {
                if (mutexLocked)
                {
                    this.eventMutex.ReleaseMutex();
                }
            }
        }
		
		/// <summary>
		/// Trims the table at once when the global entry limit changes.
		/// </summary>
		private void GlobalEvents_EventEntriesChanged(object sender, EventArgs e)
        {
            UpdateEventEntries();
        }
		
		/// <summary>
		/// If the table holds more than N rows (N = EventsNumberEntries), removes index N once for
		/// each extra row. Example: N = 100 and 103 rows, so i runs over 100 to 102 and index 100
		/// is removed three times, leaving the 100 newest rows. Any exception stops the trimming
		/// silently.
		/// </summary>
		private void UpdateEventEntries()
        {
            // remove the entries beyond the configured maximum
            if (this.treeview.NodeCount > Auxiliaries.Settings.EventsNumberEntries)
            {
                int nodeCount = this.treeview.NodeCount;
                try
                {
                    for (int i = Auxiliaries.Settings.EventsNumberEntries; i < nodeCount; i++)
                    {
                        this.treeview.Nodes.RemoveAt(Auxiliaries.Settings.EventsNumberEntries);
                    }
                }
                catch
                {
                }
            }
        }
		
		/// <summary>
		/// Under the mutex, moves the pending events of still-registered servers into a new queue
		/// and empties the source. Items from unknown servers are dropped. Items are the same
		/// references, not copies. Returns null if nothing is left, on a lock timeout (the source
		/// then keeps its items for the next tick), or on an exception.
		/// </summary>
		private Queue<ViewPropertyCollection> CreateShallowCopy(Queue<ViewPropertyCollection> sourceQueue)
        {
            bool mutexLocked = false;
            Queue<ViewPropertyCollection> destQueue = new Queue<ViewPropertyCollection>();
            try
            {
                mutexLocked = this.eventMutex.WaitOne(1000, false);
                if (!mutexLocked)
                {
                    Logger.AddMessage(this, "mutex timeout at EventView/CreateShallowCopy");
                    return null;
                }
                foreach (ViewPropertyCollection viewItem in sourceQueue)
                {
                    // Every queued item carries a "server_object" entry, added in
                    // EventViewEventNotification, which records the server that reported it.
                    IServer server = viewItem["server_object"].Value as IServer;
                    if (server != null && this.serverCollection.ContainsKey(server.Name))
                    {
                        destQueue.Enqueue(viewItem);
                    }
                }
                sourceQueue.Clear();
                if (destQueue.Count > 0)
                {
                    return destQueue;
                }
                return null;
            }
            catch (Exception ex)
            {
                Logger.AddMessage(this, "EventView/CreateShallowCopy, exception: " + ex.Message);
                return null;
            }
            finally
            {
                if (mutexLocked)
                {
                    this.eventMutex.ReleaseMutex();
                }
            }
        }
		
		/// <summary>
		/// Takes a batch under the lock and builds rows outside it, so UI work does not hold the
		/// mutex while servers report. Each row is inserted at index 0, so the newest event in a
		/// batch ends up on top. The table is then trimmed and, if auto-scroll is on, scrolled back
		/// to the top.
		/// </summary>
		private void tmrEventUpdate_Tick(object sender, EventArgs e)
        {
            try
            {
                Queue<ViewPropertyCollection> viewQueue = CreateShallowCopy(eventQueue);
                if (viewQueue != null)
                {
                    // BeginUpdate and EndUpdate, in try/finally, redraw once for the whole batch
                    // and restore drawing even if building a row throws.
                    this.treeview.BeginUpdate();
                    try
                    {
                    while (viewQueue.Count > 0)
                    {
                        ViewPropertyCollection viewItem = viewQueue.Dequeue();
                        IServer server = viewItem["server_object"].Value as IServer;
                        // Checked again because a server may be removed between taking the batch
                        // and reaching this item.
                        if (server != null && this.serverCollection.ContainsKey(server.Name))
                        {
                            // The cells follow the column order: source, server, type, severity,
                            // message, timestamp, actor.
                            ArrayList obj = new ArrayList();
                            obj.Add(viewItem["AlarmColumnSource"].TextValue);
                            obj.Add(viewItem["AlarmColumnServer"].TextValue);
                            obj.Add(viewItem["AlarmPropertyEventType"].TextValue);
                            obj.Add(viewItem["AlarmColumnSeverity"].TextValue);
                            obj.Add(viewItem["AlarmColumnMessage"].TextValue);
                            obj.Add(viewItem["AlarmColumnTimestamp"].TextValue);
                            obj.Add(viewItem["AlarmColumnActorId"].TextValue);
                            Node node = new Node(true, -1, obj);
                            // The full property collection is kept on the row so
                            // treeview_SelectionChanged can show it later.
                            node.UserData = viewItem;
                            
                            // add at top
                            this.treeview.Nodes.Insert(0, node);
                        }
                    }
                    // delete old entries which shall not be displayed any more
                    UpdateEventEntries();
                    // scroll to top - if we are currently not at top
                    if ((Properties.Settings.Default.EventsAutoScroll) && (this.treeview.TopRow != 0))
                    {
                        // Only moves when the top row is not already row 0, which avoids a
                        // needless scroll.
                        this.treeview.TopRow = 0;
                    }
                    }
                    finally
                    {
                        // Always paired with BeginUpdate above.
                        this.treeview.EndUpdate();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.AddMessage(this, "EventView/tmrEventUpdate_Tick, exception: " + ex.Message);
            }
        }
		
		/// <summary>
		/// Runs when a registered server reports events. Under the mutex, every item not already
		/// pending is tagged with the sending server and queued. Contains only checks items still
		/// waiting, so an item already moved into the table can be queued again if it is reported
		/// again.
		/// </summary>
		private void EventViewEventNotification(object sender, EventNotificationEventArgs e)
		{
			bool mutexLocked = false;
            try
            {
            	mutexLocked = this.eventMutex.WaitOne(1000,false);
            	if (!mutexLocked) 
            	{
                    Logger.AddMessage(this, "mutex timeout at EventView/EventViewEventNotification");
                    return;
            	}
            	
                // take over all alarms into the merge storage
                foreach (ViewPropertyCollection eventItem in e.EventItems)
                {
                    if (!this.eventQueue.Contains(eventItem))
                    {
                        // new event add ref to corresponding server
                        if (!eventItem.Contains("server_object"))
                        {
                            // The sender is stored so CreateShallowCopy and the tick can drop
                            // events from servers removed later; an item that already has the
                            // entry keeps its first sender.
                            eventItem.Add(new ViewProperty(true, "server_object","server_object","server_object", sender));
                        }
                        this.eventQueue.Enqueue(eventItem);
                    }
                }
            }
			catch (Exception ex)
			{
				Logger.AddMessage(this, "EventView/EventViewEventNotification, exception: " + ex.Message);
			}
			finally
            {
                if (mutexLocked)
                {
                    this.eventMutex.ReleaseMutex();
                }
            }
		}
		
		/// <summary>
		/// Keeps the table filling the whole control.
		/// </summary>
		private void EventView_SizeChanged(object sender, System.EventArgs e)
        {
            this.treeview.Size = new System.Drawing.Size(this.Width, this.Height);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Detaches from the static global events so they no longer call into a disposed
			// control, and stops the timer so no more ticks touch the table.
			if( disposing )
			{
				GlobalEvents.ServerAdded -= new EventHandler(GlobalEvents_ServerAdded);
				GlobalEvents.ServerRemoved -= new EventHandler(GlobalEvents_ServerRemoved);
				GlobalEvents.EventEntriesChanged -= new EventHandler(GlobalEvents_EventEntriesChanged);
				if (tmrEventUpdate != null)
				{
					tmrEventUpdate.Stop();
					tmrEventUpdate.Dispose();
				}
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
			this.components = new System.ComponentModel.Container();

			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
