using System;
using System.Collections;
using System.Drawing.Design;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.Compression;
using System.Xml.Serialization;

namespace MIVEZA.TreeView
{
	#region SortNodesCommand

	/// <summary>
	/// Provides members to sort or unsort <see cref="Node"/> elements. 
	/// This class is provided for undoable and redoable sorting actions.
	/// </summary>
	/// <remarks>
	/// This class applies to objects that support the <see cref="MIVEZA.Forms.ICommand"/> interface.
	/// </remarks>
	[ComVisible(false)]
	public class SortNodesCommand: MIVEZA.Forms.ICommand
	{
		// ---------------- private ----------------

		/// <summary>
		/// The node collection.
		/// </summary>
		private NodeCollection nodes;
		/// <summary>
		/// The sort time.
		/// </summary>
		private DateTime creationTime;
		/// <summary>
		/// The sort indices.
		/// </summary>
		private Hashtable indices;
		/// <summary>
		/// The sort direction.
		/// </summary>
		private bool ascending;
		/// <summary>
		/// The control hosting the nodes.
		/// </summary>
		private Control control;
		/// <summary>
		/// Indicates if this action was produced from a redo action from a user trigger or an already build in redo option.
		/// </summary>
		private OperationTrigger redoTrigger;
		/// <summary>
		/// column
		/// </summary>
		private Int32 column;
		/// <summary>
		/// sortedColumn
		/// </summary>
		private Int32 sortedColumn;
		
		/// <summary>
		/// Constructs a new SortNodesCommand using the specified control.
		/// </summary>
		/// <param name="control">The node control.</param>
		/// <param name="ascending"><b>true</b> for ascending sort order; otherwise, <b>false</b>.</param>
		/// <param name="column">The sorted column.</param>
		/// <param name="sortedColumn">The sorted column that the TreeView will display.</param>
		public SortNodesCommand(Control control, bool ascending, Int32 column, Int32 sortedColumn)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			this.nodes = null;
			this.control = control;
			this.ascending = ascending;

			if (column < 0)
				throw new ArgumentNullException("column");

			this.column = column;
			this.sortedColumn = sortedColumn;

			this.creationTime = DateTime.Now;
			this.indices = null;
			this.redoTrigger = OperationTrigger.User;
		}

		/// <summary>
		/// Constructs a new SortNodesCommand using the specified node collection.
		/// </summary>
		/// <param name="nodes">A collection of nodes.</param>
		/// <param name="ascending"><b>true</b> for ascending sort order; otherwise, <b>false</b>.</param>
		/// <param name="column">The sorted column.</param>
		/// <param name="sortedColumn">The sorted column that the TreeView will display.</param>
		public SortNodesCommand(NodeCollection nodes, bool ascending, Int32 column, Int32 sortedColumn)
		{
			if (nodes != null && nodes.Count != 0)
			{
				// use the first node to find out the parent control
				Node firstNode = nodes[0];
				if (firstNode == null)
					throw new ArgumentNullException("nodes");

				this.nodes = nodes;
				if ((this.control = firstNode.Control) == null)
					throw new ArgumentNullException("nodes");

				this.ascending = ascending;

				if (column < 0)
					throw new ArgumentNullException("column");

				this.column = column;
				this.sortedColumn = sortedColumn;

				this.creationTime = DateTime.Now;
				this.indices = null;
				this.redoTrigger = OperationTrigger.User;
			}
			else
				throw new ArgumentNullException("nodes");
		}

		/// <summary>
		/// Retrieves the time when this action was created.
		/// </summary>
		public DateTime CreationTime
		{
			get {return creationTime;}
		}

		/// <summary>
		/// Specifies the nodes or null if the control was sorted.
		/// </summary>
		public NodeCollection Nodes
		{
			get {return nodes;}
		}

		public Hashtable Indices
		{
			get {return indices;}
		}

