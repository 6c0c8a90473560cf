/*
 * Records one edit of one cell on a tree node as an undoable command. It holds the column, the
 * cell value before and after, and a creation time that goes into every event it raises. Redo
 * writes the new value and Undo writes the old one. Each raises a validating event on the node's
 * control, writes the cell, then raises an edited event, and writes the previous value back if
 * that event is cancelled. The parameterless constructor leaves the command unbound until Init
 * supplies a node, and Init may do so only once.
 */
namespace MIVEZA.TreeView
{
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using MIVEZA.Forms;
using MIVEZA.Files;
using Microsoft.Win32;




/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/overview/*' />
[Guid("EDB7D26A-5AFB-4ef0-8A27-7CF77DE41D19")]
[ClassInterface(ClassInterfaceType.None)]
public class CellEditCommand : ICommand, ICellEditCommand
{
	private Node node;
	private int  column;
	/// <summary>
	/// The trigger that Redo's events report. It starts as User or Implicite and becomes Redo once
	/// a Redo gets past validation and parsing.
	/// </summary>
	private OperationTrigger redoTrigger;
	private Object oldCell;
	/// <summary>
	/// May stay null until the first Redo, which fills it from the validating event's NewCell or
	/// Text.
	/// </summary>
	private Object newCell;
	/// <summary>
	/// Set once at construction. It is not reset by Init, and every event args object this command
	/// creates carries it.
	/// </summary>
	private DateTime creationTime;




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/CellEditCommand(Node,int,object,object,bool)/*' />
	public CellEditCommand(Node node, int column, Object oldCell, Object newCell, Boolean implicite) {
		// A node without a control is rejected too, because Undo and Redo dereference node.Control
		// without checking it.
		if (node == null || node.Control == null)
			throw new ArgumentNullException("node");
		this.node = node;

		if (column < 0)
			throw new ArgumentOutOfRangeException("column");
		this.column = column;

		this.oldCell = oldCell;
		this.newCell = newCell;

		this.creationTime = DateTime.Now;

		// When implicite is true, the first Redo reports Implicite and does not mark the command
		// stack as modified.
		if (implicite)
			this.redoTrigger = OperationTrigger.Implicite;
		else
			this.redoTrigger = OperationTrigger.User;
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/CellEditCommand(Node,int,object,object)/*' />
	public CellEditCommand(Node node, int column, Object oldCell, Object newCell) {
		if (node == null || node.Control == null)
			throw new ArgumentNullException("node");
		this.node = node;

		if (column < 0)
			throw new ArgumentOutOfRangeException("column");
		this.column = column;

		this.oldCell = oldCell;
		this.newCell = newCell;

		this.creationTime = DateTime.Now;
		this.redoTrigger = OperationTrigger.User;
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/CellEditCommand(Node,int,object)/*' />
	public CellEditCommand(Node node, int column, Object oldCell) {
		if (node == null || node.Control == null)
			throw new ArgumentNullException("node");
		this.node = node;

		if (column < 0)
			throw new ArgumentOutOfRangeException("column");
		this.column = column;

		this.oldCell = oldCell;
		// With newCell left null, Redo takes the new value from the edit control text and the
		// validating event.
		this.newCell = null;

		this.creationTime = DateTime.Now;
		this.redoTrigger = OperationTrigger.User;
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/CellEditCommand()/*' />
	public CellEditCommand() {
		this.node    = null;
		// A null node and column -1 mark a command that is not yet bound; Init checks only the
		// node.
		this.column  = -1;
		this.oldCell = null;
		this.newCell = null;

		this.creationTime = DateTime.Now;
		this.redoTrigger = OperationTrigger.User;
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/CreationTime/*' />
	public DateTime CreationTime {
		get { return this.creationTime; }
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/Init(INode,int,string,string)/*' />
	public virtual void Init(INode node, int column, String oldText, String newText) {
		// An INode that is not a Node becomes null here, and the typed overload then throws
		// ArgumentNullException.
		this.Init(node as Node, column, oldText, newText);
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/Init(Node,int,String,String)/*' />
	public void Init(Node node, int column, String oldText, String newText) {
		// A command already bound to a node, by a constructor, an earlier Init or the Node setter,
		// cannot be rebound.
		if (this.node != null) throw new InvalidOperationException();
		if (node == null || node.Control == null) throw new ArgumentNullException("node");

		this.node = node;

		if (column < 0)
			throw new ArgumentOutOfRangeException("column");
		this.column = column;

		// The texts are stored as the cell values, so Undo and Redo write strings into the cell.
		this.oldCell = oldText;
		this.newCell = newText;
	}




														/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/Node/*' />
														public Node Node {
														   get { return this.node; }
														   set { this.node = value; }
														}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/undo/*' />
	public virtual Boolean Undo() {
		// A null old cell is shown to handlers as an empty string.
		string oldText = "";
		if (oldCell != null)
			oldText = oldCell.ToString();

		// fire cellValidating event
		CellValidatingEventArgs validatingEventArgs = new CellValidatingEventArgs(this.creationTime,
						OperationTrigger.Undo, node, column, oldText);
		// If a handler cancels, nothing has changed yet and Undo returns false.
		node.Control.OnCellValidating(validatingEventArgs);
		if (validatingEventArgs.Cancel)
			return false;

		node.SetCell(column, oldCell, true);

		string newText = "";
		if (newCell != null)
			newText = newCell.ToString();

		// fire cellEdited event
		Rectangle rectangle = Rectangle.Empty;
		// The rectangle stays empty when no edit control is open; otherwise it copies the edit
		// control's bounds.
		if (node.Control.EditControl != null) {
			Point location = node.Control.EditControl.Location;
			rectangle.Location = location;
			Size size = node.Control.EditControl.Size;
			rectangle.Size = size;
		}
		// On undo, the edited event carries the text being replaced, which is the new value.
		CellEditEventArgs cellEditEventArgs = new CellEditEventArgs(this.creationTime, OperationTrigger.Undo, node, column,
						node.Control.EditControl, rectangle, newText);
		node.Control.OnCellEdited(cellEditEventArgs);
		
		// A cancelled edited event puts the new value back, so the cell ends unchanged and Undo
		// returns false.
		if (cellEditEventArgs.Cancel) {
			node.SetCell(column, newCell, true);
		}
		else {

			// check for order restoration
			String newText2;
			if (oldCell != null) {
				newText2 = oldCell.ToString();
			}
			else {
				newText2 = oldText;
			}
			// The sort is restored only when the text really changed and the column has a style
			// with an active sort state. For example, "b" becoming "a" in a sorted column triggers
			// it; a column index at or beyond ColumnStyles.Count skips it.
			if (!newText.Equals(newText2) && column < node.Control.ColumnStyles.Count) {
				ColumnStyle columnStyle = node.Control.ColumnStyles[column];
				if (columnStyle != null && columnStyle.SortState != SortState.None)
					node.Control._RestoreSortState();
			}

			// update horizontal scroll extent
			if (node.Control.OpenEnded && column == Module1.SftTree_GetLastDisplayColumn(node.Control.HwndTree.ToInt32()))
				Module1.SftTree_RecalcHorizontalExtent(node.Control.HwndTree.ToInt32());
		}

		return !cellEditEventArgs.Cancel;
	}




	/// <include file='TreeView.xdoc' path='TreeView/docs[@type="CellEditCommand"]/redo/*' />
	public virtual Boolean Redo() {
		// Where the new text comes from, in order: newCell if set, else the open edit control's
		// text, else an empty string.
		String newText = "";
		if (newCell != null)
			newText = newCell.ToString();
		else if (node.Control.EditControl != null) {
			// implicite OK translates here => apply text from edit control to
			// undo stack
			newText = node.Control.EditControl.Text;
			// In multi-line cells, bare "\n" breaks become "\r\n", but only when the text contains
			// no '\r' at all. So "a\nb" becomes "a\r\nb", while "a\r\nb\nc" is left as it is.
			if (newText.Length > 0 && node.Control.MultiLineCells == true) {
				String src = "\n";
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				sb.Append('\r');
				sb.Append('\n');
				String dest = sb.ToString();
				if (((String)newText).IndexOf('\r') < 0)
					newText = newText.Replace(src, dest);
			}
		}

		// fire cellValidating event
		CellValidatingEventArgs validatingEventArgs = new CellValidatingEventArgs(this.creationTime,
						this.redoTrigger, node, column, newText);
		// The event reports redoTrigger, so the first call shows User or Implicite and later calls
		// show Redo.
		node.Control.OnCellValidating(validatingEventArgs);
		if (validatingEventArgs.Cancel)
			return false;

		// Filled only on the first Redo. A validating handler can supply an object through NewCell
		// or change Text, and later Redo calls reuse the stored value.
		if (newCell == null) {
			if (validatingEventArgs.NewCell != null)
				newCell = validatingEventArgs.NewCell;
			else
				newCell = validatingEventArgs.Text;
		}

		IParseable parseable = node.Control.EditControl as IParseable;
		if (parseable != null) {
			// When the edit control parses its input and fails, an error box is shown and Redo
			// returns false before the cell is written. newCell has already been assigned by then.
			if (parseable.Parse() == false) {
				MessageBox.Show(parseable.Message, parseable.MessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		node.SetCell(column, newCell, true);

		// fire cellEdited event
		string oldText = "";
		if (oldCell != null)
			oldText = oldCell.ToString();

		// Saves the stack's Modified flag before a user edit sets it, so a cancelled edit can
		// clear it again.
		bool modified = false;
		if (this.redoTrigger == OperationTrigger.User) {
			modified = node.Control.CommandStack.Modified;
			node.Control.CommandStack.Modified = true;
		}

		Rectangle rectangle = Rectangle.Empty;
		if (node.Control.EditControl != null) {
			Point location = node.Control.EditControl.Location;
			rectangle.Location = location;
			Size size = node.Control.EditControl.Size;
			rectangle.Size = size;
		}
		CellEditEventArgs cellEditEventArgs = new CellEditEventArgs(this.creationTime, this.redoTrigger, node, column,
						node.Control.EditControl, rectangle, oldText);
		node.Control.OnCellEdited(cellEditEventArgs);
		
		// Cancelling restores the old cell value, and clears Modified if it was clear before this
		// Redo.
		if (cellEditEventArgs.Cancel) {
			node.SetCell(column, oldCell, true);
			if (modified == false) {
				if (node.Control != null && node.Control.CommandStack.Modified)
					node.Control.CommandStack.Modified = false;
			}
		}
		else {
            if (node.Control != null)
            {
                // check for order restoration
                if (!oldText.Equals(newCell.ToString()) && node.Control.ColumnStyles != null)
                {
                    // Same sort restoration rule as in Undo: only when the text changed and the
                    // column's style is sorted.
                    int c = column;
                    if (c < node.Control.ColumnStyles.Count)
                    {
                        ColumnStyle columnStyle = node.Control.ColumnStyles[c];
                        if (columnStyle != null && columnStyle.SortState != SortState.None)
                            node.Control._RestoreSortState();
                    }
                }

                // update horizontal scroll extent (_contineEditing was set)
                if (node.Control.OpenEnded && node.Control.HwndTree != IntPtr.Zero)
                {
                    if (column == Module1.SftTree_GetLastDisplayColumn(node.Control.HwndTree.ToInt32()))
                    {
                        // _continueEditing is forced to true only during the extent recalculation,
                        // then set back to its previous value.
                        bool oldVal = node.Control._continueEditing;
                        node.Control._continueEditing = true;
                        Module1.SftTree_RecalcHorizontalExtent(node.Control.HwndTree.ToInt32());
                        node.Control._continueEditing = oldVal;
                    }
                }
            }
		}

		// Set even when the edited event was cancelled, as long as validation and parsing passed.
		this.redoTrigger = OperationTrigger.Redo;

		return !cellEditEventArgs.Cancel;
	}




}

}
