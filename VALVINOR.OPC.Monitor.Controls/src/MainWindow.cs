/*
 * Hosts a docking tab control (the workbook) with four view pages (items, alarms, events and
 * history) and lets the user show, hide and close them through a context menu or the tab close
 * button. Each page's visibility is kept in Settings.Default. The constructor reads it to decide
 * which pages to add, the *Visible setters and the close handler write it back, and the menu's
 * check marks are refreshed from it every time the menu opens. Pages shown later are inserted at
 * the slot that keeps the order Items, Alarms, Events, History. Child view events are passed
 * outward as ProjectModified and TooltipChanged, tab changes raise WorkbookChanged, and alarm
 * notifications recolor the alarm tab.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MIVEZA.Docking.Common;
using MIVEZA.Docking.Controls;
using MIVEZA.Docking.Menus;
using VALVINOR.OPC.Monitor.Auxiliaries;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;
using VALVINOR.OPC.Monitor.Controls.Properties;
using VALVINOR.OPC.MonitorData;
using Settings = VALVINOR.OPC.Monitor.Controls.Properties.Settings;

namespace VALVINOR.OPC.Monitor.Controls
{
  public class MainWindow : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Designer container, disposed in Dispose only when it is not null; InitializeComponent here
    /// does not create it.
    /// </summary>
    private System.ComponentModel.IContainer components;

    // Workbook and its context menu
    private MIVEZA.Docking.Controls.TabControl workbook;
    /// <summary>
    /// Popup attached to the workbook. Its four commands toggle page visibility, and their Checked
    /// marks are overwritten from the stored settings each time it opens.
    /// </summary>
    private PopupMenu contextMenu;
    private MenuCommand mnuPageItemView;
    private MenuCommand mnuPageAlarmView;
    private MenuCommand mnuPageEventView;
    private MenuCommand mnuPageHistoryView;

    /// <summary>
    /// Setting this also hands the same browser to the item view when that view exists, so the item
    /// view always uses the browser most recently assigned here.
    /// </summary>
    internal ServerBrowser ServerBrowser
    {
      get { return serverBrowser; }
      set
      {
        serverBrowser = value;
        if (itemView != null)
        {
          itemView.ServerBrowser = value;
        }
      }
    }
    private ServerBrowser serverBrowser;


    #region Project modified event

    public event System.EventHandler ProjectModified;

    /// <summary>
    /// With no subscribers the event is skipped. It is raised only when the item view reports a
    /// change.
    /// </summary>
    private void RaiseProjectModified()
    {
      if (ProjectModified != null)
      {
        ProjectModified(this, System.EventArgs.Empty);
      }
    }

    #endregion


    #region ItemView Page

    internal ItemView ItemView
    {
      get { return itemView; }
    }

    private ItemView itemView;
    private MIVEZA.Docking.Controls.TabPage pageItemView;

    /// <summary>
    /// The getter reports whether the page is actually in the workbook, not the stored flag.
    /// Showing inserts the page at index 0 because Items is first in the fixed order, then selects
    /// it; hiding removes it. The setting is written in both cases, even when the page was already
    /// in the requested state.
    /// </summary>
    internal bool ItemViewVisible
    {
      get { return workbook.TabPages.Contains(pageItemView); }
      set
      {
        if (value)
        {
          if (!workbook.TabPages.Contains(pageItemView))
          {
            // Sort index must be zero
            workbook.TabPages.Insert(0, pageItemView);
            workbook.SelectedTab = pageItemView;
          }
        }
        else
        {
          if (workbook.TabPages.Contains(pageItemView))
          {
            workbook.TabPages.Remove(pageItemView);
          }
        }
        // Store page ItemView's visible status
        Settings.Default.PageItemViewVisible = value;
      }
    }

    #endregion


    #region AlarmView Page

    internal AlarmView AlarmView
    {
      get { return alarmView; }
    }

    private AlarmView alarmView;
    private MIVEZA.Docking.Controls.TabPage pageAlarmView;

    internal bool AlarmViewVisible
    {
      get
      {
        return workbook.TabPages.Contains(pageAlarmView);
      }
      set
      {
        if (value)
        {
          if (!workbook.TabPages.Contains(pageAlarmView))
          {
            // Sort index depends on which pages are in the workbook currently
            int sortIndex = (workbook.TabPages.Contains(pageItemView) ? 1 : 0);

            workbook.TabPages.Insert(sortIndex, pageAlarmView);
            workbook.SelectedTab = pageAlarmView;
          }
        }
        else
        {
          if (workbook.TabPages.Contains(pageAlarmView))
          {
            workbook.TabPages.Remove(pageAlarmView);
          }
        }
        // Store page AlarmView's visible status
        Settings.Default.PageAlarmViewVisible = value;
      }
    }

    #endregion


    #region EventView Page

    internal EventView EventView
    {
      get { return eventView; }
    }

    private EventView eventView;
    private MIVEZA.Docking.Controls.TabPage pageEventView;

    internal bool EventViewVisible
    {
      get
      {
        return workbook.TabPages.Contains(pageEventView);
      }
      set
      {
        if (value)
        {
          if (!workbook.TabPages.Contains(pageEventView))
          {
            // Sort index depends on which pages are in the workbook currently
            int sortIndex = 0;

            if (workbook.TabPages.Contains(pageItemView)) sortIndex++;
            if (workbook.TabPages.Contains(pageAlarmView)) sortIndex++;
            
            workbook.TabPages.Insert(sortIndex, pageEventView);
            workbook.SelectedTab = pageEventView;
          }
        }
        else
        {
          if (workbook.TabPages.Contains(pageEventView))
          {
            workbook.TabPages.Remove(pageEventView);
          }
        }
        // Store page EventView's visible status
        Settings.Default.PageEventViewVisible = value;
      }
    }

    #endregion


    #region HistoryView Page

    internal HistoryView HistoryView
    {
      get { return historyView; }
    }

    private HistoryView historyView;
    private MIVEZA.Docking.Controls.TabPage pageHistoryView;

    internal bool HistoryViewVisible
    {
      get
      {
        return workbook.TabPages.Contains(pageHistoryView);
      }
      set
      {
        if (value)
        {
          if (!workbook.TabPages.Contains(pageHistoryView))
          {
            // Sort index depends on which pages are in the workbook currently
            int sortIndex = 0;

            if (workbook.TabPages.Contains(pageItemView)) sortIndex++;
            if (workbook.TabPages.Contains(pageAlarmView)) sortIndex++;
            if (workbook.TabPages.Contains(pageEventView)) sortIndex++;

            workbook.TabPages.Insert(sortIndex, pageHistoryView);
            workbook.SelectedTab = pageHistoryView;
          }
        }
        else
        {
          if (workbook.TabPages.Contains(pageHistoryView))
          {
            workbook.TabPages.Remove(pageHistoryView);
          }
        }
        // Store page HistoryView's visible status
        Settings.Default.PageHistoryViewVisible = value;
      }
    }

    #endregion


    #region WorkbookChanged event

    public event System.EventHandler WorkbookChanged;

    /// <summary>
    /// Called for every workbook selection change, after the alarm tab colors have been reset.
    /// </summary>
    private void RaiseWorkbookChanged()
    {
      if (WorkbookChanged != null)
      {
        WorkbookChanged(this, System.EventArgs.Empty);
      }
    }

    #endregion


    #region TooltipChanged event

    public event MessageAddedEventHandler TooltipChanged;

    /// <summary>
    /// Wraps the text received from a child view in a new MessageAddedEventArgs; nothing is
    /// allocated when there are no subscribers.
    /// </summary>
    private void RaiseTooltipChanged(string newText)
    {
      if (TooltipChanged != null)
      {
        MessageAddedEventArgs e = new MessageAddedEventArgs(newText);
        TooltipChanged(this, e);
      }
    }
    #endregion


    // Active workbook
    public ActiveWorkbook ActiveWorkbook
    {
      // The result depends on the type of the control hosted on the selected tab, not on the
      // page's title. No selected tab, or a tab hosting a control not listed here, yields None.
      get
      {
        // Retrieve selected tab reference
        MIVEZA.Docking.Controls.TabPage tab = workbook.SelectedTab;

        // No page selected
        if (tab == null) return ActiveWorkbook.None;

        // Check component type
        if (tab.Control is ItemView) return ActiveWorkbook.Items;
        if (tab.Control is AlarmView) return ActiveWorkbook.Alarms;
        if (tab.Control is EventView) return ActiveWorkbook.Events;
        if (tab.Control is HistoryView) return ActiveWorkbook.History;

        // None indicates the tab contained control is not a known control.
        return ActiveWorkbook.None;
      }
    }


    #region Construction and Destruction

    /// <summary>
    /// Builds the workbook, then its context menu, then the four pages. Every page and view is
    /// created whatever the settings say, so the Visible setters can add them back later. Only
    /// pages whose stored flag is set are added now, in Items, Alarms, Events, History order, which
    /// matches the order the setters' index counting expects.
    /// </summary>
    public MainWindow()
    {
      // Create a non designable resource manager
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VALVINOR.OPC.Monitor.Controls.Properties.Resources));

      InitializeComponent();


      //
      // Workbook
      //

      // We want to work with a tab control object
      workbook = new MIVEZA.Docking.Controls.TabControl();

      // Basic appearance
      workbook.Dock = DockStyle.Fill;
      workbook.Style = VisualStyle.IDE;
      workbook.Appearance = VisualAppearance.MultiBox;

      // Behaviour
      workbook.AllowDragReorder = false;
      workbook.BoldSelectedPage = true;
      // Drag-reordering (set above) and dragging outside are both off, so the user cannot change
      // the page order that the index arithmetic in the Visible setters assumes.
      workbook.DragOutside = false;
      workbook.DragOverSelect = true;
      workbook.HotTrack = true;

      // Layout
      workbook.IDE2005ExtraTabInset = 5;
      workbook.IDE2005GradBack = true;
      workbook.IDE2005Style = IDE2005Style.Rounded;
      workbook.Multiline = false;
      workbook.PositionTop = true;
      workbook.TextTips = false;
      workbook.ToolTips = true;
      workbook.ShowArrows = false;
      // The close button raises ClosePressed, handled by workbook_ClosePressed, which also clears
      // the closed page's stored flag.
      workbook.ShowClose = true;
      workbook.ShowDropSelect = false;
      workbook.HideTabsMode = HideTabsModes.ShowAlways;

      // Add control
      this.Controls.Add(workbook);

      // Listen for close button events
      workbook.ClosePressed += new System.EventHandler(workbook_ClosePressed);


      //
      // Context menu
      //

      // Create menu
      contextMenu = new PopupMenu();

      // Initialize view items
      mnuPageItemView = new MenuCommand(Properties.Resources.WorkbookItems_Title);
      mnuPageItemView.Click += new System.EventHandler(mnuPageItemView_Click);
      contextMenu.MenuCommands.Add(mnuPageItemView);

      mnuPageAlarmView = new MenuCommand(Properties.Resources.WorkbookAlarms_Title);
      mnuPageAlarmView.Click += new System.EventHandler(mnuPageAlarmView_Click);
      contextMenu.MenuCommands.Add(mnuPageAlarmView);

      mnuPageEventView = new MenuCommand(Properties.Resources.WorkbookEvents_Title);
      mnuPageEventView.Click += new System.EventHandler(mnuPageEventView_Click);
      contextMenu.MenuCommands.Add(mnuPageEventView);

      mnuPageHistoryView = new MenuCommand(Properties.Resources.WorkbookHistory_Title);
      mnuPageHistoryView.Click += new System.EventHandler(mnuPageHistoryView_Click);
      contextMenu.MenuCommands.Add(mnuPageHistoryView);

      // Assign event handler for updating menu's tooltip text
      contextMenu.TrackingPopup += new System.EventHandler(contextMenu_TrackingPopup);

      // Assign the menu
      workbook.ContextPopupMenu = contextMenu;

      // Add workbook selection event listener
      workbook.SelectionChanged += new SelectTabHandler(workbook_SelectionChanged);


      //
      // Create ItemView tab page
      //

      // Create control
      itemView = new ItemView();
      itemView.Dock = DockStyle.Fill;
      itemView.Name = "ItemView";
      itemView.TabIndex = 0;
      // Edits in the item view surface to the host as ProjectModified.
      itemView.ItemViewChanged += new System.EventHandler(pageItemView_ItemViewChanged);
      // Pass informational messages to control's message event listeners (eg. status bar)
      itemView.TooltipChanged += new MessageAddedEventHandler(ContextMenuTooltipChanged);

      // Create page
      pageItemView = new MIVEZA.Docking.Controls.TabPage();
      pageItemView.Title = resources.GetString("WorkbookItems_Title");
      pageItemView.ToolTip = resources.GetString("WorkbookItems_Tooltip");
      pageItemView.Control = itemView;
      pageItemView.Image = (Image)Resources.GetBitmap(22);

      // Dock to workbook
      if (VALVINOR.OPC.Monitor.Controls.Properties.Settings.Default.PageItemViewVisible)
      {
        workbook.TabPages.Add(pageItemView);
      }



      //
      // Create AlarmView tab page
      //

      // Create control
      alarmView = new AlarmView();
      alarmView.Dock = DockStyle.Fill;
      alarmView.Name = "AlarmView";
      alarmView.TabIndex = 1;
      // Alarm state changes only recolor the alarm tab; see the two handlers below.
      alarmView.AlarmRaised += new System.EventHandler(alarmView_AlarmRaised);
      alarmView.AlarmClear += new System.EventHandler(alarmView_AlarmClear);
      // Pass informational messages to control's message event listeners (eg. status bar)
      alarmView.TooltipChanged += new MessageAddedEventHandler(ContextMenuTooltipChanged);

      // Create page
      pageAlarmView = new MIVEZA.Docking.Controls.TabPage();
      pageAlarmView.Title = resources.GetString("WorkbookAlarms_Title");
      pageAlarmView.ToolTip = resources.GetString("WorkbookAlarms_Tooltip");
      pageAlarmView.Control = alarmView;
      pageAlarmView.Image = (Image)Resources.GetBitmap(23);

      // Dock to workbook
      if (VALVINOR.OPC.Monitor.Controls.Properties.Settings.Default.PageAlarmViewVisible)
      {
        workbook.TabPages.Add(pageAlarmView);
      }



      //
      // Create EventView tab page
      //

      // Create control
      eventView = new EventView();
      eventView.Dock = DockStyle.Fill;
      eventView.Name = "EventView";
      eventView.TabIndex = 2;
      // Pass informational messages to control's message event listeners (eg. status bar)
      eventView.TooltipChanged += new MessageAddedEventHandler(ContextMenuTooltipChanged);

      // Create page
      pageEventView = new MIVEZA.Docking.Controls.TabPage();
      pageEventView.Title = resources.GetString("WorkbookEvents_Title");
      pageEventView.ToolTip = resources.GetString("WorkbookEvents_Tooltip");
      pageEventView.Control = eventView;
      pageEventView.Image = (Image)Resources.GetBitmap(24);

      // Dock to workbook
      if (VALVINOR.OPC.Monitor.Controls.Properties.Settings.Default.PageEventViewVisible)
      {
        workbook.TabPages.Add(pageEventView);
      }



      //
      // Create HistoryView tab page
      //

      // Create control
      historyView = new HistoryView();
      historyView.Dock = DockStyle.Fill;
      historyView.Name = "HistoryView";
      historyView.TabIndex = 3;
      // Pass informational messages to control's message event listeners (eg. status bar)
      historyView.TooltipChanged += new MessageAddedEventHandler(ContextMenuTooltipChanged);

      // Create page
      pageHistoryView = new MIVEZA.Docking.Controls.TabPage();
      pageHistoryView.Title = resources.GetString("WorkbookHistory_Title");
      pageHistoryView.ToolTip = resources.GetString("WorkbookHistory_Tooltip");
      pageHistoryView.Control = historyView;
      pageHistoryView.Image = (Image)Resources.GetBitmap(25);

      // Dock to workbook
      if (VALVINOR.OPC.Monitor.Controls.Properties.Settings.Default.PageHistoryViewVisible)
      {
        workbook.TabPages.Add(pageHistoryView);
      }


      // Set active tab to Items, if Items visible
      workbook.SelectedTab = pageItemView;
    }

    #endregion


    #region Event handlers

    private void ContextMenuTooltipChanged(object sender, MessageAddedEventArgs e)
    {
      RaiseTooltipChanged(e.Message);
    }

    /// <summary>
    /// Only the inactive colors change, and only while some other tab is selected. If the alarm tab
    /// is selected, or no tab is, its colors stay normal. The red stays until the alarm tab is
    /// selected or AlarmClear fires.
    /// </summary>
    private void alarmView_AlarmRaised(object sender, System.EventArgs e)
    {
      // Do not change the tab, when already selected!
      if (workbook.SelectedTab != null && workbook.SelectedTab != pageAlarmView)
      {
        // Inform user to a state change by changing tab colors
        pageAlarmView.InactiveBackColor = System.Drawing.Color.Red;
        pageAlarmView.InactiveTextColor = System.Drawing.Color.White;
      }
    }

    /// <summary>
    /// Resets both inactive colors to Color.Empty, the same values workbook_SelectionChanged uses
    /// when the alarm tab is selected.
    /// </summary>
    private void alarmView_AlarmClear(object sender, System.EventArgs e)
    {
      // Set alarm tab to normal colors
      pageAlarmView.InactiveBackColor = System.Drawing.Color.Empty;
      pageAlarmView.InactiveTextColor = System.Drawing.Color.Empty;
    }

    /// <summary>
    /// Selecting the alarm tab clears any highlight set by alarmView_AlarmRaised. WorkbookChanged
    /// is raised for every selection change, including one where newPage is null.
    /// </summary>
    private void workbook_SelectionChanged(MIVEZA.Docking.Controls.TabControl sender, MIVEZA.Docking.Controls.TabPage oldPage, MIVEZA.Docking.Controls.TabPage newPage)
    {
      // Set alarm tab to regular colors when page is selected
      if (newPage != null && newPage == pageAlarmView)
      {
        pageAlarmView.InactiveBackColor = Color.Empty;
        pageAlarmView.InactiveTextColor = Color.Empty;
      }

      // Notify that the main window has changed
      RaiseWorkbookChanged();
    }

    /// <summary>
    /// Toggles from the Checked mark that contextMenu_TrackingPopup copied from the stored setting
    /// just before the menu opened. The ItemViewVisible setter then adds or removes the page and
    /// stores the new value. The three handlers below work the same way for their pages.
    /// </summary>
    private void mnuPageItemView_Click(object sender, System.EventArgs e)
    {
      // Revert checked status
      mnuPageItemView.Checked = !mnuPageItemView.Checked;

      // Update item view's visible status
      this.ItemViewVisible = mnuPageItemView.Checked;
    }

    private void mnuPageAlarmView_Click(object sender, System.EventArgs e)
    {
      // Revert checked status
      mnuPageAlarmView.Checked = !mnuPageAlarmView.Checked;

      // Update alarm view's visible status
      this.AlarmViewVisible = mnuPageAlarmView.Checked;
    }

    private void mnuPageEventView_Click(object sender, System.EventArgs e)
    {
      // Revert checked status
      mnuPageEventView.Checked = !mnuPageEventView.Checked;

      // Update event view's visible status
      this.EventViewVisible = mnuPageEventView.Checked;
    }

    private void mnuPageHistoryView_Click(object sender, System.EventArgs e)
    {
      // Revert checked status
      mnuPageHistoryView.Checked = !mnuPageHistoryView.Checked;

      // Update history view's visible status
      this.HistoryViewVisible = mnuPageHistoryView.Checked;
    }

    /// <summary>
    /// Runs as the menu opens and copies each stored flag into its check mark, so the marks also
    /// reflect pages removed with the tab's close button.
    /// </summary>
    private void contextMenu_TrackingPopup(object sender, System.EventArgs e)
    {
      // Menu view items' checked status
      mnuPageItemView.Checked = Settings.Default.PageItemViewVisible;
      mnuPageAlarmView.Checked = Settings.Default.PageAlarmViewVisible;
      mnuPageEventView.Checked = Settings.Default.PageEventViewVisible;
      mnuPageHistoryView.Checked = Settings.Default.PageHistoryViewVisible;
    }

    /// <summary>
    /// Only the selected tab can be closed. Its stored flag is cleared first, found by matching the
    /// page reference, and then the page is removed. A page other than the four known ones would be
    /// removed without touching any setting.
    /// </summary>
    private void workbook_ClosePressed(object sender, System.EventArgs e)
    {
      if (workbook.SelectedTab != null)
      {
        if (workbook.SelectedTab == pageItemView) Settings.Default.PageItemViewVisible = false;
        if (workbook.SelectedTab == pageAlarmView) Settings.Default.PageAlarmViewVisible = false;
        if (workbook.SelectedTab == pageEventView) Settings.Default.PageEventViewVisible = false;
        if (workbook.SelectedTab == pageHistoryView) Settings.Default.PageHistoryViewVisible = false;

        // Remove selected page
        workbook.TabPages.Remove(workbook.SelectedTab);
      }
    }

    /// <summary>
    /// Passes the item view's change notice on as ProjectModified without inspecting it.
    /// </summary>
    private void pageItemView_ItemViewChanged(object sender, System.EventArgs e)
    {
      RaiseProjectModified();
    }

    #endregion


    #region ClearAll methods

    /// <summary>
    /// AddFolder is handed unchanged to ItemView.Clear; the other three Clear methods take no
    /// argument and only forward the call.
    /// </summary>
    public void ClearItemView(bool AddFolder)
    {
      itemView.Clear(AddFolder);
    }

    public void ClearAlarmView()
    {
      alarmView.Clear();
    }

    public void ClearEventView()
    {
      eventView.Clear();
    }

    public void ClearHistoryView()
    {
      historyView.Clear();
    }

    #endregion



    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The workbook is in Controls, and base.Dispose disposes it; only components is handled
      // here.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
      this.SuspendLayout();
      // 
      // MainWindow
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.DoubleBuffered = true;
      this.Name = "MainWindow";
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);

    }
    #endregion
  }
}
