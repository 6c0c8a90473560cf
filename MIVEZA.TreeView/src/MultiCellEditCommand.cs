using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

using MIVEZA.Forms;

namespace MIVEZA.TreeView
{
	/// <summary>
	/// Represents a tree view command that modifies multiple cells from a single operation.
	/// </summary>
	[Guid("A71ACFE4-B1F1-493b-8B31-DCD5A2BFC2FC")]
	[ClassInterface(ClassInterfaceType.None)]
	public class MultiCellEditCommand : ICommand, IMultiCellEditCommand
	{
		/// <summary>
		/// Set to Implicite or User when built or by Init, and switched to Redo once Redo has run,
		/// so only the first Redo marks the command stack as modified.
		/// </summary>
		private OperationTrigger redoTrigger;
		private ArrayList items;
		private DateTime creationTime;
		private int editCount;

		/// <summary>
		/// Initializes a new instance of the <b>MultiCellEditCommand</b> class.
		/// </summary>
		/// <param name="implicite">
		/// <b>true</b> if this command is added as a result from user actions,
		/// such as select a node, expand a node or edit a expandable node; otherwise <b>false</b>.
		/// </param>
		public MultiCellEditCommand([MarshalAs(UnmanagedType.U1)]bool implicite)
		{
			// The same timestamp goes into every validating and edited event this command raises,
			// so handlers can group the events of one operation.
			DateTime _t1 = DateTime.Now; creationTime = _t1;
			if(implicite)
				redoTrigger = OperationTrigger.Implicite;
			else
				redoTrigger = OperationTrigger.User;

			items = new ArrayList();
			editCount = 0;
		}

		/// <summary>
		/// Initializes a new instance of the <b>MultiCellEditCommand</b> class.
		/// </summary>
		public MultiCellEditCommand()
		{
			DateTime _t2 = DateTime.Now; creationTime = _t2;

			redoTrigger = OperationTrigger.User;

			items = new ArrayList();
			editCount = 0;
		}

		/// <summary>
		/// Gets the last edit time.
		/// </summary>
		public DateTime CreationTime { get { return creationTime; } }

		/// <summary>
		/// Gets the edit item collection.
		/// </summary>
		public ArrayList Items { get { return items; } }

		/// <summary>
		/// Gets the edit item count successfully edited.
		/// </summary>
		public int EditCount { get { return editCount; } }

		/// <see cref="ICommand.Init"/>
		public virtual void Init([MarshalAs(UnmanagedType.U1)]bool implicite)
		{
			if(implicite)
				redoTrigger = OperationTrigger.Implicite;
			else
				redoTrigger = OperationTrigger.User;
		}

		/// <see cref="ICommand.Undo"/>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Undo()
		{
			// Counts only items whose validation was not cancelled; the return value is true only
			// when at least one replacement was restored.
			editCount = 0;
			for(int i = 0; i < items.Count; i++) {
				MultiCellEditItem item = items[i] as MultiCellEditItem;
				Debug.Assert(item != null);

				if (item != null)
				{
					// first raise cell validating event.
					string oldCell = "";
					if(item.OldCell != null)
						oldCell = item.OldCell.ToString();

					CellValidatingEventArgs cvea1 = new CellValidatingEventArgs(
						creationTime, 
						OperationTrigger.Undo,
						item.Node, 
						item.Column,
						oldCell);
					// A handler can cancel this item alone; the other items are still undone.
					item.Node.Control.OnCellValidating(cvea1);

					if(!cvea1.Cancel)
					{
						// Restores the old cell, then reports the new cell text as the edited
						// text, so the event carries the value being replaced.
						item.Node.SetCell(item.Column, item.OldCell, true);

						string text = "";
						if(item.NewCell != null)
							text = item.NewCell.ToString();

                        ColumnStyle style = item.Node.Control.ColumnStyles[item.Column];
                        if ((style != null) && (style.SortState != SortState.None))
                        {
                            // Setting a cell in a sorted column can move its row, so the sort
                            // order is reapplied before the edited event reports the edit
                            // rectangle.
                            item.Node.Control._RestoreSortState();
                        }
						Rectangle editRect = Rectangle.Empty;
						if(item.Node.Control.EditControl != null)
						{
							editRect.Location =	item.Node.Control.EditControl.Location;
							editRect.Size = item.Node.Control.EditControl.Size;
						}

						CellEditEventArgs cea1 = new CellEditEventArgs(
							creationTime, 
							OperationTrigger.Undo,
							item.Node, 
							item.Column,
							item.Node.Control.EditControl,
							editRect,
							text);
						item.Node.Control.OnCellEdited(cea1);

						editCount += item.ReplaceCount;
					}
				}
			}

			return (editCount > 0) ? true : false;
		}

