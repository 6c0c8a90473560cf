using System;
using System.Collections;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO.Compression;
using System.Xml.Serialization;

namespace MIVEZA.TreeView
{
	#region ClipboardData
	/// <summary>
	/// Marked serializable so the copied nodes can be placed on the clipboard.
	/// </summary>
	[Serializable]
	[ComVisible(false)]
	public class ClipboardData
	{
		/// <summary>
		/// In order to check if this is ok to copy the attributes (like Node.subNodes)
		/// </summary>
		/// <remarks>Is only necessary to distinguish a copy within the same TreeView instance
		/// from a copy between two instances.</remarks>
		private int sourceHandle;
		/// <remarks>May not be null</remarks>
		private NodeCollection nodes;
		/// <remarks>May be null</remarks>
		private ArrayList parentPositions;

		public ClipboardData(int sourceHandle, NodeCollection nodes, ArrayList parentPositions)
		{
			// Compared against the receiving control's handle to tell a copy within one control
			// from a copy between two controls.
			this.sourceHandle = sourceHandle;
			// Must not be null.
			this.nodes = nodes;
			// May be null.
			this.parentPositions = parentPositions;
		}

		public int SourceHandle
		{
			get{ return this.sourceHandle; }
		}

		public NodeCollection Nodes
		{
			get{ return this.nodes; }
		}

		public ArrayList ParentPositions 
		{
			get{ return this.parentPositions; }
		}
	}
	#endregion
	
	#region MultiCellEditItem
	[ComVisible(false)]
	public class MultiCellEditItem
	{
		/// <summary>
		/// The node that represents the row that was text edited.
		/// </summary>
		private Node node;
		/// <summary>
		/// The column that was text edited.
		/// </summary>
		private Int32 column;
		/// <summary>
		/// The cell text before text editing.
		/// </summary>
		private Object oldCell;
		/// <summary>
		/// The cell text after text editing.
		/// </summary>
		private Object newCell;
		/// <summary>
		/// Determines the number of replacements during a replace operation.
		/// </summary>
		private Int32 replaceCount;
	
		/// <summary>
		/// Constructs a new MultiCellEditItem using the specified node, column 
		/// and cell values.
		/// </summary>
		public MultiCellEditItem(Node node, Int32 column, Object oldCell, Object newCell)
		{
			// A node without a control is rejected the same as a null node, so every item can
			// reach the control hosting its row.
			if (node != null && node.Control != null)
			{
				this.node = node;

				// Checked after the node so a null node is reported before a bad column.
				if (column < 0)
					throw new ArgumentOutOfRangeException("column");
				this.column = column;

				this.oldCell = oldCell;
				this.newCell = newCell;
				// Starts at one because the item itself records a single replaced cell; callers
				// may raise it during a replace operation.
				this.replaceCount = 1;
			}
			else
				throw new ArgumentNullException("node");
		}

		/// <summary>
		/// Constructs a new MultiCellEditItem using the specified node, column 
		/// and previous cell value.
		/// </summary>
		public MultiCellEditItem(Node node, Int32 column, Object oldCell)
		{
			if (node != null && node.Control != null)
			{
				this.node = node;

				if (column < 0)
					throw new ArgumentOutOfRangeException("column");
				this.column = column;

				this.oldCell = oldCell;
				// NewCell stays null until the edit finishes and the setter supplies the new
				// value.
				this.newCell = null;
				this.replaceCount = 1;
			}
			else
				throw new ArgumentNullException("node");
		}

		/// <summary>
		/// The node that represents the row that was text edited.
		/// </summary>
		public Node Node
		{
			get {return node;}
		}

		/// <summary>
		/// The column that was text edited.
		/// </summary>
		public Int32 Column
		{
			get {return column;}
		}

		/// <summary>
		/// The cell text before text editing.
		/// </summary>
		public Object OldCell
		{
			get {return oldCell;}
		}

		/// <summary>
		/// The cell text after text editing.
		/// </summary>
		public Object NewCell
		{
			get {return newCell;}
			set {newCell = value;}
		}

		/// <summary>
		/// Determines the number of replacements during a replace operation.
		/// </summary>
		public Int32 ReplaceCount
		{
			get {return replaceCount;}
			set {replaceCount = value;}
		}
	}
	#endregion
}
