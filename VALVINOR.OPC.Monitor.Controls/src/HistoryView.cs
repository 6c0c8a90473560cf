/*
 * Shows alarm and event history from registered servers as a nine-column table, with the newest
 * entry on top. Servers announced through GlobalEvents are kept in serverCollection by name, and
 * the item batches from their HistoryNotification events are put into historyQueue under
 * historyMutex. A 50 ms Windows Forms timer takes the queue under the same mutex and drops items
 * whose server is no longer registered. It then inserts one row per remaining item at the top and
 * trims the table to Settings.HistoryNumberEntries. Column visibility, widths and display order
 * are read from and written back to the application settings, and a popup menu offers clear, CSV
 * export, column toggles and auto-scroll.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using VALVINOR.OPC.Monitor.Auxiliaries;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;
using MIVEZA.TreeView;
using MIVEZA.Docking.Menus;

namespace VALVINOR.OPC.Monitor.Controls
{
	/// <summary>
	/// A hidden column is marked by CanResize false together with width 0. CanResize is the one
	/// visibility flag read by the menu check marks, the resize handler and the settings writes, so
	/// both values must be changed together.
	/// </summary>
	public class HistoryView : UserControl
	{
        /// <summary>
        /// Created in the constructor. Each row is a Node whose UserData holds the
        /// ViewPropertyCollection it was built from, which the selection handler reads back.
        /// </summary>
        private MIVEZA.TreeView.Control treeview;
        /// <summary>
        /// Registered servers keyed by their Name. An item from the queue is shown only while its
        /// server is still in this dictionary.
        /// </summary>
        private Dictionary<string, IServer> serverCollection;

        /// <summary>
        /// Guards historyQueue and the writes to serverCollection. Every wait on it gives up after
        /// 1000 ms, and the caller then logs a message and returns without doing its work.
        /// </summary>
        private Mutex historyMutex;
        /// <summary>
        /// Items received from servers that wait here until the next timer tick moves them into the
        /// table.
        /// </summary>
        private Queue<ViewPropertyCollection> historyQueue;

        /// <summary>
        /// Windows Forms timer, so its Tick runs on the UI thread, where it is allowed to touch the
        /// tree view.
        /// </summary>
        private System.Windows.Forms.Timer tmrHistoryUpdate;

        private PopupMenu menu;
        private MenuCommand mnuClear;
        private MenuCommand mnuExport;
        private MenuCommand mnuSeparator1;
        /// <summary>
        /// Submenu with one toggle per column. The check marks of its children are refreshed from
        /// CanResize each time the popup opens.
        /// </summary>
        private MenuCommand mnuColumns;
        private MenuCommand mnuColumnsSource;
        private MenuCommand mnuColumnsServer;
        private MenuCommand mnuColumnsState;
        private MenuCommand mnuColumnsCondition;
        private MenuCommand mnuColumnsSubcondition;
        private MenuCommand mnuColumnsSeverity;
        private MenuCommand mnuColumnsMessage;
        private MenuCommand mnuColumnsTimestamp;
        private MenuCommand mnuColumnsActor;
        /// <summary>
        /// Its check mark mirrors Settings.HistoryAutoScroll and is set when the popup opens.
        /// </summary>
        private MenuCommand mnuAutoScroll;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Raised with a menu item's description while the item is highlighted, and with an empty
        /// string when the highlight ends.
        /// </summary>
        public event MessageAddedEventHandler TooltipChanged;

		public MIVEZA.TreeView.Control TreeView {
			get {
				return treeview;
			}
		}

        /// <summary>
        /// The null check lets the view run with no subscriber, in which case the text is simply
        /// dropped.
        /// </summary>
        private void RaiseTooltipChanged(string newText) {
            if (TooltipChanged != null) {
                MessageAddedEventArgs e = new MessageAddedEventArgs(newText);
                TooltipChanged(this, e);
            }
        }

        /// <summary>
        /// InitializeComponent runs first, and the columns and menu are built before the tree view
        /// events are wired. The timer starts at once, and ticks before any server is added find an
        /// empty queue and do nothing.
        /// </summary>
        public HistoryView() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Properties.Resources));
			InitializeComponent();

            treeview = new MIVEZA.TreeView.Control(false);
            treeview.Name = "HistoryViewTreeview";
            treeview.IsTable = true;
            treeview.TabIndex = 0;

            treeview.Location = new Point(0, 0);
            // Top is 0 here, so the tree view gets the full size of the control.
            // HistoryView_SizeChanged keeps it that way afterwards.
            treeview.Size = new Size(this.Width, this.Height - treeview.Top);

            treeview.ShowHeaders = true;
            treeview.HorizontalScrollbar = true;
            treeview.VerticalScrollbar = true;
            treeview.GridStyle = GridStyle.Both;
            treeview.StructureEdit = false;
            treeview.RetryPaste = false;
            treeview.CellEdit = false;
            treeview.DoubleClickEdit = false;
            treeview.AllowDrop = false;
            treeview.ShowDragHint = false;
            treeview.ShowDefaultToolTips = false;
            treeview.DefaultContextMenu = false;
            treeview.Sortable = false;
            
            // Fills the node image list that row icons are taken from.
            Resources.AddIconsToImageList(treeview.NodeBitmapList);
            
            InitTreeViewColumns();
            InitContextMenu();

            treeview.ContextMenuPopup += new EventHandler(treeview_ContextMenuPopup);
            treeview.SelectionChanged += new EventHandler(treeview_SelectionChanged);
            treeview.ColumnSizeChanged += new ColumnEventHandler(treeview_ColumnSizeChanged);
            
            // The tree view is created before it is added to Controls.
            treeview.CreateControl();
            this.Controls.Add(treeview);

            this.SizeChanged += new EventHandler(HistoryView_SizeChanged);

            // The queue, mutex and timer are set up before the GlobalEvents subscriptions, so a
            // notification never finds them null.
            historyQueue = new Queue<ViewPropertyCollection>();
            historyMutex = new Mutex();
            tmrHistoryUpdate = new System.Windows.Forms.Timer();
            // A 50 ms interval gives at most 20 table updates per second, however many
            // notifications arrive in between.
            tmrHistoryUpdate.Interval = 50;
            tmrHistoryUpdate.Tick += new EventHandler(tmrHistoryUpdate_Tick);
            tmrHistoryUpdate.Enabled = true;

            // Created before subscribing to ServerAdded, because that handler writes to it.
            serverCollection = new Dictionary<string, IServer>();
            GlobalEvents.ServerAdded += new EventHandler(GlobalEvents_ServerAdded);
            GlobalEvents.ServerRemoved += new EventHandler(GlobalEvents_ServerRemoved);
            GlobalEvents.HistoryEntriesChanged += new EventHandler(GlobalEvents_HistoryEntriesChanged);
        }

        /// <summary>
        /// The order of the Add calls fixes the column indices 0 to 8 that every other method uses:
        /// source, server, state, condition, subcondition, severity, message, timestamp and actor.
        /// The width of 100 is replaced below by the saved width or by 0.
        /// </summary>
        private void InitTreeViewColumns() {
            treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnSource, 100, this.ForeColor, HorizontalAlignment.Left));
            treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnServer, 100, this.ForeColor, HorizontalAlignment.Left));
            treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnState, 100, this.ForeColor, HorizontalAlignment.Left));
            treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnCondition, 100, this.ForeColor, HorizontalAlignment.Left));
            treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnSubcondition, 100, this.ForeColor, HorizontalAlignment.Left));
            treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnSeverity, 100, this.ForeColor, HorizontalAlignment.Left));
            treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnMessage, 100, this.ForeColor, HorizontalAlignment.Left));
            treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnTimestamp, 100, this.ForeColor, HorizontalAlignment.Left));
            treeview.ColumnStyles.Add(Common.CreateTreeViewColumn(Properties.Resources.HistoryViewColumnActorId, 100, this.ForeColor, HorizontalAlignment.Left));

            // Example: if the source column is saved as not visible, it gets width 0 and CanResize
            // false, and its saved width stays untouched so a later toggle can restore it.
            if (Properties.Settings.Default.HistoryViewColumnSource_Visible == false) {
                treeview.ColumnStyles[0].CanResize = false;
                treeview.ColumnStyles[0].Width = 0;
            } else {
                treeview.ColumnStyles[0].CanResize = true;
                treeview.ColumnStyles[0].Width = Properties.Settings.Default.HistoryViewColumnSource_Width;
            }

            if (Properties.Settings.Default.HistoryViewColumnServer_Visible == false) {
                treeview.ColumnStyles[1].CanResize = false;
                treeview.ColumnStyles[1].Width = 0;
            } else {
                treeview.ColumnStyles[1].CanResize = true;
                treeview.ColumnStyles[1].Width = Properties.Settings.Default.HistoryViewColumnServer_Width;
            }

            if (Properties.Settings.Default.HistoryViewColumnState_Visible == false) {
                treeview.ColumnStyles[2].CanResize = false;
                treeview.ColumnStyles[2].Width = 0;
            } else {
                treeview.ColumnStyles[2].CanResize = true;
                treeview.ColumnStyles[2].Width = Properties.Settings.Default.HistoryViewColumnState_Width;
            }

            if (Properties.Settings.Default.HistoryViewColumnCondition_Visible == false) {
                treeview.ColumnStyles[3].CanResize = false;
                treeview.ColumnStyles[3].Width = 0;
            } else {
                treeview.ColumnStyles[3].CanResize = true;
                treeview.ColumnStyles[3].Width = Properties.Settings.Default.HistoryViewColumnCondition_Width;
            }

            if (Properties.Settings.Default.HistoryViewColumnSubcondition_Visible == false) {
                treeview.ColumnStyles[4].CanResize = false;
                treeview.ColumnStyles[4].Width = 0;
            } else {
                treeview.ColumnStyles[4].CanResize = true;
                treeview.ColumnStyles[4].Width = Properties.Settings.Default.HistoryViewColumnSubcondition_Width;
            }

            if (Properties.Settings.Default.HistoryViewColumnSeverity_Visible == false) {
                treeview.ColumnStyles[5].CanResize = false;
                treeview.ColumnStyles[5].Width = 0;
            } else {
                treeview.ColumnStyles[5].CanResize = true;
                treeview.ColumnStyles[5].Width = Properties.Settings.Default.HistoryViewColumnSeverity_Width;
            }

            if (Properties.Settings.Default.HistoryViewColumnMessage_Visible == false) {
                treeview.ColumnStyles[6].CanResize = false;
                treeview.ColumnStyles[6].Width = 0;
            } else {
                treeview.ColumnStyles[6].CanResize = true;
                treeview.ColumnStyles[6].Width = Properties.Settings.Default.HistoryViewColumnMessage_Width;
            }

            if (Properties.Settings.Default.HistoryViewColumnTimestamp_Visible == false) {
                treeview.ColumnStyles[7].CanResize = false;
                treeview.ColumnStyles[7].Width = 0;
            } else {
                treeview.ColumnStyles[7].CanResize = true;
                treeview.ColumnStyles[7].Width = Properties.Settings.Default.HistoryViewColumnTimestamp_Width;
            }

            if (Properties.Settings.Default.HistoryViewColumnActor_Visible == false) {
                treeview.ColumnStyles[8].CanResize = false;
                treeview.ColumnStyles[8].Width = 0;
            } else {
                treeview.ColumnStyles[8].CanResize = true;
                treeview.ColumnStyles[8].Width = Properties.Settings.Default.HistoryViewColumnActor_Width;
            }
        }

        internal bool columnDisplayInitialized = false;
        /// <summary>
        /// Applies the saved display positions only once, because the flag is set on the first call
        /// and later calls do nothing. It is public and is not called from the constructor, so the
        /// moment it runs is up to the caller.
        /// </summary>
        public void InitTreeViewColumnDisplay() {
            if (!columnDisplayInitialized) {
                columnDisplayInitialized = true;

                treeview.ColumnStyles[0].DisplayPosition = Properties.Settings.Default.HistoryViewColumnSource_DisplayIdx;
                treeview.ColumnStyles[1].DisplayPosition = Properties.Settings.Default.HistoryViewColumnServer_DisplayIdx;
                treeview.ColumnStyles[2].DisplayPosition = Properties.Settings.Default.HistoryViewColumnState_DisplayIdx;
                treeview.ColumnStyles[3].DisplayPosition = Properties.Settings.Default.HistoryViewColumnCondition_DisplayIdx;
                treeview.ColumnStyles[4].DisplayPosition = Properties.Settings.Default.HistoryViewColumnSubcondition_DisplayIdx;
                treeview.ColumnStyles[5].DisplayPosition = Properties.Settings.Default.HistoryViewColumnSeverity_DisplayIdx;
                treeview.ColumnStyles[6].DisplayPosition = Properties.Settings.Default.HistoryViewColumnMessage_DisplayIdx;
                treeview.ColumnStyles[7].DisplayPosition = Properties.Settings.Default.HistoryViewColumnTimestamp_DisplayIdx;
                treeview.ColumnStyles[8].DisplayPosition = Properties.Settings.Default.HistoryViewColumnActor_DisplayIdx;
            }
        }

        /// <summary>
        /// The check marks are synced just before the menu opens. The column and auto-scroll click
        /// handlers read Checked as the state at opening time, so they depend on this step.
        /// </summary>
        private void treeview_ContextMenuPopup(Object sender, EventArgs e) {
            mnuColumnsSource.Checked = treeview.ColumnStyles[0].CanResize;
            mnuColumnsServer.Checked = treeview.ColumnStyles[1].CanResize;
            mnuColumnsState.Checked = treeview.ColumnStyles[2].CanResize;
            mnuColumnsCondition.Checked = treeview.ColumnStyles[3].CanResize;
            mnuColumnsSubcondition.Checked = treeview.ColumnStyles[4].CanResize;
            mnuColumnsSeverity.Checked = treeview.ColumnStyles[5].CanResize;
            mnuColumnsMessage.Checked = treeview.ColumnStyles[6].CanResize;
            mnuColumnsTimestamp.Checked = treeview.ColumnStyles[7].CanResize;
            mnuColumnsActor.Checked = treeview.ColumnStyles[8].CanResize;

            mnuAutoScroll.Checked = Properties.Settings.Default.HistoryAutoScroll;

            // The menu is shown at the current mouse position in screen coordinates.
            menu.TrackPopup(new Point(Cursor.Position.X, Cursor.Position.Y));
        }

        /**
         * The context menu is controlled by the Docking window controller and
         * not the ToolStrip. Therefore the system code has to be implemented in all classes.
         */
        private void InitContextMenu() {
            // Selected and Deselected drive TooltipChanged, so a highlighted item's Description
            // can be shown elsewhere.
            this.menu = new PopupMenu();
            this.menu.Selected += new CommandHandler(this.menu_Selected);
            this.menu.Deselected += new CommandHandler(this.menu_Deselected);

            this.mnuClear = new MenuCommand(Properties.Resources.MenuHistoryClear);
            this.mnuClear.Description = Properties.Resources.MenuHistoryClear_Tooltip;
            this.mnuClear.Image = (Image)Resources.GetBitmap(43);
            this.mnuClear.Click += new EventHandler(this.mnuClear_Click);
            this.menu.MenuCommands.Add(this.mnuClear);

            this.mnuExport = new MenuCommand(Properties.Resources.MenuHistoryExport);
            this.mnuExport.Description = Properties.Resources.MenuHistoryExport_Tooltip;
            this.mnuExport.Image = (Image)Resources.GetBitmap(44);
            this.mnuExport.Click += new EventHandler(this.mnuExport_Click);
            this.menu.MenuCommands.Add(this.mnuExport);

            this.mnuSeparator1 = new MenuCommand("-");
            this.menu.MenuCommands.Add(this.mnuSeparator1);

            // mnuColumns has no Click handler of its own. The column toggles below are added to
            // its MenuCommands and form its submenu.
            this.mnuColumns = new MenuCommand(Properties.Resources.HistoryViewColumns);
            this.mnuColumns.Description = Properties.Resources.HistoryViewColumns_Tooltip;
            this.menu.MenuCommands.Add(this.mnuColumns);

            this.mnuColumnsSource = new MenuCommand(Properties.Resources.HistoryViewColumnSource);
            this.mnuColumnsSource.Click += new EventHandler(mnuColumnsSource_Click);
            this.mnuColumns.MenuCommands.Add(this.mnuColumnsSource);

            this.mnuColumnsServer = new MenuCommand(Properties.Resources.HistoryViewColumnServer);
            this.mnuColumnsServer.Click += new EventHandler(mnuColumnsServer_Click);
            this.mnuColumns.MenuCommands.Add(this.mnuColumnsServer);

            this.mnuColumnsState = new MenuCommand(Properties.Resources.HistoryViewColumnState);
            this.mnuColumnsState.Click += new EventHandler(mnuColumnsState_Click);
            this.mnuColumns.MenuCommands.Add(this.mnuColumnsState);

            this.mnuColumnsCondition = new MenuCommand(Properties.Resources.HistoryViewColumnCondition);
            this.mnuColumnsCondition.Click += new EventHandler(mnuColumnsCondition_Click);
            this.mnuColumns.MenuCommands.Add(this.mnuColumnsCondition);

            this.mnuColumnsSubcondition = new MenuCommand(Properties.Resources.HistoryViewColumnSubcondition);
            this.mnuColumnsSubcondition.Click += new EventHandler(mnuColumnsSubcondition_Click);
            this.mnuColumns.MenuCommands.Add(this.mnuColumnsSubcondition);

            this.mnuColumnsSeverity = new MenuCommand(Properties.Resources.HistoryViewColumnSeverity);
            this.mnuColumnsSeverity.Click += new EventHandler(mnuColumnsSeverity_Click);
            this.mnuColumns.MenuCommands.Add(this.mnuColumnsSeverity);

            this.mnuColumnsMessage = new MenuCommand(Properties.Resources.HistoryViewColumnMessage);
            this.mnuColumnsMessage.Click += new EventHandler(mnuColumnsMessage_Click);
            this.mnuColumns.MenuCommands.Add(this.mnuColumnsMessage);

            this.mnuColumnsTimestamp = new MenuCommand(Properties.Resources.HistoryViewColumnTimestamp);
            this.mnuColumnsTimestamp.Click += new EventHandler(mnuColumnsTimestamp_Click);
            this.mnuColumns.MenuCommands.Add(this.mnuColumnsTimestamp);

            this.mnuColumnsActor = new MenuCommand(Properties.Resources.HistoryViewColumnActorId);
            this.mnuColumnsActor.Click += new EventHandler(mnuColumnsActor_Click);
            this.mnuColumns.MenuCommands.Add(this.mnuColumnsActor);

            this.mnuAutoScroll = new MenuCommand(Properties.Resources.AutoScroll);
            this.mnuAutoScroll.Description = Properties.Resources.AutoScroll_Tooltip;
            this.mnuAutoScroll.Click += new EventHandler(mnuAutoScroll_Click);
            this.menu.MenuCommands.Add(this.mnuAutoScroll);
        }

        /// <summary>
        /// A highlighted item with a non-empty Description sends that text. Any other case,
        /// including a null item, sends an empty string, which clears the tooltip.
        /// </summary>
        protected void menu_Selected(MenuCommand item) {
            if ((item != null) && (item.Description.Length > 0))
            {
                RaiseTooltipChanged(item.Description);
                return;
            }
            RaiseTooltipChanged("");
        }
        protected void menu_Deselected(MenuCommand item) {
            RaiseTooltipChanged("");
        }

        /// <summary>
        /// Exactly one selected row that carries a ViewPropertyCollection fills the properties
        /// window. Zero or several selected rows clear it, and a single row without such data
        /// leaves it as it was.
        /// </summary>
        private void treeview_SelectionChanged(object sender, EventArgs e) {
            if (treeview.SelectedNodeCount == 1) {
                ViewPropertyCollection dataCollection = treeview.SelectedNodes[0].UserData as ViewPropertyCollection;
                if (dataCollection != null) {
                    PropertiesWindow.Instance.UpdateProperties(dataCollection);
                }
            } else {
                PropertiesWindow.Instance.Clear();
            }
        }

        private void treeview_ColumnSizeChanged(Object sender, ColumnEventArgs e) {
            // Only the resized column is held to a 50-pixel minimum. Then the widths of the shown
            // columns are written to settings; hidden columns keep their saved width.
            if (treeview.ColumnStyles[e.Column].Width < 50)
                treeview.ColumnStyles[e.Column].Width = 50;

            // Example: a column dragged to 30 pixels is set back to 50, and 50 is what gets saved
            // for it.
            if (treeview.ColumnStyles[0].CanResize) Properties.Settings.Default.HistoryViewColumnSource_Width = treeview.ColumnStyles[0].Width;
            if (treeview.ColumnStyles[1].CanResize) Properties.Settings.Default.HistoryViewColumnServer_Width = treeview.ColumnStyles[1].Width;
            if (treeview.ColumnStyles[2].CanResize) Properties.Settings.Default.HistoryViewColumnState_Width = treeview.ColumnStyles[2].Width;
            if (treeview.ColumnStyles[3].CanResize) Properties.Settings.Default.HistoryViewColumnCondition_Width = treeview.ColumnStyles[3].Width;
            if (treeview.ColumnStyles[4].CanResize) Properties.Settings.Default.HistoryViewColumnSubcondition_Width = treeview.ColumnStyles[4].Width;
            if (treeview.ColumnStyles[5].CanResize) Properties.Settings.Default.HistoryViewColumnSeverity_Width = treeview.ColumnStyles[5].Width;
            if (treeview.ColumnStyles[6].CanResize) Properties.Settings.Default.HistoryViewColumnMessage_Width = treeview.ColumnStyles[6].Width;
            if (treeview.ColumnStyles[7].CanResize) Properties.Settings.Default.HistoryViewColumnTimestamp_Width = treeview.ColumnStyles[7].Width;
            if (treeview.ColumnStyles[8].CanResize) Properties.Settings.Default.HistoryViewColumnActor_Width = treeview.ColumnStyles[8].Width;
        }

        /// <summary>
        /// Every row currently in the table is passed to the CSV export.
        /// </summary>
        private void mnuExport_Click(Object sender, EventArgs e) {
            FileHandling.SaveHistoryToCsv(treeview.Nodes);
        }

        /// <summary>
        /// Each column toggle works the same way. A checked (visible) column is hidden with width
        /// 0, and an unchecked one gets its saved width back. The visibility setting is then
        /// written from CanResize.
        /// </summary>
        private void mnuColumnsSource_Click(Object sender, EventArgs e) {
            if (mnuColumnsSource.Checked == true) {
                treeview.ColumnStyles[0].CanResize = false;
                treeview.ColumnStyles[0].Width = 0;
            } else {
                treeview.ColumnStyles[0].CanResize = true;
                treeview.ColumnStyles[0].Width = Properties.Settings.Default.HistoryViewColumnSource_Width;
            }
            // Only the visibility setting is written here; the saved width is left alone, so
            // hiding a column does not lose its width.
            Properties.Settings.Default.HistoryViewColumnSource_Visible = treeview.ColumnStyles[0].CanResize;
        }
        private void mnuColumnsServer_Click(Object sender, EventArgs e) {
            if (mnuColumnsServer.Checked == true) {
                treeview.ColumnStyles[1].CanResize = false;
                treeview.ColumnStyles[1].Width = 0;
            } else {
                treeview.ColumnStyles[1].CanResize = true;
                treeview.ColumnStyles[1].Width = Properties.Settings.Default.HistoryViewColumnServer_Width;
            }
            Properties.Settings.Default.HistoryViewColumnServer_Visible = treeview.ColumnStyles[1].CanResize;
        }
        private void mnuColumnsState_Click(Object sender, EventArgs e) {
            if (mnuColumnsState.Checked == true) {
                treeview.ColumnStyles[2].CanResize = false;
                treeview.ColumnStyles[2].Width = 0;
            } else {
                treeview.ColumnStyles[2].CanResize = true;
                treeview.ColumnStyles[2].Width = Properties.Settings.Default.HistoryViewColumnState_Width;
            }
            Properties.Settings.Default.HistoryViewColumnState_Visible = treeview.ColumnStyles[2].CanResize;
        }
        private void mnuColumnsCondition_Click(Object sender, EventArgs e) {
            if (mnuColumnsCondition.Checked == true) {
                treeview.ColumnStyles[3].CanResize = false;
                treeview.ColumnStyles[3].Width = 0;
            } else {
                treeview.ColumnStyles[3].CanResize = true;
                treeview.ColumnStyles[3].Width = Properties.Settings.Default.HistoryViewColumnCondition_Width;
            }
            Properties.Settings.Default.HistoryViewColumnCondition_Visible = treeview.ColumnStyles[3].CanResize;
        }
        private void mnuColumnsSubcondition_Click(Object sender, EventArgs e) {
            if (mnuColumnsSubcondition.Checked == true) {
                treeview.ColumnStyles[4].CanResize = false;
                treeview.ColumnStyles[4].Width = 0;
            } else {
                treeview.ColumnStyles[4].CanResize = true;
                treeview.ColumnStyles[4].Width = Properties.Settings.Default.HistoryViewColumnSubcondition_Width;
            }
            Properties.Settings.Default.HistoryViewColumnSubcondition_Visible = treeview.ColumnStyles[4].CanResize;
        }
        private void mnuColumnsSeverity_Click(Object sender, EventArgs e) {
            if (mnuColumnsSeverity.Checked == true) {
                treeview.ColumnStyles[5].CanResize = false;
                treeview.ColumnStyles[5].Width = 0;
            } else {
                treeview.ColumnStyles[5].CanResize = true;
                treeview.ColumnStyles[5].Width = Properties.Settings.Default.HistoryViewColumnSeverity_Width;
            }
            Properties.Settings.Default.HistoryViewColumnSeverity_Visible = treeview.ColumnStyles[5].CanResize;
        }
        private void mnuColumnsMessage_Click(Object sender, EventArgs e) {
            if (mnuColumnsMessage.Checked == true) {
                treeview.ColumnStyles[6].CanResize = false;
                treeview.ColumnStyles[6].Width = 0;
            } else {
                treeview.ColumnStyles[6].CanResize = true;
                treeview.ColumnStyles[6].Width = Properties.Settings.Default.HistoryViewColumnMessage_Width;
            }
            Properties.Settings.Default.HistoryViewColumnMessage_Visible = treeview.ColumnStyles[6].CanResize;
        }
        private void mnuColumnsTimestamp_Click(Object sender, EventArgs e) {
            if (mnuColumnsTimestamp.Checked == true) {
                treeview.ColumnStyles[7].CanResize = false;
                treeview.ColumnStyles[7].Width = 0;
            } else {
                treeview.ColumnStyles[7].CanResize = true;
                treeview.ColumnStyles[7].Width = Properties.Settings.Default.HistoryViewColumnTimestamp_Width;
            }
            Properties.Settings.Default.HistoryViewColumnTimestamp_Visible = treeview.ColumnStyles[7].CanResize;
        }
        private void mnuColumnsActor_Click(Object sender, EventArgs e) {
            if (mnuColumnsActor.Checked == true) {
                treeview.ColumnStyles[8].CanResize = false;
                treeview.ColumnStyles[8].Width = 0;
            } else {
                treeview.ColumnStyles[8].CanResize = true;
                treeview.ColumnStyles[8].Width = Properties.Settings.Default.HistoryViewColumnActor_Width;
            }
            Properties.Settings.Default.HistoryViewColumnActor_Visible = treeview.ColumnStyles[8].CanResize;
        }
        /// <summary>
        /// Checked still holds the value set when the popup opened, so negating it flips the saved
        /// auto-scroll setting.
        /// </summary>
        private void mnuAutoScroll_Click(Object sender, EventArgs e) {
            Properties.Settings.Default.HistoryAutoScroll = !mnuAutoScroll.Checked;
        }

        /// <summary>
        /// Only rows already in the table are removed. Items still waiting in historyQueue are left
        /// there and appear on the next tick.
        /// </summary>
        public void Clear() {
            PropertiesWindow.Instance.Clear();
            treeview.Nodes.Clear();
            // Pending finalizers are allowed to finish before a full collection is forced.
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        private void mnuClear_Click(Object sender, EventArgs e) {
            Clear();
        }

        private void ContextMenu_Popup(Object sender, EventArgs e) {
            mnuExport.Enabled = false;
            mnuClear.Enabled = true;
        }

        /// <summary>
        /// Unsubscribes from the server and forgets it by name. Rows already shown for that server
        /// stay in the table, but its queued items are dropped by CreateShallowCopy because the
        /// name is no longer registered.
        /// </summary>
        private void GlobalEvents_ServerRemoved(Object sender, EventArgs e) {
            bool historyMutexAcquired = false;
            try {
                historyMutexAcquired = historyMutex.WaitOne(1000, false);
                if (historyMutexAcquired == false) {
                    Logger.AddMessage(this, "mutex timeout at HistoryView/GlobalEvents_ServerRemoved");
                    return;
                }

                IServer server;
                server = sender as IServer;
                if (server != null) {
                    // A new delegate for the same method and target removes the earlier
                    // subscription, since delegate removal matches by target and method.
                    server.HistoryNotification -= new EventNotificationEventHandler(HistoryViewEventNotification);

                    if (serverCollection.ContainsKey(server.Name)) {
                        serverCollection.Remove(server.Name);
                    }
                }
            } catch (Exception ex) {
                Logger.AddMessage(this, "HistoryView/GlobalEvents_ServerRemoved, exception: " + ex.Message);
            } finally {
                if (historyMutexAcquired) {
                    historyMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// The subscription is added only when the name is new. A second server with an equal Name
        /// is neither stored nor subscribed, so its notifications never reach this view.
        /// </summary>
        private void GlobalEvents_ServerAdded(Object sender, EventArgs e) {
            bool historyMutexAcquired = false;
            try {
                historyMutexAcquired = historyMutex.WaitOne(1000, false);
                if (historyMutexAcquired == false) {
                    Logger.AddMessage(this, "mutex timeout at HistoryView/GlobalEvents_ServerAdded");
                    return;
                }

                IServer server;
                server = sender as IServer;
                if (server != null) {
                    if (!serverCollection.ContainsKey(server.Name)) {
                        serverCollection.Add(server.Name, server);
                        server.HistoryNotification += new EventNotificationEventHandler(HistoryViewEventNotification);
                    }
                }
            } catch (Exception ex) {
                Logger.AddMessage(this, "HistoryView/GlobalEvents_ServerAdded, exception: " + ex.Message);
            } finally {
                if (historyMutexAcquired) {
                    historyMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Re-applies the row limit when the entry count setting changes, without waiting for new
        /// items.
        /// </summary>
        private void GlobalEvents_HistoryEntriesChanged(object sender, EventArgs e) {
            UpdateHistoryEntries();
        }

        /// <summary>
        /// New rows are inserted at index 0, so the rows past the limit are the oldest ones at the
        /// end. Exceptions during removal are swallowed, which leaves the table partly trimmed.
        /// </summary>
        private void UpdateHistoryEntries() {
            if (treeview.NodeCount > Settings.HistoryNumberEntries) {
                int lastCount = treeview.NodeCount;
                try {
                    // Example: with a limit of 100 and 103 rows, the loop runs for i = 100, 101
                    // and 102 and removes the row at index 100 each time, leaving 100 rows.
                    for (int i = Settings.HistoryNumberEntries; i < lastCount; i++) {
                        treeview.Nodes.RemoveAt(Settings.HistoryNumberEntries);
                    }
                } catch { }
            }
        }

        /// <summary>
        /// Moves the pending items out under the mutex, keeping only those whose server_object is a
        /// registered server, so the tick can build rows without holding the lock. It returns null
        /// on timeout, on an exception or when nothing is left to show.
        /// </summary>
        private Queue<ViewPropertyCollection> CreateShallowCopy(Queue<ViewPropertyCollection> sourceQueue) {
            bool historyMutexAcquired = false;
            Queue<ViewPropertyCollection> destinationQueue = new Queue<ViewPropertyCollection>();
            try {
                historyMutexAcquired = historyMutex.WaitOne(1000, false);
                if (historyMutexAcquired == false) {
                    Logger.AddMessage(this, "mutex timeout at HistoryView/CreateShallowCopy");
                    // On timeout the source queue is not cleared, so its items stay pending for
                    // the next tick.
                    return null;
                }

                IServer server;
                foreach (ViewPropertyCollection collection in sourceQueue) {
                    server = collection["server_object"].Value as IServer;
                    if (server != null) {
                        if (serverCollection.ContainsKey(server.Name)) {
                            destinationQueue.Enqueue(collection);
                        }
                    }
                }

                // The source is cleared even for items that were filtered out, so items from
                // unregistered servers are discarded, not kept for later.
                sourceQueue.Clear();

                if (destinationQueue.Count > 0) {
                    return destinationQueue;
                }
                // Null for an empty result lets the tick skip BeginUpdate and EndUpdate when there
                // is nothing to add.
                return null;
            } catch (Exception ex) {
                Logger.AddMessage(this, "HistoryView/CreateShallowCopy, exception: " + ex.Message);
                return null;
            } finally {
                if (historyMutexAcquired) {
                    historyMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Turns pending items into rows on the UI thread. Each item is handled inside its own try,
        /// so one bad item is logged and skipped while the rest of the batch is still added.
        /// </summary>
        private void tmrHistoryUpdate_Tick(object sender, EventArgs e) {
            try {
                Queue<ViewPropertyCollection> localHistoryQueue = CreateShallowCopy(historyQueue);
                    if (localHistoryQueue != null) {
                    // Rows are inserted and trimmed between BeginUpdate and EndUpdate, so the
                    // table is not repainted for each single change.
                    treeview.BeginUpdate();
                    try {
                    while (localHistoryQueue.Count > 0) {
                        // The queue hands out items in arrival order and each one is inserted at
                        // the top. Example: items A, B and C arriving in that order end up as rows
                        // C, B, A from the top.
                        ViewPropertyCollection collection = localHistoryQueue.Dequeue();
                        try {

                        IServer server = collection["server_object"].Value as IServer;
                        if (server != null) {
                            // Checked again because a server can be removed between taking the
                            // copy and building the rows.
                            if (serverCollection.ContainsKey(server.Name)) {
                                ArrayList subNodes = new ArrayList();
                                subNodes.Add(collection["AlarmColumnSource"].TextValue);
                                subNodes.Add(collection["AlarmColumnServer"].TextValue);
                                subNodes.Add(collection["AlarmColumnState"].TextValue);
                                subNodes.Add(collection["AlarmColumnCondition"].TextValue);
                                subNodes.Add(collection["AlarmColumnSubcondition"].TextValue);
                                subNodes.Add(collection["AlarmColumnSeverity"].TextValue);
                                subNodes.Add(collection["AlarmColumnMessage"].TextValue);
                                subNodes.Add(collection["AlarmColumnTimestamp"].TextValue);
                                subNodes.Add(collection["AlarmColumnActorId"].TextValue);

                                // The bitmap index is carried as text. Text that cannot be
                                // converted throws here, and the item is skipped through the
                                // per-item catch.
                                int iconIndex = Convert.ToInt32(collection["AlarmPropertyBitmapIndex"].TextValue);
                                Node node = new Node(true, iconIndex, subNodes);
                                node.UserData = collection;

                                treeview.Nodes.Insert(0, node);
                            }
                        }
                        } catch (Exception ex) {
                            Logger.AddMessage(this, "HistoryView/tmrHistoryUpdate_Tick, exception: " + ex.Message);
                        }
                    }

                    // Trimming happens after the whole batch is inserted, so the limit also holds
                    // when one tick adds more rows than it allows.
                    UpdateHistoryEntries();

                    // The newest rows are at row 0, so auto-scroll only has to scroll to the top,
                    // and it does so only when not already there.
                    if (Properties.Settings.Default.HistoryAutoScroll) {
                        if (treeview.TopRow != 0) {
                        treeview.TopRow = 0;
                        }
                    }
                    } finally {
                    // In the finally block, so painting resumes even when inserting or trimming
                    // throws.
                    treeview.EndUpdate();
                    }
                }
            } catch (Exception ex) {
                Logger.AddMessage(this, "HistoryView/tmrHistoryUpdate_Tick, exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Queues each received item under the mutex, tagged with the sending server. If the mutex
        /// cannot be taken within 1000 ms, the whole batch is dropped and only a log message
        /// records it.
        /// </summary>
        private void HistoryViewEventNotification(object sender, EventNotificationEventArgs e) {
            bool historyMutexAcquired = false;
            try {
                historyMutexAcquired = historyMutex.WaitOne(1000, false);
                if (historyMutexAcquired == false) {
                    Logger.AddMessage(this, "mutex timeout at HistoryView/HistoryViewEventNotification");
                    return;
                }

                foreach (ViewPropertyCollection dataCollection in e.EventItems) {
                    // An item still waiting in the queue is not queued again. This check does not
                    // cover items that are already shown in the table.
                    if (!historyQueue.Contains(dataCollection)) {
                        if (!dataCollection.Contains("server_object")) {
                            // The server_object property is added to the received collection
                            // itself and only when it is missing, so an item keeps the first
                            // sender it was tagged with.
                            dataCollection.Add(new ViewProperty(true, "server_object", "server_object", "server_object", sender));
                        }

                        historyQueue.Enqueue(dataCollection);
                    }
                }
            } catch (Exception ex) {
                Logger.AddMessage(this, "HistoryView/HistoryViewEventNotification, exception: " + ex.Message);
            } finally {
                if (historyMutexAcquired) {
                    historyMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Keeps the tree view filling the whole control. Its location stays at (0, 0) from the
        /// constructor.
        /// </summary>
        private void HistoryView_SizeChanged(Object sender, EventArgs e) {
            treeview.Size = new Size(this.Width, this.Height);
        }

        /// <summary>
        /// Only the components container is disposed here before the base class dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs at the start of the constructor, so double buffering and the fixed scaling mode are
        /// set before the tree view is added.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.DoubleBuffered = true;
            this.Name = "HistoryView";
            this.ResumeLayout(false);
        }
	}
}
