using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MIVEZA.Files;

namespace MIVEZA.TreeView
{
	/// <summary>
	/// The part of the control that keeps the native tree window in step with the node model: creation,
	/// rows, cells, selection, expand state, editing, sorting, the event raisers and the state round-trip.
	/// </summary>
	public partial class Control
	{
		// Controls by native window handle; clipboard data names its source control by that handle.
		static readonly Hashtable allInstances = new Hashtable();

		Hashtable instances
		{
			get { return allInstances; }
		}
		// Font handles made from Fonts, and Fonts made from handles set from outside (shared with CellStyle).
		internal static readonly Hashtable _fontHandles = new Hashtable();
		internal static readonly Hashtable _externalFonts = new Hashtable();

		#region Creation and clean-up

		void Init()
		{
			nodes = new NodeCollection(this);
			columnStyles = new ColumnStyleCollection(this);
			undoCapacity = 100;
			commandStack = new MIVEZA.Forms.CommandStack(undoCapacity);
			allNodes = new List<Node>();
			bitmapHandles = new Hashtable();
			contextMenuIDs = new Hashtable();
			nodeBitmapList = new ImageList();
			columnHeaderBitmapList = new ImageList();
			cellBitmapList = new ImageList();
			labelBitmapList = new ImageList();
			selectedNodes = new Node[0];
			selectedRows = new int[0];
			pathSeparator = "\\";
			showHeaders = true;
			cellEdit = true;
			structureEdit = true;
			sortable = true;
			defaultContextMenu = true;
			autoCreate = true;
			editRow = -1;
			_sortColumn = -1;
			rowIdentifyingColumnIndex = 0;
			labelBitmapStyle = LabelBitmapStyle.User;
			ContextMenu = new ContextMenu();
		}

		/// <summary>Loads the built-in check box, radio button, folder and sort bitmaps.</summary>
		void LoadInternalBitmaps()
		{
			hBmpCheckedBox = Module1.LoadBitmapW(hInstance, 116u);
			hBmpUncheckedBox = Module1.LoadBitmapW(hInstance, 117u);
			hBmpCheckedDisabledBox = Module1.LoadBitmapW(hInstance, 118u);
			hBmpUncheckedDisabledBox = Module1.LoadBitmapW(hInstance, 119u);
			hBmpIndeterminateCheckBox = Module1.LoadBitmapW(hInstance, 120u);
			hBmpOpenFolder = Module1.LoadBitmapW(hInstance, 121u);
			hBmpClosedFolder = Module1.LoadBitmapW(hInstance, 122u);
			hBmpDefault = Module1.LoadBitmapW(hInstance, 123u);
			hBmpSortedUp = Module1.LoadBitmapW(hInstance, 124u);
			hBmpSortedDown = Module1.LoadBitmapW(hInstance, 127u);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (autoCreate || forcedCreate)
				CreateTree();
		}

		/// <summary>Creates the native tree now, even when AutoCreate is off.</summary>
		public void ForceCreateControl()
		{
			forcedCreate = true;
			if (!IsHandleCreated)
				CreateHandle();
			CreateTree();
		}

		void CreateTree()
		{
			if (hwndTree != IntPtr.Zero)
				return;
			hwndTree = Functions.SftTree_Create(this, OnTreeNotify);
			instances[hwndTree.ToInt32()] = this;
			SftTree_SetShowHeader(hwndTree.ToInt32(), showHeaders ? 1 : 0);
			SftTree_SetShowGrid(hwndTree.ToInt32(), gridStyle == GridStyle.None ? 0 : 1);
			_UpdateColumns();
			FillTree();
		}

		void OnTreeNotify(int code, int row)
		{
			if (code == Functions.SelectionChange)
			{
				OnSelectionChanged(EventArgs.Empty);
				OnCaretChanged(EventArgs.Empty);
			}
			else if (code == Functions.ItemDoubleClick && row >= 0)
			{
				Node node = GetNode(row);
				raise_NodeDoubleClick(this, new TreeEventArgs(node));
				if (node != null && node.IsExpandable)
					node.Toggle();
				else if (doubleClickEdit && node != null)
					node.BeginEdit(editColumn);
			}
		}

