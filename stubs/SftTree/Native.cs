// Stand-in for the native tree-grid library (see Types.cs): the items, their levels, cells, expand state,
// selection and caret are kept in memory per tree window; a WinForms ListView shows the rows whose parents
// are expanded. The Win32 calls that the control makes on that window are answered here as well.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SftTree
{
    public static class Native
    {
        /// <summary>Notification codes sent to the owner of a tree window.</summary>
        public const int SelectionChange = 1, ItemDoubleClick = 2;

        class Item
        {
            public int Level, Label = -1;
            public bool Expandable, Expanded, Selected;
            public List<string> Cells = new List<string>();
            public Color ForeColor = Color.Empty;
        }

        class Tree
        {
            public ListView View;
            public List<Item> Items = new List<Item>();
            public List<int> ShownRows = new List<int>();
            public int Caret = -1, Redraw = 1, Style;
            public Action<int, int> Notify;
            public bool Syncing;
        }

        static readonly Dictionary<int, Tree> trees = new Dictionary<int, Tree>();

        static Tree Get(int hwnd)
        {
            Tree tree;
            return trees.TryGetValue(hwnd, out tree) ? tree : null;
        }

        static bool Valid(Tree tree, int row) { return tree != null && row >= 0 && row < tree.Items.Count; }

        /// <summary>Creates a tree window as a child of <paramref name="parent"/>; notify gets (code, row).</summary>
        public static IntPtr SftTree_Create(System.Windows.Forms.Control parent, Action<int, int> notify)
        {
            var tree = new Tree { Notify = notify };
            var view = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, Dock = DockStyle.Fill };
            tree.View = view;
            parent.Controls.Add(view);
            view.SelectedIndexChanged += (s, e) =>
            {
                if (tree.Syncing) return;
                var shown = view.SelectedIndices.Cast<int>().Select(i => tree.ShownRows[i]).ToList();
                foreach (var item in tree.Items) item.Selected = false;
                foreach (int row in shown) tree.Items[row].Selected = true;
                if (shown.Count > 0) tree.Caret = shown[shown.Count - 1];
                tree.Notify?.Invoke(SelectionChange, tree.Caret);
            };
            view.DoubleClick += (s, e) => tree.Notify?.Invoke(ItemDoubleClick, tree.Caret);
            int hwnd = view.Handle.ToInt32();
            trees[hwnd] = tree;
            view.Disposed += (s, e) => trees.Remove(hwnd);
            return new IntPtr(hwnd);
        }

        /// <summary>Shows the rows whose parents are all expanded, with their texts, indent and selection.</summary>
        static void Sync(Tree tree)
        {
            if (tree.Redraw == 0) return;
            tree.Syncing = true;
            var view = tree.View;
            view.BeginUpdate();
            view.Items.Clear();
            tree.ShownRows.Clear();
            // A row is hidden below a collapsed row until a row on the collapsed row's level or above comes.
            int hiddenBelow = int.MaxValue;
            for (int row = 0; row < tree.Items.Count; row++)
            {
                var item = tree.Items[row];
                if (item.Level > hiddenBelow) continue;
                hiddenBelow = item.Expanded ? int.MaxValue : item.Level;
                string mark = item.Expandable ? (item.Expanded ? "- " : "+ ") : "  ";
                var lvi = new ListViewItem(new string(' ', 2 * item.Level) + mark + (item.Cells.Count > 0 ? item.Cells[0] : ""));
                for (int col = 1; col < Math.Max(view.Columns.Count, item.Cells.Count); col++)
                    lvi.SubItems.Add(col < item.Cells.Count ? item.Cells[col] : "");
                if (!item.ForeColor.IsEmpty) lvi.ForeColor = item.ForeColor;
                view.Items.Add(lvi);
                lvi.Selected = item.Selected;
                tree.ShownRows.Add(row);
            }
            view.EndUpdate();
            tree.Syncing = false;
        }

        /// <summary>Inserts an item at <paramref name="row"/> (-1 appends); returns its row.</summary>
        public static int SftTree_InsertItem(int hwnd, int row, int level, bool expandable)
        {
            var tree = Get(hwnd);
            if (tree == null) return -1;
            if (row < 0 || row > tree.Items.Count) row = tree.Items.Count;
            tree.Items.Insert(row, new Item { Level = level, Expandable = expandable });
            if (tree.Caret >= row) tree.Caret++;
            Sync(tree);
            return row;
        }

        public static void SftTree_SetText(int hwnd, int row, int column, string text)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row) || column < 0) return;
            var cells = tree.Items[row].Cells;
            while (cells.Count <= column) cells.Add("");
            cells[column] = text ?? "";
            Sync(tree);
        }

        public static string SftTree_GetText(int hwnd, int row, int column)
        {
            var tree = Get(hwnd);
            return Valid(tree, row) && column >= 0 && column < tree.Items[row].Cells.Count ? tree.Items[row].Cells[column] : "";
        }

        public static void SftTree_SetCellForeColor(int hwnd, int row, Color color)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row)) return;
            tree.Items[row].ForeColor = color;
            Sync(tree);
        }

        /// <summary>Sets the columns; positions, when they name each place once, order them in the header.</summary>
        public static void SftTree_SetColumns(int hwnd, string[] headers, int[] widths, int[] positions)
        {
            var tree = Get(hwnd);
            if (tree == null) return;
            tree.View.Columns.Clear();
            for (int i = 0; i < headers.Length; i++) tree.View.Columns.Add(headers[i], widths[i]);
            if (positions.OrderBy(p => p).SequenceEqual(Enumerable.Range(0, positions.Length)))
                for (int i = 0; i < positions.Length; i++) tree.View.Columns[i].DisplayIndex = positions[i];
            Sync(tree);
        }

        public static int SftTree_GetCount(int hwnd) { var tree = Get(hwnd); return tree == null ? 0 : tree.Items.Count; }

        public static int SftTree_GetLevel(int hwnd, int row) { var tree = Get(hwnd); return Valid(tree, row) ? tree.Items[row].Level : -1; }

        public static int SftTree_GetDependentCount(int hwnd, int row, int allLevels)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row)) return -1;
            int level = tree.Items[row].Level, count = 0;
            for (int i = row + 1; i < tree.Items.Count && tree.Items[i].Level > level; i++)
                if (allLevels != 0 || tree.Items[i].Level == level + 1) count++;
            return count;
        }

        public static void SftTree_DeleteDependents(int hwnd, int row)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row)) return;
            int count = SftTree_GetDependentCount(hwnd, row, 1);
            tree.Items.RemoveRange(row + 1, count);
            if (tree.Caret > row) tree.Caret = Math.Max(row, tree.Caret - count);
            Sync(tree);
        }

        public static void SftTree_DeleteString(int hwnd, int row)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row)) return;
            tree.Items.RemoveAt(row);
            if (tree.Caret >= tree.Items.Count) tree.Caret = tree.Items.Count - 1;
            Sync(tree);
        }

        public static void SftTree_ResetContent(int hwnd)
        {
            var tree = Get(hwnd);
            if (tree == null) return;
            tree.Items.Clear();
            tree.Caret = -1;
            Sync(tree);
        }

        public static int SftTree_GetItemExpand(int hwnd, int row) { var tree = Get(hwnd); return Valid(tree, row) && tree.Items[row].Expanded ? 1 : 0; }

        /// <summary>Expands or collapses a row; recursive reaches its whole subtree.</summary>
        public static void SftTree_SetItemExpand(int hwnd, int row, bool expand, bool recursive)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row)) return;
            int last = row + (recursive ? SftTree_GetDependentCount(hwnd, row, 1) : 0);
            for (int i = row; i <= last; i++)
                if (tree.Items[i].Expandable) tree.Items[i].Expanded = expand;
            Sync(tree);
        }

        public static void SftTree_SetItemExpandable(int hwnd, int row, int expandable)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row)) return;
            tree.Items[row].Expandable = expandable != 0;
            if (expandable == 0) tree.Items[row].Expanded = false;
            Sync(tree);
        }

        /// <summary>A row is shown when every row above it on a lower level is expanded.</summary>
        public static int SftTree_GetItemShown(int hwnd, int row)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row)) return 0;
            int level = tree.Items[row].Level;
            for (int i = row - 1; i >= 0 && level > 0; i--)
            {
                if (tree.Items[i].Level >= level) continue;
                if (!tree.Items[i].Expanded) return 0;
                level = tree.Items[i].Level;
            }
            return 1;
        }

        /// <summary>Shows a row by expanding the rows above it.</summary>
        public static void SftTree_SetItemShown(int hwnd, int row, int shown)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row) || shown == 0) return;
            int level = tree.Items[row].Level;
            for (int i = row - 1; i >= 0 && level > 0; i--)
            {
                if (tree.Items[i].Level >= level) continue;
                tree.Items[i].Expanded = true;
                level = tree.Items[i].Level;
            }
            Sync(tree);
        }

        public static int SftTree_GetSel(int hwnd, int row) { var tree = Get(hwnd); return Valid(tree, row) && tree.Items[row].Selected ? 1 : 0; }

        /// <summary>Selects (select != 0) or deselects a row; row -1 means every row.</summary>
        public static void SftTree_SetSel(int hwnd, int row, int select)
        {
            var tree = Get(hwnd);
            if (tree == null) return;
            if (row == -1) SftTree_SelItemRange(hwnd, select, 0, tree.Items.Count - 1);
            else if (Valid(tree, row)) { tree.Items[row].Selected = select != 0; Sync(tree); }
        }

        public static void SftTree_SelItemRange(int hwnd, int select, int first, int last)
        {
            var tree = Get(hwnd);
            if (tree == null) return;
            for (int i = Math.Max(0, first); i <= last && i < tree.Items.Count; i++) tree.Items[i].Selected = select != 0;
            Sync(tree);
        }

        public static int SftTree_GetCurSel(int hwnd)
        {
            var tree = Get(hwnd);
            return Valid(tree, tree == null ? -1 : tree.Caret) && tree.Items[tree.Caret].Selected ? tree.Caret : -1;
        }

        /// <summary>Makes row the only selected row and the caret; -1 clears the selection.</summary>
        public static void SftTree_SetCurSel(int hwnd, int row)
        {
            var tree = Get(hwnd);
            if (tree == null) return;
            foreach (var item in tree.Items) item.Selected = false;
            if (Valid(tree, row)) { tree.Items[row].Selected = true; tree.Caret = row; }
            Sync(tree);
        }

        public static int SftTree_GetCaretIndex(int hwnd) { var tree = Get(hwnd); return tree == null ? -1 : tree.Caret; }

        /// <summary>Returns 0 when the caret moved, -1 when the row does not exist.</summary>
        public static int SftTree_SetCaretIndex(int hwnd, int row)
        {
            var tree = Get(hwnd);
            if (!Valid(tree, row)) return -1;
            tree.Caret = row;
            return 0;
        }

        public static void SftTree_MakeRowVisible(int hwnd, int row)
        {
            var tree = Get(hwnd);
            int shown = tree == null ? -1 : tree.ShownRows.IndexOf(row);
            if (shown >= 0) tree.View.EnsureVisible(shown);
        }

        public static void SftTree_MakeCellVisible(int hwnd, int row, int column) { SftTree_MakeRowVisible(hwnd, row); }

        public static int SftTree_GetTopIndex(int hwnd)
        {
            var tree = Get(hwnd);
            return tree == null || tree.View.TopItem == null ? 0 : tree.ShownRows[tree.View.TopItem.Index];
        }

        public static void SftTree_SetTopIndex(int hwnd, int row) { SftTree_MakeRowVisible(hwnd, row); }

        public static void SftTree_SetItemLabel(int hwnd, int row, int bitmap) { var tree = Get(hwnd); if (Valid(tree, row)) tree.Items[row].Label = bitmap; }

        public static int SftTree_GetLastDisplayColumn(int hwnd) { var tree = Get(hwnd); return tree == null ? -1 : tree.View.Columns.Count - 1; }

        public static void SftTree_MakeColumnOptimal(int hwnd, int column)
        {
            var tree = Get(hwnd);
            if (tree == null) return;
            for (int i = 0; i < tree.View.Columns.Count; i++)
                if (column < 0 || column == i) tree.View.Columns[i].Width = -2;
        }

        public static void SftTree_SetShowHeader(int hwnd, int show) { var tree = Get(hwnd); if (tree != null) tree.View.HeaderStyle = show != 0 ? ColumnHeaderStyle.Clickable : ColumnHeaderStyle.None; }

        public static void SftTree_SetShowGrid(int hwnd, int show) { var tree = Get(hwnd); if (tree != null) tree.View.GridLines = show != 0; }

        public static int SftTree_CalcOptimalRowHeaderWidth(int hwnd) { return 8 * (SftTree_GetCount(hwnd).ToString().Length + 1); }

        // Display settings that the ListView has no counterpart for: accepted and not shown.
        public static void SftTree_RecalcHorizontalExtent(int hwnd) { }
        public static void SftTree_SetNoFocusStyle(int hwnd, int style) { }
        public static void SftTree_SetRowHeaderWidth(int hwnd, int width) { }
        public static void SftTree_SetShowRowHeader(int hwnd, int style) { }
        public static void SftTree_SetOpenEnded(int hwnd, int openEnded) { }
        public static void SftTree_SetMultilineHeader(int hwnd, int multiLine) { }
        public static void SftTree_SetTreeLineStyle(int hwnd, int style) { }
        public static void SftTree_SetGridStyle(int hwnd, int style) { }
        public static void SftTree_VirtualCount(int hwnd, int count, int total, int flags) { }

        // Win32 calls on the tree window.
        public static int SendMessageW(int hwnd, uint message, uint wParam, int lParam)
        {
            var tree = Get(hwnd);
            if (tree != null && message == 0x000B) // WM_SETREDRAW
            {
                tree.Redraw = (int)wParam;
                Sync(tree);
            }
            return 0;
        }

        public static int GetWindowLongW(int hwnd, int index) { var tree = Get(hwnd); return tree == null ? 0 : tree.Style; }

        public static int SetWindowLongW(int hwnd, int index, int value)
        {
            var tree = Get(hwnd);
            if (tree == null) return 0;
            int old = tree.Style;
            tree.Style = value;
            return old;
        }

        public static IntPtr GetFocus()
        {
            foreach (var pair in trees)
                if (pair.Value.View.Focused) return new IntPtr(pair.Key);
            return IntPtr.Zero;
        }

        public static int SetFocus(int hwnd)
        {
            var control = System.Windows.Forms.Control.FromHandle(new IntPtr(hwnd));
            if (control != null) control.Focus();
            return 0;
        }

        public static int SetParent(int child, int parent)
        {
            var control = System.Windows.Forms.Control.FromHandle(new IntPtr(child));
            if (control != null) control.Parent = parent == 0 ? null : System.Windows.Forms.Control.FromHandle(new IntPtr(parent));
            return 0;
        }

        // The library's own bitmaps and icons are not here: blank placeholder images of the asked size.
        public static IntPtr LoadBitmapW(IntPtr hInstance, uint resourceID) { return new Bitmap(16, 16).GetHbitmap(); }
        public static int LoadBitmapW(int hInstance, ushort resourceID) { return LoadBitmapW(IntPtr.Zero, resourceID).ToInt32(); }
        public static int LoadImageW(int hInstance, ushort resourceID, int type, int width, int height, int flags) { return new Bitmap(Math.Max(width, 1), Math.Max(height, 1)).GetHicon().ToInt32(); }
        public static int DestroyIcon(int icon) { return 1; }
        public static int DeleteObject(int handle) { return 1; }
    }
}
