/*
 * Exposes one tree node as an OutlineItem whose accessible children are its child nodes followed
 * by its cells. Child and cell counts are taken in the constructor, so GetChildCount and GetChild
 * work from that snapshot. GetChild builds a new node or cell accessible object on every call and
 * passes itself as the parent. Name and Value read the row-identifying column text at the moment
 * they are asked.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MIVEZA.TreeView
{
	/// <summary>
	/// Summary description for NodeAccessibleObject.
	/// </summary>
	internal class NodeAccessibleObject : AccessibleObject
	{
		private Control treeView;
        private AccessibleObject parent;
        private Node node;
		private int cellCt;
		private int nodeCt;

		public NodeAccessibleObject(Control owner, AccessibleObject prt, Node nd)
		{
			this.treeView = owner;
			this.parent = prt;
			this.node  = nd;
			if (nd != null) 
			{
                // Counts are fixed here, and a null collection counts as zero.
                cellCt = (node.Cells != null) ? node.Cells.Count : 0;
                nodeCt = (node.Nodes != null) ? node.Nodes.Count : 0;
            } 
			else 
			{
                cellCt = 0;
                nodeCt = 0;
            }
		}
		public override AccessibleRole Role
		{
			get { return AccessibleRole.OutlineItem; }
		}

		public override AccessibleStates State
		{
			get
			{
				AccessibleStates selstate = AccessibleStates.Focusable | AccessibleStates.Selectable;
				
				selstate = (this.node.IsSelected == false) ? 
					selstate :
					AccessibleStates.Selected | AccessibleStates.Focusable | AccessibleStates.Selectable;

				return selstate ;
			}
		}

		public override Rectangle Bounds
		{
			get
			{
				// The node's location is converted from client to screen coordinates and keeps the
				// node's size.
				Point pt = node.Location;
				Size sz = node.Size;
				Point pt2 = this.treeView.PointToScreen(pt);

				Rectangle absRect = new Rectangle(pt2, sz);

				return absRect; 
			}
		}

		public override string Name
		{
			get 
			{
				Node nd = this.node;
				if (nd != null)
				{
					string nm = "";
					Control control = this.treeView;
					// An out-of-range row-identifying column or empty text falls back to "empty
					// node", so row text "Alpha" gives "BR_Alpha".
					if(control.RowIdentifyingColumnIndex < cellCt)
						nm = nd.GetText(control.RowIdentifyingColumnIndex);
			
					if (nm == "")
						nm = "empty node";

					return "BR_" + nm;

				}
				else
					return "BR_" + "null node";
			}
		}

		public override string Value
		{
			get
			{
				object objName;
				Control control = this.treeView;
                Node nd = this.node;
				// Returns "no value" when there is no node or the row-identifying column is beyond
				// the cached cell count.
				if (nd != null && control.RowIdentifyingColumnIndex < cellCt){
                    objName = nd.GetText(control.RowIdentifyingColumnIndex);
					return (string)objName;
				}
				return "no value";
			}
		}
		
		public override AccessibleObject Parent
		{
			get { return parent; }
		}

		public override int GetChildCount()
		{
			return cellCt + nodeCt;
		}

		public override AccessibleObject GetChild(int index)
		{
			Node nd = this.node;
			if (nd != null)
			{
				int ct = this.nodeCt;
				// Child nodes come first, then cells. With 2 child nodes and 3 cells, index 0–1
				// gives nodes, 2–4 give cells 0–2, and 5 gives null.
				if (index < ct)
				{
					return new NodeAccessibleObject(this.treeView, this, nd.Nodes[index]);
				}
				else if(index < (this.cellCt + ct))
					return new CellAccessibleObject(this.treeView, nd, this, index - ct);
			}
					
			return null;
		}

		/// <summary>
		/// The selection flags are ignored: the node is scrolled into view and then selected.
		/// </summary>
		public override void Select(AccessibleSelection selection)
		{
			Node nd = this.node;
			if (nd != null)
			{
				nd.EnsureVisible();
				this.node.Select(false);
			}
		}

		public override AccessibleObject HitTest(int x, int y)
		{
			return null;
		}
	}
}