		void CleanUp()
		{
			EndEdit();
			commandStack.Clear();
		}

		void CleanUp_SFT()
		{
			if (hwndTree == IntPtr.Zero)
				return;
			instances.Remove(hwndTree.ToInt32());
			System.Windows.Forms.Control view = FromHandle(hwndTree);
			hwndTree = IntPtr.Zero;
			if (view != null)
				view.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && hwndTree != IntPtr.Zero)
				CleanUp_BeforeSFT();
			base.Dispose(disposing);
		}

		public virtual void CallGarbageCollector()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		#endregion

		#region Rows

		/// <summary>Lists every node depth first; a node's row is its place in this list less the zoom offset.</summary>
		void RebuildRows()
		{
			allNodes.Clear();
			positionCache = null;
			AddRows(nodes);
		}

		void AddRows(NodeCollection collection)
		{
			if (collection == null)
				return;
			for (int i = 0; i < collection.Count; i++)
			{
				allNodes.Add(collection[i]);
				AddRows(collection[i].Nodes);
			}
		}

		bool IsShownInZoom(Node node)
		{
			return zoomedNode == null || node == zoomedNode || node.HasAncestor(zoomedNode);
		}

		/// <summary>Lists the rows again and fills the native tree with those of the whole tree or of the zoomed sub-tree.</summary>
		void FillTree()
		{
			RebuildRows();
			if (hwndTree == IntPtr.Zero)
				return;
			BeginUpdate();
			Module1.SftTree_ResetContent(hwndTree.ToInt32());
			_GetZoomedRow();
			for (int i = zoomedRow; i < allNodes.Count && IsShownInZoom(allNodes[i]); i++)
				InsertNativeRow(allNodes[i], i - zoomedRow);
			EndUpdate();
		}

		void InsertNativeRow(Node node, int row)
		{
			int hwnd = hwndTree.ToInt32();
			int level = node.Level - (zoomedNode == null ? 0 : zoomedNode.Level);
			Functions.SftTree_InsertItem(hwnd, row, level, node.IsExpandable);
			for (int column = 0; column < Math.Max(node.Cells.Count, 1); column++)
			{
				if (column < columnStyles.Count && columnStyles[column].CheckBoxes)
					_UseCheckBoxes(row, column, true);
				else
					Functions.SftTree_SetText(hwnd, row, column, node.GetText(column));
			}
			if (node.IsExpanded)
				Functions.SftTree_SetItemExpand(hwnd, row, true, false);
			node._UpdateCellStyles();
		}

		internal int _GetPosition(Node node)
		{
			if (positionCache == null)
			{
				positionCache = new Dictionary<Node, int>();
				for (int i = 0; i < allNodes.Count; i++)
					positionCache[allNodes[i]] = i;
			}
			int position;
			return positionCache.TryGetValue(node, out position) ? position : -1;
		}

		internal int _GetRow(Node node)
		{
			int position = _GetPosition(node);
			if (position < 0 || !IsShownInZoom(node))
				return -1;
			return position - zoomedRow;
		}

		internal int _GetZoomedRow()
		{
			zoomedRow = zoomedNode == null ? 0 : Math.Max(0, _GetPosition(zoomedNode));
			return zoomedRow;
		}

		internal int _GetUpdateLevel()
		{
			return updateLevel;
		}

		/// <summary>Attaches a node that its collection has just taken in and shows it with its sub-tree.</summary>
		internal void _InsertNode(Node parent, int index, Node node, bool recursive, int row)
		{
			node._SetControl(this);
			AttachChildren(node);
			RebuildRows();
			if (hwndTree == IntPtr.Zero || !IsShownInZoom(node))
				return;
			int first = _GetRow(node);
			int count = recursive ? node.GetNodeCount(true) + 1 : 1;
			BeginUpdate();
			for (int i = 0; i < count; i++)
				InsertNativeRow(allNodes[first + zoomedRow + i], first + i);
			if (parent != null && parent.Row >= 0)
				Module1.SftTree_SetItemExpandable(hwndTree.ToInt32(), parent.Row, 1);
			EndUpdate();
		}