		#region IUndoRedoItem
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Undo()
		{
			// raise Sorting event
			SortEventArgs e;
			if (ascending) { 
				e = new SortEventArgs(this.creationTime, 
					OperationTrigger.Undo, 
					nodes, 
					SortOperation.UndoAscending, 
					null);
			} else {
				e = new SortEventArgs(this.creationTime, 
					OperationTrigger.Undo, 
					nodes, 
					SortOperation.UndoDescending, 
					null);
			}
			control.OnNodesSorting(e);
			if (e.Cancel)
				return false;
			
			// unsort nodes
			if (!UnsortNodes())
				return false;

			// raise Sorted event
			SortEventArgs ea;
			if (ascending) {
				ea = new SortEventArgs(this.creationTime, 
					OperationTrigger.Undo, 
					nodes, 
					SortOperation.UndoAscending, 
					indices);
			} else {
				ea = new SortEventArgs(this.creationTime, 
					OperationTrigger.Undo, 
					nodes, 
					SortOperation.UndoDescending, 
					indices);
			}
			control.OnNodesSorted(ea);
			
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Redo()
		{
			#if DEBUG
			System.Diagnostics.Debug.WriteLine(this.GetType().Name + ".Redo()");
			#endif

			// raise Sorting event
			SortEventArgs e;
			if (ascending) { 
				e = new SortEventArgs(this.creationTime, 
					this.redoTrigger, 
					nodes, 
					SortOperation.Ascending, 
					null);
			} else {
				e = new SortEventArgs(this.creationTime, 
					this.redoTrigger, 
					nodes, 
					SortOperation.Descending, 
					null);
			}
			control.OnNodesSorting(e);
			if (e.Cancel)
				return false;
			
			// sort nodes
			if (!SortNodes())
				return false;

			// raise Sorted event
			SortEventArgs ea;
			if (ascending) {
				ea = new SortEventArgs(this.creationTime, 
					this.redoTrigger, 
					nodes, 
					SortOperation.Ascending, 
					indices);
			} else {
				ea = new SortEventArgs(this.creationTime, 
					this.redoTrigger, 
					nodes, 
					SortOperation.Descending, 
					indices);
			}
			control.OnNodesSorted(ea);

			// mark Control as changed if this method was called via CommandStack.Redo
			if (redoTrigger == OperationTrigger.User)
				control.CommandStack.Modified = true;

			redoTrigger = OperationTrigger.Redo;
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool SortNodes()
		{
			bool recordIndices = indices == null;
			if (recordIndices)
				// initialize dictionary
				indices = new Hashtable();

			//select the WaitCursor cursor
			Cursor.Current = Cursors.WaitCursor;
			
			// store the sorted column (only if it is not negative)
			if (column >= 0)
			{
				control._sortColumn = column;
			}
			
			// sort recursively (if subnodes are defined)
			if (nodes != null)
			{				
				for (Int32 i = 0; i < nodes.Count; i++)
				{
					Node node = nodes[i];
					if (node != null && node.Nodes != null)
					{
						// do the sorting itself
						node.Nodes._InternalSort(ascending, false);

						if (recordIndices)
						{
							// write sort indices to array
							for (Int32 y = 0; y < node.Nodes.Count; y++)
							{
								Node subNode = node.Nodes[y];
								if (subNode != null)
								{
									indices.Add(subNode, subNode.Index);
									subNode._SetIndex(y);
								}
							}
						}
						else
						{
							for (Int32 y = 0; y < node.Nodes.Count; y++)
							{
								Node subNode = node.Nodes[y];
								if (subNode != null)
									subNode._SetIndex(y);
							}
						}
					}
				}
			}
			// sort all main nodes (on root level)
			else // if (nodes == null)
			{
				// flag indicated whether the main nodes were sorted using a deep sort
				bool deepNodesWereSorted = false;
				
				#region Determine if deep sort is enabled
				Debug.Assert(column >= 0 && column < control.ColumnStyles.Count);
				if (column >= 0 && column < control.ColumnStyles.Count)
				{
					ColumnStyle columnStyle = control.ColumnStyles[column];
					Debug.Assert(columnStyle != null);
					if (columnStyle != null)
					{
						if (columnStyle.SortMode == SortMode.AllText ||
							columnStyle.SortMode == SortMode.AllOrdinal ||
							columnStyle.SortMode == SortMode.AllNumber ||
							columnStyle.SortMode == SortMode.AllIPAddress ||
							columnStyle.SortMode == SortMode.AllCustom)
						{
							deepNodesWereSorted = true;
						}
					}
				}
				#endregion

				control.Nodes._InternalSort(ascending, deepNodesWereSorted);

				if (deepNodesWereSorted)
				{
					// set internal indices accordingly
					for (Int32 i = 0; i < control.GetNodeCount(true, true); i++)
					{
						Node node = control.GetNode(i);

						Debug.Assert(node != null);
						if(node != null)
						{
							// write sort indices to array
							if (recordIndices)
							{
								indices.Add(node, node.Index);
							}

							if (node.Parent == null)
								node._SetIndex(control.Nodes.IndexOf(node));
							else
								node._SetIndex(node.Parent.Nodes.IndexOf(node));
						}
					}
				}
				else
				{
					// set internal node indices (in the way .NET does Sort() with ArrayList.Sort()!)
					for (Int32 i = 0; i < control.Nodes.Count; i++)
					{
						Node node = control.Nodes[i];
							
						Debug.Assert(node != null);
						if (node != null)
						{
							// write sort indices to array
							if (recordIndices)
							{
								indices.Add(node, node.Index);
							}

							node._SetIndex(i);
						}
					}
				}
			}

			//	just for non-recursive
			if (nodes == null)
			{
				Int32 i = column + 1; // because the first sorting is ascending
				if (!ascending)
				{
					i = -i; // is descending...
				}
				control._AfterSortNodes(i);
			}
			else
			{
				// use the value of sortedColumn of the constructor
				control._AfterSortNodes(sortedColumn);
			}
			
			// reset the sorting flag
			control._sortColumn = -1;

			//select standard PointerCursor
			Cursor.Current = Cursors.Default;

			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool UnsortNodes()
		{
			if (indices == null)
			{
				return false;
			}

			//select the WaitCursor cursor
			Cursor.Current = Cursors.WaitCursor;

			if (column >= 0)
			{
				control._sortColumn = column;
			}
			
			//unsort recursive
			if (nodes != null)
			{
				for (Int32 i = 0; i < nodes.Count; i++)
				{
					Node parent = nodes[i];
					if (parent != null && parent.Nodes != null)
					{
						// jump from high priority to low priority
						ArrayList priority = new ArrayList();
						for (Int32 y = 0; y < parent.Nodes.Count; y++)
						{
							Node node = parent.Nodes[y];
							if (node != null)
							{
								priority.Add(node);
							}
						}

						for (Int32 y = 0; y < priority.Count; y++)
						{
							Node node = priority[y] as Node;
							object value = indices[node];
							if (value == null)
							{
								break;
							}
							else
							{
								Int32 oldIndex = (Int32) value;
								if (oldIndex >= 0 && oldIndex < parent.Nodes.Count)
								{
									parent.Nodes._SetItem(oldIndex, node);
									node._SetIndex(oldIndex);
								}
								else
								{
									break;
								}
							}
						}
					}
				}	
			}
			else // if (nodes == null)
			{
				// unsort main nodes
				bool deepNodesWereSorted = false;
				if (column >= 0 && column < control.ColumnStyles.Count)
				{
					ColumnStyle columnStyle = control.ColumnStyles[column];
					if (columnStyle != null)
					{
						if (columnStyle.SortMode == SortMode.AllText ||
							columnStyle.SortMode == SortMode.AllOrdinal ||
							columnStyle.SortMode == SortMode.AllNumber ||
							columnStyle.SortMode == SortMode.AllIPAddress ||
							columnStyle.SortMode == SortMode.AllCustom)
						{
							deepNodesWereSorted = true;
						}
					}
				}

				if (deepNodesWereSorted)
				{
					// unsort everything, but use the Hashtable in order to index faster
					IDictionaryEnumerator itor = indices.GetEnumerator();
					if (itor != null && itor.MoveNext())
					{
						do 
						{
							Node node = itor.Key as Node;
							Debug.Assert(node != null);
							if (node != null)
							{
								Int32 oldIndex = (Int32) itor.Value;
								if (node.Parent == null)
								{
									Debug.Assert(oldIndex >= 0 && oldIndex < control.Nodes.Count);
									if (oldIndex >= 0 && oldIndex < control.Nodes.Count)
									{
										control.Nodes._SetItem(oldIndex, node);
										node._SetIndex(oldIndex);
									}
								}
								else
								{
									Debug.Assert(oldIndex >= 0 && oldIndex < node.Parent.Nodes.Count);
									if (oldIndex >= 0 && oldIndex < node.Parent.Nodes.Count)
									{
										node.Parent.Nodes._SetItem(oldIndex, node);
										node._SetIndex(oldIndex);
									}
								}
							}
						}
						while (itor.MoveNext());
					}
				}
				else
				{
					// create a fixed ArrayList so the loop cannot do something funny
					ArrayList priority = new ArrayList();
					for (Int32 y = 0; y < control.Nodes.Count; y++)
					{
						Node node = control.Nodes[y];
						if (node != null)
						{
							priority.Add(node);
						}
					}

					for (Int32 y = 0; y < priority.Count; y++)
					{
						Node node = priority[y] as Node;
						object value = indices[node];
						if (value == null)
						{
							break;
						}
						else
						{
							Int32 oldIndex = (Int32) value;
							if (oldIndex >= 0 && oldIndex < control.Nodes.Count)
							{
								control.Nodes._SetItem(oldIndex, node);
								node._SetIndex(oldIndex);
							}
							else
							{
								break;
							}
						}
					}
				}
			}
			
			control._AfterSortNodes(sortedColumn);
			control._sortColumn = -1; //flag: nodes are sorted
					
			//select standard PointerCursor
			Cursor.Current = Cursors.Default;
			return true;
		}
		#endregion
	}
	#endregion
	
}
