/*
 * Implements the tree control's public operations: loading images into its cell, column header and
 * label image lists, building the context menu, expanding and collapsing, batching redraws,
 * printing, find and replace, sorting, and deselection. Native bitmap handles are cached in the
 * shared bitmapHandles table under string keys, and the Free* methods delete them. Printing state
 * lives in nextPrintRow, which BeginPrint and EndPrint reset around a run of PrintPage calls. Find
 * and replace skip pseudo columns that cannot be resized and have zero width. Replace works
 * through the same in-place editor a user would use, so edit validation still applies.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MIVEZA.Forms;

namespace MIVEZA.TreeView
{
	public partial class Control : UserControl, IControl
	{
		/// <summary>
		/// Loads a bitmap resource into the cell image list at index, appending when index is past
		/// the end. The native handle is cached under "R.&lt;resourceID&gt;", so a second call with
		/// the same resource reuses the cached handle instead of loading it again. Returns false if
		/// the resource cannot be loaded or converted. MakeTransparent uses the image's default
		/// transparent color.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool LoadCellBitmap(int index, IntPtr hInstance, int resourceID)
		{
			int bitmap;
			string key;
			key = string.Format("R.{0}", resourceID.ToString());
			if (bitmapHandles.ContainsKey((object)key))
			{
				bitmap = (int)(bitmapHandles[(object)key]);
			}
			else
			{
				// The resource ID is narrowed to 16 bits because it is passed as an integer
				// resource identifier, not as a name.
				bitmap = NativeMethods.LoadBitmapW(hInstance.ToInt32(), (ushort)resourceID);
				if (bitmap == 0)
				{
					return false;
				}

				bitmapHandles.Add((object)key, (object)bitmap);
			}

			if (bitmap == 0)
			{
				return false;
			}

			Bitmap image = Bitmap.FromHbitmap((IntPtr)bitmap);

			if (image == null)
			{
				return false;
			}
			image.MakeTransparent();

			if (index >= cellBitmapList.Images.Count)
			{
				cellBitmapList.Images.Add(image);
			}
			else
			{
				cellBitmapList.Images[index] = image;
				FreeCellBitmap(index);
			}

			return true;
		}

		/// <summary>
		/// Loads an icon resource at the current cell image size and stores it as a bitmap at
		/// index, or appends it when index is past the end. Returns false if the icon cannot be
		/// loaded or converted.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool LoadCellIcon(int index, IntPtr hInstance, int resourceID)
		{
			Bitmap image;
			int iconHandle;
			Icon icon;
			// Image type 1 asks for an icon. The requested width and height come from the image
			// list, so the icon's best matching size is chosen.
			iconHandle = NativeMethods.LoadImageW(hInstance.ToInt32(), (ushort)resourceID, 1, cellBitmapList.ImageSize.Width, cellBitmapList.ImageSize.Height, 0);
			if (iconHandle == 0)
			{
				return false;
			}

			icon = Icon.FromHandle((IntPtr)iconHandle);
			if (icon == null)
			{
				return false;
			}

			image = icon.ToBitmap();
			if (image == null)
			{
				return false;
			}

			image.MakeTransparent();

			if (index >= cellBitmapList.Images.Count)
			{
				cellBitmapList.Images.Add(image);
			}
			else
			{
				cellBitmapList.Images[index] = image;
				FreeCellBitmap(index);
			}

			// ToBitmap has already copied the pixels, so the native icon handle can be destroyed
			// here.
			NativeMethods.DestroyIcon(iconHandle);
			return true;
		}

		/// <summary>
		/// Later LoadColumnHeaderIcon calls read this size when they request icons.
		/// </summary>
		public virtual void SetColumnHeaderBitmapsSize(int width, int height)
		{
			Size size = new Size(width, height);
			this.columnHeaderBitmapList.ImageSize = size;
		}

		/// <summary>
		/// Works the same way as LoadCellBitmap, but for the column header list. Here the header
		/// handle under "H.&lt;index&gt;" is freed before the slot is overwritten.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool LoadColumnHeaderBitmap(int index, IntPtr hInstance, int resourceID)
		{
			int bitmap;
			string key;
			key = string.Format("R.{0}", resourceID.ToString());
			if (bitmapHandles.ContainsKey((object)key))
			{
				bitmap = (int)(bitmapHandles[(object)key]);
			}
			else
			{
				bitmap = NativeMethods.LoadBitmapW(hInstance.ToInt32(), (ushort)resourceID);
				if (bitmap == 0)
				{
					return false;
				}

				bitmapHandles.Add((object)key, (object)bitmap);
			}

			if (bitmap == 0)
			{
				return false;
			}

			Bitmap image = Bitmap.FromHbitmap((IntPtr)bitmap);

			if (image == null)
			{
				return false;
			}
			image.MakeTransparent();

			if (index >= columnHeaderBitmapList.Images.Count)
			{
				columnHeaderBitmapList.Images.Add(image);
			}
			else
			{
				FreeColumnHeaderBitmap(index);
				columnHeaderBitmapList.Images[index] = image;
			}

			return true;
		}

		/// <summary>
		/// Loads an icon at the header image size into the header image list, either replacing the
		/// image at index or appending.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool LoadColumnHeaderIcon(int index, IntPtr hInstance, int resourceID)
		{
			Bitmap image;
			int iconHandle;
			Icon icon;
			iconHandle = NativeMethods.LoadImageW(hInstance.ToInt32(), (ushort)resourceID, 1, columnHeaderBitmapList.ImageSize.Width, columnHeaderBitmapList.ImageSize.Height, 0);
			if (iconHandle == 0)
			{
				return false;
			}

			icon = Icon.FromHandle((IntPtr)iconHandle);
			if (icon == null)
			{
				return false;
			}

			image = icon.ToBitmap();
			if (image == null)
			{
				return false;
			}

			image.MakeTransparent();

			if (index >= columnHeaderBitmapList.Images.Count)
			{
				columnHeaderBitmapList.Images.Add(image);
			}
			else
			{
				FreeColumnHeaderBitmap(index);
				columnHeaderBitmapList.Images[index] = image;
			}

			NativeMethods.DestroyIcon(iconHandle);
			return true;
		}

		/// <summary>
		/// Sets the size that LoadLabelIcon requests for later icons.
		/// </summary>
		public virtual void SetLabelBitmapsSize(int width, int height)
		{
			Size size = new Size(width, height);
			this.labelBitmapList.ImageSize = size;
		}

		/// <summary>
		/// Works the same way as LoadCellBitmap, but for label images. When the label list first
		/// holds one image and the tree window exists, the list is registered with the native tree.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool LoadLabelBitmap(int index, IntPtr hInstance, int resourceID)
		{
			int bitmap;
			string key;
			key = string.Format("R.{0}", resourceID.ToString());
			if (bitmapHandles.ContainsKey((object)key))
			{
				bitmap = (int)(bitmapHandles[(object)key]);
			}
			else
			{
				bitmap = NativeMethods.LoadBitmapW(hInstance.ToInt32(), (ushort)resourceID);
				if (bitmap == 0)
				{
					return false;
				}

				bitmapHandles.Add((object)key, (object)bitmap);
			}

			if (bitmap == 0)
			{
				return false;
			}

			Bitmap image = Bitmap.FromHbitmap((IntPtr)bitmap);

			if (image == null)
			{
				return false;
			}
			image.MakeTransparent();

			if (index >= labelBitmapList.Images.Count)
			{
				labelBitmapList.Images.Add(image);
			}
			else
			{
				FreeLabelBitmap(index);
				labelBitmapList.Images[index] = image;
			}

			// The check for a count of exactly 1 means registration happens once, when the first
			// label image arrives. Later loads change images in a list that is already registered.
			if (hwndTree != IntPtr.Zero && labelBitmapList.Images.Count == 1)
			{
				RegisterLabelBitmaps();
			}

			return true;
		}

		/// <summary>
		/// Loads an icon into the label image list at the label image size. When it is the first
		/// label image and the tree window exists, RegisterLabelBitmaps is called.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool LoadLabelIcon(int index, IntPtr hInstance, int resourceID)
		{
			Bitmap image;
			int iconHandle;
			Icon icon;
			iconHandle = NativeMethods.LoadImageW(hInstance.ToInt32(), (ushort)resourceID, 1, labelBitmapList.ImageSize.Width, labelBitmapList.ImageSize.Height, 0);
			if (iconHandle == 0)
			{
				return false;
			}

			icon = Icon.FromHandle((IntPtr)iconHandle);
			if (icon == null)
			{
				return false;
			}

			image = icon.ToBitmap();
			if (image == null)
			{
				return false;
			}

			image.MakeTransparent();

			if (index >= labelBitmapList.Images.Count)
			{
				labelBitmapList.Images.Add(image);
			}
			else
			{
				FreeLabelBitmap(index);
				labelBitmapList.Images[index] = image;
			}

			NativeMethods.DestroyIcon(iconHandle);

			if (hwndTree != IntPtr.Zero && labelBitmapList.Images.Count == 1)
			{
				RegisterLabelBitmaps();
			}

			return true;
		}

		/// <summary>
		/// Returns the selected node at the given position in SelectedNodes.
		/// </summary>
		public virtual INode GetSelectedNodeIf(int index)
		{
			return SelectedNodes[index];
		}

		/// <summary>
		/// Appends a context menu item routed to ContextMenuClicked. Only items with a positive
		/// menuID are recorded in contextMenuIDs, so items with an ID of zero or less get no ID
		/// entry. Nothing happens if there is no context menu.
		/// </summary>
		public virtual void AddContextMenuItem(int menuID, string text, [MarshalAs(UnmanagedType.U1)] bool enabled, [MarshalAs(UnmanagedType.U1)] bool @checked)
		{
			if (ContextMenu != null && contextMenuIDs != null)
			{
				MenuItem item = new MenuItem(text, new EventHandler(ContextMenuClicked));
				item.Checked = @checked;
				item.Enabled = enabled;
				if (menuID > 0)
				{
					contextMenuIDs.Add((object)item, (object)menuID);
				}

				ContextMenu.MenuItems.Add(item);
			}
		}

		/// <summary>
		/// Inserts the item at nIndex. An index at or beyond the item count appends the item
		/// instead, and a negative index adds nothing.
		/// </summary>
		public virtual void InsertContextMenuItem(int nIndex, int menuID, string text, [MarshalAs(UnmanagedType.U1)] bool enabled, [MarshalAs(UnmanagedType.U1)] bool @checked)
		{
			if (ContextMenu != null && contextMenuIDs != null && nIndex >= 0)
			{
				MenuItem item = new MenuItem(text, new EventHandler(ContextMenuClicked));
				item.Checked = @checked;
				item.Enabled = enabled;
				if (nIndex < ContextMenu.MenuItems.Count)
				{
					if (menuID > 0)
					{
						contextMenuIDs.Add((object)item, (object)menuID);
					}

					ContextMenu.MenuItems.Add(nIndex, item);
				}
				else
				{
					if (menuID > 0)
					{
						contextMenuIDs.Add((object)item, (object)menuID);
					}

					ContextMenu.MenuItems.Add(item);
				}
			}
		}

		/// <summary>
		/// Adds an item to the submenu of the top-level item at nIndex. nSubIndex is clamped to an
		/// append in the same way InsertContextMenuItem clamps nIndex. An nIndex outside the
		/// top-level range adds nothing.
		/// </summary>
		public virtual void InsertPopupContextMenuItem(int nIndex, int nSubIndex, int menuID, string text, [MarshalAs(UnmanagedType.U1)] bool enabled, [MarshalAs(UnmanagedType.U1)] bool @checked)
		{
			if (ContextMenu != null && contextMenuIDs != null && nIndex >= 0 && nIndex < ContextMenu.MenuItems.Count && nSubIndex >= 0)
			{
				MenuItem item;
				MenuItem subMenu = ContextMenu.MenuItems[nIndex];
				if (subMenu != null)
				{
					item = new MenuItem(text, new EventHandler(ContextMenuClicked));
					item.Checked = @checked;
					item.Enabled = enabled;
					if (nSubIndex < subMenu.MenuItems.Count)
					{
						if (menuID > 0)
						{
							contextMenuIDs.Add((object)item, (object)menuID);
						}

						subMenu.MenuItems.Add(nSubIndex, item);
					}
					else
					{
						if (menuID > 0)
						{
							contextMenuIDs.Add((object)item, (object)menuID);
						}

						subMenu.MenuItems.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Removes the item's ID mapping before removing the item, while the MenuItems[nIndex]
		/// reference is still reachable as the key.
		/// </summary>
		public virtual void RemoveContextMenuItem(int nIndex)
		{
			if (ContextMenu != null && contextMenuIDs != null && nIndex >= 0 && nIndex < ContextMenu.MenuItems.Count)
			{
				contextMenuIDs.Remove((object)ContextMenu.MenuItems[nIndex]);
				ContextMenu.MenuItems.RemoveAt(nIndex);
			}
		}

		/// <summary>
		/// When a node is zoomed, only that subtree is expanded. Otherwise every top-level node is
		/// expanded.
		/// </summary>
		public virtual void ExpandAll()
		{
			int i;
			Node root = zoomedNode;

			if (root == null)
			{
				for (i = 0; i < nodes.Count; i++)
				{
					nodes[i].ExpandAll();
				}
			}
			else
			{
				root.ExpandAll();
			}
		}

		/// <summary>
		/// Collapses the zoomed subtree, or every top-level node when nothing is zoomed. It
		/// collapses by row through _CollapseNode.
		/// </summary>
		public virtual void CollapseAll()
		{
			int i;

			Node root = zoomedNode;
			if (root == null)
			{
				for (i = 0; i < nodes.Count; i++)
				{
					this._CollapseNode(nodes[i].Row, false);
				}
			}
			else
			{
				_CollapseNode(root.Row, false);
			}
		}

		/// <summary>
		/// Nested counter: only the outermost call (level 0 to 1) turns off redrawing of the native
		/// tree. For example, two BeginUpdate calls need two EndUpdate calls before drawing
		/// resumes.
		/// </summary>
		public virtual unsafe void BeginUpdate()
		{
			if (++updateLevel == 1 && hwndTree != IntPtr.Zero)
			{
				NativeMethods.SendMessageW(((IntPtr)hwndTree).ToInt32(), 0x000B, 0, 0); // WM_SETREDRAW
			}
		}

		public virtual unsafe void EndUpdate()
		{
			// When calls are unbalanced, the level is clamped to 1 before it is decremented. An
			// extra EndUpdate therefore still lands at 0 and re-enables drawing, rather than going
			// negative.
			bool f = updateLevel > 0;

			Debug.Assert(f, "TreeView.Control.EndUpdate() has been called more often than TreeView.Control.BeginUpdate.");

			if (updateLevel <= 0)
			{
				updateLevel = 1;
			}
			--updateLevel;
			if (hwndTree != IntPtr.Zero && updateLevel == 0)
			{
				NativeMethods.SendMessageW(((IntPtr)hwndTree).ToInt32(), 0x000B, 1, 0); // WM_SETREDRAW

				// With openEnded set, the horizontal extent is recalculated after a batch, because
				// column widths may have changed while redraw was off.
				if (openEnded)
				{
					NativeMethods.SftTree_RecalcHorizontalExtent(((IntPtr)hwndTree).ToInt32());
				}

				Refresh();
			}
		}

		/// <summary>
		/// Gives focus to the active in-place editor if there is one, otherwise to the native tree
		/// window. Always returns true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool Focus()
		{
			System.Windows.Forms.Control control = editControl;
			if (control != null)
			{
				control.Focus();
			}
			else if (hwndTree != IntPtr.Zero)
			{
				NativeMethods.SetFocus(((IntPtr)hwndTree).ToInt32());
			}
			return true;
		}

		public virtual void BeginPrint()
		{
			BeginPrint(this, new PrintEventArgs());
		}

		/// <summary>
		/// Resets the print cursor, so the next print run starts with the first row.
		/// </summary>
		public void BeginPrint(object sender, PrintEventArgs e)
		{
			nextPrintRow = 0;
		}

		/// <summary>
		/// Prints rows into the page margins. Print advances nextPrintRow and reports whether rows
		/// remain, which tells the print system to request another page.
		/// </summary>
		public void PrintPage(object sender, PrintPageEventArgs e)
		{
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}

			Rectangle drawRectangle = e.MarginBounds;
			e.HasMorePages = Print(e.Graphics, drawRectangle);
		}

		/// <summary>
		/// Both Print overloads share nextPrintRow, so successive pages continue where the previous
		/// page stopped.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool Print(Graphics printGraphics, Rectangle drawRectangle)
		{
			return this.Print(printGraphics, drawRectangle, ref this.nextPrintRow);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Print(IntPtr hdcPrint, Rectangle drawRectangle)
		{
			return this.PrintEx(hdcPrint, drawRectangle, ref this.nextPrintRow);
		}

		/// <summary>
		/// Resets the row cursor and maxLevel, so a later print run does not reuse values from this
		/// one.
		/// </summary>
		public void EndPrint(object sender, PrintEventArgs e)
		{
			nextPrintRow = 0;
			maxLevel = 0;
		}

		public virtual void EndPrint()
		{
			EndPrint(this, new PrintEventArgs());
		}

		/// <summary>
		/// Asks the native tree to size columns optimally, passing -1 as the column. When openEnded
		/// is set, it then recalculates the horizontal extent.
		/// </summary>
		public virtual unsafe void OptimizeColumns()
		{
			if (hwndTree != IntPtr.Zero)
			{
				NativeMethods.SftTree_MakeColumnOptimal(((IntPtr)hwndTree).ToInt32(), -1);

				if (openEnded)
				{
					NativeMethods.SftTree_RecalcHorizontalExtent(((IntPtr)hwndTree).ToInt32());
				}
			}
		}

		/// <summary>
		/// Counts the nodes whose text matches in at least one text column. Each node gives at most
		/// one result: the first matching column ends the scan for that node. A null or empty
		/// findWhat returns 0.
		/// </summary>
		public virtual int FindAll(string findWhat, FindFlags flags, List<FindResult> result)
		{
			if (string.IsNullOrEmpty(findWhat))
			{
				return 0;
			}

			int i, j;
			int found = 0;
			List<int> noTextColumns = new List<int>();
			ColumnStyle columnStyle;

			int noc = this.ColumnCount;
			for (j = 0; j < noc; j++)
			{
				columnStyle = columnStyles[j];
				// A pseudo column is one that cannot be resized and has zero width. It holds no
				// searchable text.
				if (columnStyle != null && !columnStyle.CanResize && columnStyle.Width == 0) // control pseudo column
				{
					noTextColumns.Add(j);
				}
			}

			int non = this.NodeCount;
			for (i = 0; i < non; i++)
			{
				Node node = GetNodeByIndex(i);
				if (node != null)
				{
					// Counts only the text columns visited before the match, so the reported
					// column is a 1-based position among text columns. For example, with pseudo
					// column 0, a miss in column 1 and a hit in column 2, column is 1 and the
					// result reports 2.
					int column = 0;
					for (j = 0; j < noc; j++)
					{
						int k;
						for (k = 0; k < noTextColumns.Count; k++)
						{
							if (noTextColumns[k] == j)
							{
								break;
							}
						}
						if (k < noTextColumns.Count) // column w/o text?
						{
							continue;
						}

						string colText = node.GetText(j);
						if (!string.IsNullOrEmpty(colText) && FindSubstring(colText, findWhat, flags) >= 0)
						{
							if (result != null)
							{
								// Row numbers are reported as 1-based node indexes (i + 1).
								FindResult fr = new FindResult(colText, i + 1, column + 1);
								result.Add(fr);
							}

							++found;
							break;
						}
						else
						{
							++column;
						}
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Replaces the first match in the caret row's edit column. When the current cell has no
		/// match, Find is called and the caret row is read again. The new text goes through the
		/// in-place editor, so edit validation can reject it. Returns false when no edit can be
		/// made, nothing matches, renaming is disabled or validation keeps the editor open.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool Replace(string findWhat, string replaceWith, FindFlags flags)
		{
			// A pending edit is ended first. If the editor is still open afterwards, that edit was
			// not accepted, and the method gives up.
			if (editControl != null)
			{
				EndEdit();

				if (editControl != null)
				{
					return false;
				}
			}

			if (findWhat == null || findWhat.Length == 0)
			{
				throw new ArgumentNullException("findWhat");
			}
			else if (replaceWith == null)
			{
				throw new ArgumentNullException("replaceWith");
			}

			if (hwndTree == IntPtr.Zero)
			{
				throw new InvalidOperationException();
			}

			// A negative caret index, meaning no caret row, falls back to row 0.
			int index = NativeMethods.SftTree_GetCaretIndex(HwndTree.ToInt32());
			if (index < 0)
			{
				index = 0;
			}

			Node node = GetNode(index);
			bool ff = node != null;
			Debug.Assert(ff);
			if (node == null)
			{
				return false;
			}

			string text = node.GetText(editColumn);
			int i = FindSubstring(text, findWhat, flags);
			if (i < 0)
			{
				if (!Find(findWhat, flags))
				{
					return false;
				}

				index = NativeMethods.SftTree_GetCaretIndex(HwndTree.ToInt32());
				if (index < 0)
				{
					index = 0;
				}
				node = GetNode(index);
				ff = node != null;
				Debug.Assert(ff);
				if (node == null)
				{
					return false;
				}

				text = node.GetText(editColumn);
				i = FindSubstring(text, findWhat, flags);
			}

			if (!CanRename)
			{
				return false;
			}

			string buffer = text;
			// The replacement is built in a copy of the text. It is applied only through the
			// editor below.
			if (ReplaceSubstring(ref buffer, findWhat, replaceWith, flags, false) == 0)
			{
				return false;
			}

			_BeginEdit(index, editColumn, 0, 0);
			if (editControl == null)
			{
				EndEdit();
				return false;
			}

			editControl.Text = buffer.ToString();
			// ValidateEdit closes the editor when it accepts the text. An editor that is still
			// open means the text was refused.
			ValidateEdit();

			if (editControl != null)
			{
				return false;
			}

			string replaced = node.GetText(editColumn);
			// If the next match in the new text is not past the old position (-1 when none is
			// left), Find is called to move to a later match instead of the same spot.
			if (FindSubstring(replaced, findWhat, flags) <= i)
			{
				if (!Find(findWhat, flags))
				{ // move to next column
					// When no further match is found, editing moves to the next column. If that
					// column comes before the current one, the move has wrapped, so the next row
					// is selected, or row 0 after the last row.
					int nextColumn = GetNextColumn();
					if (nextColumn >= 0)
					{
						if (nextColumn < editColumn)
						{
							int nextIndex = index + 1;
							if (nextIndex == NativeMethods.SftTree_GetCount(((IntPtr)hwndTree).ToInt32()))
							{
								this._SelectRow(0, false, true);
							}
							else
							{
								this._SelectRow(nextIndex, false, true);
							}
						}

						EditColumn = nextColumn;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Replaces every occurrence in each editable, non-empty text cell and writes the new text
		/// back with SetText. The return value counts changed cells, not occurrences: a cell with
		/// three matches adds 1.
		/// </summary>
		public virtual int ReplaceAll(string findWhat, string replaceWith, FindFlags flags, List<FindResult> result)
		{
			if (string.IsNullOrEmpty(findWhat))
			{
				return 0;
			}

			int i;
			int replaced = 0;
			List<int> noTextColumns = new List<int>();
			ColumnStyle columnStyle;

			int noc = this.ColumnCount;

			for (int j = 0; j < noc; j++)
			{
				columnStyle = columnStyles[j];
				if (columnStyle != null && !columnStyle.CanResize && columnStyle.Width == 0) // control pseudo column
				{
					noTextColumns.Add(j);
				}
			}

			int non = this.NodeCount;
			for (i = 0; i < non; i++)
			{
				Node node = GetNodeByIndex(i);
				if (node != null)
				{
					int column = 0;
					for (int j = 0; j < noc; j++)
					{
						int k;
						for (k = 0; k < noTextColumns.Count; k++)
						{
							if (noTextColumns[k] == j)
							{
								break;
							}
						}
						if (k < noTextColumns.Count) // column w/o text?
						{
							continue;
						}

						string colText = node.GetText(j);
						if (!string.IsNullOrEmpty(colText) && IsEditable(i, j))
						{
							string newText = ReplaceAllSubstrings(colText, findWhat, replaceWith, flags);
							if (newText != null)
							{
								node.SetText(j, newText, false);
								if (result != null)
								{
									FindResult fr = new FindResult(newText, i + 1, column + 1);
									result.Add(fr);
								}

								++replaced;
							}
						}

						// Unlike FindAll, column advances for every text column visited, matched
						// or not, so it keeps the 1-based text-column position.
						++column;
					}
				}
			}

			return replaced;
		}

		/// <summary>
		/// Returns the index of the first match, or -1 when there is none or an input is empty. In
		/// regular expression mode, the result is 0 for any match and ~0 (that is, -1) for no
		/// match, so callers learn only whether a match exists.
		/// </summary>
		public virtual int FindSubstring(string text, string findWhat, FindFlags flags)
		{
			if (text == null || text.Length == 0)
			{
				return -1;
			}
			else if (findWhat == null || findWhat.Length == 0)
			{
				return -1;
			}

			int i;
			int j;
			bool ignoreCase;

			if ((flags & FindFlags.RegularExpression) != 0) // regular expression
			{
				RegexOptions options = RegexOptions.None;
				// Case-insensitive unless MatchCase is set. The same rule applies to the plain
				// search below.
				options = ((flags & FindFlags.MatchCase) != 0) ? options : RegexOptions.IgnoreCase;
				Regex re = new Regex(findWhat, options);

				i = 0;
				if (!re.IsMatch(text))
				{
					i = ~i;
				}

				return i;
			}

			//
			// simple find
			//

			for (i = 0; i <= text.Length - findWhat.Length; i++)
			{
				ignoreCase = ((flags & FindFlags.MatchCase) == 0);

				// Ordinal position scan: compares findWhat.Length characters starting at each
				// offset i, from 0 to text.Length - findWhat.Length.
				if (String.Compare(text, i, findWhat, 0, findWhat.Length, ignoreCase) == 0)
				{
					if ((flags & FindFlags.WholeWordOnly) != 0)
					{
						if (i > 0)
						{
							j = i - 1;
							// Char.IsPunctuation counts '_' as connector punctuation. The explicit
							// '_' test makes an underscore a word character, so in "a_foo" the
							// text "foo" is not a whole word.
							if ((!Char.IsWhiteSpace(text, j) && !Char.IsPunctuation(text, j)) || text[j] == '_')
							{
								continue;
							}
						}
						j = findWhat.Length + i;
						if (j < text.Length)
						{
							if ((!Char.IsWhiteSpace(text, j) && !Char.IsPunctuation(text, j)) || text[j] == '_')
							{
								continue;
							}
						}
					}

					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Replaces in text (passed by ref) and returns the replacement count. Returns 0 without
		/// changing text when any input is null or empty. With all set to false, at most the first
		/// match is replaced.
		/// </summary>
		public virtual int ReplaceSubstring(ref string text, string findWhat, string replaceWith, FindFlags flags, [MarshalAs(UnmanagedType.U1)] bool all)
		{
			if (text == null || text.Length == 0)
			{
				return 0;
			}
			else if (findWhat == null || findWhat.Length == 0)
			{
				return 0;
			}
			else if (replaceWith == null)
			{
				return 0;
			}

			int i;
			bool ignoreCase;
			string snew;
			string sold = text;

			snew = sold;

			if ((flags & FindFlags.RegularExpression) != 0) // regular expression
			{
				RegexOptions options = RegexOptions.None;
				options = ((flags & FindFlags.MatchCase) != 0) ? options : RegexOptions.IgnoreCase;
				Regex re = new Regex(findWhat, options);

				if (all)
				{
					MatchCollection matches = re.Matches(snew);
					// For regular expressions, the count is the number of matches found before the
					// replacement.
					text = re.Replace(snew, replaceWith);
					return matches.Count;
				}

				text = re.Replace(snew, replaceWith, 1);
				return 1;
			}

			//
			// simple replace
			//

			if (!all)
			{
				// For the single replacement, the match position comes from FindSubstring, so the
				// same whole-word rules apply.
				i = FindSubstring(snew, findWhat, flags);
				if (i < 0)
				{
					return 0;
				}

				// remove text
				string s = text.Remove(i, findWhat.Length);
				text = s;

				// insert replaceWith
				text = s.Insert(i, replaceWith);
				return 1;
			}

			int found = 0;
			// The loop bound is evaluated again on each pass because the text length changes with
			// every replacement.
			for (i = 0; i <= text.Length - findWhat.Length; i++)
			{
				ignoreCase = ((flags & FindFlags.MatchCase) == 0);

				if (String.Compare(text, i, findWhat, 0, findWhat.Length, ignoreCase) == 0)
				{
					if ((flags & FindFlags.WholeWordOnly) != 0)
					{
						if (i > 0 && !Char.IsWhiteSpace(text, i - 1) && !Char.IsPunctuation(text, i - 1))
						{
							continue;
						}
						if (i + findWhat.Length < text.Length)
						{
							if (!Char.IsWhiteSpace(text, findWhat.Length + i) && !Char.IsPunctuation(text, findWhat.Length + i))
							{
								continue;
							}
						}
					}

					// remove findWhat
					string s = text.Remove(i, findWhat.Length);
					text = s;

					// insert replaceWith
					s = text.Insert(i, replaceWith);
					text = s;

					// Moves the scan past the inserted text. For example, "aXa" with "a"→"bb":
					// after the first replacement i becomes 1, the loop increment makes it 2
					// ('X'), and the last 'a' gives "bbXbb". With an empty replaceWith, i goes
					// back one and the increment rescans the same position.
					i += replaceWith.Length - 1;

					++found;
				}
			}

			return found;
		}

		/// <summary>
		/// Returns the text with all occurrences replaced, or null when nothing was replaced.
		/// ReplaceAll relies on the null to skip cells that did not change.
		/// </summary>
		public string ReplaceAllSubstrings(string text, string findWhat, string replaceWith, FindFlags flags)
		{
			if (ReplaceSubstring(ref text, findWhat, replaceWith, flags, true) > 0)
			{
				return text;
			}

			return null;
		}

		/// <summary>
		/// Sorts a level of nodes
		/// </summary>
		/// <param name="parent">Root of level to be sorted, or null to sort first level</param>
		/// <param name="ascending">Sort in ascending or descending order?</param>
		/// <param name="column">Index of sort column</param>
		public void SortNodes(Node parent, [MarshalAs(UnmanagedType.U1)] bool ascending, int column)
		{
			// column must index an existing column style.
			if (column < 0 || column >= columnStyles.Count)
			{
				throw new ArgumentOutOfRangeException("column");
			}

			SortNodesCommand command;
			int oldSort = sortedColumn;
			// The sort state is stored signed and 1-based, so column 0 is also encoded. For
			// example, column 2 ascending stores 3, and column 2 descending stores -3.
			if (ascending)
			{
				sortedColumn = column + 1;
			}
			else
			{
				sortedColumn = -1 - column;
			}

			if (parent == null) // sort first column?
			{
				command = new SortNodesCommand(this, ascending, column, oldSort);
			}
			else
			{
				NodeCollection nodes = new NodeCollection();
				nodes.Add(parent);
				command = new SortNodesCommand(nodes, ascending, column, oldSort);
			}

			// The command is pushed before it runs and popped if Redo reports failure, so only
			// sorts that succeeded remain undoable.
			commandStack.Push(command);
			if (!command.Redo())
			{
				commandStack.Pop();
			}
		}

		public virtual void SortNodesIf(INode parent, [MarshalAs(UnmanagedType.U1)] bool ascending, int column)
		{
			SortNodes(parent as Node, ascending, column);
		}

		// unselects all selected rows
		public virtual unsafe void DeselectAll()
		{
			// Does nothing until the native tree window exists.
			if (hwndTree != IntPtr.Zero)
			{
				if (multipleSelection)
				{
					// In multiple selection mode, rows 0 through count-1 are set to unselected
					// (flag 0). In single selection mode, the current selection is set to -1.
					int noc = NativeMethods.SftTree_GetCount(((IntPtr)hwndTree).ToInt32());
					NativeMethods.SftTree_SelItemRange(((IntPtr)hwndTree).ToInt32(), 0, 0, noc - 1);
				}
				else
				{
					NativeMethods.SftTree_SetCurSel(((IntPtr)hwndTree).ToInt32(), -1);
				}

				// The cached selection arrays are cleared so that SelectedNodes agrees with the
				// native state before the events are raised.
				selectedNodes = new Node[0];
				selectedRows = new int[0];

				OnSelectionChanged(EventArgs.Empty);
				OnCaretChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Disposes the control and then calls CallGarbageCollector.
		/// </summary>
		public virtual void DisposeIf()
		{
			this.Dispose();
			CallGarbageCollector();
		}

		/// <summary>
		/// Node bitmaps are keyed by the plain index string. The handle is deleted only when it is
		/// nonzero, but the key is removed either way.
		/// </summary>
		public unsafe void FreeNodeBitmap(int index)
		{
			if (index >= 0)
			{
				Int32 i = (Int32)index;
				string key = i.ToString();

				if (bitmapHandles.ContainsKey((object)key))
				{
					int bitmap = (int)(bitmapHandles[(object)key]);
					if (bitmap != 0)
					{
						NativeMethods.DeleteObject(bitmap);
					}

					bitmapHandles.Remove((object)key);
				}
			}
		}

		/// <summary>
		/// Deletes the native header bitmap stored under "H.&lt;index&gt;" and drops its entry.
		/// Negative indexes are ignored.
		/// </summary>
		public unsafe void FreeColumnHeaderBitmap(int index)
		{
			if (index >= 0)
			{
				Int32 i = (Int32)index;
				string key = string.Format("H.{0}", i.ToString());

				if (bitmapHandles.ContainsKey((object)key))
				{
					int bitmap = (int)(bitmapHandles[(object)key]);
					if (bitmap != 0)
					{
						NativeMethods.DeleteObject(bitmap);
					}

					bitmapHandles.Remove((object)key);
				}
			}
		}

		/// <summary>
		/// Same as FreeColumnHeaderBitmap, for label bitmaps keyed "L.&lt;index&gt;".
		/// </summary>
		public unsafe void FreeLabelBitmap(int index)
		{
			if (index >= 0)
			{
				Int32 i = (Int32)index;
				string key = string.Format("L.{0}", i.ToString());

				if (bitmapHandles.ContainsKey((object)key))
				{
					int bitmap = (int)(bitmapHandles[(object)key]);
					if (bitmap != 0)
					{
						NativeMethods.DeleteObject(bitmap);
					}

					bitmapHandles.Remove((object)key);
				}
			}
		}

		/// <summary>
		/// Same as FreeColumnHeaderBitmap, for cell bitmaps keyed "C.&lt;index&gt;".
		/// </summary>
		public unsafe void FreeCellBitmap(int index)
		{
			if (index >= 0)
			{
				Int32 i = (Int32)index;
				string key = string.Format("C.{0}", i.ToString());

				if (bitmapHandles.ContainsKey((object)key))
				{
					int bitmap = (int)(bitmapHandles[(object)key]);
					if (bitmap != 0)
					{
						NativeMethods.DeleteObject(bitmap);
					}

					bitmapHandles.Remove((object)key);
				}
			}
		}

		/// <summary>
		/// Resolves a PathSeparator-delimited path by matching each segment against the column 0
		/// text of one level, then descending into the matched node's children. Returns null if any
		/// segment is missing. For example, "Root&lt;sep&gt;Child" matches "Root" among nodes, then
		/// looks for "Child" in Root's children.
		/// </summary>
		protected Node FindNode(string path, NodeCollection nodes)
		{
			int i;

			while (nodes != null)
			{
				Node node = null;

				// Find nodes - start from root
				if (path.IndexOf(PathSeparator) >= 0)
				{
					string s = path.Substring(0, path.IndexOf(PathSeparator));

					for (i = 0; i < nodes.Count; i++)
					{
						if (nodes[i].GetText(0).CompareTo(s) == 0)
						{
							node = nodes[i];
							break;
						}
					}

					// When no node matches the segment, i equals nodes.Count and nodes becomes
					// null. The recursive call then returns null at once.
					nodes = (i == nodes.Count) ? null : node.Nodes;
					path = path.Substring(path.IndexOf(PathSeparator) + 1);

					return FindNode(path, nodes);
				}
				else // last path element
				{
					// The last segment is matched against this level alone. The first node whose
					// text compares equal is returned.
					for (i = 0; i < nodes.Count; i++)
					{
						if (nodes[i].GetText(0).CompareTo(path) == 0)
						{
							node = nodes[i];
							break;
						}
					}

					return node;
				}
			}

			return null;
		}
	}
}