		/// <summary>Gives the children of a node built apart from the tree their parent and index.</summary>
		static void AttachChildren(Node node)
		{
			for (int i = 0; node.Nodes != null && i < node.Nodes.Count; i++)
			{
				node.Nodes[i]._SetParent(node);
				node.Nodes[i]._SetIndex(i);
				AttachChildren(node.Nodes[i]);
			}
		}

		/// <summary>Drops the row list entries of nodes that their collection has removed.</summary>
		internal void _RemoveNodeAt(int row)
		{
			RebuildRows();
		}

		internal void _RemoveNodeRange(int firstRow, int count)
		{
			RebuildRows();
		}

		internal void _SetCellText(int row, int column, string text)
		{
			if (hwndTree != IntPtr.Zero)
				Functions.SftTree_SetText(hwndTree.ToInt32(), row, column, text);
		}

		/// <summary>Shows a check box column's cell as the column's checked, unchecked or indeterminate text.</summary>
		internal void _UseCheckBoxes(int row, int column, bool use)
		{
			Node node = GetNode(row);
			if (node == null || hwndTree == IntPtr.Zero)
				return;
			ColumnStyle style = column < columnStyles.Count ? columnStyles[column] : null;
			object cell = node.GetCell(column);
			string text = node.GetText(column);
			if (use && style != null)
				text = cell is bool ? ((bool)cell ? style.CheckedText : style.UncheckedText) : style.IndeterminateText;
			Functions.SftTree_SetText(hwndTree.ToInt32(), row, column, text);
		}

		internal void _UpdateNodeBitmap(Node node, int bitmapIndex)
		{
			if (hwndTree != IntPtr.Zero)
				Invalidate(true);
		}

		/// <summary>Returns the bitmap handle of a label image, made once per index.</summary>
		internal int _GetLabelBitmapHandle(int index)
		{
			if (index < 0 || index >= labelBitmapList.Images.Count)
				return 0;
			string key = "L." + index;
			if (!bitmapHandles.ContainsKey(key))
				bitmapHandles[key] = ((Bitmap)labelBitmapList.Images[index]).GetHbitmap().ToInt32();
			return (int)bitmapHandles[key];
		}

		/// <summary>Forgets the label bitmap handles, so that newly loaded label images are used.</summary>
		void RegisterLabelBitmaps()
		{
			ArrayList keys = new ArrayList(bitmapHandles.Keys);
			foreach (object key in keys)
				if (key.ToString().StartsWith("L."))
					bitmapHandles.Remove(key);
			for (int row = 0; hwndTree != IntPtr.Zero && row < GetNodeCount(true, true); row++)
			{
				Node node = GetNode(row);
				Request.SftTree_SetItemLabel(hwndTree.ToInt32(), row, _GetLabelBitmapHandle(node.LabelBitmapIndex));
			}
		}

		/// <summary>Redraws the nodes, whose default images (indexes 0 to 2) have changed.</summary>
		void UpdateDefaultNodeBitmaps()
		{
			if (hwndTree != IntPtr.Zero)
				Invalidate(true);
		}

		/// <summary>Sends the column headers and widths to the native tree.</summary>
		internal void _UpdateColumns()
		{
			columns = null;
			if (hwndTree == IntPtr.Zero)
				return;
			int count = ColumnCount;
			string[] headers = new string[count];
			int[] widths = new int[count], positions = new int[count];
			for (int i = 0; i < count; i++)
			{
				ColumnStyle style = i < columnStyles.Count ? columnStyles[i] : null;
				headers[i] = style == null ? "" : style.HeaderText ?? "";
				widths[i] = style == null ? 100 : style.Width;
				positions[i] = style == null ? i : style.DisplayPosition;
			}
			Functions.SftTree_SetColumns(hwndTree.ToInt32(), headers, widths, positions);
		}

		public virtual void UpdateColors()
		{
			for (int row = 0; hwndTree != IntPtr.Zero && row < GetNodeCount(true, true); row++)
				GetNode(row)._UpdateCellStyles();
			Invalidate(true);
		}

