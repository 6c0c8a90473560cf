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
	#region MoveNodesCommand
	
	/// <summary>
	/// Contains members for undoable and redoable moving of nodes.
	/// </summary>
	/// <remarks>This class applies to objects that support the <see cref="IUndoRedoItem"/> interface.</remarks>
	[ComVisible(false)]
	public class MoveNodesCommand: InsertNodesCommandBase
	{
		// ---------------- private ----------------

		/// <summary>
		/// The node collection of copies.
		/// </summary>
		private NodeCollection targetNodes;
		/// <summary>
		/// The parent node.
		/// </summary>
		private Node parent;
		/// <summary>
		/// The node index.
		/// </summary>
		private Int32 index;
		/// <summary>
		/// The indices of the source nodes.
		/// </summary>
		private ArrayList sourceIndices;
		/// <summary>
		/// Indicates that this action was produced when the user presses the Alt + Up/Down arrow key combination.
		/// </summary>
		private bool moveUpDown;

		// ---------------- public ----------------

		/// <summary>
		/// Constructs a new MoveNodesCommand using the specified control and node collection.
		/// </summary>
		/// <param name="target">The target control.</param>
		/// <param name="sourceNodes">A collection of source nodes.</param>
		/// <param name="index">The index of the insertion point in the parent node.</param>
		public MoveNodesCommand(
			Control target, Control source, NodeCollection sourceNodes, Int32 index, bool moveUpDown):
			base(target, source, sourceNodes)
		{
			if (sourceNodes != null && sourceNodes.Count != 0)
			{
				if (target == null)
					throw new ArgumentNullException("target");
				else
					parent = null;

				if (index < -1)
					throw new ArgumentNullException("index");
				else
					this.index = index;

				this.moveUpDown = moveUpDown;

				// remember the source indices in case they are unsorted before an undo
				this.sourceIndices = new ArrayList();
				for (Int32 i = 0; i < sourceNodes.Count; i++)
				{
					Node node = sourceNodes[i];
					if (node == null)
						throw new ArgumentNullException("sourceNodes");

					sourceIndices.Add(node.Index);
				}

				// remember copy cloned source nodes
				this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
			}
			else
				throw new ArgumentNullException("sourceNodes");
		}

		/// <summary>
		/// Constructs a new MoveNodesCommand using the specified node and node collection.
		/// </summary>
		/// <param name="parent">The target node.</param>
		/// <param name="sourceNodes">A collection of source nodes.</param>
		/// <param name="index">The index of the insertion point in the parent node.</param>
		public MoveNodesCommand(
			Node parent, Control source, NodeCollection sourceNodes, Int32 index, bool moveUpDown):
			base(null, source, sourceNodes)
		{
			if (sourceNodes != null && sourceNodes.Count != 0)
			{
				if (parent == null)
					throw new ArgumentNullException("parent");
				else
					this.parent = parent;

				if ((target = parent.Control) == null)
					throw new ArgumentNullException("parent");

				if (index < -1)
					throw new ArgumentNullException("index");
				else
					this.index = index;

				this.moveUpDown = moveUpDown;

				// remember the source indices in case they are unsorted before an undo
				this.sourceIndices = new ArrayList();
				for (Int32 i = 0; i < sourceNodes.Count; i++)
				{
					Node node = sourceNodes[i];
					if (node == null)
						throw new ArgumentNullException("sourceNodes");

					sourceIndices.Add(node.Index);
				}

				// clone copy cloned source nodes
				this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
			}
			else
				throw new ArgumentNullException("sourceNodes");
		}

		/// <summary>
		/// Constructs a new MoveNodesCommand using the specified control and node collection.
		/// </summary>
		/// <param name="target">The target control.</param>
		/// <param name="sourceNodes">A collection of source nodes.</param>
		/// <param name="index">The index of the insertion point in the parent node.</param>
		public MoveNodesCommand(
			Control target, Control source, NodeCollection sourceNodes, Int32 index):
			base(target, source, sourceNodes)
		{
			if (sourceNodes != null && sourceNodes.Count != 0)
			{
				if (target == null)
					throw new ArgumentNullException("target");
				else
					parent = null;

				if (index < -1)
					throw new ArgumentNullException("index");
				else
					this.index = index;

				this.moveUpDown = false;

				// remember the source indices in case they are unsorted before an undo
				this.sourceIndices = new ArrayList();
				for (Int32 i = 0; i < sourceNodes.Count; i++)
				{
					Node node = sourceNodes[i];
					if (node == null)
						throw new ArgumentNullException("sourceNodes");

					sourceIndices.Add(node.Index);
				}

				// clone copy cloned source nodes
				this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
			}
			else
				throw new ArgumentNullException("sourceNodes");
		}

		/// <summary>
		/// Constructs a new MoveNodesCommand using the specified node and node collection.
		/// </summary>
		/// <param name="parent">The target node.</param>
		/// <param name="sourceNodes">A collection of source nodes.</param>
		/// <param name="index">The index of the insertion point in the parent node.</param>
		public MoveNodesCommand(
			Node parent, Control source, NodeCollection sourceNodes, Int32 index):
			base(null, source, sourceNodes)
		{
			if (sourceNodes != null && sourceNodes.Count != 0)
			{
				if (parent == null)
					throw new ArgumentNullException("parent");
				else
					this.parent = parent;

				if ((target = parent.Control) == null)
					throw new ArgumentNullException("parent");

				if (index < -1)
					throw new ArgumentNullException("index");
				else
					this.index = index;

				this.moveUpDown = false;

				// remember the source indices in case they are unsorted before an undo
				this.sourceIndices = new ArrayList();
				for (Int32 i = 0; i < sourceNodes.Count; i++)
				{
					Node node = sourceNodes[i];
					if (node == null)
						throw new ArgumentNullException("sourceNodes");

					sourceIndices.Add(node.Index);
				}

				// clone copy cloned source nodes
				this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
			}
			else
				throw new ArgumentNullException("sourceNodes");
		}

		/// <summary>
		/// The node collection of duplicates.
		/// </summary>
		public NodeCollection TargetNodes
		{
			get {return targetNodes;}
		}

		/// <summary>
		/// The target node.
		/// </summary>
		public Node Parent
		{
			get {return parent;}
		}

		/// <summary>
		/// The node insertion index.
		/// </summary>
		public Int32 Index
		{
			get {return index;}
		}

		// ---------------- IUndoRedoItem ----------------

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Undo()
		{
			#if DEBUG
			System.Diagnostics.Debug.WriteLine(this.GetType().Name + ".Undo()");
			#endif
			#region STAGE 1 of 3 - Cut target nodes
			
			// raise SelectedNodesCut event
			StructureEditEventArgs e = new StructureEditEventArgs(
				this.creationTime, 
				OperationTrigger.Undo, 
				target,
				targetNodes,
				StructureEditOperation.Move);
			target.OnNodesCutting(e);
			if (e.Cancel)
				return false;
			
			if (source != null)
			{
				if (source.HwndTree == IntPtr.Zero)
				{
					// source disposed
					source = null;
				}
			}

			if (source != null)
			{
				System.Diagnostics.Debug.Assert(source != null);
				System.Diagnostics.Debug.Assert(sourceNodes != null);

				// raise Inserting event
				InsertEventArgs ep = new InsertEventArgs(
					this.creationTime, 
					OperationTrigger.Undo, 
					target,
					targetNodes,
					sourceNodes,
					null,
					true,
					-2,
					moveUpDown);
				source.OnNodesInserting(ep);
				if (ep.Cancel)
					return false;

				// update handled index
				if (ep.TargetIndex != -2)
					index = ep.TargetIndex;
			}

			System.Diagnostics.Debug.Assert(targetNodes != null, "No nodes to cut.");
			if (targetNodes == null)
				return false;

			for (Int32 i = targetNodes.Count-1; i >= 0; i--)
			{
				Node targetNode = targetNodes[i];
				if (targetNode != null && targetNode.Control != null)
				{
					if (targetNode.Control.ZoomedNode != null)
					{
						if (targetNode.Control.ZoomedNode == targetNode || 
							targetNode.Control.ZoomedNode.HasAncestor(targetNode))
						{
							// do not cut a node when it can't be seen anymore
							return false;
						}
					}
				}
			}

			// remove target nodes
			#if DEBUG
			Debug.WriteLine("DeleteTargetNodes");
			#endif
			DeleteTargetNodes();

			// raise Cut event
			e = new StructureEditEventArgs(
				this.creationTime, 
				OperationTrigger.Undo, 
				target,
				targetNodes,
				StructureEditOperation.Move,
				parent,
				-1);
			target.OnNodesCut(e);
			if (e.Cancel)
			{
				// restore target nodes
				#if DEBUG
				Debug.WriteLine("InsertTargetNodes #1");
				#endif

				InsertTargetNodes(0);

				// abort
				return false;
			}
			#endregion

			#region STAGE 2 of 3 - Insert source nodes
			if (source != null)
			{
				// insert source nodes
				#if DEBUG
				Debug.WriteLine("InsertSourceNodes");
				#endif
				InsertSourceNodes();	

				// raise Inserted event
				InsertEventArgs ea = new InsertEventArgs(
					this.creationTime, 
					OperationTrigger.Undo, 
					target,
					targetNodes, 
					sourceNodes,
					null,
					true,
					-2);
				source.OnNodesInserted(ea);
				if (ea.Cancel)
				{
					// delete source nodes
					#if DEBUG
					Debug.WriteLine("DeleteSourceNodes");
					#endif
					Int32 count = DeleteSourceNodes();
					target.BeginUpdate();

					// restore target nodes
					#if DEBUG
					Debug.WriteLine("InsertTargetNodes #2");
					#endif
					InsertTargetNodes(count);
					target.EndUpdate();

					//abort
					return false;
				}
				else
				{
					for (Int32 i = 0; i < sourceNodes.Count; i++)
					{
						Node sourceNode = sourceNodes[i];

						if (sourceNode != null)
							sourceNode.Select(i != 0); // first node receives focus
					}
				}
			}
			#endregion

			// nothing to check - in Undo the InsertedNodesCommandBase
			// was not added to the CommandStack (only via Copy resp. Move)
			#if DEBUG
			System.Diagnostics.Debug.WriteLine("Undo() succeeded.");
			#endif
			return true;
		}

		#region Undo methods
		/// <summary>
		/// Insert the target nodes.
		/// </summary>
		/// <remarks>Optionally, it updates the indices of the source nodes.</remarks>
		private void InsertTargetNodes(Int32 count)
		{
			for (Int32 i = 0; i < targetNodes.Count; i++)
			{
				Node targetNode = targetNodes[i];

				// prepare source parent node directly below
				if (parent != null)
				{
					// expand parent node: enforces node in Expanded state inserted directly at target.Nodes[index]
					if (parent.Nodes == null)
						parent.IsExpandable = true;
					else
						parent.Expand();
		
					// insert to target node
					if (index == -1)
					{
						parent.Nodes.Add(targetNode);
					}
					else
					{
						parent.Nodes.Insert(index - count + i, targetNode);
					}
				}
				else
				{
					// insert to target Control
					if (target.Nodes != null)
					{
						if (index == -1)
						{
							target.Nodes.Add(targetNode);
						}
						else
						{
							target.Nodes.Insert(index - count + i, targetNode);
						}
					}
				}
				target._RestoreSortState();
			}
		}

		/// <summary>
		/// Delete the source nodes.
		/// </summary>
		private Int32 DeleteSourceNodes()
		{
			Int32 count = 0;
			for (Int32 i = sourceNodes.Count-1; i >= 0; i--)
			{
				Node sourceNode = sourceNodes[i];
				Int32 sourceIndex = (Int32) sourceIndices[i];
				if (source == target		// TreeView
					&& sourceNode.Parent == parent	
					&& sourceIndex < index)
					count++;
				
				// remove source
				if (sourceNode.Parent != null && sourceNode.Parent.Nodes != null)
				{
					sourceNode.Parent.Nodes.RemoveAt(sourceIndex);
				}
				else if (source != null && source.Nodes != null)
				{
					source.Nodes.RemoveAt(sourceIndex);
				}

				if (source != null)
				{
					source._RestoreSortState();
				}
			}
			return count;
		}

		/// <summary>
		/// Insert the source nodes.
		/// </summary>
		private void InsertSourceNodes()
		{
			for (Int32 i = 0; i < sourceNodes.Count; i++)
			{
				Node sourceNode = sourceNodes[i];
				Int32 sourceIndex = (Int32) sourceIndices[i];

				// insert to source at old index position
				if (sourceNode.Parent != null && sourceNode.Parent.Nodes != null)
				{
					sourceNode.Parent.Nodes.Insert(sourceIndex, sourceNode);
				}
				else if (source != null && source.Nodes != null)
				{
					// for virtual folders only
					source.Nodes.Insert(sourceIndex, sourceNode);
				}

				if (source != null)
				{
					source._RestoreSortState();
				}
			}
		}

		/// <summary>
		/// Delete the target nodes from the tree.
		/// </summary>
		private void DeleteTargetNodes()
		{
			// reverse order
			for (Int32 i = targetNodes.Count-1; i >= 0; i--)
			{
				// remove from parent
				if (parent != null && parent.Nodes != null)
				{
					if (index >= 0)
						parent.Nodes.RemoveAt(targetNodes[i].Index);
					else
						parent.Nodes.RemoveAt(parent.Nodes.Count-1);
				}
				else
				{
					// in root of target
					if (target.Nodes != null)
					{
						if (index >= 0) 
							target.Nodes.RemoveAt(targetNodes[i].Index);
						else
							target.Nodes.RemoveAt(target.Nodes.Count-1);
					}
				}

				target._RestoreSortState();
			}
		}
		#endregion

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Redo()
		{
			#if DEBUG
			System.Diagnostics.Debug.WriteLine(this.GetType().Name + ".Redo()");
			#endif

			#region Copy Control
			// make sure the source is valid
			// source control disposed?
			if (source != null && source.HwndTree == IntPtr.Zero)
			{
				// set to null
				source = null;
			}
			#endregion

			#region STAGE 1 of 3 - Cut source nodes
			// move source nodes
			if (source != null)
			{
				// raise SelectedNodesCut event
				StructureEditEventArgs e = new StructureEditEventArgs(
					this.creationTime, 
					this.redoTrigger, 
					source, 
					sourceNodes,
					StructureEditOperation.Move);
				source.OnNodesCutting(e);
				if (e.Cancel)
					return false;
			}

			// raise Inserting event
			InsertEventArgs ea = new InsertEventArgs(
				this.creationTime, 
				this.redoTrigger, 
				source, 
				sourceNodes, 
				targetNodes, 
				parent, 
				true,
				index,
				moveUpDown);
			target.OnNodesInserting(ea);
			if (ea.Cancel)
				return false;

			// update handled index
			index = ea.TargetIndex;
		
			// remove source nodes
			Int32 count = 0;
			if (source != null)
			{
				#if DEBUG
				Debug.WriteLine("DeleteSourceNodes");
				#endif
				count = DeleteSourceNodes();
					
				// raise Cut event
				StructureEditEventArgs e = new StructureEditEventArgs(
					this.creationTime, 
					this.redoTrigger,
					source, 
					sourceNodes,
					StructureEditOperation.Move,
					parent,
					-1);
				source.OnNodesCut(e);
				if (e.Cancel)
				{
					// restore source nodes
					#if DEBUG
					Debug.WriteLine("InsertSourceNodes");
					#endif
					InsertSourceNodes();	

					for (Int32 i = 0; i < sourceNodes.Count; i++)
					{
						Node sourceNode = sourceNodes[i];

						if (sourceNode != null)
							sourceNode.Select(i != 0); // first node receives focus
					}

					// abort
					return false;
				}
				else
				{
					#if DEBUG
					System.Diagnostics.Debug.WriteLine("OnNodesCut result = " + e.Cancel);
					#endif
					// mark Control as changed if this method was called via CommandStack.Redo
					if (redoTrigger == OperationTrigger.User)
						source.CommandStack.Modified = true;
				}
			}
			#endregion

			#region STAGE 2 of 3 - Insert target nodes
			System.Diagnostics.Debug.Assert(targetNodes != null);
			if (targetNodes == null)
				return false;
				
			// insert nodes (optionally updating the indices of the surce notes)
			target.BeginUpdate();
			#if DEBUG
			Debug.WriteLine("InsertTargetNodes");
			#endif
			InsertTargetNodes(count);
			target.EndUpdate();

			// raise Control Inserted event
			ea = new InsertEventArgs(
				this.creationTime, 
				this.redoTrigger, 
				source, 
				sourceNodes,
				targetNodes, 
				parent, 
				true,
				index);
			target.OnNodesInserted(ea);
			if (ea.Cancel)
			{
				// remove target nodes
				#if DEBUG
				Debug.WriteLine("DeleteTargetNodes");
				#endif
				DeleteTargetNodes();

				// restore source nodes
				#if DEBUG
				Debug.WriteLine("InsertSourceNodes");
				#endif
				InsertSourceNodes();	

				for (Int32 i = 0; i < sourceNodes.Count; i++)
				{
					Node sourceNode = sourceNodes[i];

					if (sourceNode != null)
						sourceNode.Select(i != 0); // first node receives focus
				}
			}
			#endregion
			#region STAGE 3 of 3 - Finish Up
			else
			{
				// mark Control as changed if this method was called via CommandStack.Redo
				if (redoTrigger == OperationTrigger.User)
					if (target != source)
						target.CommandStack.Modified = true;

				# region select the target nodes
				for (Int32 i = 0; i < targetNodes.Count; i++)
				{
					Node targetNode = targetNodes[i];

					if (targetNode != null)
						targetNode.Select(i != 0); // first node receives focus
				}
				#endregion
			}
			#endregion

			redoTrigger = OperationTrigger.Redo;
			return ea.Cancel == false;
		}
	}
	#endregion

}
