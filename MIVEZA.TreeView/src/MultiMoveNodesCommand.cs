/*
 * Undoable command that moves several groups of nodes, each with its own target parent and index,
 * from a source control into a target control, which may be the same control. AddNodes records one
 * MultiInsertItem per call and, if no source was given, takes it from the first node's control.
 * Redo and Undo both work in two passes: first they raise the cancellable events for every group
 * and return false if any is cancelled, then they change the trees and raise the completed events.
 * A source whose tree handle is zero is dropped, after which only the target side is changed.
 */
using System;
using System.Collections;

namespace MIVEZA.TreeView
{
	/// <include file='Doc/MultiMoveNodesCommand.xml' path='doc/type[@name="MultiMoveNodesCommand"]/docs/*'/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MultiMoveNodesCommand : InsertNodesCommandBase
	{
		/// <summary>
		/// One MultiInsertItem per AddNodes call, in call order; both passes of Undo and Redo walk
		/// it from first to last.
		/// </summary>
		private System.Collections.ArrayList items;

		/// <summary>
		/// The base receives null as its third argument; the source may also be null here and is
		/// then filled in by AddNodes.
		/// </summary>
		public MultiMoveNodesCommand(Control target, Control source) : base(target, source, null)
		{
			if (target == null) throw new System.ArgumentNullException("target");
			items = new System.Collections.ArrayList();
		}

		public void AddNodes(NodeCollection nodes, Node parent, int index)
		{
			items.Add(new MultiInsertItem(nodes, parent, index));
			if (source == null)
			{
				// Only the first node is checked; its owning control becomes the source for the
				// whole command.
				Node node = nodes[0];
				if (node == null) throw new ArgumentException("nodes");
				source = node.Control;
			}
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override bool Undo()
		{
			Control control = source;
			// A zero tree handle means the source window is gone; the field is cleared, so this
			// and later calls skip the source side.
			if (control != null && control.HwndTree == IntPtr.Zero)
			{
				source = null;
			}
			for (int i=0; i<items.Count; i++)
			{
				MultiInsertItem item = items[i] as MultiInsertItem;
				if (item != null)
				{
					StructureEditEventArgs e = new
						StructureEditEventArgs(
						creationTime,
						OperationTrigger.Undo,
						source,
						item.TargetNodes,
						StructureEditOperation.Move);
					target.OnNodesCutting(e);
					if (e.Cancel) return false;
					if (source != null)
					{
						InsertEventArgs e2 = new InsertEventArgs(
							creationTime,
							OperationTrigger.Undo,
							target,
							null,
							item.SourceNodes,
							null,
							true,
							-2);
						source.OnNodesInserting(e2);
						if (e2.Cancel) return false;
						// -2 is passed as a sentinel; a handler that changes TargetIndex
						// overwrites the group's stored index.
						if (e2.TargetIndex != -2)
						{
							item.Index = e2.TargetIndex;
						}
					}
				}
			}
			for (int i=0; i<items.Count; i++)
			{
				MultiInsertItem item = items[i] as MultiInsertItem;
				if (item != null && item.TargetNodes != null)
				{
					for (int n=item.TargetNodes.Count-1; n>=0; n--)
					{
						Node t = item.TargetNodes[n];
						if (t != null) t.Remove();
					}
					StructureEditEventArgs e = new StructureEditEventArgs(
						creationTime,
						OperationTrigger.Undo,
						source,
						item.TargetNodes,
						StructureEditOperation.Move,
						item.Parent,
						-1);
					target.OnNodesCut(e);
				}
			}
			target._RestoreSortState();
			if (source != null)
			{
				for (int i=0; i<items.Count; i++)
				{
					MultiInsertItem item = items[i] as MultiInsertItem;
					if (item != null && item.TargetNodes != null)
					{
						for (int n=0; n<item.SourceNodes.Count; n++)
						{
							Node node = item.SourceNodes[n];
							if (node != null)
							{
								if (node.Parent != null && node.Parent.Nodes != null)
								{
									// Each source node goes back at its own Index under its own
									// Parent, so this relies on those values still describing its
									// place before the move.
									node.Parent.Nodes.Insert(node.Index, node);
								}
								else
								{
									control = source;
									if (control != null && source.Nodes != null)
									{
										source.Nodes.Insert(node.Index, node);
									}
								}
							}
						}
						InsertEventArgs e = new InsertEventArgs(
							creationTime,
							OperationTrigger.Undo,
							target,
							null,
							item.SourceNodes,
							null,
							true,
							-1);
						source.OnNodesInserted(e);
						for (int n=0; n<item.SourceNodes.Count; n++)
						{
							Node node = item.SourceNodes[n];
							// Select receives false for the first node and true for all the
							// others.
							if (node != null) node.Select(n != 0);
						}
					}
				}
				source._RestoreSortState();
			}
			return true;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override bool Redo()
		{
			Control control = source;
			if (control != null && control.HwndTree == IntPtr.Zero)
			{
				source = null;
			}
			for (int i=0; i<items.Count; i++)
			{
				MultiInsertItem item = items[i] as MultiInsertItem;
				if (item != null)
				{
					if (source != null)
					{
						StructureEditEventArgs e = new
							StructureEditEventArgs(
							creationTime,
							redoTrigger,
							source,
							item.SourceNodes,
							StructureEditOperation.Move);
						source.OnNodesCutting(e);
						if (e.Cancel) return false;
					}
					InsertEventArgs e2 = new InsertEventArgs(
						creationTime,
						redoTrigger,
						source,
						item.SourceNodes,
						item.TargetNodes,
						item.Parent,
						true,
						item.Index);
					target.OnNodesInserting(e2);
					if (e2.Cancel) return false;
					// Unlike Undo, Redo always takes the handler's TargetIndex, so a handler can
					// redirect where the group lands.
					item.Index = e2.TargetIndex;
				}
			}
			target._RestoreSortState();
			for (int i=0; i<items.Count; i++)
			{
				MultiInsertItem item = items[i] as MultiInsertItem;
				if (item != null)
				{
					int count = 0;
					if (source != null)
					{
						// Source nodes are removed before the insert; count tells
						// InsertTargetNodes how many of them sat before the insert index under the
						// same parent.
						count = DeleteSourceNodes(item);
						StructureEditEventArgs e = new
							StructureEditEventArgs(
							creationTime,
							redoTrigger,
							source,
							item.SourceNodes,
							StructureEditOperation.Move,
							item.Parent,
							-1);
						source.OnNodesCut(e);
						// Modified is set only while redoTrigger is zero, and only for a source
						// that is a different control from the target; Redo sets the field to
						// OperationTrigger.Redo once it finishes.
						if (redoTrigger == 0 && (object)source != target) source.CommandStack.Modified = true;
					}
					target.BeginUpdate();
					InsertTargetNodes(item, count);
					target.EndUpdate();
					InsertEventArgs e2 = new InsertEventArgs(
						creationTime,
						redoTrigger,
						source,
						item.SourceNodes,
						item.TargetNodes,
						item.Parent,
						false,
						item.Index);
					target.OnNodesInserted(e2);
					if (redoTrigger == 0) target.CommandStack.Modified = true;
					for (int n=0; n<item.TargetNodes.Count; n++)
					{
						Node node = item.TargetNodes[n];
						if (node != null) node.Select(n != 0);
					}
				}
			}
			target._RestoreSortState();
			redoTrigger = OperationTrigger.Redo;
			return true;
		}

		private void InsertTargetNodes(MultiInsertItem item, int count)
		{
			// Example: source and target are the same, item.Index is 5, and two moved nodes sat at
			// 1 and 2 under that parent, so count is 2. offset starts at -2, the nodes go to 3 and
			// 4, and the group stays contiguous because offset grows by one per node.
			int offset = -count;
			for (int n=0; n<item.TargetNodes.Count; n++)
			{
				Node node = item.TargetNodes[n];
				if (item.Parent != null)
				{
					if (item.Parent.Nodes == null)
					{
						// A parent without a child collection is flagged expandable; one with
						// children is expanded before the insert.
						item.Parent.IsExpandable = true;
					}
					else
					{
						item.Parent.Expand();
					}
					// Index -1 appends the node at the end instead of inserting it at a position.
					if (item.Index == -1)
					{
						item.Parent.Nodes.Add(node);
					}
					else
					{
						item.Parent.Nodes.Insert(item.Index+offset, node);
					}
				}
				else if (target.Nodes != null)
				{
					if (item.Index == -1)
					{
						target.Nodes.Add(node);
					}
					else
					{
						target.Nodes.Insert(item.Index+offset, node);
					}
				}
				++offset;
			}
		}

		private int DeleteSourceNodes(MultiInsertItem item)
		{
			int count = 0;
			// Removes from the last listed node to the first, so earlier-listed siblings keep
			// their Index while later ones are taken out.
			for (int n=item.SourceNodes.Count-1; n>=0; n--)
			{
				Node t = item.SourceNodes[n];
				// Counts moved nodes that sat ahead of the insert index under the same parent of
				// the same control; only these shift the insert position.
				if (source == target && t.Parent == item.Parent && t.Index < item.Index)
					++count;
				if (t.Parent != null && t.Parent.Nodes != null)
				{
					t.Parent.Nodes.RemoveAt(t.Index);
				}
				else
				{
					Control control = source;
					if (control != null && source.Nodes != null)
					{
						source.Nodes.RemoveAt(t.Index);
					}
				}
			}
			return count;
		}

		private void InsertSourceNodes(MultiInsertItem item)
		{
			for (int n=0; n<item.SourceNodes.Count; n++)
			{
				Node node = item.SourceNodes[n];
				if (node.Parent != null && node.Parent.Nodes != null)
				{
					node.Parent.Nodes.Insert(node.Index, node);
				}
				else
				{
					Control control = source;
					if (control != null && source.Nodes != null)
					{
						source.Nodes.Insert(node.Index, node);
					}
				}
			}
		}

		private void DeleteTargetNodes(MultiInsertItem item)
		{
			// With Index >= 0 each node is removed at its own position; for an appended group
			// (Index -1) the last child is removed once per node.
			for (int n=item.TargetNodes.Count-1; n>=0; n--)
			{
				if (item.Parent != null && item.Parent.Nodes != null)
				{
					if (item.Index >= 0)
					{
						item.Parent.Nodes.RemoveAt(item.TargetNodes[n].Index);
					}
					else
					{
						item.Parent.Nodes.RemoveAt(item.Parent.Nodes.Count-1);
					}
				}
				else if (target.Nodes != null)
				{
					if (item.Index >= 0)
					{
						target.Nodes.RemoveAt(item.TargetNodes[n].Index);
					}
					else
					{
						target.Nodes.RemoveAt(target.Nodes.Count-1);
					}
				}
			}
		}
	}
}
