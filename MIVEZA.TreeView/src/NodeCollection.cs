using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
    [Serializable, Guid("3EB2C933-BC68-4aa0-A594-480BD453F349"), ClassInterface(ClassInterfaceType.None)]
	public class NodeCollection: ICollection, ICloneable, INodeCollection
    {

        #region fields

        private ArrayList objects;      // collection as an array list
        private Node parentNode;        // the node to which the collection belongs
        [NonSerialized]
        private Control control;        // the control to which the collection is attached

        #endregion

        #region constructor

        /// <summary>
        /// Construct the collection as a child of the specified control
        /// </summary>
        /// <param name="parentControl">The control to which this collection belongs</param>
        public NodeCollection(Control parentControl)
        {
            // Both constructors reject null. A collection created by these constructors always has
            // a control.
            if (parentControl == null) { throw new ArgumentNullException("parent"); }

            parentNode = null;
            control = parentControl;
            objects = new ArrayList();
        }

        /// <summary>
        /// Construct the collection as a child of the specified node
        /// </summary>
        /// <param name="parentNode">The node to which this collection belongs</param>
        public NodeCollection(Node parentNode)
        {
            if (parentNode == null) { throw new ArgumentNullException("parent"); }

            this.parentNode = parentNode;
            this.control = parentNode.Control;
            objects = new ArrayList();
        }

        /// <summary>
        /// Constructor to be called by Clone
        /// </summary>
        public NodeCollection()
        {
            // Used by Clone. Such a collection has no control until it is set, and Init can attach
            // it to one only once.
            control = null;
            parentNode = null;
            objects = new ArrayList();
        }

        #endregion

        #region properties

        /// <summary>
        /// Returns the number of items in this collection.  Implements ICollection.Count
        /// </summary>
        public virtual int Count
        {
            get { return objects.Count; }
        }

        /// <summary>
        /// Returns true if this collection is read-only.  Implements ICollection.IsReadOnly
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Implements ICollection.SyncRoot
        /// </summary>
        public virtual object SyncRoot
        {
            get { return objects.SyncRoot; }
        }

        /// <summary>
        /// Implements ICollection.IsSynchronized
        /// </summary>
        public virtual bool IsSynchronized
        {
            get { return objects.IsSynchronized; }
        }

        /// <summary>
        /// The nodes in the collection
        /// </summary>
        public Node this[int index]
        {
            get { return (objects[index] as Node); }
            set
            {
                // Setting an item is a full remove followed by an insert at the same index, so
                // both the native tree and the indexes are updated.
                RemoveAt(index);
                Insert(index, value);
            }
        }

        #region INodeCollection

        /// <summary>
        /// The nodes in the collection
        /// </summary>
        public virtual INode get_ItemIf(int index)
        {
            return this[index];
        }

        public virtual void set_ItemIf(int index, INode node)
        {
            this[index] = node as Node;
        }

        #endregion

        /// <summary>
        /// The node to which this group belongs
        /// </summary>
        public Node ParentNode
        {
            get { return parentNode; }
        }

        /// <summary>
        /// The control to which the node belongs
        /// </summary>
        public Control Control
        {
            get { return control; }
        }

        #endregion

        #region public methods

        #region INodeCollection

        /// <summary>
        /// Initialization. Must be called after every clone ...
        /// </summary>
        /// <param name="parent"></param>
        public virtual void Init(IControl parent)
        {
            // A collection can be initialized only once, that is while it has no control. A clone
            // made without context meets this rule.
            if (this.control != null) { throw new System.InvalidOperationException(); } // already initialized

            this.control = parent as Control;
            if (this.control == null) { throw new ArgumentNullException("parent"); }

            this.parentNode = null;
        }

        public virtual void Init(INode parent)
        {
            if (this.control != null) { throw new System.InvalidOperationException(); } // already initialized

            this.parentNode = parent as Node;
            if (this.parentNode == null) { throw new ArgumentNullException("parent"); }

            this.control = this.parentNode.Control;
        }

        #endregion

        /// <summary>
        /// Clears the collection of all nodes (recursively)
        /// </summary>
        public unsafe virtual void Clear()
        {
            if (this.Count == 0) { return; }
            if (this.Count == 1)
            {
                // This is much faster if there's just one node
                this.RemoveAt(0);
                return;
            }

            // The rows to remove run from the first node down to the deepest last descendant of
            // the last node. That is the last visible row of the whole branch.
            Node firstNode = this[0];
            Node lastNode = this[this.Count - 1];

            // get the last visible node of the branch to delete with all depending branches
            while (lastNode.Nodes != null && lastNode.Nodes.Count > 0)
            {
                lastNode = lastNode.Nodes[lastNode.Nodes.Count - 1];
                if (lastNode.Nodes == null) { break; }
            }

            // lastNode starts as a child of a collection with at least two items, so it cannot be
            // null here.
            System.Diagnostics.Debug.Assert(lastNode != null);

            if (lastNode == null) { return; }

            int firstRow = 0;
            int lastRow = 0;

            if (this.control != null)
            {
                // Rows are read before the native tree and the list are cleared, because
                // afterwards they can no longer be worked out.
                firstRow = firstNode.Row;
                lastRow = lastNode.Row;

                if (this.control.HwndTree != System.IntPtr.Zero) 
                {
                    // Under a parent node only its dependents are deleted, and the parent row
                    // stays. At the root the whole native tree is reset, and the sort state is
                    // restored after that.
                    if (this.parentNode != null)
                    {
                        this.control.BeginUpdate();
                        // delete the child nodes
                        Module1.SftTree_DeleteDependents(this.control.HwndTree.ToInt32(), this.parentNode.Row);

                        this.control.EndUpdate();
                    }
                    else
                    {
                        // delete all nodes
                        Module1.SftTree_ResetContent(this.control.HwndTree.ToInt32());
                    
                        // restore sort state
                        this.control._RestoreSortState();
                    }
                }
            }

            // Detach every child from the control before the list is emptied, so the nodes no
            // longer refer to this control.
            for (int i = 0; i < this.Count; i++)
            {
                this[i]._SetControl(null);
            }

            this.objects.Clear();

            Control ctrl = this.control;
            if (ctrl != null)
            {
                if (firstRow >= 0)
                {
                    // The row count covers both ends. For example, rows 5 through 12 remove 12 - 5
                    // + 1 = 8 rows.
                    ctrl._RemoveNodeRange(firstRow, lastRow - firstRow + 1); // remove all nodes in range from the control
                }
            }
        }

        /// <summary>
        /// Removes the node from the collection
        /// </summary>
        /// <param name="node">The node to remove from the collection</param>
        public void Remove(Node node)
        {
            if (node == null) { throw new ArgumentNullException("node"); }
            int index = this.objects.IndexOf(node);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the node at the specified index
        /// </summary>
        /// <param name="index">The 0-based index of the node to remove from the collection</param>
        public unsafe virtual void RemoveAt(int index)
        {
            // This throws for an index out of range before anything is changed.
            Node node = this[index];

            // row stays 0 for a node that is not attached to a control. It is only used when a
            // control is present.
            int row = 0;
            if (this.control != null && node.Control != null)
            {
                 row  = node.Row;
                if (row >= 0)
                {
                    if (node.Control.HwndTree != System.IntPtr.Zero)
                    {
                        // delete the node
                        Module1.SftTree_DeleteDependents(node.Control.HwndTree.ToInt32(), row);
                        Module1.SftTree_DeleteString(node.Control.HwndTree.ToInt32(), row);
                    } 
                }

                // Every later sibling moves up one place. Their Index values are shifted to match
                // before the list entry is removed.
                for (int i = index + 1; i < this.Count; i++)
                {
                    this[i]._SetIndex(i - 1);
                }
            }

            this.objects.RemoveAt(index);

            // The control's row list is updated with the row read before the removal.
            if (this.control != null && node.Control != null)
            {
                node.Control._RemoveNodeAt(row);
                node._SetControl(null);
            }

            // The last child is gone, so the parent row in the native tree is marked as no longer
            // expandable.
            if (this.Count == 0)
            {
                 Node pn = this.parentNode;
                    if (pn != null)
                    {
                        if(pn.Control  != null)
                        {
                            if (parentNode.Control.HwndTree != System.IntPtr.Zero)
                            {
                                Module1.SftTree_SetItemExpandable(parentNode.Control.HwndTree.ToInt32(), parentNode.Row, 0);
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Implements INodeCollection.Add
        /// </summary>
        /// <param name="node"></param>
        public virtual void Add(INode node)
        {
            Add(node as Node);
        }

        /// <summary>
        /// Adds the node to the collection
        /// </summary>
        /// <param name="node">The node to add</param>
        public unsafe void Add(Node node)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            if (this.control != null)
            {
                node._SetParent(parentNode);
                // The new node's index is the current count, set before it is appended. For
                // example, in a list of 3 the node gets index 3.
                node._SetIndex(this.Count);
            }

            this.objects.Add(node);

            Control ctrl = this.control;
            if (ctrl != null)
            {
                // Passing -1 lets the control choose the row, which is after the last existing
                // child.
                ctrl._InsertNode(parentNode, -1, node, true, -1);
                // With row numbers shown, the header is widened so the new, possibly larger, row
                // count fits.
                if (this.control.ShowRowNumbers) { Module1.SftTree_SetRowHeaderWidth(this.control.HwndTree.ToInt32(), Module1.SftTree_CalcOptimalRowHeaderWidth(this.control.HwndTree.ToInt32())); }
            }
        }

        public virtual void Insert(int index, INode node)
        {
            Insert(index, node as Node);
        }
        /// <summary>
        /// Inserts the node as the specified index
        /// </summary>
        /// <param name="index">The index at which the node should be inserted</param>
        /// <param name="node">The node to insert</param>
        public unsafe void Insert(int index, Node node)
        {
            if (node == null) { throw new ArgumentNullException("node"); }
            if (this.control != null)
            {
                node._SetParent(parentNode);
                // The new node takes the index, and each node from index onward moves down one
                // place, before the list insert.
                node._SetIndex(index);

                for (int i = index; i < this.Count; i++)
                {
                    this[i]._SetIndex(i + 1);
                }
            }
            this.objects.Insert(index, node);
            Control ctrl = this.control;
            if (ctrl != null)
            {
                ctrl._InsertNode(parentNode, index, node, true, -1);

                // This walk up the parent chain has no effect on any state.
                Node n = node.Parent;
                while (n != null)
                {
                    n = n.Parent;
                }

                if (this.control.ShowRowNumbers) { Module1.SftTree_SetRowHeaderWidth(this.control.HwndTree.ToInt32(), Module1.SftTree_CalcOptimalRowHeaderWidth(this.control.HwndTree.ToInt32())); }
            }
        }

        /// <summary>
        /// Returns true if the collection contains the node
        /// </summary>
        /// <param name="node">The node to find in the collection</param>
        /// <returns></returns>
        public bool Contains(Node node)
        {
            return this.objects.Contains(node);
        }
        /// <summary>
        /// Returns the zero-based index of the node
        /// </summary>
        /// <param name="node">The node to find</param>
        /// <returns></returns>
        public int IndexOf(Node node)
        {
            return this.objects.IndexOf(node);
        }
        /// <summary>
        /// Copies the collection's nodes to the array beginning at the specified index. Implements ICollection.CopyTo
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="index"></param>
        public virtual void CopyTo(Array dest, int index)
        {
            this.objects.CopyTo(dest, index);
        }
        /// <summary>
        /// Implements IEnumerable.GetEnumerator
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator GetEnumerator()
        {
            return this.objects.GetEnumerator();
        }


        /// <summary>
        /// Sorts the nodes
        /// </summary>
        /// <param name="ascending">Sort ascending or desceding</param>
        public void Sort(bool ascending)
        {
            _InternalSort(ascending, false);

            if (this.control != null)
            {
                for (int i = 0; i < this.objects.Count; i++)
                {
                    Node node = this.objects[i] as Node;
                    if (node != null)
                    {
                        node._SetIndex(i);
                    }
                }
                this.control._AfterSortNodes(0);
            }
        }

        /// <summary>
        /// Clone the NodeCollection, preserving context if preserveContext is true
        /// </summary>
        /// <param name="preserveContext"></param>
        /// <returns></returns>
        public object Clone(bool preserveContext)
        {
            // The copy always keeps the parent node, but it keeps the control only when
            // preserveContext is true.
            NodeCollection collection = new NodeCollection();
            collection.parentNode = parentNode;
            if (preserveContext)
            {
                collection.control = this.control;
            }
            for (int i = 0; i < this.objects.Count; i++)
            {
                Node oldNode = this.objects[i] as Node;
                if (oldNode != null)
                {
                    int level = oldNode.Level;
                    // see if we've already cloned the parent of this node
                    if (oldNode.Parent != null && oldNode.Parent.Nodes != null)
                    {
                        Node matchingNode = null;
                        int j;
                        for (j = i - 1; j >= 0; j--)
                        {
                            Node compareNode = this.objects[j] as Node;
                            if (compareNode == null)
                            {
                                break;
                            }
                            else if (compareNode == oldNode.Parent)
                            {
                                matchingNode = compareNode;
                                break;
                            }
                            else if (compareNode.Level < level)
                            {
                                break;
                            }
                        }
                        // we've found the determining node and that node is not considered in this collection
                        if (matchingNode != null && j < this.Count)
                        {
                            // The parent's copy is taken from the same position in the new
                            // collection. This assumes every earlier item was copied into the same
                            // place.
                            Node clonedMatchingNode = collection[j];
                            if (clonedMatchingNode != null && clonedMatchingNode.Nodes != null)
                            {
                                // The node is taken from the copied parent's children at its own
                                // Index, instead of being copied a second time.
                                if (oldNode.Index >= 0 && oldNode.Index < clonedMatchingNode.Nodes.Count)
                                {
                                    Node resolvedNode = clonedMatchingNode.Nodes[oldNode.Index];
                                    if (resolvedNode != null)
                                    {
                                        collection.Add(resolvedNode);
                                    }
                                    continue;
                                }
                            }
                            // the node cannot be resolved in the cloned parent: stop cloning
                            break;
                        }
                    }
                
                    // if we've been unable to resolve the node, simply cpopy it
                    Node newNode = oldNode.Clone() as Node;
                    if (newNode != null)
                    {
                        if (preserveContext)
                        {
                            // With context, the copy points at the same control and parent and
                            // keeps its old index. Without context, its index is its position in
                            // the copy.
                            newNode._SetControl(oldNode.Control);
                            newNode._SetParent(oldNode.Parent);
                        }
                        collection.objects.Add(newNode);
                        if (preserveContext)
                        {
                            newNode._SetIndex(oldNode.Index);
                        }
                        else
                        {
                            // the collection is not a child of a node or a control
                            newNode._SetIndex(collection.Count - 1);
                        }
                    }
                }
            }
            return collection;
        }
        /// <summary>
        /// Clone the collection, not preserving context
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            return Clone(false);
        }

        /// <summary>
        /// Implements INodeCollection.AddRange
        /// </summary>
        /// <param name="nodes"></param>
        public virtual void AddRange(INodeCollection nodes)
        {
            this.AddRange(nodes as NodeCollection);
        }

        /// <summary>
        /// Adds the nodes to the collection
        /// </summary>
        /// <param name="nodes">The nodes to add</param>
        public unsafe void AddRange(NodeCollection nodes)
        {
            if (nodes == null) { throw new ArgumentNullException("nodes"); }

            if (nodes.Count == 0) { return; }

            // set the capacity of the array list
            objects.Capacity += nodes.Count;

            // sync
            if (this.control != null)
            {
                // Updates are batched between BeginUpdate and EndUpdate, then the control is
                // refreshed once.
                this.control.BeginUpdate();
            }

            // special case: we are adding nodes representing a branch and
            // there are no nodes in this collection, which probably means we will
            // delete the dummy node ... simply reset parent row
            int savedParentRow = -1;
            // When this collection is empty under a parent, the rows for the new nodes are given
            // explicitly, starting right below the parent's position.
            if (control != null && parentNode != null && Count == 0)
            {
                savedParentRow = parentNode.Position;
                control._GetZoomedRow(); // make sure row is valid
            }

            int startCount = this.Count;
            int nodeOffset = 0;
            for (int i = 0; i < nodes.Count; i++)
            {
                Node node = nodes[i];
                if (node == null) { throw new ArgumentNullException("node"); }

                // add to collection
                if (this.control != null)
                {
                    node._SetParent(parentNode);
                    // Indexes continue after the existing items. For example, with 2 items already
                    // present, nodes[0] gets index 2.
                    node._SetIndex(i + startCount);
                }
                this.objects.Add(node);

                // add to control
                if (control != null)
                {
                    if (savedParentRow < 0)
                    {
                        control._InsertNode(parentNode, -1, node, true, -1);
                    }
                    else
                    {
                        control._InsertNode(parentNode, -1, node, true, savedParentRow + 1 + nodeOffset);
                    }

                    // add size of substree to offset
                    nodeOffset = node.GetNodeCount(true) + nodeOffset + 1;
                }
            }

            if (this.control != null)
            {
                if (this.control.ShowRowNumbers) { Module1.SftTree_SetRowHeaderWidth(this.control.HwndTree.ToInt32(), Module1.SftTree_CalcOptimalRowHeaderWidth(this.control.HwndTree.ToInt32())); }
                control.EndUpdate();
                control.Refresh();
            }
        }

        /// <summary>
        /// Implements INodeCollection.InsertRange
        /// </summary>
        /// <param name="index"></param>
        /// <param name="nodes"></param>
        public virtual void InsertRange(int index, INodeCollection nodes)
        {
            InsertRange(index, nodes as NodeCollection);
        }

        public void InsertRange(int index, NodeCollection nodes)
        {
            if (nodes == null) { throw new ArgumentNullException("nodes"); }

            if (nodes.Count == 0) { return; }

            // set the capacity of the array list
            objects.Capacity += nodes.Count;

            // sync
            if (this.control != null)
            {
                this.control.BeginUpdate();
            }

            // special case: we are adding nodes representing a branch and
            // there are no nodes in this collection, which probably means we will
            // delete the dummy node ... simply reset parent row
            int savedParentRow = -1;
            if (control != null && parentNode != null && Count == 0)
            {
                savedParentRow = parentNode.Position;
                control._GetZoomedRow(); // make sure row is valid
            }

            int nodeOffset = 0;
            for (int i = 0; i < nodes.Count; i++)
            {
                Node node = nodes[i];
                if (node == null) { throw new ArgumentNullException("node"); }

                // add to collection
                if (this.control != null)
                {
                    node._SetParent(parentNode);
                    node._SetIndex(i + index);
                }
                this.objects.Insert(i + index, node);

                // add to control
                if (control != null)
                {
                    if (savedParentRow < 0)
                    {
                        control._InsertNode(parentNode, i + index, node, true, -1);
                    }
                    else
                    {
                        // The explicit row is the parent position + 1 + index plus the rows of
                        // the earlier inserted nodes and their subtrees, as in AddRange.
                        control._InsertNode(parentNode, i + index, node, true, index + savedParentRow + 1 + nodeOffset);
                    }

                    // add size of substree to offset
                    nodeOffset = node.GetNodeCount(true) + nodeOffset + 1;
                }
            }
            // Nodes after the inserted block are renumbered to their new positions.
            for (int i = nodes.Count + index; i < this.Count; i++)
            {
                this[i]._SetIndex(i);
            }


            if (control != null)
            {
                control.EndUpdate();
                control.Refresh();
            }
        }
        #endregion

        #region internal methods

        internal void _SetParent(Node value)
        {
            this.parentNode = value;
        }

        internal void _SetControl(Control value)
        {
            this.control = value;
        }

        /// <summary>
        /// Does the actual work of sorting the collection by sorting the list itself
        /// and then sorting any child collections
        /// </summary>
        internal void _InternalSort(bool ascending, bool recursive)
        {
            // seperate nodes with fixed position from nodes to be sorted
            System.Collections.Hashtable attachedNodes = new System.Collections.Hashtable();
            // Sorting rule: nodes with FixedPosition keep their index. A node with
            // AttachedToNextNode stays in front of the node that follows it. All other nodes are
            // sorted as the "root" nodes of these groups.
            int index, j, k, k2, rootIndex;
            Node node;
            System.Collections.ArrayList nodesToSort;
            System.Collections.ArrayList nl;

            ArrayList fixedNodes = new ArrayList();
            System.Collections.Hashtable rootPositions = new System.Collections.Hashtable();
            int originalCount = Count;
            rootIndex = Count;
            nodesToSort = new ArrayList();
            // The list is walked from the end, so rootIndex always holds the index of the closest
            // sortable node after the current one. Attached nodes are grouped under that index.
            // Example: with A(attached), B(attached), C at 0..2, C gives rootIndex 2 and the group
            // for key 2 becomes [B, A].
            for (int i = Count - 1; i >= 0; i--)
            {
                node = this[i];

                // A node that is both fixed and attached is treated as fixed only.
                if (node.FixedPosition)
                {
                    fixedNodes.Add(node);
                } else if (i < Count - 1 && node.AttachedToNextNode)
                {
                    if (attachedNodes.ContainsKey(rootIndex))
                    {
                        nl = attachedNodes[rootIndex] as ArrayList;
                    } else
                    {
                        nl = new ArrayList();
                    }
                    nl.Add(node);
                    attachedNodes[rootIndex] = nl;
                } else
                {
                    rootIndex = i;
                    rootPositions[node] = i;
                    nodesToSort.Add(node);
                }
            }

            // sort the list. we can make use of the 'attached' property: it can be expected
            // that attached nodes are alread sorted and can be processed a lot faster than
            // calling IList.Sort
            if (attachedNodes.Count == 0 && fixedNodes.Count == 0)
            {
                objects.Sort();
                if (!ascending)
                {
                    ArrayList a = new ArrayList();
                    for (k = objects.Count - 1; k >= 0; k--)
                    {
                        a.Add(objects[k]);
                    }
                    for (k = 0; k < objects.Count; k++)
                    {
                        objects[k] = a[k];
                    }
                }
            }
            else
            {
                // Only the root nodes are sorted. Their attached groups and the fixed nodes are
                // put back around them afterwards.
                nodesToSort.Sort();
                if (!ascending)
                {
                    ArrayList nodesToSort2 = new ArrayList();
                    for (k = nodesToSort.Count - 1; k >= 0; k--)
                    {
                        nodesToSort2.Add(nodesToSort[k]);
                    }
                    for (k = 0; k < nodesToSort.Count; k++)
                    {
                        nodesToSort[k] = nodesToSort2[k];
                    }
                }

                objects.Clear();
                for (k2 = 0; k2 < nodesToSort.Count; k2++)
                {
                    Node n2 = nodesToSort[k2] as Node;
                    // The group was stored under the root's position before sorting, so it is
                    // looked up by that recorded position.
                    int rootPos = (int)rootPositions[n2];
                    if (attachedNodes.ContainsKey(rootPos))
                    {
                        ArrayList an = attachedNodes[rootPos] as ArrayList;
                        // Groups were collected back to front, so they are read in reverse to
                        // restore their original order in front of the root.
                        for (j = an.Count - 1; j >= 0; j--)
                        {
                            objects.Add(an[j]);
                        }
                    }
                    objects.Add(n2);
                }

                // Attached nodes with no sortable node after them stay at the end.
                if (attachedNodes.ContainsKey(originalCount))
                {
                    ArrayList tail = attachedNodes[originalCount] as ArrayList;
                    for (j = tail.Count - 1; j >= 0; j--)
                    {
                        objects.Add(tail[j]);
                    }
                }

                // fixedNodes holds the highest index first. Reading it backwards inserts the
                // lowest index first, so each later insert lands at its own index without being
                // shifted by an earlier one.
                for (k = fixedNodes.Count - 1; k >= 0; k--)
                {
                    Node n3 = fixedNodes[k] as Node;
                    objects.Insert(n3.Index, n3);
                }
            }

            // sort child nodes or maintain node indexes
            if (recursive)
            {
                for (index = 0; index < Count; index++)
                {
                    Node node2 = this[index];

                    if (node2 != null)
                    {
                        if (node2.Nodes != null)
                        {
                            node2.Nodes._InternalSort(ascending, recursive);
                        }
                    }
                }
            }
        }

        internal void _SetItem(int index, Node node) 
        {
            objects[index] = node;
        }

        #endregion

    }
}