		/// <summary>Returns the cell under a client point: the column in X, the row in Y (-1 where there is none).</summary>
		public Point GetCellFromPoint(Point point)
		{
			System.Windows.Forms.ListView view = FromHandle(hwndTree) as System.Windows.Forms.ListView;
			ListViewHitTestInfo hit = view == null ? null : view.HitTest(view.PointToClient(PointToScreen(point)));
			if (hit == null || hit.Item == null)
				return new Point(-1, -1);
			return new Point(hit.Item.SubItems.IndexOf(hit.SubItem), GetPositionOfShownItem(hit.Item.Index));
		}

		int GetPositionOfShownItem(int shownIndex)
		{
			for (int row = 0, shown = -1; row < GetNodeCount(true, true); row++)
				if (Request.SftTree_GetItemShown(hwndTree.ToInt32(), row) != 0 && ++shown == shownIndex)
					return row + zoomedRow;
			return -1;
		}

		#endregion

		#region Selection

		/// <summary>The selected rows, read from the native tree.</summary>
		[System.ComponentModel.Browsable(false)]
		public int[] SelectedRows
		{
			get
			{
				List<int> rows = new List<int>();
				if (hwndTree != IntPtr.Zero)
				{
					int count = GetNodeCount(true, true);
					if (multipleSelection)
					{
						for (int row = 0; row < count; row++)
							if (Request.SftTree_GetSel(hwndTree.ToInt32(), row) != 0)
								rows.Add(row);
					}
					else if (Request.SftTree_GetCurSel(hwndTree.ToInt32()) >= 0)
						rows.Add(Request.SftTree_GetCurSel(hwndTree.ToInt32()));
				}
				selectedRows = rows.ToArray();
				return selectedRows;
			}
		}

		/// <summary>The nodes in the selected rows.</summary>
		[System.ComponentModel.Browsable(false)]
		public Node[] SelectedNodes
		{
			get
			{
				int[] rows = SelectedRows;
				List<Node> list = new List<Node>();
				for (int i = 0; i < rows.Length; i++)
				{
					Node node = GetNode(rows[i]);
					if (node != null)
						list.Add(node);
				}
				selectedNodes = list.ToArray();
				return selectedNodes;
			}
		}

		internal void _SelectRow(int row, bool incremental, bool notify)
		{
			if (hwndTree == IntPtr.Zero)
				return;
			int hwnd = hwndTree.ToInt32();
			if (multipleSelection && incremental)
			{
				Request.SftTree_SetSel(hwnd, row, 1);
				SftTree_SetCaretIndex(hwnd, row);
			}
			else
				NativeMethods.SftTree_SetCurSel(hwnd, row);
			Request.SftTree_MakeRowVisible(hwnd, row);
			if (notify)
			{
				OnSelectionChanged(EventArgs.Empty);
				OnCaretChanged(EventArgs.Empty);
			}
		}

		#endregion

		#region Expand, collapse and zoom

		internal void _ExpandNode(int row, bool recursive)
		{
			SetExpanded(row, true, recursive);
		}

		internal void _CollapseNode(int row, bool recursive)
		{
			SetExpanded(row, false, recursive);
		}

		void SetExpanded(int row, bool expand, bool recursive)
		{
			Node node = GetNode(row);
			if (node == null || !node.IsExpandable || hwndTree == IntPtr.Zero)
				return;
			TreeEventArgs e = new TreeEventArgs(node);
			if (expand)
				raise_NodeExpanding(this, e);
			else
				raise_NodeCollapsing(this, e);
			node._SetIsExpanded(expand, recursive);
			Functions.SftTree_SetItemExpand(hwndTree.ToInt32(), row, expand, recursive);
			if (expand)
				raise_NodeExpanded(this, e);
			else
				raise_NodeCollapsed(this, e);
		}

		internal void _ZoomIn(int row, bool notify)
		{
			Node node = GetNode(row);
			if (node == null || !node.IsExpandable)
				return;
			node._SetIsExpanded(true, false);
			zoomedNode = node;
			FillTree();
			_SelectRow(0, false, notify);
			if (notify)
				OnZoomed(new TreeEventArgs(node));
		}

