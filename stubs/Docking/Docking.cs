// Stand-in for the docking and menu library (MIVEZA.Docking) that the OPC Monitor's views use: not the library
// itself. Menus are WinForms context menus, the workbook is a WinForms tab control; the visual styles are accepted
// and not drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MIVEZA.Docking.Common
{
    public enum VisualStyle { IDE, Plain }
}

namespace MIVEZA.Docking.Menus
{
    public delegate void CommandHandler(MenuCommand item);

    /// <summary>A menu entry ("-" is a separator) with its sub-entries.</summary>
    public class MenuCommand
    {
        public MenuCommand(string text)
        {
            Text = text;
            Description = "";
            Enabled = true;
            MenuCommands = new List<MenuCommand>();
        }

        public string Text { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public bool Checked { get; set; }
        public Image Image { get; set; }
        public Shortcut Shortcut { get; set; }
        public object Tag { get; set; }
        public List<MenuCommand> MenuCommands { get; private set; }

        public event EventHandler Click;

        /// <summary>Runs the entry as a click on it does.</summary>
        public void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        internal MenuItem ToMenuItem(PopupMenu owner)
        {
            var item = new MenuItem(Text) { Enabled = Enabled, Checked = Checked, Shortcut = Shortcut };
            item.Click += (s, e) => PerformClick();
            item.Select += (s, e) => owner.OnSelected(this);
            foreach (var command in MenuCommands)
                item.MenuItems.Add(command.ToMenuItem(owner));
            return item;
        }
    }

    /// <summary>A context menu of menu commands.</summary>
    public class PopupMenu
    {
        public PopupMenu()
        {
            MenuCommands = new List<MenuCommand>();
        }

        public List<MenuCommand> MenuCommands { get; private set; }

        public event CommandHandler Selected;
        public event CommandHandler Deselected;
        public event EventHandler TrackingPopup;

        internal void OnSelected(MenuCommand command)
        {
            Selected?.Invoke(command);
        }

        /// <summary>Shows the menu at a screen point, over the form that is active.</summary>
        public MenuCommand TrackPopup(Point screenPosition)
        {
            TrackingPopup?.Invoke(this, EventArgs.Empty);
            var host = Form.ActiveForm;
            if (host == null)
                return null;
            var menu = new ContextMenu();
            foreach (var command in MenuCommands)
                menu.MenuItems.Add(command.ToMenuItem(this));
            menu.Collapse += (s, e) => Deselected?.Invoke(null);
            menu.Show(host, host.PointToClient(screenPosition));
            return null;
        }
    }
}

namespace MIVEZA.Docking.Controls
{
    public enum VisualAppearance { MultiBox, MultiForm, MultiDocument }
    public enum IDE2005Style { Standard, Rounded }
    public enum HideTabsModes { ShowAlways, HideAlways, HideUsingLogic, HideWithoutMouse }

    public delegate void SelectTabHandler(TabControl sender, TabPage oldPage, TabPage newPage);

    /// <summary>A workbook page holding one control.</summary>
    public class TabPage : System.Windows.Forms.TabPage
    {
        private System.Windows.Forms.Control control;

        public string Title { get { return Text; } set { Text = value; } }
        public string ToolTip { get { return ToolTipText; } set { ToolTipText = value; } }
        public Image Image { get; set; }
        public Color InactiveBackColor { get; set; }
        public Color InactiveTextColor { get; set; }

        public System.Windows.Forms.Control Control
        {
            get { return control; }
            set
            {
                if (control != null) Controls.Remove(control);
                control = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    Controls.Add(value);
                }
            }
        }
    }

    /// <summary>The workbook: tabs with a close command and a context menu on the tab strip.</summary>
    public class TabControl : System.Windows.Forms.TabControl
    {
        private TabPage selected;

        public TabControl()
        {
            ShowToolTips = true;
            Selected += (s, e) => NotifySelection();
            ControlAdded += (s, e) => NotifySelection();
            ControlRemoved += (s, e) => BeginInvokeIfCreated(NotifySelection);
            MouseUp += OnTabMouseUp;
        }

        public Common.VisualStyle Style { get; set; }
        public new VisualAppearance Appearance { get; set; }
        public bool AllowDragReorder { get; set; }
        public bool BoldSelectedPage { get; set; }
        public bool DragOutside { get; set; }
        public bool DragOverSelect { get; set; }
        public int IDE2005ExtraTabInset { get; set; }
        public bool IDE2005GradBack { get; set; }
        public IDE2005Style IDE2005Style { get; set; }
        public bool PositionTop { get; set; }
        public bool TextTips { get; set; }
        public bool ToolTips { get; set; }
        public bool ShowArrows { get; set; }
        public bool ShowClose { get; set; }
        public bool ShowDropSelect { get; set; }
        public HideTabsModes HideTabsMode { get; set; }
        public Menus.PopupMenu ContextPopupMenu { get; set; }

        public new TabPage SelectedTab
        {
            get { return base.SelectedTab as TabPage; }
            set { base.SelectedTab = value; }
        }

        public event SelectTabHandler SelectionChanged;
        public event EventHandler ClosePressed;

        /// <summary>Asks the owner to close the selected page, as the close button does.</summary>
        public void PressClose()
        {
            ClosePressed?.Invoke(this, EventArgs.Empty);
        }

        private void NotifySelection()
        {
            var now = SelectedTab;
            if (now == selected)
                return;
            var old = selected;
            selected = now;
            SelectionChanged?.Invoke(this, old, now);
        }

        private void BeginInvokeIfCreated(Action action)
        {
            if (IsHandleCreated) BeginInvoke(action); else action();
        }

        private void OnTabMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && ContextPopupMenu != null)
                ContextPopupMenu.TrackPopup(PointToScreen(e.Location));
            else if (e.Button == MouseButtons.Middle && ShowClose)
                PressClose();
        }
    }
}

namespace MIVEZA.Docking
{
    /// <summary>The library's root namespace, which the views import; they use none of its members.</summary>
    public static class Library
    {
    }
}

namespace MIVEZA.Docking.Contents
{
    /// <summary>Docking contents, whose namespace the item view imports; it uses none of its members.</summary>
    public class Content
    {
    }
}
