using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using MIVEZA.Forms;

namespace MIVEZA.TreeView
{
	/// <summary>
	/// Base class of event arguments for checkable editing events.
	/// </summary>
	[Guid("5CDBC9E2-81A6-4ff7-9E02-F8D278C76D10")]
	[ClassInterface(ClassInterfaceType.None)]
	public class EditEventArgs : EventArgs, IEditEventArgs
	{
		private DateTime commandCreationTime;
		private OperationTrigger trigger;
		private bool cancel;

		/// <summary>
		/// Constructor.
		/// </summary>
		public EditEventArgs(DateTime commandCreationTime, OperationTrigger trigger)
		{
			this.commandCreationTime = commandCreationTime;
			this.trigger = trigger;
			// Every edit event starts out not cancelled; only a handler can set Cancel to true.
			this.cancel = false;
		}

		/// <summary>
		/// Method returns the creation time of the command (Node.BeginUpdate ... EndUpdate)
		/// </summary>
		public virtual DateTime CommandCreationTime
		{
			get
			{
				return this.commandCreationTime;
			}
		}

		/// <summary>
		/// The type of action causing the event (keyboard, mouse, programmatic)
		/// </summary>
		public virtual OperationTrigger Trigger
		{
			get
			{
				return this.trigger;
			}
		}

		/// <summary>
		/// Flag that the application can set to <see langword="true"/> to cancel the event. 
		/// </summary>
		/// <remarks>If the event argument's Cancel property is set to <see langword="true"/>, the edit operation is cancelled.</remarks>
		public virtual bool Cancel
		{
			get
			{
				return this.cancel;
			}
			set
			{
				this.cancel = value;
			}
		}
	}

