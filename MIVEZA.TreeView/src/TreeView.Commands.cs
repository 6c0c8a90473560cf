/*
 * Undoable structure edits on a tree control. DeleteNodesCommand removes a set of nodes and can
 * put them back, while InsertNodesCommand adds clones of a source node set, either under a parent
 * node or at the top level of a target control, and can take them out again. Each Undo or Redo
 * raises an "-ing" event on the control before the change and an "-ed" event after it. A Cancel on
 * the first event returns false with nothing changed, and a Cancel on the second reverses the
 * change just made. Commands made with a parameterless constructor need Init before Undo or Redo.
 */
namespace MIVEZA.TreeView
{
	using System;
	using System.Runtime.InteropServices;
	using MIVEZA.Forms;

	[
	Guid("2665A26C-ECA6-4e9e-8A86-AC60530055D3"),
	ClassInterface(ClassInterfaceType.None)
	]
	public class DeleteNodesCommand :
		ICommand,
		IDeleteNodesCommand
	{
		#region Overrides

		#region Implementation helpers

		/// <summary>
		/// Trigger reported by the next Redo: User or Implicite from the constructor, then Redo
		/// after each Redo run.
		/// </summary>
		protected OperationTrigger	redoTrigger;
		/// <summary>
		/// Chooses the Cut events over the Delete events in Redo.
		/// </summary>
		private bool				cut;
		/// <summary>
		/// Control of the first node in the collection; when it stays null, Undo and Redo both
		/// return false.
		/// </summary>
		private Control				source;
		/// <summary>
		/// The caller's own collection, trimmed in place by the constructors and Init.
		/// </summary>
		private NodeCollection		nodes;
		/// <summary>
		/// Passed unchanged to every event this command raises.
		/// </summary>
		private DateTime			creationTime;

		#endregion Implementation helpers

		#endregion Overrides

		#region Constructor

		/// <summary>
		/// Stores the collection and then prunes it from the end, so RemoveAt never shifts an index
		/// still to be visited. Null entries are dropped, and so is every node whose parent is also
		/// listed, because removing the parent already takes that node along. With [A, C, A.child]
		/// and A and C at top level, A.child is dropped, leaving [A, C].
		/// </summary>
		public DeleteNodesCommand(
			NodeCollection	nodes,
			bool			cut,
			bool			implicite
			)
		{
			// An empty collection is rejected the same way as a null one.
			if (nodes == null || nodes.Count == 0) throw new System.ArgumentNullException("nodes");

			this.nodes = nodes;
			this.creationTime = DateTime.Now;
			this.cut = cut;

			this.redoTrigger = implicite? OperationTrigger.Implicite: OperationTrigger.User;

			for (int i = this.nodes.Count - 1; i >= 0; i--)
			{
				Node node = this.nodes[i];
				
				// The source is read before any pruning, so a null first entry leaves the command
				// without a source.
				if (i == 0 && node != null) this.source = node.Control;

				if ((node != null && this.nodes.Contains(node.Parent)) ||
					node == null)
				{
					this.nodes.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Same pruning as the constructor above, with the trigger fixed to User.
		/// </summary>
		public DeleteNodesCommand(
			NodeCollection	nodes,
			bool			cut
			)
		{
			if (nodes == null || nodes.Count == 0) throw new System.ArgumentNullException("nodes");

			this.nodes = nodes;
			this.creationTime = DateTime.Now;
			this.cut = cut;

			this.redoTrigger = OperationTrigger.User;

			for (int i = this.nodes.Count - 1; i >= 0; i--)
			{
				Node node = this.nodes[i];
				
				if (i == 0 && node != null) this.source = node.Control;

				if ((node != null && this.nodes.Contains(node.Parent)) ||
					node == null)
				{
					this.nodes.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Leaves nodes null, which Init requires; Init must run before Undo or Redo.
		/// </summary>
		public DeleteNodesCommand()
		{
			this.nodes = null;
			this.creationTime = DateTime.Now;
			this.cut = false;

			this.redoTrigger = OperationTrigger.User;
		}

		#endregion Constructor

		#region Properties

		public DateTime CreationTime { get { return this.creationTime; } }
		public NodeCollection	Nodes	{ get { return this.nodes; } }

		#endregion Properties

		#region Operations

		/// <summary>
		/// Completes a command built by the parameterless constructor, applying the same pruning as
		/// the constructors. It keeps the trigger already set to User.
		/// </summary>
		public virtual void	Init(
			INodeCollection	nodes,
			bool			cut
			)
		{
			// A second Init on a command that already holds nodes throws.
			if (this.nodes != null) throw new InvalidOperationException();

			// An INodeCollection that is not a NodeCollection becomes null and is rejected below
			// as if it were missing.
			this.nodes = nodes as NodeCollection;

			if (this.nodes == null || this.nodes.Count == 0)
				throw new System.ArgumentNullException("nodes");

			this.cut = cut;

			for (int i = this.nodes.Count - 1; i >= 0; i--)
			{
				Node node = this.nodes[i];

				if (i == 0 && node != null) this.source = node.Control;

				if ((node != null && this.nodes.Contains(node.Parent)) ||
					node == null)
				{
					this.nodes.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Re-inserts the removed nodes into the source control and returns true only when no
		/// handler cancels.
		/// </summary>
		public virtual bool	Undo()
		{
			if (this.source == null) return false;

			// Clears the control link on each node and its child collection before the nodes are
			// inserted again.
			for (int i = 0; i < this.nodes.Count; ++i)
			{
				Node node = this.nodes[i];

				if (node != null)
				{
					node._SetControl(null);
					if (node.Nodes != null) node.Nodes._SetControl(null);
				}
			}

			NodeCollection nc = this.nodes;
			// Source and target collections are both the removed nodes. There is no parent, move
			// is false, and the index is -2.
			InsertEventArgs ie1 = new InsertEventArgs(
				this.creationTime,
				OperationTrigger.Undo,
				this.source,
				nc,
				nc,
				null,
				false,
				-2);
			this.source.OnNodesInserting(ie1);
			if (ie1.Cancel) return false;

			// Batches the inserts between BeginUpdate and EndUpdate, then restores the sort state
			// once for the whole set.
			this.source.BeginUpdate();
			for (int i = 0; i < this.nodes.Count; ++i)
			{
				Node node = this.nodes[i];

				if (node != null)
				{
					// Each node goes back at the position its own Index reports, under its Parent,
					// or into the control's top level when it has no parent.
					if (node.Parent == null)
					{
						this.source.Nodes.Insert(node.Index, node);
					}
					else
					{
						// Setting IsExpandable on a parent without a child collection is expected
						// to create one; the insert is skipped if it still does not exist.
						if (node.Parent.Nodes == null) node.Parent.IsExpandable = true;
						if (node.Parent.Nodes != null) node.Parent.Nodes.Insert(node.Index, node);
					}
					// Every restored node is left collapsed.
					node.Collapse();
				}
			}
			this.source._RestoreSortState();
			this.source.EndUpdate();

			nc = this.nodes;
			InsertEventArgs ie2 = new InsertEventArgs(
				this.creationTime,
				OperationTrigger.Undo,
				this.source,
				nc,
				nc,
				null,
				false,
				-2);
			this.source.OnNodesInserted(ie2);
			// A Cancel on the inserted event takes the nodes out again, going from the end of the
			// list.
			if (ie2.Cancel)
			{
				for (int i = this.nodes.Count - 1; i >= 0; i--)
				{
					Node node = this.nodes[i];
					if (node != null) node.Remove();
				}
			}
			else
			{
				for (int i = 0; i < this.nodes.Count; ++i)
				{
					Node node = this.nodes[i];
					// The first node is selected with false and every later node with true, and
					// then the first node is scrolled into view.
					if (node != null) node.Select(i != 0);
				}
				Node n = this.nodes[0];
				if (n != null) n.EnsureVisible();
			}
			return !ie2.Cancel;
		}

		/// <summary>
		/// Removes the nodes from the source control, using the Cut events when cut is set and the
		/// Delete events otherwise.
		/// </summary>
		public virtual bool	Redo()
		{
			Control c = this.source;
			if (c == null) return false;

			StructureEditOperation o = cut? StructureEditOperation.Cut: StructureEditOperation.Delete;

			StructureEditEventArgs se = new StructureEditEventArgs(
				this.creationTime,
				this.redoTrigger,
				c,
				this.nodes,
				o);
			if (cut)
				this.source.OnNodesCutting(se);
			else
				this.source.OnNodesDeleting(se);
			if (se.Cancel) return false;

			// Nodes are removed from the last to the first.
			for (int i = this.nodes.Count - 1; i >= 0; i--)
			{
				Node node = this.nodes[i];
				if (node != null) node.Remove();
			}

			StructureEditEventArgs se2 = new StructureEditEventArgs(
				this.creationTime,
				this.redoTrigger,
				this.source,
				this.nodes,
				o);
			if (cut)
				this.source.OnNodesCut(se2);
			else
				this.source.OnNodesDeleted(se2);

			// A Cancel after removal puts each node back at its own Index, restoring the sort
			// state after each insert.
			if (se2.Cancel)
			{
				for (int i = 0; i < this.nodes.Count; ++i)
				{
					Node node = this.nodes[i];
					if (node != null)
					{
						if (node.Parent == null)
						{
							this.source.Nodes.Insert(node.Index, node);
						}
						else
						{
							if (node.Parent.Nodes == null) node.Parent.IsExpandable = true;
							if (node.Parent.Nodes != null) node.Parent.Nodes.Insert(node.Index, node);
						}
						this.source._RestoreSortState();
					}
				}
			}
			else if (this.redoTrigger == OperationTrigger.Undo)
			{
				// Marks the command stack modified only when the stored trigger is Undo.
				this.source.CommandStack.Modified = true;
			}

			// Every Redo after this one reports the Redo trigger.
			this.redoTrigger = OperationTrigger.Redo;

			return !se2.Cancel;
		}

		#endregion Operations
	}

	/// <summary>
	/// Shared state for insert commands: the controls on both ends, the source nodes, the creation
	/// time and the redo trigger. Subclasses supply Undo and Redo.
	/// </summary>
	[ComVisible(false)]
	public abstract class InsertNodesCommandBase :
		ICommand
	{
		#region Implementation helpers

		/// <summary>
		/// Works as in DeleteNodesCommand: set from the implicite flag, or User when the flag is
		/// not given.
		/// </summary>
		protected OperationTrigger	redoTrigger;

		#endregion Implementation helpers

		#region Properties

		public Control				Source			{ get { return this.source; } }
		public NodeCollection		SourceNodes		{ get { return this.sourceNodes; } }
		public Control				Target			{ get { return this.target; } }

		#endregion Properties

		#region Overrides

		public abstract bool	Undo();
		public abstract bool	Redo();

		#endregion Overrides

		#region Constructor

		/// <summary>
		/// Stores its arguments without checking them; the subclass constructors do the validation.
		/// </summary>
		public InsertNodesCommandBase(
			Control			target,
			Control			source,
			NodeCollection	sourceNodes,
			bool			implicite
			)
		{
			this.target = target;
			this.source = source;
			this.sourceNodes = sourceNodes;

			this.creationTime = DateTime.Now;

			this.redoTrigger = implicite? OperationTrigger.Implicite: OperationTrigger.User;
		}

		public InsertNodesCommandBase(
			Control			target,
			Control			source,
			NodeCollection	sourceNodes
			)
		{
			this.target = target;
			this.source = source;
			this.sourceNodes = sourceNodes;

			this.creationTime = DateTime.Now;

			this.redoTrigger = OperationTrigger.User;
		}

		#endregion Constructor

		protected Control			source;
		protected NodeCollection	sourceNodes;
		protected Control			target;
		protected DateTime			creationTime;
		/// <summary>
		/// Unlike DeleteNodesCommand, the creation time here can be replaced after construction.
		/// </summary>
		public DateTime CreationTime
		{
			get
			{
				return this.creationTime;
			}
			set
			{
				this.creationTime = value;
			}
		}
	}
	
	/// <summary>
	/// Inserts clones of the source nodes, so the source collection itself is never attached. The
	/// nodes go under parent when one is set, or into the target control's top level otherwise.
	/// </summary>
	[
	Guid("EED87C68-F0FA-47a7-9244-4025F42981E7"),
	ClassInterface(ClassInterfaceType.None)
	]
	public class InsertNodesCommand : 
		InsertNodesCommandBase,
		IInsertNodesCommand
	{
		#region Implementation helpers

		/// <summary>
		/// Clone of sourceNodes; these are the nodes that Redo attaches and Undo detaches.
		/// </summary>
		private NodeCollection	targetNodes;
		private Node			parent;
		/// <summary>
		/// -1 appends each node. Any larger value is the position of the first node, and the others
		/// follow it in order.
		/// </summary>
		private Int32			index;
		private bool			move;

		#endregion Implementation helpers

		#region Constructor

		public InsertNodesCommand(
			Control			target,
			Control			source,
			NodeCollection	sourceNodes,
			Int32			index,
			bool			move,
			bool			implicite
			) :
			base(
			target,
			source,
			sourceNodes,
			implicite)
		{
			if (sourceNodes == null || sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");
			if (target == null)
				throw new System.ArgumentNullException("target");

			this.parent = null;
			// Any value below -1 is rejected.
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;
			this.move = move;

			// The clone is taken once, here, so repeated Redo calls reattach the same node
			// objects.
			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		/// <summary>
		/// The target is the control that the parent node belongs to, so the parent must already be
		/// attached to a control.
		/// </summary>
		public InsertNodesCommand(
			Node			parent,
			Control			source,
			NodeCollection	sourceNodes,
			Int32			index,
			bool			move,
			bool			implicite) :
			base(
			null,
			source,
			sourceNodes,
			implicite)
		{
			if (sourceNodes == null || sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");
			if (parent == null)
				throw new System.ArgumentNullException("parent");

			this.parent = parent;
			this.target = parent.Control;
			if (this.target == null)
				throw new System.ArgumentNullException("parent");
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;
			this.move = move;

			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		public InsertNodesCommand(
			Control			target,
			Control			source,
			NodeCollection	sourceNodes,
			Int32			index,
			bool			move) :
			base(
			target,
			source,
			sourceNodes)
		{
			if (sourceNodes == null || sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");
			if (target == null)
				throw new System.ArgumentNullException("target");

			this.parent = null;
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;
			this.move = move;

			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		public InsertNodesCommand(
			Node			parent,
			Control			source,
			NodeCollection	sourceNodes,
			Int32			index,
			bool			move) :
			base(
			null,
			source,
			sourceNodes)
		{
			if (sourceNodes == null || sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");
			if (parent == null)
				throw new System.ArgumentNullException("parent");

			this.parent = parent;
			this.target = parent.Control;

			if (this.target == null)
				throw new System.ArgumentNullException("parent");
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;
			this.move = move;

			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		/// <summary>
		/// Constructors without a move argument set move to false.
		/// </summary>
		public InsertNodesCommand(
			Control			target,
			Control			source,
			NodeCollection	sourceNodes,
			Int32			index) :
			base(
			target,
			source,
			sourceNodes)
		{
			if (sourceNodes == null || sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");
			if (target == null)
				throw new System.ArgumentNullException("target");

			this.parent = null;
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;
			this.move = false;

			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		public InsertNodesCommand(
			Node			parent,
			Control			source,
			NodeCollection	sourceNodes,
			Int32			index) :
			base(
			null,
			source,
			sourceNodes)
		{
			if (sourceNodes == null || sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");
			if (parent == null)
				throw new System.ArgumentNullException("parent");

			this.parent = parent;
			this.target = parent.Control;

			if (this.target == null)
				throw new System.ArgumentNullException("parent");
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;
			this.move = false;

			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		/// <summary>
		/// Leaves the source null; it is only passed on to the events.
		/// </summary>
		public InsertNodesCommand(
			Control			target,
			NodeCollection	sourceNodes,
			Int32			index) :
			base(
			target,
			null,
			sourceNodes)
		{
			if (sourceNodes == null || sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");
			if (target == null)
				throw new System.ArgumentNullException("target");

			this.parent = null;
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;

			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		public InsertNodesCommand(
			Node			parent,
			NodeCollection	sourceNodes,
			Int32			index) :
			base(
			null,
			null,
			sourceNodes)
		{
			if (sourceNodes == null || sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");
			if (parent == null)
				throw new System.ArgumentNullException("parent");

			this.parent = parent;
			this.target = parent.Control;

			if (this.target == null)
				throw new System.ArgumentNullException("parent");
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;

			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		/// <summary>
		/// All fields stay null until one of the Init overloads runs.
		/// </summary>
		public InsertNodesCommand() :
			base(
			null,
			null,
			null)
		{
		}

		#endregion Constructor

		#region Properties

		public NodeCollection	TargetNodes	{ get { return this.targetNodes; } }
		public Node				Parent		{ get { return this.parent; } }
		public Int32			Index		{ get { return this.index; } }

		#endregion Properties

		#region Operations

		/// <summary>
		/// Does not touch move, so a command from the parameterless constructor keeps move false.
		/// </summary>
		public virtual void	Init(
			IControl		target,
			IControl		source,
			INodeCollection	sourceNodes,
			Int32			index)
		{
			this.sourceNodes = sourceNodes as NodeCollection;
			if (this.sourceNodes == null || this.sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");

			this.source = source as Control;
			this.target = target as Control;
			if (this.target == null)
				throw new System.ArgumentNullException("target");
			
			this.parent = null;
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;

			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		/// <summary>
		/// Parent-based form of Init; the target is taken from parent.Control, which must not be
		/// null.
		/// </summary>
		public virtual void	Init(
			INode			parent,
			IControl		source,
			INodeCollection	sourceNodes,
			Int32			index)
		{
			this.sourceNodes = sourceNodes as NodeCollection;
			if (this.sourceNodes == null || this.sourceNodes.Count == 0)
				throw new System.ArgumentNullException("sourceNodes");

			this.source = source as Control;
			this.parent = parent as Node;
			if (this.parent == null)
				throw new System.ArgumentNullException("parent");
			this.target = this.parent.Control;
			if (this.target == null)
				throw new System.ArgumentNullException("parent");
			if (index < -1) throw new System.ArgumentNullException("index");
			this.index = index;

			this.targetNodes = this.sourceNodes.Clone() as NodeCollection;
		}

		/// <summary>
		/// Removes the inserted clones from the target, returning false if a handler cancels or a
		/// clone holds the control's zoomed node.
		/// </summary>
		public override bool	Undo()
		{
			// A null targetNodes means Init never ran.
			if (this.targetNodes == null) return false;

			StructureEditEventArgs se = new StructureEditEventArgs(
				this.creationTime,
				OperationTrigger.Undo,
				this.source,
				this.targetNodes,
				StructureEditOperation.Delete);
			// The deleting event is raised on the target, but its args name the source control.
			this.target.OnNodesDeleting(se);
			if (se.Cancel) return false;

			// Scans from the end of the list. The first clone whose control has no zoomed node
			// ends the scan. If the zoomed node is a clone or a descendant of one, the undo is
			// refused.
			for (int i = this.targetNodes.Count - 1; i >= 0; i--)
			{
				Node node1 = this.targetNodes[i];
				if (node1 != null && node1.Control != null)
				{
					if (node1.Control.ZoomedNode == null) break;
					if (node1.Control.ZoomedNode == node1 || node1.Control.ZoomedNode.HasAncestor(node1))
						return false;
				}
			}

			// Clones are removed from the last to the first.
			for (int i = this.targetNodes.Count - 1; i >= 0; i--)
			{
				Node node1 = this.targetNodes[i];
				if (node1 != null) node1.Remove();
			}

			StructureEditEventArgs se2 = new StructureEditEventArgs(
				this.creationTime,
				OperationTrigger.Undo,
				this.source,
				this.targetNodes,
				StructureEditOperation.Delete);
			this.target.OnNodesDeleted(se2);

			// A Cancel reinserts the clones at the same positions Redo used, with index + i or an
			// append when the index is -1.
			if (se2.Cancel)
			{
				this.target.BeginUpdate();
				for (int i = 0; i < this.targetNodes.Count; ++i)
				{
					Node node2 = this.targetNodes[i];
					if (node2 != null)
					{
						if (this.parent != null)
						{
							// A parent without a child collection is made expandable, which must
							// create one because the next line uses it unchecked; a parent that
							// has children is expanded.
							if (this.parent.Nodes == null) this.parent.IsExpandable = true; else this.parent.Expand();
							if (this.index == -1)
							{
								this.parent.Nodes.Add(node2);
							}
							else
							{
								this.parent.Nodes.Insert(this.index + i, node2);
							}
						}
						else
						{
							if (this.target.Nodes != null)
							{
								if (this.index == -1)
								{
									this.target.Nodes.Add(node2);
								}
								else
								{
									this.target.Nodes.Insert(this.index + i, node2);
								}
							}
						}
						this.target._RestoreSortState();
					}
				}
				this.target.EndUpdate();
				if (this.target._GetUpdateLevel() == 0) this.target.Refresh();
			}
			else
			{
				// On success, each clone's control link is cleared so the detached nodes no longer
				// point at the target.
				for (int i = 0; i < this.targetNodes.Count; ++i)
				{
					Node node2 = this.targetNodes[i];
					if (node2 != null) node2._SetControl(null);
				}
			}

			return !se2.Cancel;
		}

		/// <summary>
		/// Inserts the clones into the target, returning false when a handler cancels either event.
		/// </summary>
		public override bool	Redo()
		{
			if (this.targetNodes == null) return false;

			InsertEventArgs ie = new InsertEventArgs(
				this.creationTime,
				this.redoTrigger,
				this.source,
				this.sourceNodes,
				this.targetNodes,
				this.parent,
				this.move,
				this.index);
			this.target.OnNodesInserting(ie);
			if (ie.Cancel) return false;

			// Handlers of the inserting event may change TargetIndex and Parent, and the insert
			// uses the changed values. These also become the positions a later Undo reinserts at.
			this.index = ie.TargetIndex;
			this.parent = ie.Parent;

			this.target.BeginUpdate();
			for (int i = 0; i < this.targetNodes.Count; ++i)
			{
				Node node = this.targetNodes[i];
				if (node != null)
				{
					// With index 3 and three clones, the clones land at 3, 4 and 5. With -1 each
					// clone is appended in list order.
					if (this.parent != null)
					{
						if (this.parent.Nodes == null) this.parent.IsExpandable = true; else this.parent.Expand();
						if (this.index == -1)
						{
							this.parent.Nodes.Add(node);
						}
						else
						{
							this.parent.Nodes.Insert(this.index + i, node);
						}
					}
					else
					{
						// With no parent and no top-level collection on the target, the clone is
						// skipped.
						if (this.target.Nodes != null)
						{
							if (this.index == -1)
							{
								this.target.Nodes.Add(node);
							}
							else
							{
								this.target.Nodes.Insert(this.index + i, node);
							}
						}
					}
					// With a native tree handle, multi-line cells and OpenEnded all set, the
					// horizontal extent is recalculated after every inserted clone.
					if (this.target.HwndTree != IntPtr.Zero && this.target.MultiLineCells && this.target.OpenEnded)
					{
						IntPtr zero = this.target.HwndTree;
						Module1.SftTree_RecalcHorizontalExtent((Int32)zero);
					}
					this.target._RestoreSortState();
				}
			}
			this.target.EndUpdate();
			// Refreshes only when this EndUpdate closed the outermost update level.
			if (this.target._GetUpdateLevel() == 0) this.target.Refresh();

			InsertEventArgs ie2 = new InsertEventArgs(
				this.creationTime,
				this.redoTrigger,
				this.source,
				this.sourceNodes,
				this.targetNodes,
				this.parent,
				this.move,
				this.index);
			this.target.OnNodesInserted(ie2);
			// A Cancel removes the clones from the end of the list, then clears their control
			// links.
			if (ie2.Cancel)
			{
				for (int i = this.targetNodes.Count - 1; i >= 0; i--)
				{
					Node node = this.targetNodes[i];
					if (node != null) node.Remove();
				}
				for (int i = 0; i < this.targetNodes.Count; ++i)
				{
					Node node = this.targetNodes[i];
					if (node != null) node._SetControl(null);
				}
			}
			else if (this.redoTrigger == OperationTrigger.Undo)
			{
				this.target.CommandStack.Modified = true;
			}

			// The first clone is scrolled into view even after a Cancel.
			Node n = this.targetNodes[0];
			if (n != null) n.EnsureVisible();

			// Later Redo calls report the Redo trigger to the insert events.
			this.redoTrigger = OperationTrigger.Redo;

			return !ie2.Cancel;
		}

		#endregion Operations
	}
}
