/*
 * Shows live alarms from registered servers as rows in an eight-column table, one row per alarm,
 * and lets the user acknowledge them. Servers announced through GlobalEvents are kept by name and
 * their notifications are queued under a shared mutex, together with the server that sent them. A
 * 50 ms Windows Forms timer empties that queue and adds, updates or removes rows on the UI thread,
 * keyed by server name and cookie. Column visibility, width and display position are read from and
 * written back to Properties.Settings, and a context menu offers acknowledging and showing or
 * hiding columns. Listeners hear of new active alarms, an emptied table, selection changes and
 * menu tooltip text through four events.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;

using System.Drawing;
using System.Drawing.Printing;

using MIVEZA.Docking;
using MIVEZA.TreeView;
using MIVEZA.Docking.Menus;
using VALVINOR.OPC.Monitor.Auxiliaries;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;

namespace VALVINOR.OPC.Monitor.Controls
{
	/// <summary>
	/// Table of current alarms. All column handling uses fixed indexes 0 to 7 in the order Source,
	/// Server, Condition, Subcondition, Severity, Message, Timestamp, ActorId, matching the order
	/// InitTreeViewColumns adds them and the order row texts are written.
	/// </summary>
	public class AlarmView : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Built in the constructor rather than in InitializeComponent. Each row's UserData holds
		/// the ViewPropertyCollection it was last filled from, which acknowledging and the
		/// properties window read back.
		/// </summary>
		private MIVEZA.TreeView.Control treeview;
		/// <summary>
		/// Guards alarmQueue and serverCollection for the notification handler, the server add and
		/// remove handlers and the queue copy step. Every holder waits at most 1000 ms and, on
		/// timeout, logs and gives up that call.
		/// </summary>
		private System.Threading.Mutex alarmMutex;
		/// <summary>
		/// Property collections received from servers and not yet shown; filled by
		/// AlarmViewEventNotification and emptied by CreateShallowCopy on each timer tick.
		/// </summary>
		private Queue<ViewPropertyCollection> alarmQueue;
		/// <summary>
		/// A Windows Forms timer, so Tick runs on the UI thread; its handler is the only place rows
		/// are added, updated or removed in response to notifications.
		/// </summary>
		private Timer tmrAlarmUpdate;
		private MIVEZA.Docking.Menus.PopupMenu menu;
		private MIVEZA.Docking.Menus.MenuCommand mnuAcknowledge;
		private MIVEZA.Docking.Menus.MenuCommand mnuSeparator1;
		private MIVEZA.Docking.Menus.MenuCommand mnuColumns;
		private MIVEZA.Docking.Menus.MenuCommand mnuColumnsSource;
		private MIVEZA.Docking.Menus.MenuCommand mnuColumnsServer;
		private MIVEZA.Docking.Menus.MenuCommand mnuColumnsCondition;
		private MIVEZA.Docking.Menus.MenuCommand mnuColumnsSubcondition;
		private MIVEZA.Docking.Menus.MenuCommand mnuColumnsSeverity;
		private MIVEZA.Docking.Menus.MenuCommand mnuColumnsMessage;
		private MIVEZA.Docking.Menus.MenuCommand mnuColumnsTimestamp;
		private MIVEZA.Docking.Menus.MenuCommand mnuColumnsActor;
		/// <summary>
		/// Servers currently subscribed, by name. Tick drops queued items whose server is not in
		/// it, and acknowledging looks servers up here by the name shown in the Server column.
		/// </summary>
		private Dictionary<string, IServer> serverCollection;
		/// <summary>
		/// Maps server name + "|" + cookie text to the row showing that alarm, so a later notification
		/// for the same alarm updates the row instead of adding a second one.
		/// </summary>
		private Dictionary<string, MIVEZA.TreeView.Node> nodeCollection;
		/// <summary>
		/// Backing delegates for the four public events, swapped atomically by their add and remove
		/// accessors.
		/// </summary>
		private EventHandler eventhandler_AlarmRaised;
		private EventHandler eventhandler_AlarmClear;
		private MessageAddedEventHandler eventhandler_TooltipChanged;
		private EventHandler eventhandler_SelectionChanged;
		/// <summary>
		/// Set once by InitTreeViewColumnDisplay so saved display positions are applied only on the
		/// first call.
		/// </summary>
		internal bool columnDisplayInitialized;

		private IContainer components = null;

		public MIVEZA.TreeView.Control TreeView
		{
			get{ return this.treeview; }
		}

		/// <summary>
		/// Compare-and-swap loop: it builds the combined delegate from the value it read and stores
		/// it only if the field still holds that value. If another thread changed the field in
		/// between, CompareExchange returns the newer value and the loop retries with it, so no
		/// concurrent subscription is lost.
		/// </summary>
		public event EventHandler AlarmRaised
		{
			add
			{
				EventHandler handler = eventhandler_AlarmRaised;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newEvent = (EventHandler)Delegate.Combine(
						assumed, 
						value
						);
					handler = System.Threading.Interlocked.CompareExchange(
						ref eventhandler_AlarmRaised, 
						newEvent, 
						assumed
						);
				} 
				while (handler != assumed);
			}
			// Same loop with Delegate.Remove; removing a handler that is not subscribed leaves the
			// list as it was.
			remove
			{
				EventHandler handler = eventhandler_AlarmRaised;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newEvent = (EventHandler)Delegate.Remove(
						assumed, 
						value
						);
					handler = System.Threading.Interlocked.CompareExchange(
						ref eventhandler_AlarmRaised, 
						newEvent, 
						assumed
						);
				} 
				while (handler != assumed);
			}
		}

		/// <summary>
		/// Called from the timer tick each time an item in the Active state is processed.
		/// </summary>
		private void RaiseAlarmRaised()
		{
			if (eventhandler_AlarmRaised != null) 
			{
				eventhandler_AlarmRaised(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raised when the table has become empty, after a Reset removes the last row or after a
		/// server's rows are removed.
		/// </summary>
		public event EventHandler AlarmClear
		{
			add
			{
				EventHandler handler = eventhandler_AlarmClear;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newEvent = (EventHandler)Delegate.Combine(
						assumed, 
						value
						);
					handler = System.Threading.Interlocked.CompareExchange(
						ref eventhandler_AlarmClear, 
						newEvent, 
						assumed
						);
				} 
				while (handler != assumed);
			}
			// Mirrors the add accessor using Delegate.Remove.
			remove

			{
				EventHandler handler = eventhandler_AlarmClear;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newEvent = (EventHandler)Delegate.Remove(
						assumed, 
						value
						);
					handler = System.Threading.Interlocked.CompareExchange(
						ref eventhandler_AlarmClear, 
						newEvent, 
						assumed
						);
				} 
				while (handler != assumed);
			}
		}

		/// <summary>
		/// Sends EventArgs.Empty; callers check the row count before calling.
		/// </summary>
		private void RaiseAlarmClear()
		{
			if (eventhandler_AlarmClear != null) 
			{
				eventhandler_AlarmClear(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Carries the Description of the menu item under the mouse, or an empty string when it
		/// should be cleared.
		/// </summary>
		public event MessageAddedEventHandler TooltipChanged
		{
			add
			{
				MessageAddedEventHandler handler = eventhandler_TooltipChanged;
				MessageAddedEventHandler assumed;
				do
				{
					assumed = handler;
					MessageAddedEventHandler newEvent = (MessageAddedEventHandler)Delegate.Combine(
						assumed, 
						value
						);
					handler = System.Threading.Interlocked.CompareExchange(
						ref eventhandler_TooltipChanged, 
						newEvent, 
						assumed
						);
				} 
				while (handler != assumed);
			}
			// Same compare-and-swap removal as the other events.
			remove
			{
				MessageAddedEventHandler handler = eventhandler_TooltipChanged;
				MessageAddedEventHandler assumed;
				do
				{
					assumed = handler;
					MessageAddedEventHandler newEvent = (MessageAddedEventHandler)Delegate.Remove(
						assumed, 
						value
						);
					handler = System.Threading.Interlocked.CompareExchange(
						ref eventhandler_TooltipChanged, 
						newEvent, 
						assumed
						);
				} 
				while (handler != assumed);
			}
		}

		/// <summary>
		/// Wraps the text in MessageAddedEventArgs; an empty string is how menu_Selected and
		/// menu_Deselected clear the tooltip.
		/// </summary>
		private void RaiseTooltipChanged(string newText)
		{
			if (this.eventhandler_TooltipChanged != null)
			{
				MessageAddedEventArgs e  = new MessageAddedEventArgs(newText);
				this.eventhandler_TooltipChanged(this, e);
			}
		}

		/// <summary>
		/// Raised for user selection changes in the table and also when the timer tick adds or
		/// removes a row.
		/// </summary>
		public event EventHandler SelectionChanged
		{
			add
			{
				EventHandler handler = eventhandler_SelectionChanged;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newEvent = (EventHandler)Delegate.Combine(
						assumed, 
						value
						);
					handler = System.Threading.Interlocked.CompareExchange(
						ref eventhandler_SelectionChanged, 
						newEvent, 
						assumed
						);
				} 
				while (handler != assumed);
			}
			remove
			{
				EventHandler handler = eventhandler_SelectionChanged;
				EventHandler assumed;
				do
				{
					assumed = handler;
					EventHandler newEvent = (EventHandler)Delegate.Remove(
						assumed, 
						value
						);
					handler = System.Threading.Interlocked.CompareExchange(
						ref eventhandler_SelectionChanged, 
						newEvent, 
						assumed
						);
				} 
				while (handler != assumed);
			}
		}

		/// <summary>
		/// Sends EventArgs.Empty with this control as sender.
		/// </summary>
		private void RaiseSelectionChanged()
		{
			if (this.eventhandler_SelectionChanged != null)
			{
				this.eventhandler_SelectionChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// InitializeComponent runs first, then the table is built in code, given its columns and
		/// menu, and handlers are attached. The timer starts at once, and only servers announced
		/// through ServerAdded after construction are subscribed.
		/// </summary>
		public AlarmView()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties.Resources));
			InitializeComponent();

			// 
			// Tree View
			// 
			this.treeview = new MIVEZA.TreeView.Control(true);
			this.treeview.Name = "AlarmViewTreeview";
			this.treeview.IsTable = true;
			this.treeview.TabIndex = 0;
			this.treeview.Location = new System.Drawing.Point(0, 0);
			// Top is 0 here because Location was just set, so the table gets the full height of
			// the control.
			this.treeview.Size = new System.Drawing.Size(this.Width, this.Height - this.treeview.Top);
			this.treeview.ShowHeaders = true;
			this.treeview.HorizontalScrollbar = true;
			this.treeview.GridStyle = MIVEZA.TreeView.GridStyle.Both;
			this.treeview.StructureEdit = false;
			this.treeview.RetryPaste = false;
			this.treeview.CellEdit = false;
			this.treeview.DoubleClickEdit = false;
			this.treeview.AllowDrop = false;
			this.treeview.ShowDragHint = false;
			this.treeview.ShowDefaultToolTips = false;
			this.treeview.DefaultContextMenu = false;
			this.treeview.Sortable = false;

			// Row BitmapIndex values set in the timer tick index into this list.
			Resources.AddIconsToImageList(treeview.NodeBitmapList);
			InitTreeViewColumns();
			InitContextMenu();

			this.treeview.ContextMenuPopup += new EventHandler(this.treeview_ContextMenuPopup);
			this.treeview.SelectionChanged += new EventHandler(this.treeview_SelectionChanged);
			this.treeview.ColumnSizeChanged += new ColumnEventHandler(this.treeview_ColumnSizeChanged);

			// Creates the table's window handle before it is added to the control.
			treeview.CreateControl();
			this.Controls.Add(treeview);
			this.SizeChanged += new EventHandler(this.AlarmView_SizeChanged);

			this.nodeCollection = new Dictionary<string, MIVEZA.TreeView.Node>();
			this.alarmQueue = new Queue<ViewPropertyCollection>();
			this.alarmMutex = new System.Threading.Mutex();
			this.tmrAlarmUpdate = new Timer();
			this.tmrAlarmUpdate.Interval = 50;		//20/sek
			this.tmrAlarmUpdate.Tick += new EventHandler(this.tmrAlarmUpdate_Tick);
			// A tick with nothing queued does no work, because CreateShallowCopy returns null for
			// an empty queue.
			tmrAlarmUpdate.Enabled = true;

			this.serverCollection = new Dictionary<string,IServer>();
			// ServerAdded and ServerRemoved pass the server as sender; both handlers cast it to
			// IServer and ignore anything else.
			GlobalEvents.ServerAdded += new EventHandler(GlobalEvents_ServerAdded);
			GlobalEvents.ServerRemoved += new EventHandler(GlobalEvents_ServerRemoved);
		}

		/// <summary>
		/// Column widths are floored at 50 px while resizing. The widths of all visible columns are
		/// then written to the settings on every resize, not only the one that changed.
		/// </summary>
		private void treeview_ColumnSizeChanged(object sender, ColumnEventArgs e)
		{
			// For example, a drag down to 30 px is set back to 50, while 50 or more is kept.
			if (this.treeview.ColumnStyles[e.Column].Width < 50)
			{
				this.treeview.ColumnStyles[e.Column].Width = 50;
			}

			// Hidden columns have CanResize false and width 0, so this check keeps their stored
			// width from being overwritten with 0; the menu restores that stored width when the
			// column is shown again.
			if (this.treeview.ColumnStyles[0].CanResize) Properties.Settings.Default.AlarmViewColumnSource_Width = this.treeview.ColumnStyles[0].Width;
			if (this.treeview.ColumnStyles[1].CanResize) Properties.Settings.Default.AlarmViewColumnServer_Width = this.treeview.ColumnStyles[1].Width;
			if (this.treeview.ColumnStyles[2].CanResize) Properties.Settings.Default.AlarmViewColumnCondition_Width = this.treeview.ColumnStyles[2].Width;
			if (this.treeview.ColumnStyles[3].CanResize) Properties.Settings.Default.AlarmViewColumnSubcondition_Width = this.treeview.ColumnStyles[3].Width;
			if (this.treeview.ColumnStyles[4].CanResize) Properties.Settings.Default.AlarmViewColumnSeverity_Width = this.treeview.ColumnStyles[4].Width;
			if (this.treeview.ColumnStyles[5].CanResize) Properties.Settings.Default.AlarmViewColumnMessage_Width = this.treeview.ColumnStyles[5].Width;
			if (this.treeview.ColumnStyles[6].CanResize) Properties.Settings.Default.AlarmViewColumnTimestamp_Width = this.treeview.ColumnStyles[6].Width;
			if (this.treeview.ColumnStyles[7].CanResize) Properties.Settings.Default.AlarmViewColumnActor_Width = this.treeview.ColumnStyles[7].Width;
		}

		/// <summary>
		/// Adds the eight columns at 100 px each, captioned from the HistoryView resources, then
		/// applies saved visibility. A hidden column is represented by CanResize false and width 0;
		/// a visible one gets CanResize true and its saved width. CanResize is what the menu later
		/// reads as the column's checked state.
		/// </summary>
		private void InitTreeViewColumns()
		{
			this.treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnSource, 100, this.ForeColor, HorizontalAlignment.Left));
			this.treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnServer, 100, this.ForeColor, HorizontalAlignment.Left));
			this.treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnCondition, 100, this.ForeColor, HorizontalAlignment.Left));
			this.treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnSubcondition, 100, this.ForeColor, HorizontalAlignment.Left));
			this.treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnSeverity, 100, this.ForeColor, HorizontalAlignment.Left));
			this.treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnMessage, 100, this.ForeColor, HorizontalAlignment.Left));
			this.treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnTimestamp, 100, this.ForeColor, HorizontalAlignment.Left));
			this.treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnActorId, 100, this.ForeColor, HorizontalAlignment.Left));

			// For example, with Source_Visible false the Source column is 0 px wide and cannot be
			// resized; with it true the column takes Source_Width from the settings.
			if (!Properties.Settings.Default.AlarmViewColumnSource_Visible)
			{
				this.treeview.ColumnStyles[0].CanResize = false;
				this.treeview.ColumnStyles[0].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[0].CanResize = true;
				this.treeview.ColumnStyles[0].Width = Properties.Settings.Default.AlarmViewColumnSource_Width;
			}

			if (!Properties.Settings.Default.AlarmViewColumnServer_Visible)
			{
				this.treeview.ColumnStyles[1].CanResize = false;
				this.treeview.ColumnStyles[1].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[1].CanResize = true;
				this.treeview.ColumnStyles[1].Width = Properties.Settings.Default.AlarmViewColumnServer_Width;
			}

			if (!Properties.Settings.Default.AlarmViewColumnCondition_Visible)
			{
				this.treeview.ColumnStyles[2].CanResize = false;
				this.treeview.ColumnStyles[2].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[2].CanResize = true;
				this.treeview.ColumnStyles[2].Width = Properties.Settings.Default.AlarmViewColumnCondition_Width;
			}

			if (!Properties.Settings.Default.AlarmViewColumnSubcondition_Visible)
			{
				this.treeview.ColumnStyles[3].CanResize = false;
				this.treeview.ColumnStyles[3].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[3].CanResize = true;
				this.treeview.ColumnStyles[3].Width = Properties.Settings.Default.AlarmViewColumnSubcondition_Width;
			}

			if (!Properties.Settings.Default.AlarmViewColumnSeverity_Visible)
			{
				this.treeview.ColumnStyles[4].CanResize = false;
				this.treeview.ColumnStyles[4].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[4].CanResize = true;
				this.treeview.ColumnStyles[4].Width = Properties.Settings.Default.AlarmViewColumnSeverity_Width;
			}

			if (!Properties.Settings.Default.AlarmViewColumnMessage_Visible)
			{
				this.treeview.ColumnStyles[5].CanResize = false;
				this.treeview.ColumnStyles[5].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[5].CanResize = true;
				this.treeview.ColumnStyles[5].Width = Properties.Settings.Default.AlarmViewColumnMessage_Width;
			}

			if (!Properties.Settings.Default.AlarmViewColumnTimestamp_Visible)
			{
				this.treeview.ColumnStyles[6].CanResize = false;
				this.treeview.ColumnStyles[6].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[6].CanResize = true;
				this.treeview.ColumnStyles[6].Width = Properties.Settings.Default.AlarmViewColumnTimestamp_Width;
			}

			if (!Properties.Settings.Default.AlarmViewColumnActor_Visible)
			{
				this.treeview.ColumnStyles[7].CanResize = false;
				this.treeview.ColumnStyles[7].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[7].CanResize = true;
				this.treeview.ColumnStyles[7].Width = Properties.Settings.Default.AlarmViewColumnActor_Width;
			}
		}

		/// <summary>
		/// Applies the saved display order to the eight columns once; later calls do nothing. Only
		/// display positions change, and the rest of the control keeps addressing columns by their
		/// ColumnStyles index.
		/// </summary>
		public void InitTreeViewColumnDisplay()
		{
			if (!this.columnDisplayInitialized)
			{
				// The flag is set before the positions are assigned, so the positions are not
				// applied again on a later call.
				this.columnDisplayInitialized = true;
				this.treeview.ColumnStyles[0].DisplayPosition = Properties.Settings.Default.AlarmViewColumnSource_DisplayIdx;
				this.treeview.ColumnStyles[1].DisplayPosition = Properties.Settings.Default.AlarmViewColumnServer_DisplayIdx;
				this.treeview.ColumnStyles[2].DisplayPosition = Properties.Settings.Default.AlarmViewColumnCondition_DisplayIdx;
				this.treeview.ColumnStyles[3].DisplayPosition = Properties.Settings.Default.AlarmViewColumnSubcondition_DisplayIdx;
				this.treeview.ColumnStyles[4].DisplayPosition = Properties.Settings.Default.AlarmViewColumnSeverity_DisplayIdx;
				this.treeview.ColumnStyles[5].DisplayPosition = Properties.Settings.Default.AlarmViewColumnMessage_DisplayIdx;
				this.treeview.ColumnStyles[6].DisplayPosition = Properties.Settings.Default.AlarmViewColumnTimestamp_DisplayIdx;
				this.treeview.ColumnStyles[7].DisplayPosition = Properties.Settings.Default.AlarmViewColumnActor_DisplayIdx;
			}
		}

		/// <summary>
		/// Refreshes the menu from current state each time it opens: Acknowledge is enabled only
		/// when at least one row is selected, and each column item is checked when its column is
		/// visible, that is when CanResize is true.
		/// </summary>
		private void treeview_ContextMenuPopup(object sender, System.EventArgs e)
		{
			this.mnuAcknowledge.Enabled = this.treeview.SelectedNodeCount > 0;

			this.mnuColumnsSource.Checked = this.treeview.ColumnStyles[0].CanResize;
			this.mnuColumnsServer.Checked = this.treeview.ColumnStyles[1].CanResize;
			this.mnuColumnsCondition.Checked = this.treeview.ColumnStyles[2].CanResize;
			this.mnuColumnsSubcondition.Checked = this.treeview.ColumnStyles[3].CanResize;
			this.mnuColumnsSeverity.Checked = this.treeview.ColumnStyles[4].CanResize;
			this.mnuColumnsMessage.Checked = this.treeview.ColumnStyles[5].CanResize;
			this.mnuColumnsTimestamp.Checked = this.treeview.ColumnStyles[6].CanResize;
			this.mnuColumnsActor.Checked = this.treeview.ColumnStyles[7].CanResize;

			// Opens the menu at the current mouse position in screen coordinates.
			this.menu.TrackPopup(new Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y));
		}

		/// <summary>
		/// Builds the popup menu: Acknowledge, a separator, and a Columns submenu with one toggle
		/// per column in index order. Selected and Deselected feed the tooltip event as the mouse
		/// moves over the items.
		/// </summary>
		private void InitContextMenu()
		{
			this.menu = new MIVEZA.Docking.Menus.PopupMenu();
			this.menu.Selected += new MIVEZA.Docking.Menus.CommandHandler(this.menu_Selected);
			this.menu.Deselected += new MIVEZA.Docking.Menus.CommandHandler(this.menu_Deselected);

			this.mnuAcknowledge = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuAlarmsAcknowledge);
			// This Description is what menu_Selected forwards through TooltipChanged when the item
			// is highlighted.
			this.mnuAcknowledge.Description = VALVINOR.OPC.Monitor.Controls.Properties.Resources.MenuAlarmsAcknowledge_Tooltip;
			this.mnuAcknowledge.Image = Resources.GetBitmap(42);
			this.mnuAcknowledge.Click += new System.EventHandler(this.mnuAcknowledge_Click);
			this.menu.MenuCommands.Add(this.mnuAcknowledge);

			this.mnuSeparator1 = new MIVEZA.Docking.Menus.MenuCommand("-");
			this.menu.MenuCommands.Add(this.mnuSeparator1);

			//Columns
			this.mnuColumns = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.AlarmViewColumns);
			// Description of the Columns submenu, forwarded as tooltip text in the same way.
			this.mnuColumns.Description = VALVINOR.OPC.Monitor.Controls.Properties.Resources.AlarmViewColumns_Tooltip;
			this.menu.MenuCommands.Add(this.mnuColumns);

			this.mnuColumnsSource = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.HistoryViewColumnSource);
			this.mnuColumnsSource.Click += new System.EventHandler(this.mnuColumnsSource_Click);
			this.mnuColumns.MenuCommands.Add(this.mnuColumnsSource);

			this.mnuColumnsServer = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.HistoryViewColumnServer);
			this.mnuColumnsServer.Click += new System.EventHandler(this.mnuColumnsServer_Click);
			this.mnuColumns.MenuCommands.Add(this.mnuColumnsServer);

			this.mnuColumnsCondition = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.HistoryViewColumnCondition);
			this.mnuColumnsCondition.Click += new System.EventHandler(this.mnuColumnsCondition_Click);
			this.mnuColumns.MenuCommands.Add(this.mnuColumnsCondition);

			this.mnuColumnsSubcondition = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.HistoryViewColumnSubcondition);
			this.mnuColumnsSubcondition.Click += new System.EventHandler(this.mnuColumnsSubcondition_Click);
			this.mnuColumns.MenuCommands.Add(this.mnuColumnsSubcondition);

			this.mnuColumnsSeverity = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.HistoryViewColumnSeverity);
			this.mnuColumnsSeverity.Click += new System.EventHandler(this.mnuColumnsSeverity_Click);
			this.mnuColumns.MenuCommands.Add(this.mnuColumnsSeverity);

			this.mnuColumnsMessage = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.HistoryViewColumnMessage);
			this.mnuColumnsMessage.Click += new System.EventHandler(this.mnuColumnsMessage_Click);
			this.mnuColumns.MenuCommands.Add(this.mnuColumnsMessage);

			this.mnuColumnsTimestamp = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.HistoryViewColumnTimestamp);
			this.mnuColumnsTimestamp.Click += new System.EventHandler(this.mnuColumnsTimestamp_Click);
			this.mnuColumns.MenuCommands.Add(this.mnuColumnsTimestamp);

			this.mnuColumnsActor = new MIVEZA.Docking.Menus.MenuCommand(VALVINOR.OPC.Monitor.Controls.Properties.Resources.HistoryViewColumnActorId);
			this.mnuColumnsActor.Click += new System.EventHandler(this.mnuColumnsActor_Click);
			this.mnuColumns.MenuCommands.Add(this.mnuColumnsActor);
		}

		/// <summary>
		/// Forwards a highlighted item's Description as tooltip text; when the item is null or its
		/// Description is empty, an empty string is sent, which clears the tooltip.
		/// </summary>
		protected void menu_Selected(MIVEZA.Docking.Menus.MenuCommand item)
		{
			if (item != null && item.Description.Length > 0)
			{
				this.RaiseTooltipChanged(item.Description);
			}
			else
			{
				this.RaiseTooltipChanged("");
			}
		}

		/// <summary>
		/// Clears the tooltip when the mouse leaves an item.
		/// </summary>
		protected void menu_Deselected(MIVEZA.Docking.Menus.MenuCommand item)
		{
			this.RaiseTooltipChanged("");
		}

		/// <summary>
		/// Acknowledges only the selected rows; the menu item is disabled when nothing is selected.
		/// </summary>
		private void mnuAcknowledge_Click(object sender, System.EventArgs e)
		{
			this.AcknowledgeSelectedAlarms();
		}

		/// <summary>
		/// Checked was set from CanResize when the menu opened, so it gives the column's visibility
		/// before the click. A checked column is hidden at 0 px, and an unchecked one is shown
		/// again at its saved width. The new visibility is then saved from CanResize.
		/// </summary>
		private void mnuColumnsSource_Click(object sender, System.EventArgs e)
		{
			if (this.mnuColumnsSource.Checked)
			{
				this.treeview.ColumnStyles[0].CanResize = false;
				this.treeview.ColumnStyles[0].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[0].CanResize = true;
				this.treeview.ColumnStyles[0].Width = Properties.Settings.Default.AlarmViewColumnSource_Width;
			}
			Properties.Settings.Default.AlarmViewColumnSource_Visible = this.treeview.ColumnStyles[0].CanResize;
		}

		/// <summary>
		/// Same toggle as for Source, applied to column 1 and the Server settings.
		/// </summary>
		private void mnuColumnsServer_Click(object sender, System.EventArgs e)
		{
			if (this.mnuColumnsServer.Checked)
			{
				this.treeview.ColumnStyles[1].CanResize = false;
				this.treeview.ColumnStyles[1].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[1].CanResize = true;
				this.treeview.ColumnStyles[1].Width = Properties.Settings.Default.AlarmViewColumnServer_Width;
			}
			Properties.Settings.Default.AlarmViewColumnServer_Visible = this.treeview.ColumnStyles[1].CanResize;
		}

		/// <summary>
		/// Same toggle, for column 2 and the Condition settings.
		/// </summary>
		private void mnuColumnsCondition_Click(object sender, System.EventArgs e)
		{
			if (this.mnuColumnsCondition.Checked)
			{
				this.treeview.ColumnStyles[2].CanResize = false;
				this.treeview.ColumnStyles[2].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[2].CanResize = true;
				this.treeview.ColumnStyles[2].Width = Properties.Settings.Default.AlarmViewColumnCondition_Width;
			}
			Properties.Settings.Default.AlarmViewColumnCondition_Visible = this.treeview.ColumnStyles[2].CanResize;
		}

		/// <summary>
		/// Same toggle, for column 3 and the Subcondition settings.
		/// </summary>
		private void mnuColumnsSubcondition_Click(object sender, System.EventArgs e)
		{
			if (this.mnuColumnsSubcondition.Checked)
			{
				this.treeview.ColumnStyles[3].CanResize = false;
				this.treeview.ColumnStyles[3].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[3].CanResize = true;
				this.treeview.ColumnStyles[3].Width = Properties.Settings.Default.AlarmViewColumnSubcondition_Width;
			}
			Properties.Settings.Default.AlarmViewColumnSubcondition_Visible = this.treeview.ColumnStyles[3].CanResize;
		}

		/// <summary>
		/// Same toggle, for column 4 and the Severity settings.
		/// </summary>
		private void mnuColumnsSeverity_Click(object sender, System.EventArgs e)
		{
			if (this.mnuColumnsSeverity.Checked)
			{
				this.treeview.ColumnStyles[4].CanResize = false;
				this.treeview.ColumnStyles[4].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[4].CanResize = true;
				this.treeview.ColumnStyles[4].Width = Properties.Settings.Default.AlarmViewColumnSeverity_Width;
			}
			Properties.Settings.Default.AlarmViewColumnSeverity_Visible = this.treeview.ColumnStyles[4].CanResize;
		}

		/// <summary>
		/// Same toggle, for column 5 and the Message settings.
		/// </summary>
		private void mnuColumnsMessage_Click(object sender, System.EventArgs e)
		{
			if (this.mnuColumnsMessage.Checked)
			{
				this.treeview.ColumnStyles[5].CanResize = false;
				this.treeview.ColumnStyles[5].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[5].CanResize = true;
				this.treeview.ColumnStyles[5].Width = Properties.Settings.Default.AlarmViewColumnMessage_Width;
			}
			Properties.Settings.Default.AlarmViewColumnMessage_Visible = this.treeview.ColumnStyles[5].CanResize;
		}

		/// <summary>
		/// Same toggle, for column 6 and the Timestamp settings.
		/// </summary>
		private void mnuColumnsTimestamp_Click(object sender, System.EventArgs e)
		{
			if (this.mnuColumnsTimestamp.Checked)
			{
				this.treeview.ColumnStyles[6].CanResize = false;
				this.treeview.ColumnStyles[6].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[6].CanResize = true;
				this.treeview.ColumnStyles[6].Width = Properties.Settings.Default.AlarmViewColumnTimestamp_Width;
			}
			Properties.Settings.Default.AlarmViewColumnTimestamp_Visible = this.treeview.ColumnStyles[6].CanResize;
		}

		/// <summary>
		/// Same toggle, for column 7 and the Actor settings.
		/// </summary>
		private void mnuColumnsActor_Click(object sender, System.EventArgs e)
		{
			if (this.mnuColumnsActor.Checked)
			{
				this.treeview.ColumnStyles[7].CanResize = false;
				this.treeview.ColumnStyles[7].Width = 0;
			}
			else
			{
				this.treeview.ColumnStyles[7].CanResize = true;
				this.treeview.ColumnStyles[7].Width = Properties.Settings.Default.AlarmViewColumnActor_Width;
			}
			Properties.Settings.Default.AlarmViewColumnActor_Visible = this.treeview.ColumnStyles[7].CanResize;
		}

		/// <summary>
		/// For every row, reads the server name, source, condition, active time and cookie from the
		/// row's UserData and asks that server to acknowledge the condition. Rows are not changed
		/// here; they change only when the server's later notifications reach the timer tick. An
		/// exception for one row is swallowed and the loop moves on to the next row.
		/// </summary>
		public void AcknowledgeAllAlarms()
		{
			if(treeview.NodeCount > 0)
			{
				foreach(MIVEZA.TreeView.Node node in treeview.Nodes)
				{
					try
					{
						ViewPropertyCollection properties = node.UserData as ViewPropertyCollection;
						if(properties != null)
						{
							string server = properties["AlarmColumnServer"].TextValue;
							// The dictionary indexer throws KeyNotFoundException when the row's
							// server is no longer registered; the catch below skips that row.
							IServer iServer = serverCollection[server];
							string pSource = properties["AlarmColumnSource"].TextValue;
							string pCondition = properties["AlarmColumnCondition"].TextValue;
							// Unboxing casts; a property holding another type throws, and the row
							// is skipped.
							DateTime ftActiveTime = (DateTime)properties["AlarmPropertyActiveTime"].Value;
							int dwCookie = (int)properties["AlarmPropertyCookie"].Value;

							iServer.AcknowledgeCondition(pSource, pCondition, ftActiveTime, dwCookie);
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Same acknowledge sequence as AcknowledgeAllAlarms, limited to the selected rows.
		/// </summary>
		public void AcknowledgeSelectedAlarms()
		{
			if(treeview.SelectedNodeCount > 0)
			{
				foreach(MIVEZA.TreeView.Node node in treeview.SelectedNodes)
				{
					try
					{
						ViewPropertyCollection properties = node.UserData as ViewPropertyCollection;
						if(properties != null)
						{
							string server = properties["AlarmColumnServer"].TextValue;
							IServer iServer = serverCollection[server];
							string pSource = properties["AlarmColumnSource"].TextValue;
							string pCondition = properties["AlarmColumnCondition"].TextValue;
							DateTime ftActiveTime = (DateTime)properties["AlarmPropertyActiveTime"].Value;
							int dwCookie = (int)properties["AlarmPropertyCookie"].Value;

							iServer.AcknowledgeCondition(pSource, pCondition, ftActiveTime, dwCookie);
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Under the mutex, unsubscribes from the removed server, forgets it by name and deletes
		/// its rows and their keys. Matching rows are first collected and then removed, so the row
		/// collection is not changed while it is being enumerated. AlarmClear is raised whenever
		/// the table ends up empty, even if no row belonged to this server.
		/// </summary>
		private void GlobalEvents_ServerRemoved(object sender, EventArgs e)
		{
			bool bMutex = false;
			try
			{
				// Waits up to one second; on timeout the server stays subscribed and its rows stay
				// in the table.
				bMutex = alarmMutex.WaitOne(1000, false);
				if(bMutex == false)
				{
					Logger.AddMessage(this, "mutex timeout at AlarmView/GlobalEvents_ServerRemoved", VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
					return;
				}
				IServer server = sender as IServer;
				if(server != null)
				{
					// A new delegate for the same instance method compares equal to the one added
					// in GlobalEvents_ServerAdded, so this removes that subscription.
					server.AlarmNotification -= new EventNotificationEventHandler(AlarmViewEventNotification);
					if(serverCollection.ContainsKey(server.Name))
					{
						serverCollection.Remove(server.Name);
					}
					if(treeview.Nodes.Count > 0)
					{
						NodeCollection nodeRemoveCollection = new NodeCollection();
						foreach(MIVEZA.TreeView.Node node in treeview.Nodes)
						{
							ViewPropertyCollection properties = node.UserData as ViewPropertyCollection;
							if(properties != null && server.Name == properties["AlarmColumnServer"].TextValue)
							{
								nodeRemoveCollection.Add(node);
							}
						}
						foreach(MIVEZA.TreeView.Node nodeToRemove in nodeRemoveCollection)
						{
							// Rebuilds the key the timer tick used when it added the row, for
							// example "S1|7", so the lookup entry goes together with the row.
							this.nodeCollection.Remove(server.Name + "|" + ((ViewPropertyCollection)nodeToRemove.UserData)["AlarmPropertyCookie"].TextValue);
							treeview.Nodes.Remove(nodeToRemove);
						}
					}
					if(treeview.Nodes.Count <= 0)
					{
						this.RaiseAlarmClear();
					}
				}
			}
			catch(Exception ex)
			{
				Logger.AddMessage(this, "AlarmView/GlobalEvents_ServerRemoved, exception: " + ex.Message, VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
			}
			finally
			{
				// The mutex is released only when WaitOne succeeded; ReleaseMutex on a mutex this
				// thread does not own throws.
				if(bMutex == true)
				{
					alarmMutex.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Registers a server under its name and subscribes to its alarm notifications, both under
		/// the mutex. A second server with a name already present is ignored and not subscribed, so
		/// each name has at most one handler attached.
		/// </summary>
		private void GlobalEvents_ServerAdded(object sender, EventArgs e)
		{
			bool bMutex = false;
			try
			{
				bMutex = alarmMutex.WaitOne(1000, false);
				if(bMutex == false)
				{
					Logger.AddMessage(this, "mutex timeout at AlarmView/GlobalEvents_ServerAdded", VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
					return;
				}
				IServer server = sender as IServer;
				if(server != null)
				{
					if(serverCollection.ContainsKey(server.Name) == false)
					{
						serverCollection.Add(server.Name, server);
						server.AlarmNotification += new EventNotificationEventHandler(AlarmViewEventNotification);
					}
				}
			}
			catch(Exception ex)
			{
				Logger.AddMessage(this, "AlarmView/GlobalEvents_ServerAdded, exception: " + ex.Message, VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
			}
			finally
			{
				if(bMutex == true)
				{
					alarmMutex.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Moves every queued item into a new queue and empties the source, all under the mutex, so
		/// notification handlers wait only for this copy and not for the UI updates. The items
		/// themselves are not copied; both queues refer to the same collections. Returns null when
		/// nothing was queued, on mutex timeout or on exception; after a timeout the source queue
		/// is left as it was and is drained on a later tick.
		/// </summary>
		private Queue<ViewPropertyCollection> CreateShallowCopy(Queue<ViewPropertyCollection> sourceQueue)
		{
			bool bMutex = false;
			Queue<ViewPropertyCollection> destQueue = new Queue<ViewPropertyCollection>();
			try
			{
				bMutex = alarmMutex.WaitOne(1000, false);
				if(bMutex == false)
				{
					Logger.AddMessage(this, "mutex timeout at AlarmView/CreateShallowCopy", VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
					return null;
				}
				foreach(ViewPropertyCollection properties in sourceQueue)
				{
					destQueue.Enqueue(properties);
				}
				// Clearing the source inside the same locked section means each item is handed to
				// the tick exactly once.
				sourceQueue.Clear();
				return destQueue.Count > 0 ? destQueue : null;
			}
			catch(Exception ex)
			{
				Logger.AddMessage(this, "AlarmView/CreateShallowCopy, exception: " + ex.Message, VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
				return null;
			}
			finally
			{
				if(bMutex == true)
				{
					alarmMutex.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Takes the batch queued since the last tick and applies it to the table inside
		/// BeginUpdate and EndUpdate. An item is used only if it carries the server_object tag and
		/// that server is still registered; otherwise it is dropped. An exception is logged rather
		/// than passed on.
		/// </summary>
		private void tmrAlarmUpdate_Tick(object sender, System.EventArgs e)
		{
			try
			{
				Queue<ViewPropertyCollection> lAlarmQueue = this.CreateShallowCopy(alarmQueue);
				if(lAlarmQueue != null)
				{
					this.treeview.BeginUpdate();
					while(lAlarmQueue.Count > 0)
					{
						ViewPropertyCollection properties = lAlarmQueue.Dequeue();
						if(properties.Contains("server_object"))
						{
							IServer server = properties["server_object"].Value as IServer;
							if(server != null && this.serverCollection.ContainsKey(server.Name))
							{
								AlarmState state = (AlarmState)properties["AlarmColumnState"].Value;
								// The cookie text is prefixed with "|" here, so adding the server
								// name in front gives the full row key.
								string cookie = "|" + properties["AlarmPropertyCookie"].TextValue;
								int imageIndex = (int)properties["AlarmPropertyBitmapIndex"].Value;
								// Any state other than Reset (inactive and acknowledged) keeps the row, so it
								// is added or updated. Reset removes it. Any other
								// AlarmState value is ignored.
								switch(state)
								{
									case AlarmState.Acked:
									case AlarmState.Active:
									case AlarmState.Inactive:
										// The key is the server name, "|" and the cookie text.
										// For example, server "S1" with cookie 7 gives "S1|7".
										if(this.nodeCollection.ContainsKey(server.Name + cookie))
										{
											// Update path: all eight texts and the icon are
											// overwritten in place, and UserData is replaced by
											// the newest collection so acknowledging uses the
											// latest active time and cookie. When this row is the
											// only selected one, the properties window is
											// refreshed too.
											MIVEZA.TreeView.Node node = this.nodeCollection[server.Name + cookie];
											node.BitmapIndex = imageIndex;
											node.SetText(0, properties["AlarmColumnSource"].TextValue);
											node.SetText(1, properties["AlarmColumnServer"].TextValue);
											node.SetText(2, properties["AlarmColumnCondition"].TextValue);
											node.SetText(3, properties["AlarmColumnSubcondition"].TextValue);
											node.SetText(4, properties["AlarmColumnSeverity"].TextValue);
											node.SetText(5, properties["AlarmColumnMessage"].TextValue);
											node.SetText(6, properties["AlarmColumnTimestamp"].TextValue);
											node.SetText(7, properties["AlarmColumnActorId"].TextValue);
											node.UserData = properties;
											if(treeview.SelectedNodeCount == 1 && treeview.SelectedNodes[0] == node)
											{
												PropertiesWindow.Instance.UpdateProperties(properties);
											}
										}
										else
										{
											// New row path: the texts are added in column index
											// order, so item 0 lands in the Source column and item
											// 7 in the Actor column.
											ArrayList alItems = new ArrayList();
											alItems.Add(properties["AlarmColumnSource"].TextValue);
											alItems.Add(properties["AlarmColumnServer"].TextValue);
											alItems.Add(properties["AlarmColumnCondition"].TextValue);
											alItems.Add(properties["AlarmColumnSubcondition"].TextValue);
											alItems.Add(properties["AlarmColumnSeverity"].TextValue);
											alItems.Add(properties["AlarmColumnMessage"].TextValue);
											alItems.Add(properties["AlarmColumnTimestamp"].TextValue);
											alItems.Add(properties["AlarmColumnActorId"].TextValue);

											MIVEZA.TreeView.Node node = new MIVEZA.TreeView.Node(true, imageIndex, alItems);
											node.UserData = properties;
											this.treeview.Nodes.Add(node);
											// Add throws on a duplicate key, which the ContainsKey
											// check above rules out for this key.
											this.nodeCollection.Add(server.Name + cookie, node);
											// Raised after a row is added even though the user's
											// selection did not change.
											this.RaiseSelectionChanged();
										}
										// Fires for every Active (unacknowledged) item, both new rows
										// and updates to existing rows.
										if(state == AlarmState.Active)
										{
											RaiseAlarmRaised();
										}
										break;
									case AlarmState.Reset:
										// A Reset for a key with no row is ignored. Otherwise the
										// key and the row are removed together, and AlarmClear
										// fires when that was the last row.
										if(this.nodeCollection.ContainsKey(server.Name + cookie))
										{
											MIVEZA.TreeView.Node node = this.nodeCollection[server.Name + cookie];
											this.nodeCollection.Remove(server.Name + cookie);
											this.treeview.Nodes.Remove(node);
											if(this.treeview.Nodes.Count <= 0)
											{
												this.RaiseAlarmClear();
											}
											this.RaiseSelectionChanged();
										}
										break;
								}
							}
						}
					}
					this.treeview.EndUpdate();
				}
			}
			catch(Exception ex)
			{
				Logger.AddMessage(this, "AlarmView/tmrAlarmUpdate_Tick, exception: " + ex.Message, VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
			}
		}

		/// <summary>
		/// Receives a batch of alarm items from a server and queues them under the mutex, leaving
		/// all work on the table to the timer tick. Each item is tagged with the sending server so
		/// the tick can build its row key and check the server is still registered. An item that
		/// Contains reports as already queued is not queued again. If the mutex wait times out, the
		/// whole batch is dropped and the timeout is logged.
		/// </summary>
		private void AlarmViewEventNotification(object sender, EventNotificationEventArgs e)
		{
			bool bMutex = false;
			try
			{
				bMutex = alarmMutex.WaitOne(1000, false);
				if(bMutex == false)
				{
					Logger.AddMessage(this, "mutex timeout at AlarmView/AlarmViewEventNotification", VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
					return;
				}
				foreach(ViewPropertyCollection properties in e.EventItems)
				{
					if(this.alarmQueue.Contains(properties) == false)
					{
						if(properties.Contains("server_object") == false)
						{
							// The tag is added only when missing, so an item that is already
							// tagged keeps the server from its first notification.
							properties.Add(new ViewProperty(true, "server_object", "server_object", "server_object", sender));
						}
						this.alarmQueue.Enqueue(properties);
					}
				}
			}
			catch(Exception ex)
			{
				Logger.AddMessage(this, "AlarmView/AlarmViewEventNotification, exception: " + ex.Message, VALVINOR.OPC.Monitor.Auxiliaries.Enums.LogLevel.Error);
			}
			finally
			{
				if(bMutex == true)
				{
					alarmMutex.ReleaseMutex();
				}
			}
		}

		/// <summary>
		/// Forwards the change and then fills the properties window from the row's UserData when
		/// exactly one row is selected; with none or several selected, the window is cleared.
		/// </summary>
		private void treeview_SelectionChanged(object sender, EventArgs e)
		{
			this.RaiseSelectionChanged();

			if(this.treeview.SelectedNodeCount == 1)
			{
				ViewPropertyCollection properties = this.treeview.SelectedNodes[0].UserData as ViewPropertyCollection;
				if(properties != null)
				{
					PropertiesWindow.Instance.UpdateProperties(properties);
				}
			}
			else
			{
				PropertiesWindow.Instance.Clear();
			}
		}

		/// <summary>
		/// Keeps the table filling the whole control.
		/// </summary>
		private void AlarmView_SizeChanged(object sender, System.EventArgs e)
		{
			this.treeview.Size = new Size(this.Width, this.Height);
		}

		/// <summary>
		/// Empties the properties window, the rows and the key lookup. Items still waiting in
		/// alarmQueue are not removed and reappear as rows on the next tick; AlarmClear is not
		/// raised here.
		/// </summary>
		public void Clear()
		{
			PropertiesWindow.Instance.Clear();
			this.treeview.Nodes.Clear();
			this.nodeCollection.Clear();

			GC.WaitForPendingFinalizers();
			GC.Collect();
		}

		public void RemoveServer(IServer server)
		{
			foreach(object o in treeview.Nodes)
			{
				MIVEZA.TreeView.Node node = (MIVEZA.TreeView.Node)o;

			}
		}

		/// <summary>
		/// Disposes the designer container when disposing and then lets the base control dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmView));
			this.SuspendLayout();
			// 
			// AlarmView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.DoubleBuffered = true;
			this.Name = "AlarmView";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}
		#endregion
	}
}