		/// <see cref="ICommand.Redo"/>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Redo()
		{			
			// Items cancelled during validation are removed for good, so later undo and redo
			// passes skip them.
			editCount = 0;
			int count = items.Count;

			for(int i = 0; i < count; i++)
			{
				MultiCellEditItem item = items[i] as MultiCellEditItem;
				Debug.Assert(item != null);

				if(item != null)
				{					
					// first raise cell validating event.
					string newCell = "";
					// With no stored new value, the live editor text is validated instead, and
					// whatever the handler leaves in NewCell or Text becomes the stored value.
					if(item.NewCell != null)
						newCell = item.NewCell.ToString();
					else if (item.Node.Control.EditControl != null)
						newCell = item.Node.Control.EditControl.Text;

					CellValidatingEventArgs cvea1 = new CellValidatingEventArgs(
						creationTime, 
						redoTrigger,
						item.Node, 
						item.Column,
						newCell);
					item.Node.Control.OnCellValidating(cvea1);

					// Removing at i shifts the list, so i and the cached count both step back one
					// to keep the next item from being skipped.
					if(cvea1.Cancel) {
						items.RemoveAt(i);
						i--;
						count--;
						continue;
					}

					if (item.NewCell == null)
					{
						if (cvea1.NewCell != null)
							item.NewCell = cvea1.NewCell;
						else
							item.NewCell = cvea1.Text;
					}

					IParseable p = item.Node.Control.EditControl as IParseable;
					// A parse failure skips this item without removing it, so it adds nothing to
					// editCount and a later redo tries it again.
					if (p != null && !p.Parse())
					{
						// invalid input
						System.Windows.Forms.MessageBox.Show(p.Message, p.MessageTitle, 
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

						continue;
					}

					item.Node.SetCell(item.Column, item.NewCell, true);

					string text = "";
					if(item.OldCell != null)
						text = item.OldCell.ToString();
					
					ColumnStyle style = item.Node.Control.ColumnStyles[item.Column];
					if ((style != null) && (style.SortState != SortState.None)) {
						item.Node.Control._RestoreSortState();
					}

					Rectangle editRect = Rectangle.Empty;
					if(item.Node.Control.EditControl != null)
					{
						editRect.Location =	item.Node.Control.EditControl.Location;
						editRect.Size = item.Node.Control.EditControl.Size;
					}

					CellEditEventArgs cea1 = new CellEditEventArgs(
						creationTime, 
						redoTrigger, 
						item.Node, 
						item.Column,
						item.Node.Control.EditControl,
						editRect,
						text);
					item.Node.Control.OnCellEdited(cea1);

					editCount += item.ReplaceCount;

					// Only a user-triggered first run dirties the stack; implicit actions and
					// replays leave Modified alone.
					if (redoTrigger == OperationTrigger.User)
						item.Node.Control.CommandStack.Modified = true;
				}
			}

			// Later calls are replays, so validating and edited events report Redo rather than the
			// first trigger.
			redoTrigger = OperationTrigger.Redo;

			return (editCount > 0) ? true : false;
		}

		/// <summary>
		/// Adds a cell edit item into the command item collection.
		/// </summary>
		/// <param name="node">The node item to add into the command item collection.</param>
		/// <param name="column">The column index of the item to add.</param>
		/// <param name="oldText">The old text of the cell item identified by the node and column indexes.</param>
		/// <param name="newText">The new text of the cell item identified by the node and column indexes.</param>
		public void AddItem(Node node, int column, string oldText, string newText)
		{
			items.Add(new MultiCellEditItem(node, column, oldText, newText));
		}

		/// <see cref="ICommand.AddItemIf"/>
		public virtual void AddItemIf(INode node, int column, string oldText, string newText)
		{
			// A node that is not a Node is stored as null, which Undo and Redo would dereference.
			AddItem(node as Node, column, oldText, newText);
		}
	}
}
