/*
 * Root accessible object for the tree view control in the Outline role, whose children are the
 * top-level nodes. GetChild builds a node accessible object per call with a null parent. HitTest
 * maps a point through the control to a row and column and returns a new cell accessible object
 * for that cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MIVEZA.TreeView
{
	/// <summary>
	/// Summary description for TreeViewAccessibleObject.
	/// </summary>
	internal class TreeViewAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{
        private Control treeView;
		
		public TreeViewAccessibleObject(Control tree): base(tree)
		{
			treeView = tree;
		}

		public override AccessibleRole Role
		{
			get { return AccessibleRole.Outline; }
		}

		public override AccessibleStates State
		{
			get
			{
				return AccessibleStates.Selectable;
			}
		}

        public override Rectangle Bounds
        {
            get 
            {
                if (treeView != null)
				{
					// The control's client origin is converted to screen coordinates and paired
					// with the control's full size.
					Point pt = new Point(); pt.X = 0; pt.Y = 0;
					Size sz = treeView.Size;
					Point pt2 = treeView.PointToScreen(pt);

					Rectangle absRect = new Rectangle(pt2, sz);

					return absRect; 
				}
				else
					return Rectangle.Empty;

            }
        }

		/// <summary>
		/// Gives "BR_" plus the control's name, or just "BR_" when there is no control.
		/// </summary>
		public override string Name
		{
			get 
			{ 
				string nm = "";
				Control control = this.treeView;
				if (control != null)
					nm = "BR_" + control.Name;
				else 
					nm = "BR_" + nm;

				return nm;
			}
		}

		public override AccessibleObject Parent
		{
			get 
            {
                Control control = this.treeView;
                if (control != null && control.Parent != null) 
				    return this.treeView.Parent.AccessibilityObject;
                else 
                    return null;
            }
		}

		public override int GetChildCount()
		{
			Control control = this.treeView;
            if (control != null) 
                return control.Nodes.Count;
            else 
                return 0;
		}

        public override AccessibleObject GetChild(int index)
		{
			Control control = this.treeView;
			// Indexes outside the top-level node range, negatives included, return null.
			if (control != null && index >= 0 && index < control.Nodes.Count)
			    return new NodeAccessibleObject(this.treeView, null, control.Nodes[index]);
                
            return null;	
		}
			
		public override AccessibleObject HitTest(int x, int y)
		{
			Control control = this.treeView;
            if (control != null) 
			{
				Point pt = new Point(x, y);
				// The point is passed on as received; the result's X is used as the column index
				// and its Y as the row index.
				Point ptc = control.GetCellFromPoint(pt);
				
				Node nd = this.treeView.GetNodeByIndex(ptc.Y);
				return new CellAccessibleObject(this.treeView, nd, this, ptc.X);
			}
            return null;
		}
	}
}
