/*
 * Reports whether paste, insert, sort and move commands are allowed right now, and holds the
 * control's settings. The Can* getters build InsertEventArgs, StructureEditEventArgs or
 * SortEventArgs with OperationTrigger.UpdateMenu and raise the matching OnNodes* handler, so a
 * listener's Cancel flag decides the answer; these getters change no nodes. Many settings are also
 * pushed to the native tree window through Module1 calls once hwndTree is non-zero, and the
 * scrollbar settings can only be changed before that window exists. Font handles are cached in
 * _fontHandles and _externalFonts so repeated requests reuse one handle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using MIVEZA.TreeView;
using MIVEZA.Forms;
using MIVEZA.Files;
using Marshal = System.Runtime.InteropServices.Marshal;

namespace MIVEZA.TreeView
{
	public partial class Control : System.Windows.Forms.UserControl,  MIVEZA.TreeView.IControl
	{
		[Browsable(false)]
		public virtual bool CanPaste
		{
			get
			{
				// While an edit control is active, pasting means pasting text: the answer is true
				// only when the clipboard holds Unicode text.
				if (editControl != null) {
					System.Windows.Forms.IDataObject ido = null;
					// Reading the clipboard can throw; any failure is swallowed and reported as
					// "cannot paste".
					try {
						ido = System.Windows.Forms.Clipboard.GetDataObject();
						if (ido != null) {
							return ido.GetDataPresent(DataFormats.UnicodeText);
						}
					}
					catch (Exception) {
					}
					return false;
				}
				if (structureEdit) {
					Node[] nodes = SelectedNodes;
					Node parent = null;
					int targetIndex = -1;
					// targetIndex starts at -1, or at 0 when InsertAfterTargetNode is set. These
					// starting values stay when nothing is selected, or when the first selected
					// node is expandable and becomes the parent itself.
					targetIndex = (InsertAfterTargetNode ? 0 : targetIndex);
					bool retry = false;
					// The getter has a side effect: doOverwrite is reset on every query and set
					// again only in the overwrite branch below, so it reflects the most recent
					// CanPaste call.
					doOverwrite = false;
					// In a table, parent stays null and the target is the first selected node's
					// index, or one past it. For example, a first node at index 3 with
					// InsertAfterTargetNode gives 4.
					if (isTable) {
						if (nodes.Length > 0) {
							targetIndex = nodes[0].Index;
							if (InsertAfterTargetNode) {
								targetIndex++;
							}
						}

					}
					else if (nodes.Length > 0) {
						parent = nodes[0];
						// A non-expandable first node becomes a sibling target: its own parent
						// becomes the parent, and its index (plus one when inserting after)
						// becomes the position.
						if (!parent.IsExpandable) {
							targetIndex = parent.Index;
							if (InsertAfterTargetNode) {
								targetIndex++;
							}
							parent = parent.Parent;
						}
						else {
							// retry is only set when the selected node itself is the parent. So
							// parent is non-null whenever the retry branches below read
							// parent.Index.
							retry |= retryPaste;
						}
					}
					ClipboardData cb = this.ClipboardData;
					// With no clipboard data, the event carries no nodes and starts with Cancel
					// preset to true, so a listener must clear it to allow the paste.
					if (cb == null) {
						InsertEventArgs e = new InsertEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, null, null, null, parent, false, targetIndex);
						e.Cancel = true;
						OnNodesInserting(e);
						// The retry turns insertion into the node into insertion beside it. A node
						// at index 2 with InsertAfterTargetNode gives its parent as the parent and
						// index 3. The second answer replaces the first.
						if (e.Cancel && retry) {
							targetIndex = parent.Index;
							if (InsertAfterTargetNode) {
								targetIndex++;
							}
							parent = parent.Parent;
							InsertEventArgs e2 = new InsertEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, null, null, null, parent, false, targetIndex);
							e2.Cancel = true;
							OnNodesInserting(e2);
							e.Cancel = e2.Cancel;
						}
						return !e.Cancel;
					}
					else {
						// The source control is looked up by the clipboard's SourceHandle. The as
						// cast yields null when the stored entry isn't a Control.
						Control src = instances[cb.SourceHandle] as Control;
						// Unlike the empty-clipboard case, Cancel is not preset here, so the event
						// args' own initial value applies until a listener changes it.
						InsertEventArgs e = new InsertEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, src, cb.Nodes, cb.Nodes, parent, false, targetIndex);
						OnNodesInserting(e);
						if (e.Cancel && retry) {
							targetIndex = parent.Index;
							if (InsertAfterTargetNode) {
								targetIndex++;
							}
							parent = parent.Parent;
							InsertEventArgs e2 = new InsertEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, src, cb.Nodes, cb.Nodes, parent, false, targetIndex);
							OnNodesInserting(e2);
							e.Cancel = e2.Cancel;
						}
						// If insertion is still refused after any retry, and both cell editing and
						// OverwritePaste are on, the paste is reported as possible in overwrite
						// mode, and doOverwrite records that.
						if (e.Cancel && cellEdit && overwritePaste) {
							doOverwrite = true;
							e.Cancel = false;

						}
						return !e.Cancel;
					}
				}
				// Without structure editing, cell editing allows a paste only when the counts
				// match. For example, 3 copied nodes can go onto 3 selected rows, but not onto 2.
				if (cellEdit) {
					ClipboardData cb = this.ClipboardData;
					if (cb == null) {
						return false;
					}
					return cb.Nodes.Count == this.SelectedNodes.Length;
				}
				return false;
			}
		}

		[Browsable(false)]
		public virtual bool CanInsert
		{
			get
			{
				// The insert target is the first selected node's own position under its parent.
				// Unlike CanPaste, this getter ignores InsertAfterTargetNode and RetryPaste.
				if (structureEdit && editControl == null) {
					Node[] nodes = SelectedNodes;
					if (nodes.Length == 0) {
						return false;
					}
					ClipboardData cb = this.ClipboardData;
					// For an empty clipboard, Cancel is preset to true here as well, so a listener
					// must opt in.
					if (cb == null) {
						InsertEventArgs e = new InsertEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, null, null, null, nodes[0].Parent, false, nodes[0].Index);
						e.Cancel = true;
						this.OnNodesInserting(e);
						return !e.Cancel;
					}
					else {
						Control src = this.instances[cb.SourceHandle] as Control;
						InsertEventArgs e = new InsertEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, src, cb.Nodes, cb.Nodes, nodes[0].Parent, false, nodes[0].Index);
						this.OnNodesInserting(e);
						return !e.Cancel;
					}
				}
				return false;
			}

		}

		[Browsable(false)]
		public virtual bool CanSort
		{
			get
			{
				if (!Sortable) {
					return false;
				}
				// A table is always offered as a whole, so the event carries null nodes. The tree
				// path below needs selected rows.
				if (isTable) {
					SortEventArgs e = new SortEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, null, SortOperation.Ascending, null);
					this.OnNodesSorting(e);
					return !e.Cancel;
				}
				// Only selected rows for which SftTree_GetItemExpand returns non-zero are offered
				// for sorting. If none qualify, the answer is false without raising the event.
				int[] rows = this.SelectedRows;
				if (rows.Length == 0) {
					return false;
				}
				NodeCollection nodes = new NodeCollection();
				for (int i = 0; i < rows.Length; i++) {
					if (Module1.SftTree_GetItemExpand((int)hwndTree, rows[i]) != 0) {
						Node n = this.GetNode(rows[i]);
						// GetNode is expected to resolve every such row. A debug build asserts
						// this, and a release build skips null results.
						Debug.Assert(n != null);
						if (n != null) {
							nodes.Add(n);
						}
					}
				}
				if (nodes.Count == 0) {
					return false;
				}
				// Ascending is used only as a probe operation; the listener's Cancel decides for
				// sorting in general.
				SortEventArgs e2 = new SortEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, nodes, SortOperation.Ascending, null);
				this.OnNodesSorting(e2);
				return !e2.Cancel;
			}

		}


		[Description("Indicates whether the user can sort the control´s nodes.")]
		[DefaultValue(typeof(bool), "true")]
		[Category("Behavior")]
		public virtual bool Sortable
		{
			get
			{
				return sortable;
			}
			set
			{
				sortable = value;
			}
		}

		public virtual MIVEZA.Files.ITreeViewState get_StateIf()
		{
			return State;
		}

		public virtual void set_StateIf(MIVEZA.Files.ITreeViewState value)
		{
			// A value that isn't a TreeViewState leaves State null because of the as cast.
			State = value as MIVEZA.Files.TreeViewState;
		}

		[Browsable(false)]
		public System.Windows.Forms.Control EditControl
		{
			get
			{
				return editControl;
			}
		}

		/// <summary>
		/// Returns IntPtr.Zero when there is no Font. A handle stored by set_FontHandleImpl's
		/// fallback takes precedence over Font. Otherwise one handle per Font object is created
		/// with ToHfont on first request, then served from _fontHandles.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual IntPtr get_FontHandleImpl()
		{
			if (this.Font == null) {
				return IntPtr.Zero;
			}
			if (nonTrueTypeFontHandle != IntPtr.Zero) {
				return nonTrueTypeFontHandle;
			}
			if (_fontHandles.ContainsKey(this.Font)) {
				IntPtr h = (IntPtr)_fontHandles[this.Font];
				Debug.Assert(h != IntPtr.Zero);
				return h;
			}
			IntPtr handle = this.Font.ToHfont();
			_fontHandles.Add(this.Font, handle);
			return handle;
		}

		/// <summary>
		/// Each explicit IControl accessor in this file forwards to a public virtual *Impl method,
		/// so derived classes change interface behaviour by overriding the Impl.
		/// </summary>
		IntPtr IControl.get_FontHandle()
		{
			return this.get_FontHandleImpl();
		}

		/// <summary>
		/// A zero handle is rejected. A handle already seen reuses its cached Font. A new handle is
		/// converted with Font.FromHfont, and the result is cached in _externalFonts under that
		/// handle.
		/// </summary>
		public virtual void set_FontHandleImpl(IntPtr hFont)
		{
			if (hFont == IntPtr.Zero) {
				throw new System.ArgumentNullException("hFont");
			}

			if (_externalFonts.ContainsKey(hFont)) {
				this.Font = _externalFonts[hFont] as Font;
			}
			else {
				try {
					this.Font = Font.FromHfont(hFont);
					_externalFonts.Add(hFont, Font);
				}
				catch (Exception) {
					// When conversion fails, the raw handle is kept in nonTrueTypeFontHandle so
					// get_FontHandleImpl returns it. It is sent straight to the native tree window
					// (message 48, with 1) if that window exists.
					nonTrueTypeFontHandle = hFont;
					if (hwndTree != IntPtr.Zero) {
						uint thandle = (uint)(nonTrueTypeFontHandle.ToInt32());
						Module1.SendMessageW((int)hwndTree, 48u, thandle, 1);
					}
				}
			}
		}

		void IControl.set_FontHandle(IntPtr hFont)
		{
			this.set_FontHandleImpl(hFont);
		}

		[Description("Indicated whether the context menu should contain the default menu items.")]
		[DefaultValue(typeof(bool), "true")]
		[Category("Configurations")]
		public virtual bool DefaultContextMenu
		{
			get
			{
				return defaultContextMenu;
			}
			set
			{
				defaultContextMenu = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual Color get_BackColorImpl()
		{
			return base.BackColor;
		}

		Color IControl.get_BackColor()
		{
			return this.get_BackColorImpl();
		}

		public virtual void set_BackColorImpl(Color value)
		{
			base.BackColor = value;
		}

		void IControl.set_BackColor(Color value)
		{
			this.set_BackColorImpl(value);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual Color get_ForeColorImpl()
		{
			return base.ForeColor;
		}

		Color IControl.get_ForeColor()
		{
			return this.get_ForeColorImpl();
		}

		public virtual void set_ForeColorImpl(Color value)
		{
			base.ForeColor = value;
		}

		void IControl.set_ForeColor(Color value)
		{
			this.set_ForeColorImpl(value);
		}

		[Description("Background color of the tool tip window.")]
		[Category("Appearance")]
		public virtual Color ToolTipBackColor
		{
			get
			{
				return toolTipBackColor;
			}
			set
			{
				// Each color setter stores the value first and then calls UpdateColors, so the new
				// color is applied immediately.
				toolTipBackColor = value;
				UpdateColors();
			}
		}

		[Description("Foreground color of the tool tip window.")]
		[Category("Appearance")]
		public virtual Color ToolTipForeColor
		{
			get
			{
				return toolTipForeColor;
			}
			set
			{
				toolTipForeColor = value;
				UpdateColors();
			}
		}

		[Description("Background color of selected text.")]
		[Category("Appearance")]
		public virtual Color SelectionBackColor
		{
			get
			{
				return selectionBackColor;
			}
			set
			{
				selectionBackColor = value;
				UpdateColors();
			}
		}

		[Description("Foreground color of selected text.")]
		[Category("Appearance")]
		public virtual Color SelectionForeColor
		{
			get
			{
				return selectionForeColor;
			}
			set
			{
				selectionForeColor = value;
				UpdateColors();
			}
		}

		/// <summary>
		/// Returns -1 before the native window exists. The setter accepts 0 to count-1 (0 to 9 for
		/// 10 items) and throws otherwise. Before the window exists, a set is ignored and nothing
		/// is stored.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int TopRow
		{
			get
			{
				if (hwndTree == IntPtr.Zero) {
					return (-1);
				}
				return Module1.SftTree_GetTopIndex((int)hwndTree);
			}
			set
			{
				if (hwndTree != IntPtr.Zero) {
					if (value >= 0 && value < Module1.SftTree_GetCount((int)hwndTree)) {
						Module1.SftTree_SetTopIndex((int)hwndTree, value);
					}
					else {
						throw new System.ArgumentOutOfRangeException("value");
					}
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool VerticalScrollbar
		{
			get
			{
				return verticalScrollbar;
			}
			// Scrollbar settings can only be stored before hwndTree is created; after that every
			// set throws InvalidOperationException. The same rule holds for HorizontalScrollbar
			// and DisableScrollbars.
			set
			{
				if (hwndTree == IntPtr.Zero) {
					verticalScrollbar = value;
				}
				else {
					throw new System.InvalidOperationException("set_VerticalScrollbar");
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual bool HorizontalScrollbar
		{
			get
			{
				return horizontalScrollbar;
			}
			set
			{
				if (hwndTree == IntPtr.Zero) {
					horizontalScrollbar = value;
				}
				else {
					throw new System.InvalidOperationException("set_HorizontalScrollbar");
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual bool DisableScrollbars
		{
			get
			{
				return disableScrollbars;
			}
			set
			{
				if (hwndTree == IntPtr.Zero) {
					disableScrollbars = value;
				}
				else {
					throw new System.InvalidOperationException("set_DisableScrollbars");
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int SortedColumn
		{
			get
			{
				return sortedColumn;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override bool AllowDrop
		{
			get
			{
				return base.AllowDrop;
			}
			// Besides the base property, the native window's long at index -16 has bit 16 set or
			// cleared to match. Before the window exists, only the base value changes.
			set
			{
				base.AllowDrop = value;
				if (hwndTree != IntPtr.Zero) {
					uint dw = (uint)Module1.GetWindowLongW((int)hwndTree, -16);
					if (value) {
						dw |= 16u;
					}
					else {
						dw &= ~16u;
					}
					Module1.SetWindowLongW((int)hwndTree, -16, (int)dw);
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override bool Focused
		{
			// True when either the UserControl itself or the embedded native tree window has
			// keyboard focus.
			get
			{
				if (base.Focused) {
					return true;
				}
				if (hwndTree == IntPtr.Zero) {
					return false;
				}
				return Module1.GetFocus() == hwndTree;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual bool HideSelection
		{
			get
			{
				return hideSelection;
			}
			// Acts only on a real change. When the window exists, the flag is pushed as 1 or 0
			// through SftTree_SetNoFocusStyle; otherwise it is only stored.
			set
			{
				if (hideSelection != value) {
					hideSelection = value;
					if (hwndTree != IntPtr.Zero) {
						if (hideSelection) {
							Module1.SftTree_SetNoFocusStyle((int)hwndTree, 1);
						}
						else {
							Module1.SftTree_SetNoFocusStyle((int)hwndTree, 0);
						}
					}
				}
			}
		}

		[Category("Behavior")]
		[DefaultValue(typeof(bool), "true")]
		[Description("Indicates whether label bitmaps shall be printed.")]
		public virtual bool PrintLabelBitmaps
		{
			get
			{
				return printLabelBitmaps;
			}
			set
			{
				printLabelBitmaps = value;
			}
		}

		[DefaultValue(typeof(bool), "true")]
		[Category("Behavior")]
		[Description("Indicates whether label bitmaps shall be printed.")]
		public virtual bool PrintMultiLines
		{
			get
			{
				return printMultiLines;
			}
			set
			{
				printMultiLines = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(LabelBitmapStyle), "User")]
		[Description("Type of label bitmaps to be displayed left of the tree lines.")]
		public virtual LabelBitmapStyle LabelBitmapStyle
		{
			get
			{
				return labelBitmapStyle;
			}
			// Undefined enum values throw. On a change, the image list is rebuilt only for the
			// three button styles; any other style leaves it untouched.
			set
			{
				if (!Enum.IsDefined(typeof(LabelBitmapStyle), value)) {
					throw new System.ArgumentOutOfRangeException();
				}
				if (value != labelBitmapStyle) {
					labelBitmapStyle = value;
					switch (value) {
						case MIVEZA.TreeView.LabelBitmapStyle.RadioButton:
							// Images are added in order: off or unchecked at index 0, then on or
							// checked, then indeterminate at index 2. A zero handle skips its
							// image, which shifts the later indices down.
							this.LabelBitmapList.Images.Clear();
							// Radio bitmaps are loaded from resources 125 and 126 each time this
							// style is chosen. The check-box styles use the handles already held
							// in the hBmp fields.
							hBmpRadioButtonOff = Module1.LoadBitmapW(hInstance, 125u);
							hBmpRadioButtonOn = Module1.LoadBitmapW(hInstance, 126u);
							if (hBmpRadioButtonOff != IntPtr.Zero) {
								Bitmap bmp = System.Drawing.Image.FromHbitmap(hBmpRadioButtonOff);
								bmp.MakeTransparent();
								this.labelBitmapList.Images.Add(bmp);
							}
							if (hBmpRadioButtonOn != IntPtr.Zero) {
								Bitmap bmp = System.Drawing.Image.FromHbitmap(hBmpRadioButtonOn);
								bmp.MakeTransparent();
								this.labelBitmapList.Images.Add(bmp);
							}
							break;

						case MIVEZA.TreeView.LabelBitmapStyle.CheckBox:
							this.LabelBitmapList.Images.Clear();
							if (hBmpUncheckedBox != IntPtr.Zero) {
								Bitmap bmp = System.Drawing.Image.FromHbitmap(hBmpUncheckedBox);
								bmp.MakeTransparent();
								this.labelBitmapList.Images.Add(bmp);
							}
							if (hBmpCheckedBox != IntPtr.Zero) {
								Bitmap bmp = System.Drawing.Image.FromHbitmap(hBmpCheckedBox);
								this.labelBitmapList.Images.Add(bmp);
							}
							break;

						case MIVEZA.TreeView.LabelBitmapStyle.ThreeStateCheckBox:
							this.LabelBitmapList.Images.Clear();
							if (hBmpUncheckedBox != IntPtr.Zero) {
								Bitmap bmp = System.Drawing.Image.FromHbitmap(hBmpUncheckedBox);
								bmp.MakeTransparent();
								this.labelBitmapList.Images.Add(bmp);
							}
							if (hBmpCheckedBox != IntPtr.Zero) {
								Bitmap bmp = System.Drawing.Image.FromHbitmap(hBmpCheckedBox);
								bmp.MakeTransparent();
								this.labelBitmapList.Images.Add(bmp);
							}
							if (hBmpIndeterminateCheckBox != IntPtr.Zero) {
								Bitmap bmp = System.Drawing.Image.FromHbitmap(hBmpIndeterminateCheckBox);
								bmp.MakeTransparent();
								this.labelBitmapList.Images.Add(bmp);
							}
							break;

					}
				}
			}
		}

		/// <summary>
		/// Moving up is refused during text editing, with no selection or no structure editing,
		/// when the zoomed node is selected, when the first node is already at index 0, or when the
		/// selection mixes parents or levels.
		/// </summary>
		[Browsable(false)]
		public virtual bool CanMoveUp
		{
			get
			{
				if (editControl != null) {
					return false;
				}
				if (this.SelectedNodes.Length != 0 && this.structureEdit) {
					Node[] nodes = this.SelectedNodes;
					NodeCollection movedNodes = new NodeCollection();
					for (int i = 0; i < nodes.Length; i++) {
						if (nodes[i] == this.zoomedNode) {
							return false;
						}
						movedNodes.Add(nodes[i]);
					}
					Node firstNode = nodes[0];
					if (firstNode != null && firstNode.Index != 0) {
						for (int i = 1; i < nodes.Length; i++) {
							if (nodes[i] == null || nodes[i].Parent != nodes[0].Parent || nodes[i].Level != nodes[0].Level) {
								return false;
							}
						}
						// A move is probed as a cut followed by a re-insert of the same nodes, and
						// both listeners must agree. Selected nodes at indices 4 and 5 are probed
						// for insertion at index 3.
						StructureEditEventArgs e = new StructureEditEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, this, movedNodes, StructureEditOperation.Cut);
						this.OnNodesCutting(e);
						if (e.Cancel) {
							return false;
						}
						InsertEventArgs e2 = new InsertEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, this, movedNodes, movedNodes, firstNode.Parent, true, firstNode.Index - 1);
						this.OnNodesInserting(e2);
						return !e2.Cancel;
					}
					return false;
				}
				return false;
			}
		}

		/// <summary>
		/// Mirrors CanMoveUp, but the last selected node must have a NextNode. The insert position
		/// is one past it, so nodes 4 and 5 are probed at index 6 under the first node's parent.
		/// </summary>
		[Browsable(false)]
		public virtual bool CanMoveDown
		{
			get
			{
				if (editControl != null) {
					return false;
				}
				if (this.SelectedNodes.Length != 0 && this.structureEdit) {
					Node[] nodes = this.SelectedNodes;
					NodeCollection movedNodes = new NodeCollection();
					for (int i = 0; i < nodes.Length; i++) {
						if (nodes[i] == this.zoomedNode) {
							return false;
						}
						movedNodes.Add(nodes[i]);
					}
					Node lastNode = nodes[nodes.Length - 1];
					if (lastNode != null && lastNode.NextNode != null) {
						for (int i = 1; i < nodes.Length; i++) {
							if (nodes[i] == null || nodes[i].Parent != nodes[0].Parent || nodes[i].Level != nodes[0].Level) {
								return false;
							}
						}
						StructureEditEventArgs e = new StructureEditEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, this, movedNodes, StructureEditOperation.Cut);
						this.OnNodesCutting(e);
						if (e.Cancel) {
							return false;
						}
						InsertEventArgs e2 = new InsertEventArgs(DateTime.Now, OperationTrigger.UpdateMenu, this, movedNodes, movedNodes, nodes[0].Parent, true, lastNode.Index + 1);
						this.OnNodesInserting(e2);
						return !e2.Cancel;
					}
					return false;
				}
				return false;
			}
		}

		[Category("Behavior")]
		[DefaultValue(typeof(bool), "true")]
		[Description("Indicates whether a double click should start editing a cell.")]
		public virtual bool DoubleClickEdit
		{
			get
			{
				return doubleClickEdit;
			}
			set
			{
				doubleClickEdit = value;
			}
		}

		[Category("Behavior")]
		[DefaultValue(typeof(int), "0")]
		[Description("Level in the Control´s node hierarchy which should be sorted when the user clicks on the column header.")]
		public virtual int SortLevel
		{
			get
			{
				return sortLevel;
			}
			set
			{
				// The unsigned cast lets one comparison accept only 0 to 3. For example, -1
				// becomes 4294967295 and throws.
				if ((uint)value <= 3u) {
					sortLevel = value;
				}
				else {
					throw new System.ArgumentOutOfRangeException("value");
				}
			}
		}

		[Category("Behavior")]
		[DefaultValue(typeof(QuickFindMode), "FirstColumn")]
		[Description("Determines how QuickFind should work.")]

		public virtual QuickFindMode QuickFindMode
		{
			get
			{
				return quickFindMode;
			}
			set
			{
				quickFindMode = value;
			}
		}

		/// <summary>
		/// Read by CanPaste: when insertion into an expandable target is refused, the paste is
		/// retried beside that node.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(bool), "true")]
		[Description("In a drag and drop or paste operation nodes will be inserted if appending is not allowed.")]
		public virtual bool RetryPaste
		{
			get
			{
				return retryPaste;
			}
			set
			{
				retryPaste = value;
			}
		}
		/// <summary>
		/// Read by CanPaste together with cell editing: a refused insertion is then reported as
		/// possible in overwrite mode.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(bool), "false")]
		[Description("In a paste operation node contents will be replaced if inserting and appending is not allowed.")]
		public virtual bool OverwritePaste
		{
			get
			{
				return overwritePaste;
			}
			set
			{
				overwritePaste = value;
			}
		}

		/// <summary>
		/// In CanPaste this shifts the target index by one past the target node, and makes the
		/// starting index 0 instead of -1.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(typeof(bool), "false")]
		[Description("In a paste or drag+drop operation nodes will be appended as first child node or after the target node.")]
		public bool InsertAfterTargetNode
		{
			get
			{
				return insertAfterTargetNode;
			}
			set
			{
				insertAfterTargetNode = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(bool), "true")]
		[Description("Indicates whether a tool tip with the entire cell text should be displayed.")]
		public virtual bool ShowDefaultToolTips
		{
			get
			{
				return showDefaultToolTips;
			}
			set
			{
				showDefaultToolTips = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(bool), "true")]
		[Description("Indicates whether whether an arrow should be displayed next to the cursor during a drag and drop operation.")]
		public virtual bool ShowDragHint
		{
			get
			{
				return showDragHint;
			}
			set
			{
				showDragHint = value;
			}
		}

	}
}