		void RestoreZoom(bool update)
		{
			zoomedNode = null;
			zoomedRow = 0;
			if (update)
				FillTree();
		}

		#endregion

		#region Editing

		internal void _BeginEdit(int row, int column, int x, int y)
		{
			Node node = GetNode(row);
			if (node == null || !cellEdit || hwndTree == IntPtr.Zero)
				return;
			if (editControl != null)
				EndEdit();
			// The handlers get the editor to hook or to replace (a combo box, a browse text box).
			TextBox textBox = new TextBox { Text = node.GetText(column) };
			CellEditEventArgs e = new CellEditEventArgs(DateTime.Now, OperationTrigger.User, node, column, textBox, Rectangle.Empty, node.GetText(column));
			OnCellEditing(e);
			if (e.Cancel || e.EditControl == null)
			{
				textBox.Dispose();
				return;
			}
			editRow = row;
			editColumn = column;
			editControl = e.EditControl;
			editControl.KeyDown += new System.Windows.Forms.KeyEventHandler(EditControlKeyDown);
			editControl.Parent = this;
			editControl.BringToFront();
			editControl.Show();
			editControl.Focus();
		}

		/// <summary>Enter takes the edited text, Escape cancels the edit.</summary>
		void EditControlKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				ValidateEdit();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				Node node = GetNode(editRow);
				int column = editColumn;
				EndEdit();
				if (node != null)
					OnCellEditCancelled(new CellEditEventArgs(node, column));
				e.Handled = true;
			}
		}

		void EditControlContextMenuPopup(object sender, EventArgs e)
		{
			ContextMenu menu = sender as ContextMenu;
			if (menu == null || menu.MenuItems.Count < 6)
				return;
			menu.MenuItems[0].Enabled = CanCut;
			menu.MenuItems[1].Enabled = CanCopy;
			menu.MenuItems[2].Enabled = CanPaste;
			menu.MenuItems[3].Enabled = CanDelete;
		}

		int EditControlSelectionLength
		{
			get
			{
				if (editControl is TextBoxBase)
					return ((TextBoxBase)editControl).SelectionLength;
				if (editControl is MIVEZA.Forms.ITreeViewCell)
					return ((MIVEZA.Forms.ITreeViewCell)editControl).SelectionLength;
				if (editControl is System.Windows.Forms.ComboBox)
					return ((System.Windows.Forms.ComboBox)editControl).SelectionLength;
				return 0;
			}
		}

		public virtual bool IsEditable(int row, int column)
		{
			Node node = GetNode(row);
			if (node == null || !cellEdit || column < 0 || column >= ColumnCount)
				return false;
			CellEditEventArgs e = new CellEditEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, node, column, null, Rectangle.Empty, node.GetText(column));
			OnCellEditing(e);
			return !e.Cancel;
		}

		public virtual void RenameClicked(object sender, EventArgs e)
		{
			Node[] nodes = SelectedNodes;
			if (nodes.Length == 1)
				nodes[0].BeginEdit(editColumn);
		}

		#endregion

		#region Sorting

		/// <summary>Takes the new order of the nodes into the rows, and marks the sorted column (sign: direction, 0: none).</summary>
		internal void _AfterSortNodes(int sortedColumn)
		{
			this.sortedColumn = sortedColumn;
			Reindex(nodes);
			for (int i = 0; i < columnStyles.Count; i++)
			{
				int bitmap = (Math.Abs(sortedColumn) - 1 != i) ? -1 : (sortedColumn > 0 ? 0 : 1);
				if (bitmap >= 0 || columnStyles[i].SortState != SortState.None)
					columnStyles[i].HeaderBitmapIndex = bitmap;
			}
			FillTree();
		}

		static void Reindex(NodeCollection collection)
		{
			for (int i = 0; collection != null && i < collection.Count; i++)
			{
				collection[i]._SetIndex(i);
				Reindex(collection[i].Nodes);
			}
		}

		/// <summary>Sorts the nodes again by the sorted column, after a change that may have broken the order.</summary>
		internal void _RestoreSortState()
		{
			if (sortedColumn == 0 || Math.Abs(sortedColumn) > columnStyles.Count)
				return;
			int column = Math.Abs(sortedColumn) - 1;
			SortMode mode = columnStyles[column].SortMode;
			bool allLevels = mode == SortMode.AllText || mode == SortMode.AllOrdinal || mode == SortMode.AllNumber
				|| mode == SortMode.AllCustom || mode == SortMode.AllIPAddress;
			_sortColumn = column;
			nodes._InternalSort(sortedColumn > 0, allLevels);
			_sortColumn = -1;
			_AfterSortNodes(sortedColumn);
		}

		void SortSelectedNodes(bool ascending, MenuItem item)
		{
			if (!CanSort)
				return;
			NodeCollection sortNodes = new NodeCollection();
			int[] rows = SelectedRows;
			for (int i = 0; !isTable && i < rows.Length; i++)
				if (Module1.SftTree_GetItemExpand(hwndTree.ToInt32(), rows[i]) != 0)
					sortNodes.Add(GetNode(rows[i]));
			if (sortNodes.Count == 0)
			{
				SortNodes(null, ascending, editColumn);
				return;
			}
			int oldSort = sortedColumn;
			sortedColumn = ascending ? editColumn + 1 : -1 - editColumn;
			SortNodesCommand command = new SortNodesCommand(sortNodes, ascending, editColumn, oldSort);
			commandStack.Push(command);
			if (!command.Redo())
				commandStack.Pop();
		}

		#endregion

		#region Find and replace

		/// <summary>Moves to the next cell after the caret cell that holds findWhat; true when one was found.</summary>
		public virtual bool Find(string findWhat, FindFlags flags)
		{
			int rows = GetNodeCount(true, true);
			int columns = ColumnCount;
			if (rows == 0 || string.IsNullOrEmpty(findWhat))
				return false;
			int step = (flags & FindFlags.SearchUp) != 0 ? -1 : 1;
			int start = Math.Max(0, Request.SftTree_GetCaretIndex(hwndTree.ToInt32())) * columns + Math.Max(0, editColumn);
			for (int n = 1; n <= rows * columns; n++)
			{
				int cell = start + step * n;
				if ((flags & FindFlags.WrapAround) != 0)
					cell = (cell % (rows * columns) + rows * columns) % (rows * columns);
				else if (cell < 0 || cell >= rows * columns)
					return false;
				Node node = GetNode(cell / columns);
				if (node != null && FindSubstring(node.GetText(cell % columns), findWhat, flags) >= 0)
				{
					_SelectRow(cell / columns, false, true);
					editColumn = cell % columns;
					return true;
				}
			}
			return false;
		}

		public virtual int ReplaceAll(string findWhat, string replaceWith, FindFlags flags)
		{
			return ReplaceAll(findWhat, replaceWith, flags, null);
		}

		/// <summary>The next column after the edit column, wrapping to the first; -1 when there is none.</summary>
		int GetNextColumn()
		{
			int count = ColumnCount;
			return count == 0 ? -1 : (editColumn + 1) % count;
		}

		public virtual INode FindNodeIf(string fullPath)
		{
			return FindNode(fullPath, nodes);
		}

		#endregion

		#region Clipboard and menus

		/// <summary>The tree nodes on the clipboard, or null.</summary>
		public ClipboardData ClipboardData
		{
			get
			{
				IDataObject data = Clipboard.GetDataObject();
				return data == null ? null : data.GetData(typeof(ClipboardData)) as ClipboardData;
			}
		}

		/// <summary>Inserts the clipboard's nodes under parent (null: the top level) at index.</summary>
		void InsertData(IDataObject data, Node parent, int index, bool move, int descendantCount)
		{
			ClipboardData clipboardData = data.GetData(typeof(ClipboardData)) as ClipboardData;
			if (clipboardData == null || clipboardData.Nodes == null || clipboardData.Nodes.Count == 0)
				return;
			Control source = instances[clipboardData.SourceHandle] as Control;
			InsertNodesCommand command = parent == null
				? new InsertNodesCommand(this, source, clipboardData.Nodes, index, move)
				: new InsertNodesCommand(parent, source, clipboardData.Nodes, index, move);
			commandStack.Push(command);
			if (!command.Redo())
				commandStack.Pop();
		}

		/// <summary>Writes the texts of the clipboard's nodes into the selected nodes, one node per selected node.</summary>
		void OverwriteData(IDataObject data)
		{
			ClipboardData clipboardData = data.GetData(typeof(ClipboardData)) as ClipboardData;
			Node[] targets = SelectedNodes;
			if (clipboardData == null || clipboardData.Nodes == null)
				return;
			MultiCellEditCommand command = new MultiCellEditCommand();
			for (int i = 0; i < targets.Length && i < clipboardData.Nodes.Count; i++)
				for (int column = 0; column < ColumnCount; column++)
					if (IsEditable(targets[i].Row, column))
						command.AddItem(targets[i], column, targets[i].GetText(column), clipboardData.Nodes[i].GetText(column));
			commandStack.Push(command);
			if (!command.Redo())
				commandStack.Pop();
		}

		void ContextMenuClicked(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item == null)
				return;
			object id = contextMenuIDs[item];
			OnContextMenuClick(new MenuClickEventArgs(item.Index, id == null ? 0 : (int)id));
		}

		#endregion

		#region Bitmaps from files

		public virtual bool SetNodeBitmap(int index, string path)
		{
			return SetBitmap(nodeBitmapList, index, path);
		}

		public virtual bool SetCellBitmap(int index, string path)
		{
			return SetBitmap(cellBitmapList, index, path);
		}

		public virtual bool SetColumnHeaderBitmap(int index, string path)
		{
			return SetBitmap(columnHeaderBitmapList, index, path);
		}

		public virtual bool SetLabelBitmap(int index, string path)
		{
			bool set = SetBitmap(labelBitmapList, index, path);
			if (set)
				RegisterLabelBitmaps();
			return set;
		}

		bool SetBitmap(ImageList list, int index, string path)
		{
			if (index < 0 || !System.IO.File.Exists(path))
				return false;
			Bitmap bitmap = new Bitmap(path);
			bitmap.MakeTransparent();
			if (index >= list.Images.Count)
				list.Images.Add(bitmap);
			else
				list.Images[index] = bitmap;
			Invalidate(true);
			return true;
		}

		#endregion

		#region Printing

		/// <summary>Prints rows from nextRow on into the rectangle; true while rows are left for another page.</summary>
		protected bool Print(Graphics graphics, Rectangle drawRectangle, ref int nextRow)
		{
			int count = GetNodeCount(true, true);
			int lineHeight = Font.Height + 2;
			int y = drawRectangle.Top;
			for (; nextRow < count && y + lineHeight <= drawRectangle.Bottom; nextRow++, y += lineHeight)
			{
				Node node = GetNode(nextRow);
				int x = drawRectangle.Left + 12 * (node.Level - (zoomedNode == null ? 0 : zoomedNode.Level));
				for (int column = 0; column < ColumnCount; column++)
				{
					int width = column < columnStyles.Count ? columnStyles[column].Width : 100;
					graphics.DrawString(node.GetText(column), Font, Brushes.Black, new RectangleF(x, y, width, lineHeight));
					x += width;
				}
			}
			return nextRow < count;
		}

		public virtual bool PrintEx(IntPtr hdc, Rectangle drawRectangle, ref int usedHeight)
		{
			using (Graphics graphics = Graphics.FromHdc(hdc))
				return Print(graphics, drawRectangle, ref usedHeight);
		}

		#endregion

		#region State

		/// <summary>Column widths, expanded and selected rows, top row, edit and sorted column, zoom.</summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public TreeViewState State
		{
			get
			{
				ArrayList widths = new ArrayList(), positions = new ArrayList(), expanded = new ArrayList(), selected = new ArrayList(), zoom = new ArrayList();
				for (int i = 0; i < columnStyles.Count; i++)
				{
					widths.Add(columnStyles[i].Width);
					positions.Add(i);
				}
				for (int i = 0; i < allNodes.Count; i++)
					if (allNodes[i].IsExpanded)
						expanded.Add(i);
				foreach (int row in SelectedRows)
					selected.Add(row + zoomedRow);
				if (zoomedNode != null)
					zoom.Add(zoomedRow);
				return new TreeViewState(Name, editColumn, TopRow, 0, sortedColumn, widths, positions, expanded, selected, zoom);
			}
			set
			{
				if (value == null)
					return;
				oldState = value;
				for (int i = 0; i < value.ColumnCount && i < columnStyles.Count; i++)
					columnStyles[i].Width = value.GetColumnWidth(i);
				if (value.RestoreHeaderOnly)
					return;
				BeginUpdate();
				if (value.RestoreExpandCollapse)
				{
					for (int i = 0; i < allNodes.Count; i++)
						allNodes[i]._SetIsExpanded(false, false);
					for (int i = 0; i < value.ExpandedNodesCount; i++)
						if (value.GetExpandedNode(i) < allNodes.Count)
							allNodes[value.GetExpandedNode(i)]._SetIsExpanded(true, false);
				}
				zoomedNode = value.ZoomIndicesCount > 0 && value.GetZoomIndex(0) < allNodes.Count ? allNodes[value.GetZoomIndex(0)] : null;
				FillTree();
				DeselectAll();
				for (int i = 0; i < value.SelectedNodesCount; i++)
					_SelectRow(value.GetSelectedNode(i) - zoomedRow, i > 0, false);
				editColumn = value.EditColumn;
				sortedColumn = value.SortedColumn;
				EndUpdate();
				TopRow = value.TopRow;
				OnSelectionChanged(EventArgs.Empty);
			}
		}

		#endregion

		#region Event raisers

		protected internal virtual void OnCellEditing(CellEditEventArgs e) { raise_CellEditing(this, e); }
		protected internal virtual void OnCellValidating(CellValidatingEventArgs e) { raise_CellValidating(this, e); }
		protected internal virtual void OnCellEdited(CellEditEventArgs e) { raise_CellEdited(this, e); }
		protected internal virtual void OnCellEditCancelled(CellEditEventArgs e) { raise_CellEditCancelled(this, e); }
		protected internal virtual void OnNodesDeleting(StructureEditEventArgs e) { raise_NodesDeleting(this, e); }
		protected internal virtual void OnNodesDeleted(StructureEditEventArgs e) { raise_NodesDeleted(this, e); }
		protected internal virtual void OnNodesCutting(StructureEditEventArgs e) { raise_NodesCutting(this, e); }
		protected internal virtual void OnNodesCut(StructureEditEventArgs e) { raise_NodesCut(this, e); }
		protected internal virtual void OnNodesCopying(StructureEditEventArgs e) { raise_NodesCopying(this, e); }
		protected internal virtual void OnNodesCopied(StructureEditEventArgs e) { raise_NodesCopied(this, e); }
		protected internal virtual void OnNodesInserting(InsertEventArgs e) { raise_NodesInserting(this, e); }
		protected internal virtual void OnNodesInserted(InsertEventArgs e) { raise_NodesInserted(this, e); }
		protected internal virtual void OnNodesSorting(SortEventArgs e) { raise_NodesSorting(this, e); }
		protected internal virtual void OnNodesSorted(SortEventArgs e) { raise_NodesSorted(this, e); }
		protected internal virtual void OnQueryCompareNodes(CompareNodesEventArgs e) { raise_QueryCompareNodes(this, e); }
		protected internal virtual void OnQueryClipboardData(ClipboardEventArgs e) { raise_QueryClipboardData(this, e); }
		protected internal virtual void OnContextMenuClick(MenuClickEventArgs e) { raise_ContextMenuClick(this, e); }
		protected internal virtual void OnSelectionChanged(EventArgs e) { raise_SelectionChanged(this, e); }
		protected internal virtual void OnCaretChanged(EventArgs e) { raise_CaretChanged(this, e); }
		protected internal virtual void OnZoomed(TreeEventArgs e) { raise_Zoomed(this, e); }

		#endregion
	}
}