	/// <summary>
	/// Event arguments for a cell editing event.
	/// </summary>
	[Guid("B67D6E97-7414-4fe1-B858-03A4A086F14E")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CellEditEventArgs : EditEventArgs, ICellEditEventArgs
	{
		private Node node;
		private int column;
		private System.Windows.Forms.Control editControl;
		private string text;
		private Rectangle cellRectangle;
		private IntPtr userWindowHandle;

		public CellEditEventArgs(DateTime commandCreationTime, OperationTrigger trigger, Node node, int column,
			System.Windows.Forms.Control editControl, Rectangle cellRectangle, string text)
			: base(commandCreationTime, trigger)
		{
			this.node = node;
			this.column = column;
			this.editControl = editControl;
			this.cellRectangle = cellRectangle;
			this.text = text;
		}

		public CellEditEventArgs(Node node, int column)
			: this(DateTime.Now, OperationTrigger.User, node, column, null, Rectangle.Empty, node.GetText(column))
		{
		}

		/// <summary>
		/// node
		/// </summary>
		public Node Node
		{
			get
			{
				return this.node;
			}
		}

		/// <summary>
		/// Explicit interface implementation that returns the same node as the public Node
		/// property.
		/// </summary>
		INode ICellEditEventArgs.NodeIf
		{
			get
			{
				return this.Node;
			}
		}

		/// <summary>
		/// column number
		/// </summary>
		public virtual int Column
		{
			get
			{
				return this.column;
			}
		}

		/// <summary>
		/// User node editing control
		/// </summary>
		public System.Windows.Forms.Control EditControl
		{
			get
			{
				return this.editControl;
			}
			set
			{
				this.editControl = value;
			}
		}

		/// <summary>
		/// User node editing control
		/// </summary>
		public virtual IntPtr EditControlHandle
		{
			get
			{
				// With no edit control this returns IntPtr.Zero. Reading Handle on a control that
				// has none yet makes Windows Forms create one.
				return (this.editControl == null) ? IntPtr.Zero : this.editControl.Handle;
			}
		}

		/// <summary>
		/// Current cell content
		/// </summary>
		public virtual string Text
		{
			get
			{
				return this.text;
			}
		}

		/// <summary>
		/// Cell rectangle
		/// </summary>
		public virtual Rectangle CellRectangle
		{
			get
			{
				return this.cellRectangle;
			}
		}

		/// <summary>
		/// User window window handle
		/// </summary>
		public virtual IntPtr UserWindowHandle 
		{
			get
			{
				return this.userWindowHandle;
			}
			set
			{
				this.userWindowHandle = value;
			}
		}

		/// <summary>
		/// Sets the combo box client control
		/// </summary>
		/// <param name="control"></param>
		public virtual void SetComboBoxEditControl(IComboBox control)
		{
			// A combo box that is not a Control becomes null through the cast, which clears any
			// edit control set earlier.
			this.editControl = control as System.Windows.Forms.Control;
		}

		/// <summary>
		/// Gets the ComboBoxEditControl if one existant (CellEditClientControlType == CellEditClientControlType.ComboBox), null otherwise.
		/// </summary>
		public virtual IComboBox GetComboBoxEditControlIf()
		{
			// This returns null whenever the current edit control is missing or does not implement
			// IComboBox, including after a browse text box was set.
			return this.editControl as IComboBox;
		}

		/// <summary>
		/// Sets the BrowseTextBox client control.
		/// </summary>
		/// <param name="control"></param>
		public virtual void SetBrowseTextBoxEditControl(IBrowseTextBox control)
		{
			// A browse text box that is not a Control becomes null through the cast, which
			// replaces any edit control set earlier.
			this.editControl = control as System.Windows.Forms.Control;
		}
	}

	/// <summary>
	/// Event argument class for cell validating events.
	/// </summary>
	[Guid("9FBC2EF6-B1CC-427c-A88D-B05CF4AC82A7")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CellValidatingEventArgs : EditEventArgs, ICellValidatingEventArgs
	{
		private Node node;
		private int column;
		private string text;
		private object newCell;

		/// <summary>
		/// Constructor
		/// </summary>
		public CellValidatingEventArgs(DateTime commandCreationTime, OperationTrigger trigger, Node node, int column, string text) : base(commandCreationTime, trigger)
		{
			this.node = node;
			this.column = column;
			this.text = text;
			// No new cell is set at the start, so a null NewCell means no handler supplied custom
			// contents.
			this.newCell = null;
		}

		/// <summary>
		/// node
		/// </summary>
		public Node Node
		{
			get
			{
				return this.node;
			}
		}

		/// <summary>
		/// Explicit interface implementation that returns the same node as the public Node
		/// property.
		/// </summary>
		INode ICellValidatingEventArgs.NodeIf
		{
			get
			{
				return this.Node;
			}
		}

		/// <summary>
		/// Column number
		/// </summary>
		public virtual int Column
		{
			get
			{
				return this.column;
			}
		}

		/// <summary>
		/// Text to be validated
		/// </summary>
		public virtual string Text
		{
			get
			{
				return this.text;
			}
			// Handlers may replace the text being validated, so the value read after the event can
			// differ from the one passed in.
			set
			{
				this.text = value;
			}
		}

		/// <summary>
		/// New cell content
		/// </summary>
		/// <remarks>Use this setter to assign custom contents to a cell (like Image or Char)</remarks>
		public object NewCell
		{
			get
			{
				return this.newCell;
			}
			set
			{
				this.newCell = value;
			}
		}
	}

	/// <summary>
	/// Event arguments for structure editing notifications.
	/// </summary>
	[Guid("818B0B35-777A-4901-BAB9-350360CB5002")]
	[ClassInterface(ClassInterfaceType.None)]
	public class StructureEditEventArgs : EditEventArgs, IStructureEditEventArgs
	{
		private Control source;
		private NodeCollection nodes;
		private StructureEditOperation operation;
		private Node target;
		private int targetIndex;

		/// <summary>
		/// Constructor used for a structure operation with a target node and position.
		/// </summary>
		public StructureEditEventArgs(DateTime commandCreationTime, OperationTrigger trigger, Control source, NodeCollection nodes, StructureEditOperation operation, Node target, int index) : base(commandCreationTime, trigger)
		{
			this.source = source;
			this.nodes = nodes;
			this.operation = operation;
			this.target = target;
			this.targetIndex = index;
		}

		/// <summary>
		/// Constructor used for a structure cut opreation. No TargetNode.
		/// </summary>
		public StructureEditEventArgs(DateTime commandCreationTime, OperationTrigger trigger, Control source, NodeCollection nodes, StructureEditOperation operation) : base(commandCreationTime, trigger)
		{
			this.source = source;
			this.nodes = nodes;
			this.operation = operation;
			// This constructor has no target, so the target is null and the index is -1.
			this.target = null;
			// -1 marks "no position" for operations that have no target.
			this.targetIndex = -1;
		}

		/// <summary>
		/// Represents the source of the notification, usually a tree view.
		/// </summary>
		public Control Source
		{
			get
			{
				return this.source;
			}
			// The source can be replaced after the event is constructed.
			set
			{
				this.source = value;
			}
		}

		IControl IStructureEditEventArgs.SourceIf
		{
			get
			{
				return this.Source;
			}
			set
			{
				// A value that is not a Control becomes null through the cast rather than raising
				// an error.
				this.Source = value as Control;
			}
		}

		/// <summary>
		/// Represents the nodes involved in the structure operation.
		/// </summary>
		public NodeCollection Nodes
		{
			get
			{
				return this.nodes;
			}
		}

		/// <summary>
		/// Explicit interface implementation that returns the same collection as Nodes.
		/// </summary>
		INodeCollection IStructureEditEventArgs.NodesIf
		{
			get
			{
				return this.Nodes;
			}
		}

		/// <summary>
		/// The type of operation to be performed.
		/// </summary>
		public virtual StructureEditOperation Operation
		{
			get
			{
				return this.operation;
			}
			// The operation can be changed after the event is constructed, so handlers may read a
			// different value than the one the event was created with.
			set
			{
				this.operation = value;
			}
		}

		/// <summary>
		/// Represents the node (row) at which the operation is directed.
		/// </summary>
		public Node Target
		{
			get
			{
				return this.target;
			}
		}

		/// <summary>
		/// Explicit interface implementation that returns the same node as Target.
		/// </summary>
		INode IStructureEditEventArgs.TargetIf
		{
			get
			{
				return this.Target;
			}
		}

		/// <summary>
		/// Represents the target position (index).
		/// </summary>
		public virtual int TargetIndex
		{
			get
			{
				return this.targetIndex;
			}
		}
	}

	/// <summary>
	/// Provides data for a tree view node event.
	/// </summary>
	[Guid("B5BAA6CB-96FA-4239-8C5C-36A09175FB28")]
	[ClassInterface(ClassInterfaceType.None)]
	public class TreeEventArgs : EventArgs, ITreeEventArgs
	{
		private Node node;
		private bool cancel;

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeEventArgs"/> class.
		/// </summary>
		/// <param name="node"></param>
		public TreeEventArgs(Node node)
		{
			this.node = node;
			// Every tree event starts out not cancelled; only a handler can set Cancel to true.
			this.cancel = false;
		}

		/// <summary>
		/// Represents the tree view node.
		/// </summary>
		public Node Node
		{
			get
			{
				return this.node;
			}
		}

		/// <summary>
		/// Explicit interface implementation that returns the same node as Node.
		/// </summary>
		INode ITreeEventArgs.NodeIf
		{
			get
			{
				return this.Node;
			}
		}

		/// <summary>
		/// Flag that the application can set to true to cancel the event (for cancelable events).
		/// </summary>
		public virtual bool Cancel
		{
			get
			{
				return this.cancel;
			}
			set
			{
				this.cancel = value;
			}
		}
	}


	/// <summary>
	/// Provides data for a custom popup menu notification.
	/// </summary>
	[Guid("2F6752D7-0392-4ede-84CA-B01D11DDB7C1")]
	[ClassInterface(ClassInterfaceType.None)]
	public class MenuClickEventArgs : EventArgs, IMenuClickEventArgs
	{
		private int index;
		private int menuID;

		/// <summary>		
		/// Initianlizes a new instance of class <see cref="MenuClickEventArgs"/>.
		/// </summary>
		/// <param name="index">Menu item index</param>
		/// <param name="menuID">Menu identifier</param>
		public MenuClickEventArgs(int index, int menuID)
		{
			// The menu identifier is stored as given; the remarks describe separators as using -1.
			this.index = index;
			this.menuID = menuID;
		}

		/// <summary>
		/// Represents the menu item index in the application menu.
		/// </summary>
		public virtual int Index
		{
			get
			{
				return this.index;
			}
		}

		/// <summary>
		/// Represents the user-defined menu identifier as returned by the ITreeView.AddMenu or ITreeView.AddSeparator method.
		/// </summary>
		/// <remarks>Separators are assigned with an identifier of -1</remarks>
		public virtual int MenuID
		{
			get
			{
				return this.menuID;
			}
		}
	}

	/// <summary>
	/// Event arguments associated with the sort opeation event.
	/// </summary>
	[Guid("F0E33550-A44B-4b3d-9448-2D5E4A9F1305")]
	[ClassInterface(ClassInterfaceType.None)]
	public class SortEventArgs : EditEventArgs, ISortEventArgs
	{
		private NodeCollection nodes;
		private SortOperation operation;
		/// <summary>
		/// Keys are the indices before the sort and values are the indices after it. For example,
		/// an entry 0 to 2 means the node first in the list ended up third. The table is kept as
		/// passed in and may be null.
		/// </summary>
		private System.Collections.Hashtable indices;
	
		/// <summary>
		/// Initializes a new instance of class <see cref="SortEventArgs"/>.
		/// </summary>
		public SortEventArgs(DateTime commandCreationTime, OperationTrigger trigger, NodeCollection nodes, SortOperation operation, System.Collections.Hashtable indices) : base(commandCreationTime, trigger)
		{
			this.nodes = nodes;
			this.operation = operation;
			this.indices = indices;
		}

		/// <summary>
		/// Represents the nodes being sorted.
		/// </summary>
		public NodeCollection Nodes
		{
			get
			{
				return this.nodes;
			}
		}
		
		/// <summary>
		/// Explicit interface implementation that returns the same collection as Nodes.
		/// </summary>
		INodeCollection ISortEventArgs.NodesIf
		{
			get
			{
				return this.Nodes;
			}
		}
	
		/// <summary>
		/// Represents the sort opeation type.
		/// </summary>
		public virtual SortOperation Operation
		{
			get
			{
				return this.operation;
			}
		}
	
		/// <summary>
		/// Represents an array of hash values in which the hash key corresponds to the index, before the sort, and the hash value corresponds to the index after the sort.
		/// </summary>
		public System.Collections.Hashtable Indices
		{
			get
			{
				return this.indices;
			}
		}
	}

	/// <summary>
	/// Event arguments associated with the insert opeation event.
	/// </summary>
	[Guid("42206E36-87A3-4757-A071-BDE3965AE7BB")]
	[ClassInterface(ClassInterfaceType.None)]
	public class InsertEventArgs : EditEventArgs, IInsertEventArgs
	{
		private Control source;
		private NodeCollection sourceNodes;
		private NodeCollection targetNodes;
		private Node parent;
		private bool move;
		private int targetIndex;
		private bool moveUpDown;
	
		/// <summary>
		/// Initializes a new instance of class <see cref="InsertEventArgs"/>.
		/// Constructor used for enhanced drag drop operations (targetIndex specified).
		/// </summary>
		public InsertEventArgs(DateTime commandCreationTime, OperationTrigger trigger, Control source, NodeCollection sourceNodes, NodeCollection targetNodes, Node parent, bool move, int targetIndex, bool moveUpDown) : base(commandCreationTime, trigger)
		{
			this.source = source;
			this.sourceNodes = sourceNodes;
			this.targetNodes = targetNodes;
			this.parent = parent;
			this.move = move;
			this.targetIndex = targetIndex;
			// Only this constructor lets the caller choose MoveUpDown.
			this.moveUpDown = moveUpDown;
		}

		/// <summary>
		/// Initializes a new instance of class <see cref="InsertEventArgs"/>.
		/// </summary>
		public InsertEventArgs(DateTime commandCreationTime, OperationTrigger trigger, Control source, NodeCollection sourceNodes, NodeCollection targetNodes, Node parent, bool move, int targetIndex) : base(commandCreationTime, trigger)
		{
			this.source = source;
			this.sourceNodes = sourceNodes;
			this.targetNodes = targetNodes;
			this.parent = parent;
			this.move = move;
			this.targetIndex = targetIndex;
			// This constructor always sets MoveUpDown to false; only the nine-argument constructor
			// can make it true.
			this.moveUpDown = false;
		}
	
		/// <summary>
		/// Represents the source control of the insert operation (move, copy, cut, paste).
		/// </summary>
		public Control Source
		{
			get
			{
				return this.source;
			}
		}
		
		/// <summary>
		/// Explicit interface implementation that returns the same control as Source; unlike
		/// StructureEditEventArgs, it is read-only through the interface.
		/// </summary>
		IControl IInsertEventArgs.SourceIf
		{
			get
			{
				return this.Source;
			}
		}
	
		/// <summary>
		/// Represents the source nodes involved in the insert operation.
		/// </summary>
		public NodeCollection SourceNodes
		{
			get
			{
				return this.sourceNodes;
			}
		}
		
		/// <summary>
		/// Explicit interface implementation that returns the same collection as SourceNodes.
		/// </summary>
		INodeCollection IInsertEventArgs.SourceNodesIf
		{
			get
			{
				return this.SourceNodes;
			}
		}
	
		/// <summary>
		/// Represents the target nodes involved in the insert operation.
		/// </summary>
		public NodeCollection TargetNodes
		{
			get
			{
				return this.targetNodes;
			}
		}
		
		/// <summary>
		/// Explicit interface implementation that returns the same collection as TargetNodes.
		/// </summary>
		INodeCollection IInsertEventArgs.TargetNodesIf
		{
			get
			{
				return this.TargetNodes;
			}
		}
	
		/// <summary>
		/// Represents the parent node in which the source nodes need to be inserted or null for the root node.
		/// </summary>

		public Node Parent
		{
			get
			{
				return this.parent;
			}
			// The parent can be reassigned after the event is constructed. TargetIndex checks its
			// range against the parent current at the time TargetIndex is set, so assign Parent
			// first.
			set
			{
				this.parent = value;
			}
		}

		INode IInsertEventArgs.ParentIf
		{
			get
			{
				return this.Parent;
			}
			set
			{
				// A value that is not a Node becomes null through the cast rather than raising an
				// error, which the getter then reports as the root.
				this.Parent = value as Node;
			}
		}

		/// <summary>
		/// Indicates whether the operation is a copy or move operation, cut or paste.
		/// </summary>
		public virtual bool Move
		{
			get
			{
				return this.move;
			}
		}
	
		/// <summary>
		/// Represents the target position (index).
		/// </summary>
		public virtual int TargetIndex
		{
			get
			{
				return this.targetIndex;
			}
			set
			{
				// Values below -1 are rejected while -1 itself is accepted, so -1 stays available
				// as a target index alongside the real positions 0 and up.
				if (value < -1)
				{
					throw new ArgumentOutOfRangeException("value");
				}
			
				// The upper bound depends on where the nodes go. With no parent the limit is the
				// node count of the source, and it is only checked when a source exists. With a
				// parent the limit is that parent's child count, so for a parent with 3 children
				// the accepted values are -1, 0, 1 and 2.
				if (this.parent == null)
				{
					// When both parent and source are null, any value of -1 or more is accepted
					// because there is no count to compare against.
					if (source != null && value >= source.Nodes.Count)
					{
						throw new ArgumentOutOfRangeException("value");
					}
				}
				else if (value >= this.parent.Nodes.Count)
				{
					throw new ArgumentOutOfRangeException("value");
				}
			
				// The field is only written once every range check has passed, so a rejected value
				// leaves the previous index in place.
				this.targetIndex = value;
			}
		}

		/// <summary>
		/// Indicates whether a DnD operation or Cut/Paste (true) or an Insert/Drag-Drop (false).
		/// </summary>
		public virtual bool MoveUpDown
		{
			get
			{
				return this.moveUpDown;
			}
		}
	}

	/// <summary>
	/// Wrapper for key events in order to avoid middleware type mismatch.
	/// </summary>
	[Guid("23F85190-9DC9-47e7-AE51-0FE84D34EFF2")]
	[ClassInterface(ClassInterfaceType.None)]
	public class KeyEventArgs : EventArgs, IKeyEventArgs
	{
		/// <summary>
		/// Build a wrapper instance from a standard key event argument.
		/// </summary>
		/// <param name="e">A key event argument as defined in the current version of .NET.</param>
		public KeyEventArgs(System.Windows.Forms.KeyEventArgs e)
		{
			// A null argument is rejected here so that every property below can read the wrapped
			// arguments without a null check.
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			this.innerArgs = e;
		}

		/// <summary>
		/// Indicates whether the ALT key was pressed or not.
		/// </summary>
		public virtual bool Alt
		{
			get
			{
				return this.innerArgs.Alt;
			}
		}

		/// <summary>
		/// Indicates whether the CTRL key was pressed or not.
		/// </summary>
		public virtual bool Control
		{
			get
			{
				return this.innerArgs.Control;
			}
		}

		/// <summary>
		/// Indicates whether the SHIFT key was pressed or not.
		/// </summary>
		public virtual bool Shift
		{
			get
			{
				return this.innerArgs.Shift;
			}
		}

		/// <summary>
		/// Represents the key code of the key that was pressed without information about modifiers.
		/// </summary>
		public virtual System.Windows.Forms.Keys KeyCode
		{
			get
			{
				return this.innerArgs.KeyCode;
			}
		}

		/// <summary>
		/// Represents the key combination of all pressed keys.
		/// </summary>
		public virtual System.Windows.Forms.Keys KeyData
		{
			get
			{
				return this.innerArgs.KeyData;
			}
		}

		/// <summary>
		/// Represents the pressed modifier combination (alt, shift, control).
		/// </summary>
		public virtual System.Windows.Forms.Keys Modifiers
		{
			get
			{
				return this.innerArgs.Modifiers;
			}
		}

		/// <summary>
		/// Represents the key value.
		/// </summary>
		public virtual int KeyValue
		{
			get
			{
				return this.innerArgs.KeyValue;
			}
		}

		/// <summary>
		/// This holds the framework key arguments, and every property reads from it on each access,
		/// so it always reflects their current state.
		/// </summary>
		private System.Windows.Forms.KeyEventArgs innerArgs;
	}

	/// <summary>
	/// Event arguments class for <see cref="ITreeView.CompareNodes"/> event.
	/// </summary>
	[Guid("C353A455-FC97-436a-9CC6-A722EB410C77")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CompareNodesEventArgs : EventArgs, ICompareNodesEventArgs
	{
		private Node left;
		private Node right;
		private int column;
		private int result;
	
		/// <summary>
		/// Initializes a new instance of class <see cref="CompareNodesEventArgs"/>.
		/// </summary>
		public CompareNodesEventArgs(Node left, Node right, int column)
		{
			// Both operands are checked before the column, so a call with a null left node reports
			// "left" even if the other arguments are also invalid.
			if (left == null)
			{
				throw new ArgumentNullException("left");
			}

			this.left = left;
		
			if (right == null)
			{
				throw new ArgumentNullException("right");
			}

			this.right = right;
			
			// Column 0 is accepted; only negative columns are rejected.
			if (column < 0)
			{
				throw new ArgumentOutOfRangeException("column");
			}

			this.column = column;
			// The result starts at 0, so if no handler sets it the two nodes compare as equal.
			this.result = 0;
		}
	
		/// <summary>
		/// Represents the left operand of the comparison.
		/// </summary>
		public Node LeftNode
		{
			get
			{
				return this.left;
			}
		}

		/// <summary>
		/// This returns the field directly, which is the same object LeftNode returns.
		/// </summary>
		INode ICompareNodesEventArgs.LeftNodeIf
		{
			get
			{
				return this.left;
			}
		}

		/// <summary>
		/// Represents the right operand of the comparison.
		/// </summary>
		public Node RightNode
		{
			get
			{
				return this.right;
			}
		}

		/// <summary>
		/// This returns the field directly, which is the same object RightNode returns.
		/// </summary>
		INode ICompareNodesEventArgs.RightNodeIf
		{
			get
			{
				return this.right;
			}
		}

	
		/// <summary>
		/// Index of the column the user has clicked
		/// </summary>
		public virtual int Column
		{
			get
			{
				return this.column;
			}
		}
	
		/// <summary>
		/// Represents the result of the comparison of the left and right operand; -1 for left is smaller, +1 for left is greater and 0 for left and right are equal.
		/// </summary>
		public virtual int Result
		{
			get
			{
				return this.result;
			}
			// The value is stored as given, with no clamping to -1, 0 or +1.
			set
			{
				this.result = value;
			}
		}
	}

	/// <summary>
	/// Event arguments class for <see cref="ITreeView.ToolTip"/> event.
	/// </summary>
	[Guid("5A4B5A45-59AC-4e5c-813A-05F2083C4B56")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ToolTipEventArgs : EventArgs, IToolTipEventArgs
	{
		private Node node;
		private int row;
		private int column;
		private string text;
		
		/// <summary>
		/// Initializes a new instance of class <see cref="ToolTipEventArgs"/>.
		/// </summary>
		public ToolTipEventArgs(Node node, int row, int column)
		{
			// The text stays null until a handler assigns one.
			this.node = node;
			this.row = row;
			this.column = column;
		}
		
		/// <summary>
		/// Represents the tree view node whose tooltip is to be displayed.
		/// </summary>
		public Node Node
		{
			get
			{
				return this.node;
			}
		}

		/// <summary>
		/// Explicit interface implementation that returns the same node as Node.
		/// </summary>
		INode IToolTipEventArgs.NodeIf
		{
			get
			{
				return this.Node;
			}
		}
	
		/// <summary>
		/// Represents the row (visual tree view position) of the node whose tooltip is to be displayed.
		/// </summary>
		public virtual int Row
		{
			get
			{
				return this.row;
			}
		}
		
		/// <summary>
		/// Represents the column of the node whose tooltip is to be displayed.
		/// </summary>
		public virtual int Column
		{
			get
			{
				return this.column;
			}
		}
	
		/// <summary>
		/// Represents the text to be displayed.
		/// </summary>
		public virtual string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}
	}

	/// <summary>
	/// Event arguments class for <see cref="ITreeView.ColumnClick"/> event.
	/// </summary>
	[Guid("230FF63A-566C-43a0-8599-43B8691A3E20")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ColumnEventArgs : EventArgs, IColumnEventArgs
	{
		private int column;
	
		/// <summary>
		/// Initializes a new instance of class <see cref="ColumnEventArgs"/>.
		/// </summary>
		public ColumnEventArgs(int column)
		{
			this.column = column;
		}
	
		/// <summary>
		/// Index of the column the user has clicked
		/// </summary>
		public virtual int Column
		{
			get
			{
				return this.column;
			}
		}
	}

	/// <summary>
	/// Event arguments class for <see cref="ITreeView.GetNode"/> event.
	/// </summary>
	[Guid("283B3790-F818-4820-9D9E-F7C331C634FB")]
	[ClassInterface(ClassInterfaceType.None)]
	public class VirtualNodeEventArgs : EventArgs, IVirtualNodeEventArgs
	{
		private Node node;
		private int row;

		/// <summary>
		/// Initializes a new instance of class <see cref="VirtualNodeEventArgs"/>.
		/// </summary>
		public VirtualNodeEventArgs(int row)
		{
			// The node starts as null and stays that way unless a handler assigns one for the
			// requested row.
			this.node = null;
			this.row = row;
		}
	
		/// <summary>
		/// Represents the tree view node supplied for the requested row.
		/// </summary>
		public Node Node
		{
			get
			{
				return this.node;
			}
			set
			{
				this.node = value;
			}
		}

		/// <summary>
		/// The interface setter goes through the Node property, so both views of the node stay in
		/// step.
		/// </summary>
		INode IVirtualNodeEventArgs.NodeIf
		{
			get
			{
				return this.Node;
			}
			set
			{
				// A value that is not a Node becomes null through the cast, which reads back the
				// same as a row that was never supplied.
				this.Node = value as Node;
			}
		}
	
		/// <summary>
		/// Represents the requested row (visual tree view position).
		/// </summary>
		public virtual int Row
		{
			get
			{
				return this.row;
			}
		}
	}

	/// <summary>
	/// Event arguments for clipboard events.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class ClipboardEventArgs : EventArgs
	{
		private DataObject dataObject;

		/// <summary>
		/// Initializes a new instance of class <see cref="ClipboardEventArgs"/>.
		/// </summary>
		public ClipboardEventArgs(DataObject dataObject)
		{
			// The data object is stored as given and may be null.
			this.dataObject = dataObject;
		}

		/// <summary>
		/// The data object associated with the event.
		/// </summary>
		public DataObject DataObject
		{
			get
			{
				return this.dataObject;
			}
		}
	}
}
