/*
 * Implements the control's event raisers and the handlers behind its menu and editing commands.
 * Each clipboard, delete and select-all handler first hands the command to the open in-place edit
 * control, checked by type in a fixed order; only when no editor is open does it act on the
 * selected tree nodes. Structural changes go through commandStack: a command is pushed, run with
 * Redo, and popped again if Redo fails, so the stack keeps only commands that ran. Node lookups
 * shift the requested row by zoomedRow, and EndEdit unhooks the editor, disposes most editor
 * types, clears editRow and gives focus back to the tree.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Text;
using MIVEZA.Forms;

namespace MIVEZA.TreeView
{
    public partial class Control : UserControl, IControl
    {
        /// <summary>
        /// Raises the column-size event by invoking the delegate stored in columnSizeChangedHandler
        /// with the caller's sender and arguments; nothing happens when no handler is attached.
        /// </summary>
        protected void raise_ColumnSizeChanged(object sender, ColumnEventArgs e)
        {
            // The field is read once into a local, so a handler removed on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            ColumnEventHandler handler = columnSizeChangedHandler;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Event to notify the filling of a virtual node.
        /// </summary>
        public event VirtualNodeEventHandler QueryVirtualNode
        {
            // With MethodImplOptions.Synchronized on instance accessors, each add and remove takes
            // a lock on this control, so concurrent subscriptions do not lose each other's
            // delegates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { queryVirtualNodeHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { queryVirtualNodeHandler -= value; }
        }
        /// <summary>
        /// Invokes the virtual-node handlers with the given arguments, which they may fill in; with
        /// no subscriber the arguments come back unchanged.
        /// </summary>
        protected void raise_QueryVirtualNode(object sender, VirtualNodeEventArgs e)
        {
            VirtualNodeEventHandler handler = queryVirtualNodeHandler;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Event to notify about the need for clipboard data.
        /// </summary>
        public event ClipboardEventHandler QueryClipboardData
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { queryClipboardDataHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { queryClipboardDataHandler -= value; }
        }
        /// <summary>
        /// Same local-copy pattern as the other raisers; the ClipboardEventArgs object passed in is
        /// the one the handlers see.
        /// </summary>
        protected void raise_QueryClipboardData(object sender, ClipboardEventArgs e)
        {
            ClipboardEventHandler handler = queryClipboardDataHandler;
            if (handler != null)
                handler(sender, e);
        }

        #region Public Methods

        /// <summary>
        /// Executes the SelectSelectAll command of the ITreeViewCell interface. 
        /// </summary>
        public virtual void SelectAllClicked(object sender, EventArgs e)
        {
            // Checked in order: text box, then ITreeViewCell, then no editor at all. An open
            // editor of any other type makes this a no-op, and the no-editor branch runs only when
            // multipleSelection is set.
            if (editControl is TextBoxBase)
                ((TextBoxBase)editControl).SelectAll();

            else if (editControl is ITreeViewCell)
                ((ITreeViewCell)editControl).SelectAll();

            else if (editControl == null && multipleSelection)
            {
                // The returned count is treated as the number of rows, and the range handed on
                // covers 0 to numRows - 1, e.g. 5 rows gives rows 0 through 4.
                int numRows = (int)Functions.SftTree_GetCount(hwndTree.ToInt32());
                Functions.SftTree_SelItemRange(hwndTree.ToInt32(), 1, 0, numRows - 1);
                selectedNodes = new Node[] { }; // empty selection will give all nodes!
                // Both cached selection arrays are reset together, and then the selection event
                // fires before the caret event.
                selectedRows = new int[] { };
                OnSelectionChanged(EventArgs.Empty);
                OnCaretChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes the Delete command of the ITreeViewCell interface.
        /// </summary>
        public virtual void DeleteClicked(object sender, EventArgs e)
        {
            // The text-box branch copies the Delete key: it removes the selection, or the single
            // character after the caret when nothing is selected.
            TextBoxBase txte = editControl as TextBoxBase;
            if (txte != null)
            {
                int length = txte.SelectionLength;
                // When the selection spans all the text, including the case of empty text with no
                // selection (0 == 0), the box is just cleared.
                if (length == txte.TextLength)
                    txte.Clear();
                else
                {
                    int selectionStart = txte.SelectionStart;

                    string substr1 = txte.Text.Substring(0, selectionStart);
                    // A zero selection length becomes 1, so one character is removed: for "abcd"
                    // with the caret at 1, substr1 is "a", substr2 is "cd", and the result is
                    // "acd" with the caret still at 1.
                    length = (length != 0) ? length : 1;
                    // With the caret at the end, e.g. selectionStart 4 in "abcd", 1 + 4 > 4, so
                    // the text stays unchanged instead of calling Substring past the end.
                    if (length + selectionStart <= txte.TextLength)
                    {
                        string substr2 = txte.Text.Substring(length + selectionStart);
                        txte.Text = substr1 + substr2;
                        // Assigning Text moves the caret, so the original start is restored to
                        // keep the caret where the deleted text was.
                        txte.SelectionStart = selectionStart;
                    }
                }
            }
            else if (editControl is ITreeViewCell)
                ((ITreeViewCell)editControl).DeleteSelection();
            else
                if (editControl is System.Windows.Forms.ComboBox && ((System.Windows.Forms.ComboBox)editControl).DropDownStyle != System.Windows.Forms.ComboBoxStyle.DropDownList)
                {
                    // Same arithmetic as the text-box branch, applied to the combo's Text,
                    // SelectionStart and SelectionLength.
                    System.Windows.Forms.ComboBox comboe = editControl as System.Windows.Forms.ComboBox;
                    int length = comboe.SelectionLength;
                    if (length == comboe.Text.Length)
                        comboe.Text = "";
                    else
                    {
                        int selectionStart = comboe.SelectionStart;

                        string substr1 = comboe.Text.Substring(0, selectionStart);
                        length = (length != 0) ? length : 1;
                        if (length + selectionStart <= comboe.Text.Length)
                        {
                            string substr2 = comboe.Text.Substring(length + selectionStart);
                            comboe.Text = substr1 + substr2;
                            comboe.SelectionStart = selectionStart;
                        }
                    }
                }
                else if (editControl is UpDownBase)
                    System.Windows.Forms.SendKeys.SendWait("{DELETE}");
                else if (editControl == null && structureEdit && SelectedNodes.Length > 0)
                {
                    // Structure deletion needs no open editor, structureEdit switched on, and at
                    // least one selected node.
                    Node[] nodes = SelectedNodes;
                    NodeCollection toDelete = new NodeCollection();

                    foreach (Node node in nodes)
                        toDelete.Add(node);

                    // The row of the first selected node is read before deletion; afterwards that
                    // same row number is selected again, which lands on whatever node now fills
                    // that row.
                    int newRow = toDelete[0].Row;

                    DeleteNodesCommand command = new DeleteNodesCommand(toDelete, false);
                    // Push-then-Redo: the command is on the stack while it runs, and it is taken
                    // off again if Redo reports failure, so Undo never sees a deletion that did
                    // not happen.
                    commandStack.Push(command);
                    if (!command.Redo())
                        commandStack.Pop();

                    if (newRow >= 0)
                        _SelectRow(newRow, false, true);
                }
        }

        /// <summary>
        /// Executes the Collapse command for all selected rows.
        /// </summary>
        public virtual void CollapseClicked(object sender, EventArgs e)
        {
            // SelectedRows is read once into a local; the only difference from
            // CollapseRecursiveClicked is the true passed as the second argument here.
            int[] rows = SelectedRows;
            for (int i = 0; i < rows.Length; i++)
                _CollapseNode(rows[i], true);
        }

        /// <summary>
        /// Executes the Expand command for all selected rows.
        /// </summary>
        public virtual void ExpandClicked(object sender, EventArgs e)
        {
            // Each selected row is expanded with false as the second argument;
            // ExpandRecursiveClicked passes true instead.
            int[] rows = SelectedRows;
            for (int i = 0; i < rows.Length; i++)
                _ExpandNode(rows[i], false);
        }

        /// <summary>
        /// Executes the ExpandAll command of the legacy user interface and expands all nodes.
        /// </summary>
        public virtual void ExpandAllClicked(object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate bracket the whole operation; the selected rows are read
            // before ExpandAll so their count reflects the selection as it was before expanding.
            BeginUpdate();

            int[] rows = SelectedRows;
            ExpandAll();

            // in case of more than one selected row: post-notification for selection
            if (rows.Length > 1)
            {
                OnSelectionChanged(EventArgs.Empty);
                OnCaretChanged(EventArgs.Empty);
            }
            EndUpdate();
        }

        /// <summary>
        /// Executes the CollapseAll command of the legacy user interface and collapses all nodes.
        /// </summary>
        public virtual void CollapseAllClicked(object sender, EventArgs e)
        {
            // The selected rows are captured before CollapseAll, and their count alone decides
            // whether the selection and caret events fire afterwards.
            int[] rows = SelectedRows;
            CollapseAll();

            // in case of more than one selected row: post-notification for selection
            if (rows.Length > 1)
            {
                OnSelectionChanged(EventArgs.Empty);
                OnCaretChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes the ZoomIn command of the legacy user interface.
        /// </summary>
        public virtual void ZoomInClicked(object sender, EventArgs e)
        {
            // The caret index read from the native tree is the row to zoom into, and it is passed
            // with true to _ZoomIn.
            int activeRow = (int)Functions.SftTree_GetCaretIndex(hwndTree.ToInt32());
            _ZoomIn(activeRow, true);
        }

        /// <summary>
        /// Executes the ZoomOut command of the legacy user interface.
        /// </summary>
        public virtual void ZoomOutClicked(object sender, EventArgs e)
        {
            // The zoomed node is kept in a local because RestoreZoomClicked runs first and
            // restores the unzoomed view.
            Node parent = zoomedNode;
            if (parent != null)
            {
                RestoreZoomClicked(sender, e);
                // Re-zooms one level up unless the parent is a level-0 node and it is the only
                // top-level node; e.g. a level-0 parent with 3 top-level siblings is zoomed to,
                // but the single root is not.
                if (parent.Parent != null && (parent.Parent.Level != 0 || Nodes.Count != 1))
                    _ZoomIn(parent.Parent.Row, true);

                // select previously zoomed node (post-notification above for selection changed)
                parent.Select(false);
            }
        }

        /// <summary>
        /// Executes the RestoreZoom command of the legacy user interface.
        /// </summary>
        public virtual void RestoreZoomClicked(object sender, EventArgs e)
        {
            // While an editor is open, this call only ends the edit and leaves the zoom as it is;
            // a later call then performs the restore.
            if (editControl != null)
                EndEdit();
            else if (hwndTree != IntPtr.Zero && zoomedNode != null)
            {
                // The zoomed row is read before RestoreZoom, and that absolute row is selected
                // once all top-level nodes are collapsed.
                int zrow = zoomedRow;
                RestoreZoom(true);

                // Every top-level node in Nodes is collapsed by its row number with false as the
                // second argument; null entries are skipped.
                for (int i = 0; i < Nodes.Count; i++)
                {
                    Node node = Nodes[i];
                    if (node != null)
                        _CollapseNode(node.Row, false);
                }
                _SelectRow(zrow, false, true);

                // Column header bitmap indexes below 2 are reset to -1 and larger ones are kept,
                // e.g. 0 or 1 become -1 while 2 or 5 stay unchanged.
                for (int i = 0; i < columnStyles.Count; i++)
                {
                    ColumnStyle cs = columnStyles[i];
                    if (cs != null && cs.HeaderBitmapIndex < 2)
                        cs.HeaderBitmapIndex = -1;
                }

                // A null node in the event arguments reports that no node is zoomed any more.
                OnZoomed(new TreeEventArgs(null));
            }
        }

        /// <summary>
        /// Executes the Copy command of the ITreeViewCell interface. 
        /// </summary>
        public virtual void CopyClicked(object sender, EventArgs e)
        {
            // Dispatch order is text box, ITreeViewCell, combo box, then no editor. A combo copies
            // only its selected text as a string, and an editor of any other type copies nothing.
            System.Windows.Forms.Control ctrl = editControl;
            TextBoxBase textBase = ctrl as TextBoxBase;
            if (textBase != null)
                textBase.Copy();
            else
            {
                ITreeViewCell tvce = ctrl as ITreeViewCell;
                if (tvce != null)
                    tvce.Copy();
                else
                {
                    System.Windows.Forms.ComboBox combo = ctrl as System.Windows.Forms.ComboBox;
                    if (combo != null)
                        System.Windows.Forms.Clipboard.SetDataObject(combo.SelectedText);
                    else if (ctrl == null)
                    {
                        Node[] nodes = SelectedNodes;
                        if (nodes.Length > 0)
                        {
                            // Structure copy works on clones of the selected nodes, so detaching
                            // the copies further down leaves the live tree untouched.
                            NodeCollection tempNodes = new NodeCollection();
                            foreach (Node node in nodes) tempNodes.Add(node);
                            NodeCollection copiedNodes = tempNodes.Clone(true) as NodeCollection;
                            if (copiedNodes != null && copiedNodes.Count != 0)
                            {
                                DateTime now = DateTime.Now;
                                // The Copying event can cancel the copy; the Copied event later
                                // receives the same timestamp and the same node collection.
                                StructureEditEventArgs copyingArgs = new StructureEditEventArgs(now, OperationTrigger.User, this, copiedNodes, StructureEditOperation.Copy);
                                OnNodesCopying(copyingArgs);
                                if (!copyingArgs.Cancel)
                                {
                                    StringBuilder sb = new StringBuilder();
                                    for (int i = 0; i < copiedNodes.Count; i++)
                                    {
                                        Node node = copiedNodes[i];
                                        if (node != null)
                                        {
                                            // The text format has one line per node, indented by
                                            // Level spaces, with the columns separated by tabs: a
                                            // level-2 node with three columns "a", "b", "c" gives
                                            // "  a\tb\tc" followed by a newline.
                                            sb.Append(' ', node.Level);
                                            for (int j = 0; j < ColumnCount - 1; j++)
                                            {
                                                sb.Append(node.GetText(j));
                                                sb.Append("\t");
                                            }
                                            sb.Append(node.GetText(ColumnCount - 1));
                                            sb.Append(Environment.NewLine);
                                        }
                                    }

                                    // This walks backward so that RemoveAt does not shift entries
                                    // not yet visited. It drops nulls and any node whose parent is
                                    // also in the collection, leaving only the top-most nodes; the
                                    // text above was built before this step and still lists every
                                    // node.
                                    for (int i = copiedNodes.Count - 1; i >= 0; i--)
                                    {
                                        Node node = copiedNodes[i];
                                        if (node == null || copiedNodes.Contains(node.Parent))
                                            copiedNodes.RemoveAt(i);
                                    }

                                    // rows runs parallel to copiedNodes and holds each node's
                                    // parent row as an absolute row, e.g. parent Row 3 while
                                    // zoomedRow is 10 gives 13; top-level nodes get -1.
                                    ArrayList rows = new ArrayList();
                                    for (int i = 0; i < copiedNodes.Count; i++)
                                    {
                                        Node node = copiedNodes[i];
                                        if (node.Parent != null)
                                            rows.Add(node.Parent.Row + zoomedRow);
                                        else
                                            rows.Add(-1);

                                        // Parent and control are cleared only after the parent's
                                        // row has been recorded, because Parent is read in the
                                        // same iteration.
                                        node._SetParent(null);
                                        node._SetControl(null);
                                    }

                                    DataObject data = new DataObject();
                                    // The data object carries two formats: the ClipboardData,
                                    // which holds this control's handle, the nodes and the parent
                                    // rows, and the plain tab-separated text.
                                    ClipboardData cbd = new ClipboardData(handle.ToInt32(), copiedNodes, rows);
                                    data.SetData(cbd);
                                    data.SetData(sb.ToString());

                                    // The clipboard-data event receives the complete data object
                                    // before it is placed on the clipboard.
                                    OnQueryClipboardData(new ClipboardEventArgs(data));

                                    System.Windows.Forms.Clipboard.SetDataObject(data);
                                    StructureEditEventArgs copiedArgs = new StructureEditEventArgs(now, OperationTrigger.User, this, copiedNodes, StructureEditOperation.Copy);
                                    OnNodesCopied(copiedArgs);
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Executes the Cut command of the ITreeViewCell interface. 
        /// </summary>
        public virtual void CutClicked(object sender, EventArgs e)
        {
            // Cut follows the same dispatch order as Copy, but the structure branch also requires
            // structureEdit.
            System.Windows.Forms.Control ctrl = editControl;
            TextBoxBase textBase = ctrl as TextBoxBase;
            if (textBase != null)
                textBase.Cut();
            else
            {
                ITreeViewCell tvce = ctrl as ITreeViewCell;
                if (tvce != null)
                    tvce.Cut();
                else
                {
                    System.Windows.Forms.ComboBox combo = ctrl as System.Windows.Forms.ComboBox;
                    if (combo != null)
                    {
                        // The combo's selected text goes to the clipboard and is then cut out:
                        // "hello" with start 1 and length 3 becomes "h" + "o" = "ho", with the
                        // caret at 1.
                        System.Windows.Forms.Clipboard.SetDataObject(combo.SelectedText);
                        int selectionStart = combo.SelectionStart;
                        string substr1 = combo.Text.Substring(0, selectionStart);
                        string substr2 = combo.Text.Substring(combo.SelectionLength + selectionStart);
                        combo.Text = substr1 + substr2;
                        combo.SelectionStart = selectionStart;
                    }
                    else
                        if (ctrl == null && structureEdit)
                        {
                            // Here the data object is created and passed to the clipboard-data
                            // event before any nodes are cut, so handlers receive it empty and the
                            // node formats are added afterwards.
                            DataObject data = new DataObject();
                            OnQueryClipboardData(new ClipboardEventArgs(data));

                            Node[] nodes = SelectedNodes;
                            if (nodes.Length > 0)
                            {
                                NodeCollection toCut = new NodeCollection();
                                foreach (Node node in nodes) toCut.Add(node);

                                // Deletion runs through the command stack first, and the clipboard
                                // is filled only when Redo succeeds; on failure the command is
                                // popped and the clipboard stays as it was.
                                DeleteNodesCommand command = new DeleteNodesCommand(toCut, true);
                                commandStack.Push(command);
                                if (!command.Redo())
                                    commandStack.Pop();
                                else
                                {
                                    // The cut nodes are cloned after their removal and formatted
                                    // exactly as in CopyClicked: indented tab-separated text,
                                    // top-most nodes only, and parent rows offset by zoomedRow.
                                    NodeCollection copiedNodes = toCut.Clone(true) as NodeCollection;
                                    if (copiedNodes != null && copiedNodes.Count != 0)
                                    {
                                        StringBuilder sb = new StringBuilder();
                                        for (int i = 0; i < copiedNodes.Count; i++)
                                        {
                                            Node node = copiedNodes[i];
                                            if (node != null)
                                            {
                                                sb.Append(' ', node.Level);
                                                for (int j = 0; j < ColumnCount - 1; j++)
                                                {
                                                    sb.Append(node.GetText(j));
                                                    sb.Append("\t");
                                                }
                                                sb.Append(node.GetText(ColumnCount - 1));
                                                sb.Append(Environment.NewLine);
                                            }
                                        }
                                        for (int i = copiedNodes.Count - 1; i >= 0; i--)
                                        {
                                            Node node = copiedNodes[i];
                                            if (node == null || copiedNodes.Contains(node.Parent))
                                                copiedNodes.RemoveAt(i);
                                        }

                                        ArrayList rows = new ArrayList();
                                        for (int i = 0; i < copiedNodes.Count; i++)
                                        {
                                            Node node = copiedNodes[i];
                                            if (node.Parent != null)
                                                rows.Add(node.Parent.Row + zoomedRow);
                                            else
                                                rows.Add(-1);

                                            node._SetParent(null);
                                            node._SetControl(null);
                                        }

                                        ClipboardData cbd = new ClipboardData(handle.ToInt32(), copiedNodes, rows);
                                        data.SetData(cbd);
                                        data.SetData(sb.ToString());

                                        // The data object set here is the same one that was passed
                                        // to the clipboard-data event, now holding both formats.
                                        System.Windows.Forms.Clipboard.SetDataObject(data);
                                    }
                                }
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Executes the Paste command of the ITreeViewCell interface. 
        /// </summary>
        public virtual void PasteClicked(object sender, EventArgs e)
        {
            // Paste uses the same editor dispatch; an open editor of any other type pastes
            // nothing.
            System.Windows.Forms.Control ctrl = editControl;
            TextBoxBase textBase = ctrl as TextBoxBase;
            if (textBase != null)
                textBase.Paste();
            else
            {
                ITreeViewCell tvce = ctrl as ITreeViewCell;
                if (tvce != null)
                    tvce.Paste();
                else
                {
                    System.Windows.Forms.ComboBox combo = ctrl as System.Windows.Forms.ComboBox;
                    if (combo != null)
                    {
                        IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
                        if (data != null && data.GetDataPresent(typeof(string)))
                        {
                            string s = data.GetData(typeof(string)).ToString();
                            // With no selection the string is inserted at the caret and the caret
                            // moves to the end of all the text: "abef" with the caret at 2 and
                            // "cd" pasted gives "abcdef" with the caret at 6.
                            if (combo.SelectedText.Length == 0)
                            {
                                string substr1 = combo.Text.Substring(0, combo.SelectionStart);
                                string substr2 = combo.Text.Substring(combo.SelectionStart);
                                combo.Text = substr1 + s + substr2;
                                combo.SelectionStart = combo.Text.Length;
                            }
                            else
                            {
                                // When text is selected, assigning SelectedText replaces just that
                                // selection.
                                combo.SelectedText = s;
                            }
                        }
                    }
                    else
                        if (ctrl == null)
                        {
                            // Structure paste requires structureEdit with doOverwrite off;
                            // otherwise, when cellEdit is on, clipboard node data overwrites cells
                            // instead.
                            if (structureEdit && !doOverwrite)
                            {
                                Node[] nodes = SelectedNodes;
                                Node parent = null;
                                int index = -1;
                                // The insert index starts at -1, or at 0 when
                                // InsertAfterTargetNode is set, and these defaults are kept when
                                // nothing is selected.
                                index = (InsertAfterTargetNode) ? 0 : index;
                                int descCount = 0;
                                bool insertingError = false;

                                // In table mode nodes are inserted at the root next to the first
                                // selected node: a selection at Index 4 gives index 4, or 5 when
                                // inserting after.
                                if (isTable)
                                {
                                    if (nodes.Length > 0)
                                    {
                                        index = nodes[0].Index;
                                        if (InsertAfterTargetNode)
                                            index++;
                                    }
                                }
                                else
                                {
                                    // In tree mode a non-expandable first selection becomes a
                                    // sibling target, using its index under its parent; an
                                    // expandable one becomes the new parent and keeps the default
                                    // index.
                                    if (nodes.Length > 0)
                                    {
                                        parent = nodes[0];
                                        if (!parent.IsExpandable)
                                        {
                                            index = parent.Index;
                                            if (InsertAfterTargetNode)
                                                index++;

                                            parent = parent.Parent;
                                        }
                                        else
                                            insertingError = (retryPaste) ? true : insertingError;
                                    }
                                }

                                IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
                                if (data != null)
                                {
                                    if (data.GetDataPresent(typeof(ClipboardData)))
                                    {
                                        if (insertingError)
                                        {
                                            // The probe looks up the control stored under the
                                            // clipboard's source handle and raises NodesInserting
                                            // with the UpdateMenu trigger; if a handler cancels,
                                            // the insert falls back to being a sibling of the
                                            // selected node.
                                            ClipboardData cbd = ClipboardData;
                                            if (cbd != null)
                                            {
                                                Control copySource = instances[cbd.SourceHandle] as Control;
                                                InsertEventArgs ieArgs = new InsertEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, copySource, cbd.Nodes, cbd.Nodes, parent, false, index);
                                                OnNodesInserting(ieArgs);
                                                if (ieArgs.Cancel)
                                                {
                                                    index = parent.Index;
                                                    if (InsertAfterTargetNode)
                                                        index++;

                                                    parent = parent.Parent;
                                                }
                                            }
                                        }

                                        if (parent != null)
                                        {
                                            // The parent is expanded before inserting, and the
                                            // number of descendants the expand adds is passed on,
                                            // e.g. 0 before and 7 after gives descCount 7.
                                            int prevDescCount = parent.DescendantCount;
                                            parent.Expand();
                                            descCount = parent.DescendantCount - prevDescCount;
                                        }

                                        InsertData(data, parent, index, false, descCount);
                                    }
                                    else
                                        if (sender is MenuItem)
                                        {
                                            MenuClickEventArgs ce = new MenuClickEventArgs(((MenuItem)sender).Index, 57637);
                                            OnContextMenuClick(ce);
                                        }
                                }
                            }
                            else
                                if (cellEdit)
                                {
                                    // Cell-edit paste only takes node clipboard data; any other
                                    // clipboard content is ignored.
                                    IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
                                    if (data != null && data.GetDataPresent(typeof(ClipboardData)))
                                        OverwriteData(data);
                                }
                        }
                }
            }
        }

        /// <summary>
        /// Executes the Insert command of the legacy user interface.
        /// </summary>
        public virtual void InsertClicked(object sender, EventArgs e)
        {
            // Insert puts the clipboard nodes at the first selected node's own index under its
            // parent, so they land before that node and the index is never incremented.
            Node[] nodes = SelectedNodes;
            if (nodes.Length > 0)
            {
                Node node = nodes[0];
                IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
                if (data != null)
                {
                    if (data.GetDataPresent(typeof(ClipboardData)))
                        InsertData(data, node.Parent, node.Index, false, 0);
                    else
                    {
                        MenuItem mItem = sender as MenuItem;
                        if (mItem != null)
                        {
                            // Without node clipboard data, a menu-item sender is forwarded as a
                            // context-menu click with its index and the fixed code 33079.
                            MenuClickEventArgs ce = new MenuClickEventArgs(mItem.Index, 33079);
                            OnContextMenuClick(ce);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the SortUp command of the legacy user interface.
        /// </summary>
        public virtual void SortUpClicked(object sender, EventArgs e)
        {
            // true is passed for the upward sort, and the sender is passed only when it is a
            // MenuItem, otherwise null.
            SortSelectedNodes(true, sender as MenuItem);
        }

        /// <summary>
        /// Executes the SortDown command of the legacy user interface.
        /// </summary>
        public virtual void SortDownClicked(object sender, EventArgs e)
        {
            // Same as SortUpClicked with false as the direction argument.
            SortSelectedNodes(false, sender as MenuItem);
        }

        /// <summary>
        /// Executes the MoveUp command of the legacy user interface (for structure and table mode, not in cell edit mode).
        /// </summary>
        public virtual void MoveUpClicked(object sender, EventArgs e)
        {
            // Moving requires no open editor, a selection, and structureEdit.
            if (editControl == null && SelectedNodes.Length > 0 && structureEdit)
            {
                Node[] nodes = SelectedNodes;
                NodeCollection movingNodes = new NodeCollection();
                for (int i = 0; i < nodes.Length; i++) movingNodes.Add(nodes[i]);

                Node firstNode = nodes[0];
                // The target index is one before the first selected node, e.g. selected indexes 3
                // and 4 give target 2; a first node already at index 0 cannot move, so nothing
                // happens.
                if (firstNode != null && firstNode.Index != 0)
                {
                    MoveNodesCommand mnc;
                    Node parent = nodes[0].Parent;
                    // Top-level nodes use this control as the container passed to the command;
                    // otherwise the first node's parent is used.
                    if (parent == null)
                        mnc = new MoveNodesCommand(this, this, movingNodes, nodes[0].Index - 1, true);
                    else
                        mnc = new MoveNodesCommand(parent, this, movingNodes, nodes[0].Index - 1, true);

                    commandStack.Push(mnc);

                    // The command stays on the stack only if Redo succeeds.
                    if (!mnc.Redo())
                        commandStack.Pop();
                }
            }
        }

        /// <summary>
        /// Executes the MoveDown command of the legacy user interface (for structure and table mode, not in cell edit mode).
        /// </summary>
        public virtual void MoveDownClicked(object sender, EventArgs e)
        {
            if (editControl == null && SelectedNodes.Length > 0 && structureEdit)
            {
                Node[] nodes = SelectedNodes;
                NodeCollection movingNodes = new NodeCollection();
                for (int i = 0; i < nodes.Length; i++) movingNodes.Add(nodes[i]);

                Node lastNode = nodes[nodes.Length - 1];
                // Nothing happens when the last selected node has no next sibling. Otherwise the
                // target index is lastNode.Index + 2, e.g. selected indexes 3 and 4 give target 6.
                if (lastNode != null && lastNode.NextNode != null)
                {
                    MoveNodesCommand mnc;
                    Node firstNode = nodes[0];
                    Node parent = firstNode.Parent;
                    if (parent == null)
                        mnc = new MoveNodesCommand(this, this, movingNodes, lastNode.Index + 2, true);
                    else
                        mnc = new MoveNodesCommand(parent, this, movingNodes, lastNode.Index + 2, true);

                    commandStack.Push(mnc);

                    if (!mnc.Redo())
                        commandStack.Pop();
                }
            }
        }

        /// <summary>
        /// Executes the ExpandRecursive command for all selected rows.
        /// </summary>
        public virtual void ExpandRecursiveClicked(object sender, EventArgs e)
        {
            // Recursive expansion of every selected row happens inside one BeginUpdate/EndUpdate
            // pair.
            BeginUpdate();

            int[] rows = SelectedRows;
            for (int i = 0; i < rows.Length; i++)
                _ExpandNode(rows[i], true);

            EndUpdate();
        }

        /// <summary>
        /// Executes the CollapseRecursive command for all selected rows.
        /// </summary>
        public virtual void CollapseRecursiveClicked(object sender, EventArgs e)
        {
            // Each selected row is collapsed with false, the only difference from CollapseClicked.
            int[] rows = SelectedRows;
            for (int i = 0; i < rows.Length; i++)
                _CollapseNode(rows[i], false);
        }

        /// <summary>
        /// Returns the number of all nodes in the tree.
        /// </summary>
        /// <param name="includeSubTrees">true, to include all transitively subordinated nodes of each node in the tree</param>
        /// <param name="zoomed">true, to consider whether the tree is zoomed. Then only the number of sub-trees from the start node on is returned</param>
        public virtual int GetNodeCount(bool includeSubTrees, bool zoomed)
        {
            // There are four cases. With subtrees and zoom, the native tree's count is returned;
            // with subtrees and no zoom, allNodes.Count. Without subtrees while zoomed, the result
            // is 1 if the zoomed node is top-level in nodes and 0 if not. Otherwise it is
            // nodes.Count.
            if (includeSubTrees)
            {
                if (zoomed)
                    return (int)Functions.SftTree_GetCount(hwndTree.ToInt32());
                else
                    return allNodes.Count;
            }
            else
            {
                if (zoomed)
                {
                    Node zoomedNodeLocal = zoomedNode;
                    if (zoomedNodeLocal != null)
                        return (nodes.Contains(zoomedNodeLocal) ? 1 : 0);
                }
                return nodes.Count;
            }
        }

        /// <summary>
        /// Returns the node in the specified row in the tree. (relative to the top visible node)
        /// </summary>
        public Node GetNode(int row)
        {
            // When no native tree exists yet and allNodes is empty, the control is forced into
            // existence before the lookup.
            if (hwndTree == IntPtr.Zero && allNodes.Count == 0)
            {
                this.ForceCreateControl();
            }

            // add zoomedRow (the index of the node which got zoomed)
            row += zoomedRow;
            // The row is made absolute by adding zoomedRow: with zoomedRow 5, row 2 reads
            // allNodes[7]. Out-of-range rows, including negative ones, return null.
            return (row >= 0 && row < allNodes.Count) ? allNodes[row] : null;
        }

        ///<copydoc cref="MIVEZA.Forms.TreeView.IControl.GetNodeIf"/>
        public virtual INode GetNodeIf(int row)
        {
            return GetNode(row);
        }

        /// <summary>
        /// Returns the node at the specified indexed position in the tree.
        /// </summary>
        public Node GetNodeByIndex(int index)
        {
            if (hwndTree == IntPtr.Zero && allNodes.Count == 0)
                this.ForceCreateControl();
            // Unlike GetNode, no zoomedRow offset and no range check of its own is applied; the
            // index goes straight to allNodes.
            return allNodes[index];
        }

        ///<copydoc cref="MIVEZA.Forms.TreeView.IControl.GetNodeByIndexIf"/>
        public virtual INode GetNodeByIndexIf(int index)
        {
            return GetNodeByIndex(index);
        }

        /// <summary>
        /// Confirms the edit mode. Switching to execute mode occurs.
        /// </summary>
        public virtual void ValidateEdit()
        {
            // editRow is -1 when nothing is being edited. A row at or past allNodes.Count returns
            // at once, and GetNode adds the zoom offset before the lookup.
            int row = editRow;

            if (row >= allNodes.Count)
            {
                return;
            }

            Node node = GetNode(row);
            if (node != null && node.Control != null)
            {
                // An editor text equal to the cell text, compared with String.CompareTo
                // (culture-sensitive), counts as no change: the edit ends first and then the
                // cancel event is raised for that node and column.
                if (editControl != null && editControl.Text.CompareTo(node.GetText(editColumn)) == 0)
                {
                    EndEdit();
                    OnCellEditCancelled(new CellEditEventArgs(node, editColumn));
                }
                else
                {
                    // The command gets the node, the column and the node's current cell, and it
                    // runs through the push/Redo/pop pattern.
                    CellEditCommand command = new CellEditCommand(node, editColumn, node.GetCell(editColumn));
                    commandStack.Push(command);
                    if (!command.Redo())
                    {
                        commandStack.Pop();
                        // show failed. Focus the editControl again
                        if (editControl != null)
                        {
                            // If the edit is rejected, the command is popped, the control
                            // repaints, and focus goes back to the still-open editor so the value
                            // can be corrected.
                            Update();
                            editControl.Focus();
                        }
                    }
                    else
                        EndEdit();
                }
            }
        }

        /// <summary>
        /// Ends the edit mode.
        /// </summary>
        public virtual void EndEdit()
        {
            // Hides the editor and detaches it. It removes the KeyDown handler and the
            // context-menu handlers for text-box and ITreeViewCell editors, gives focus back to
            // the tree in every case, and finally resets editRow.
            if (editControl != null)
            {
                editControl.Hide();

                // remove event handlers
                editControl.KeyDown -= new System.Windows.Forms.KeyEventHandler(EditControlKeyDown);
                if (editControl.ContextMenu != null)
                {
                    TextBoxBase textbase = editControl as TextBoxBase;
                    if (textbase != null)
                    {
                        textbase.ContextMenu.Popup -= new EventHandler(EditControlContextMenuPopup);
                        // Menu positions 0, 1, 2, 3 and 5 map to Cut, Copy, Paste, Delete and
                        // SelectAll, and position 4 is skipped; menus with fewer than 6 items are
                        // left alone.
                        if (textbase.ContextMenu.MenuItems.Count >= 6)
                        {
                            // The new delegates compare equal to the ones added earlier because
                            // they share the same target and method, so -= removes those
                            // subscriptions.
                            textbase.ContextMenu.MenuItems[0].Click -= new EventHandler(CutClicked);
                            textbase.ContextMenu.MenuItems[1].Click -= new EventHandler(CopyClicked);
                            textbase.ContextMenu.MenuItems[2].Click -= new EventHandler(PasteClicked);
                            textbase.ContextMenu.MenuItems[3].Click -= new EventHandler(DeleteClicked);
                            textbase.ContextMenu.MenuItems[5].Click -= new EventHandler(SelectAllClicked);
                        }
                    }
                }
                if (editControl as ITreeViewCell != null)
                {
                    ContextMenu contextMenu = ((ITreeViewCell)editControl).GetContextMenu();
                    if (contextMenu != null)
                    {
                        contextMenu.Popup -= new EventHandler(EditControlContextMenuPopup);
                        if (contextMenu.MenuItems.Count >= 6)
                        {
                            contextMenu.MenuItems[0].Click -= new EventHandler(CutClicked);
                            contextMenu.MenuItems[1].Click -= new EventHandler(CopyClicked);
                            contextMenu.MenuItems[2].Click -= new EventHandler(PasteClicked);
                            contextMenu.MenuItems[3].Click -= new EventHandler(DeleteClicked);
                            contextMenu.MenuItems[5].Click -= new EventHandler(SelectAllClicked);
                        }
                    }
                }
                // The managed parent is cleared first; reading Handle creates the window if
                // needed, and then the native parent is set to 0 as well.
                editControl.Parent = null;

                IntPtr editH = editControl.Handle;
                Functions.SetParent(editH.ToInt32(), 0);
                // Every editor except a DateTimePicker is disposed; a DateTimePicker is only
                // detached.
                if (!(editControl is System.Windows.Forms.DateTimePicker))
                {
                    editControl.Dispose();
                }
                // The field is cleared before the focus calls, so code reached from them sees that
                // no editor is open.
                editControl = null;

                Functions.SftTree_SetNoFocusStyle(hwndTree.ToInt32(), 1);
                Functions.SetFocus(hwndTree.ToInt32());

                // The edited row is selected again here, which is why editRow is reset to -1 only
                // at the very end.
                _SelectRow(editRow, false, true);
            }
            else
            {
                Functions.SftTree_SetNoFocusStyle(hwndTree.ToInt32(), 1);
                Functions.SetFocus(hwndTree.ToInt32());
            }

            editRow = -1;
        }

        ///<copydoc cref="MIVEZA.Forms.TreeView.IControl.SetNodeBitmapsSize"/>
        public virtual void SetNodeBitmapsSize(int width, int height)
        {
            Size size = new Size(width, height);
            // Sets the node image list's ImageSize to the given width and height.
            nodeBitmapList.ImageSize = size;
        }

        ///<copydoc cref="MIVEZA.Forms.TreeView.IControl.LoadNodeBitmap"/>
        public virtual bool LoadNodeBitmap(int index, IntPtr hInstance, int resourceID)
        {
            int handle;

            // Loaded bitmap handles are cached by the key "R." plus the resource ID, e.g. 101
            // gives "R.101", with no part for hInstance; failed loads return false and are not
            // cached, so a later call tries again.
            string bitmapHandleString = "R." + resourceID;
            if (bitmapHandles.ContainsKey(bitmapHandleString))
                handle = (int)bitmapHandles[bitmapHandleString];
            else
            {
                handle = (int)Functions.LoadBitmapW(hInstance.ToInt32(), (UInt16)resourceID);
                if (handle == 0)
                    return false;

                bitmapHandles.Add(bitmapHandleString, handle);
            }

            if (handle == 0)
                return false;

            // FromHbitmap builds a managed bitmap from the handle, and MakeTransparent with no
            // color uses the bitmap's lower-left pixel color as transparent.
            Bitmap nodeImage = Bitmap.FromHbitmap(new IntPtr(handle));
            if (nodeImage == null)
                return false;

            nodeImage.MakeTransparent();
            // An index past the end appends instead of placing at that index, e.g. with 3 images
            // index 7 ends up at position 3; an existing slot is freed before it is overwritten.
            if (index >= nodeBitmapList.Images.Count)
                nodeBitmapList.Images.Add(nodeImage);
            else
            {
                FreeNodeBitmap(index);
                nodeBitmapList.Images[index] = nodeImage;
            }

            // Replacing any of the first three images refreshes the default node bitmaps.
            if (index < 3)
                UpdateDefaultNodeBitmaps();

            return true;
        }

        ///<copydoc cref="MIVEZA.Forms.TreeView.IControl.LoadNodeIcon"/>
        public virtual bool LoadNodeIcon(int index, IntPtr hInstance, int resourceID)
        {
            Bitmap nodeImage;
            // The icon is requested at the node image list's current width and height; a zero
            // handle means the load failed.
            int handle = Functions.LoadImageW(hInstance.ToInt32(), (UInt16)resourceID, 1, nodeBitmapList.ImageSize.Width, nodeBitmapList.ImageSize.Height, 0);
            if (handle == 0)
            {
                return false;
            }
            else
            {
                Icon icon = Icon.FromHandle(new IntPtr(handle));
                if (icon == null)
                    return false;

                // ToBitmap gives a separate bitmap, so the native icon handle, which
                // Icon.FromHandle does not own, is destroyed once the image is stored.
                nodeImage = icon.ToBitmap();
                if (nodeImage == null)
                    return false;

                nodeImage.MakeTransparent();
                // Same append-or-replace rule as LoadNodeBitmap, including freeing the old image
                // first.
                if (index >= nodeBitmapList.Images.Count)
                    nodeBitmapList.Images.Add(nodeImage);
                else
                {
                    FreeNodeBitmap(index);
                    nodeBitmapList.Images[index] = nodeImage;
                }

                Functions.DestroyIcon(handle);

                if (index < 3)
                    UpdateDefaultNodeBitmaps();

                return true;
            }
        }

        ///<copydoc cref="MIVEZA.Forms.TreeView.IControl.SetCellBitmapsSize"/>
        public virtual void SetCellBitmapsSize(int width, int height)
        {
            Size size = new Size(width, height);
            // Sets the cell image list's ImageSize, separately from the node image list.
            cellBitmapList.ImageSize = size;
        }
        #endregion Public Methods
    }
}
