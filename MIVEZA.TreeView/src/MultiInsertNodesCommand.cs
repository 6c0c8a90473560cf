/*
 * Undoable command that inserts several groups of nodes, each under its own parent at its own
 * position, and removes them again on undo. AddNodes records each group as a MultiInsertItem
 * holding the given collection and a clone that is what actually goes into the tree. Redo asks
 * NodesInserting for every group and stops on the first cancel before touching the tree, then
 * inserts inside BeginUpdate/EndUpdate and raises NodesInserted per group. Undo likewise collects
 * NodesDeleting vetoes for all groups before removing any. The source, target, creationTime and
 * redoTrigger fields come from the base class.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using MIVEZA.Forms;

namespace MIVEZA.TreeView
{
	[ComVisible(false)]
	public class MultiInsertNodesCommand : InsertNodesCommandBase
	{
		private ArrayList items;	

		/// <summary>
		/// Initializes a new instance of the <b>MultiInsertNodesCommand</b> class.
		/// </summary>
		/// <param name="target">Target tree view control.</param>
		/// <param name="source">Source tree view control. Set specified value if target equals source. Otherwise set null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="target"/> is null.</exception>
		public MultiInsertNodesCommand(Control target, Control source)
			:base(target, source, null)
		{			
			if (target == null)
				throw new ArgumentNullException("target");

			items = new ArrayList();
		}

		/// <summary>
		/// The MultiInsertItem constructor runs first and rejects a null or empty collection, so
		/// nodes[0] exists when source must be filled in. The first group then fixes source from
		/// its first node's control.
		/// </summary>
		public void AddNodes(NodeCollection nodes, Node parent, int index)
		{
			items.Add(new MultiInsertItem(nodes, parent, index));
			if(source == null)
			{
				Node n = nodes[0];
				if (n == null)
					throw new ArgumentException("nodes");

				source = n.Control;
			}

		}

		/// <see cref="MIVEZA.Forms.ICommand.Undo" />
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Undo()
		{
			// first raise Nodes deleting event
			for(int i = 0; i < items.Count; i++)
			{
				MultiInsertItem item = items[i] as MultiInsertItem;
				if (item != null) {
					StructureEditEventArgs seea1 = new StructureEditEventArgs(
						creationTime, 
						OperationTrigger.Undo,
						source,
						item.TargetNodes,
						StructureEditOperation.Delete);
					// Any single cancel aborts the whole undo with nothing removed yet.
					target.OnNodesDeleting(seea1);

					if(seea1.Cancel)
						return false;
				}
			}

			for(int i = 0; i < items.Count; i++)
			{
				MultiInsertItem item = items[i] as MultiInsertItem;
				if (item != null && item.TargetNodes != null)
				{
					// Each group's inserted clones are removed from the tree, walking the
					// collection from last to first.
					for(int j = item.TargetNodes.Count - 1; j >= 0; j--)
					{
						Node nd = item.TargetNodes[j];
						if (nd != null)
							nd.Remove();
					}

					StructureEditEventArgs seea1 = new StructureEditEventArgs(
						creationTime, 
						OperationTrigger.Undo,
						source,
						item.TargetNodes,
						StructureEditOperation.Delete);
					target.OnNodesDeleted(seea1);
				}
			}

			return true;
		}

		/// <see cref="MIVEZA.Forms.ICommand.Redo" />
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Redo()
		{
			// first raise Nodes inserting event
			for(int i = 0; i < items.Count; i++)
			{
				MultiInsertItem item = items[i] as MultiInsertItem;
				if(item != null)
				{
					InsertEventArgs iea1 = new InsertEventArgs(
						creationTime, 
						redoTrigger, 
						source,
						item.SourceNodes,
						item.TargetNodes,
						item.Parent, 
						false,
						item.Index);
					target.OnNodesInserting(iea1);
					
					if(iea1.Cancel)
						return false;

					// A handler may change the target index; storing it back makes the insert pass
					// and later redos use it.
					item.Index = iea1.TargetIndex;
				}
			}

			if (items != null)
			{	
				target.BeginUpdate();

				for(int i = 0; i < items.Count; i++)
				{
					MultiInsertItem item = items[i] as MultiInsertItem;
					if (item != null && item.TargetNodes != null) 
					{
						for(int j = 0; j < item.TargetNodes.Count; j++)
						{
							Node nd = item.TargetNodes[j];
							if (nd != null)
							{
								// A parent with no child collection is flagged expandable, while
								// one that has children is expanded before insertion.
								if (item.Parent.Nodes == null)
									item.Parent.IsExpandable = true;
								else
									item.Parent.Expand();

								// Index -1 appends each node. Otherwise node j goes to Index + j
								// so the group stays contiguous and in order: Index 3 with three
								// nodes gives positions 3, 4 and 5.
								if(item.Index == -1)
									item.Parent.Nodes.Add(nd);
								else
									item.Parent.Nodes.Insert(item.Index + j, nd);
									
								target._RestoreSortState();
							}
						}

						InsertEventArgs iea1 = new InsertEventArgs(
							creationTime, 
							redoTrigger, 
							source,
							item.SourceNodes,
							item.TargetNodes,
							item.Parent, 
							false,
							item.Index);
						target.OnNodesInserted(iea1);

						// Only a user-triggered run marks the command stack modified. The trigger
						// is switched to Redo afterwards, so later redos do not.
						if (redoTrigger == OperationTrigger.User)
							target.CommandStack.Modified = true;
					}
				}
				
				target.EndUpdate();
				target.Refresh();
			}
			redoTrigger = OperationTrigger.Redo;
			
			return true;
		}
	}

	/// <summary>
	/// One insertion group: the collection passed in, its clone that is inserted into the target,
	/// the parent, and the index, where -1 means append.
	/// </summary>
	[ComVisible(false)]
	public class MultiInsertItem
	{
		private NodeCollection sourceNodes, targetNodes;
		private Node parent;
		private int index;

		public MultiInsertItem(NodeCollection nodes, Node parent, int index)
		{
			// A null and an empty collection both raise ArgumentNullException, and any index below
			// -1 is out of range.
			if(nodes == null || nodes.Count == 0)
				throw new ArgumentNullException("nodes");
			if(parent == null)
				throw new ArgumentNullException("parent");
			if(index < -1)
				throw new ArgumentOutOfRangeException("index");
			

			this.sourceNodes = nodes;
			this.parent = parent;
			targetNodes = nodes.Clone() as NodeCollection;
			this.index = index;
		}

		public NodeCollection SourceNodes
		{
			get { return sourceNodes; }
		}

		public NodeCollection TargetNodes
		{
			get { return targetNodes; }
		}

		public Node Parent
		{
			get { return parent; }
		}

		public int Index
		{
			get { return index; }
			// Written by Redo with the handler-adjusted target index.
			set { index = value; }
		}
	}
}
