/*
 * Exposes one cell of a tree node to accessibility clients as a Cell-role object with no children.
 * The constructor caches the row's identifying text and the cell's display text, and the Name and
 * Value getters build their answers from those cached strings. Bounds, Select, DoDefaultAction and
 * the Value setter go back to the owner control and the node each time they run. The parent
 * accessible object passed in is returned unchanged as Parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MIVEZA.TreeView
{
	/// <summary>
	/// Summary description for CellAccessibleObject.
	/// </summary>
	internal class CellAccessibleObject : AccessibleObject
	{

        private Control treeView;
		private AccessibleObject node;
		private Node parentNode;
		private int cellIndex;
		private string cell;
		private string nodeName;

		public CellAccessibleObject(Control owner, Node prtNode, AccessibleObject nd, int cellIdx)
		{
			this.treeView = owner;
			this.node = nd;
			this.parentNode = prtNode;
			this.cellIndex = cellIdx;

            Control control = owner;
			object objRIdx = null;
            // When the row-identifying column lies beyond this node's cells, the lookup is skipped
            // and nodeName stays empty rather than indexing out of range.
            if (control.RowIdentifyingColumnIndex < prtNode.Cells.Count)
                objRIdx = prtNode.Cells[control.RowIdentifyingColumnIndex];

			// Only a string value becomes the row name; any other type, or null, leaves it empty.
			if (objRIdx != null && objRIdx.GetType().Name == "String")
				this.nodeName = (string)prtNode.Cells[control.RowIdentifyingColumnIndex];
			else
				this.nodeName = "";

			// Unlike the row-identifying column, cellIndex is not range-checked here, so callers
			// must pass an index within Cells.
			object obj = prtNode.Cells[cellIndex];
			// Display text mapping: null gives "empty", a string is used as is, and a value type
			// uses ToString (an int 42 gives "42"). Any other reference type gives "Type" plus its
			// type name, so a Bitmap gives "TypeBitmap".
			if(obj == null)
				cell = "empty";
			else if (obj.GetType().Name == "String")
				cell = (string)prtNode.Cells[cellIndex];
			else if (obj.GetType().IsValueType)
				cell = prtNode.Cells[cellIndex].ToString();
			else
				cell = "Type" + obj.GetType().Name;
			
		}

		public override AccessibleRole Role
		{
			get { return AccessibleRole.Cell; }
		}

		public override AccessibleStates State
		{
			get
			{
				// The cell reports Selected only when its index equals the control's EditColumn,
				// whatever the row's own selection state.
				AccessibleStates selstate = AccessibleStates.Sizeable | AccessibleStates.Focusable | AccessibleStates.Selectable;

				Control tv = this.treeView;
				if(tv != null)
					selstate = (cellIndex != tv.EditColumn) ? 
						selstate :
						AccessibleStates.Selected | AccessibleStates.Sizeable | AccessibleStates.Focusable | AccessibleStates.Selectable;
				return selstate ;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				Control tv = this.treeView;
				if(tv!= null)
				{
					Node nd = this.parentNode;
					if (nd != null)
					{
						// The cell rectangle is treated as client-relative and moved to screen
						// coordinates with the same size.
						Rectangle rect = nd.GetCellRectangle(cellIndex,true);
						Size sz = new Size(rect.Width , rect.Height);
						Point pt = new Point(rect.X , rect.Y);
						Point pt2 = this.treeView.PointToScreen(pt);
						Rectangle absRect = new Rectangle(pt2, sz);
						return absRect;

					}

				}
				return Rectangle.Empty;
			}
		}
		public override string Value
		{
			// Returns the text cached by the constructor.
			get { return cell; }
			set 
			{	
				Control tv = this.treeView;
				if (tv != null)
				{
					Node nd = this.parentNode;
					if (nd != null)
						tv._SetCellText(nd.Index,   cellIndex, value);
				}
			}
		}
		/// <summary>
		/// With a column style the name is "BR_" + row name + "_" + header text. Without one the
		/// index is appended with no separator, so row "Alpha", column 2 gives "BR_Alpha2".
		/// </summary>
		public override string Name
		{
			get
			{
				Control tv = this.treeView;
				if (tv != null)
				{
					ColumnStyle colst = tv.ColumnStyles[cellIndex];
					if (colst != null)
						return "BR_" + nodeName + "_" + colst.HeaderText;

				}
				return "BR_" + nodeName + cellIndex;   
		    }
		}

		public override AccessibleObject Parent
		{
			get { return this.node; }
		}

		public override string DefaultAction
		{
			get { return "Edit"; }
		}

		public override int GetChildCount()
		{
			return 0;
		}

		public override AccessibleObject GetChild(int index)
		{
			return null;
		}

		/// <summary>
		/// The selection flags are ignored: the row is scrolled into view and selected, then
		/// EditColumn is set so State reports this cell as Selected.
		/// </summary>
		public override void Select(AccessibleSelection selection)
		{
			Control tv = this.treeView;
			if (tv != null)
			{
				Node nd = this.parentNode;
				if (nd != null)
				{
					nd.EnsureVisible();
					parentNode.Select(false);
					tv.EditColumn = cellIndex;
				}
			}
		}

		/// <summary>
		/// Selecting first points EditColumn at this cell before RenameClicked is called on the
		/// node, in line with the "Edit" default action.
		/// </summary>
		public override void DoDefaultAction(){
			this.Select(AccessibleSelection.TakeFocus | AccessibleSelection.TakeSelection);

            Control tv = this.treeView;
            if (tv != null)
                tv.RenameClicked(this.parentNode, null);

		}

	}
}
