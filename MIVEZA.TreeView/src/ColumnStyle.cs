/*
 * ColumnStyle holds the settings of one column of a tree control: header text and bitmap, width
 * limits, behaviour flags, colours, alignments, sort mode and the texts that map cell contents to
 * check box states. Most setters store a value only when it differs from the current one and then
 * call UpdateControl, which asks the owning control to refresh its columns. The owner is attached
 * through _SetControl; until then changes stay in the fields. Several boolean properties are views
 * onto bits of flags, some of them stored inverted. The CheckBoxes setter also walks the owner's
 * columns and nodes directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MIVEZA.TreeView {

    [ClassInterface(ClassInterfaceType.None)]
	[Guid("72C9A0C2-3482-4839-8977-372C80C59F34")]
	[TypeConverter(typeof(ColumnStyleConverter))]
    public partial class ColumnStyle : IColumnStyle {
        /// <summary>
        /// The owner reference is excluded from field serialization; it stays null until
        /// _SetControl attaches the style.
        /// </summary>
        [field: NonSerialized]
		Control control;
		string headerText;
		int width;
        int previousWidth;
		/// <summary>
		/// Bit set backing CanMerge, CanReorder, CanResize, CheckBoxes and ToolTips.
		/// </summary>
		ColumnFlags flags;
		short minimalWidth;
		Color backColor;
		Color foreColor;
		HorizontalAlignment alignment;
		HorizontalAlignment headerAlignment;
		HorizontalAlignment headerBitmapAlignment;
		int headerBitmapIndex;
        string checkedText;
        string uncheckedText;
        string indeterminateText;
		SortMode sortMode;
        object userData;
        /// <summary>
        /// Negative means no explicit position, so DisplayPosition falls back to the column's index
        /// in the owner.
        /// </summary>
        int displayPosition = -1;

		/// <summary>
		/// HeaderText, Width, MinimalWidth, HeaderBitmapIndex, CheckedText and UncheckedText go
		/// through their setters, so a negative width or minimal width, a bitmap index below -1, or
		/// a null checked or unchecked text throws. The other fields are stored unchecked. Because
		/// control is still null, none of the setters refresh anything.
		/// </summary>
		public ColumnStyle(string headerText, int width, ColumnFlags flags, short minimalWidth, int headerBitmapIndex, SortMode sortMode,
			HorizontalAlignment alignment, HorizontalAlignment headerAlignment, HorizontalAlignment headerBitmapAlignment, Color backColor,
			Color foreColor, string checkedText, string uncheckedText) { 
			this.control = null;
			this.HeaderText = headerText;
			this.Width = width;
			this.flags = flags;
            this.MinimalWidth = minimalWidth;
            this.previousWidth = 0;
			this.HeaderBitmapIndex = headerBitmapIndex;
			this.sortMode = sortMode;
			this.alignment = alignment;
			this.headerAlignment = headerAlignment;
			this.headerBitmapAlignment = headerBitmapAlignment;
			this.backColor = backColor;
			this.foreColor = foreColor;
			this.CheckedText = checkedText;
			this.UncheckedText = uncheckedText;
            // Not a parameter, so it gets the same "?" default that Init uses.
            this.indeterminateText = "?";
		}

		/// <summary>
		/// Starts from the Init defaults, then writes the fields directly, so the Width setter's
		/// negative check is not applied here.
		/// </summary>
		public ColumnStyle( string headerText, int width, ColumnFlags flags) {
			this.Init();
			this.headerText = headerText;
			this.width = width;
			this.flags = flags;
		}

		/// <summary>
		/// Like the three-argument form but keeps the Init default flags (None).
		/// </summary>
		public ColumnStyle(string headerText, int width) {
			this.Init();
			this.headerText = headerText;
			this.width = width;
		}

		public ColumnStyle() {
			this.Init();
		}

		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control Control {
			get {
				return this.control;
			}
		}

		[Description("Column header title.")]
		[DefaultValue("")]
        [Localizable(true)]
		public virtual string HeaderText {
			get {
				return this.headerText;
			}
			set {
				// value must be non-null because Equals is called on it. Setting the current text
				// again causes no refresh.
				if (!value.Equals(this.headerText)) {
					this.headerText = value;
					this.UpdateControl(false);
				}
			}
		}

		[DefaultValue(40)]
		[Description("Width of the column in pixels.")]
		public virtual int Width {
			get { return this.width; }
			set {
				// Zero is allowed; only negative widths are rejected.
				if (value < 0) {
					throw new ArgumentOutOfRangeException("value");
				}
				if (value != this.width) {
					this.width = value;
					this.UpdateControl(true);
				}
			}
		}

		[Browsable(false)]
		public virtual ColumnFlags Flags {
			get {
				return this.flags;
			}
			set {
				if (value != this.flags) {
					this.flags = value;
					this.UpdateControl(false);
				}
			}
		}

		[DefaultValue(typeof(bool), "false")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Indicates whether the contents of this column are merged into the next displayed column if the contents of the next cell (or column header) are empty.")]
		public virtual bool CanMerge {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				// True when the Mergable bit is set; the setter below refreshes the owner even
				// when the value does not change.
				return ((this.flags & ColumnFlags.Mergable) != ColumnFlags.None);
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set {
				if (value) {
					this.flags |= ColumnFlags.Mergable;
				} else {
					this.flags &= ~ColumnFlags.Mergable;
				}
				this.UpdateControl(false);
			}
		}

		[Description("Indicates whether this column can be reordered using drag and drop or the keyboard (Ctrl + Left / Ctrl + Right)")]
		[DefaultValue(typeof(bool), "true")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool CanReorder {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				// Stored inverted: a set FixedPosition bit means no reordering, so the default
				// flags (None) give true, matching the DefaultValue.
				return ((this.flags & ColumnFlags.FixedPosition) == ColumnFlags.None);
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set {
				if (value) {
					this.flags &= ~ColumnFlags.FixedPosition;
				} else {
					this.flags |= ColumnFlags.FixedPosition;
				}
				this.UpdateControl(false);
			}
		}

		[DefaultValue(typeof(bool), "true")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Indicates whether the user is able to resize the width of a column using the mouse or the keyboard (Shift + Left / Shift + Right)")]
		public virtual bool CanResize {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				// Inverted like CanReorder: the FixedWidth bit set means the column cannot be
				// resized.
				return ((this.flags & ColumnFlags.FixedWidth) == ColumnFlags.None);
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set {
				if (value) {
					this.flags &= ~ColumnFlags.FixedWidth;
				} else {
					this.flags |= ColumnFlags.FixedWidth;
				}
				this.UpdateControl(false);
			}
		}

		[Description("Indicates whether the user can sort this column clicking on the column header")]
		[DefaultValue(typeof(bool), "true")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool CanSort {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
                // Any sort mode other than None counts as sortable.
                return (this.sortMode != SortMode.None);
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set {
                // Setting true always picks RootText, replacing any other mode set earlier, and
                // neither branch refreshes the owner.
                if (value) {
                    this.sortMode = SortMode.RootText;
                } else {
                    this.sortMode = SortMode.None;
                }
			}
		}

		[Description("Indicates whether check boxes should be displayed in all cells of this column.")]
		[DefaultValue(typeof(bool), "false")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool CheckBoxes {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				return ((this.flags & ColumnFlags.CheckBoxes) != ColumnFlags.None);
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set {
                // Runs only on a real change. The flag is updated before the scan below, so this
                // column's new state is counted.
                if (this.CheckBoxes != value) {
                    if (value) {
                        this.flags |= ColumnFlags.CheckBoxes;
                    } else {
                        this.flags &= ~ColumnFlags.CheckBoxes;
                    }
                    Control control = this.control;
                    // Applies only when attached and the owner's tree handle exists; otherwise
                    // just the flag changes.
                    if ((control != null) && (control.HwndTree != IntPtr.Zero)) {
						bool anyCheckBoxes = false;
						int columnIndex = -1;
                        // One pass finds this style's index and whether any column still uses
                        // check boxes; null entries are skipped. For example, with three columns
                        // where column 1 is turned off and column 2 still has check boxes,
                        // anyCheckBoxes stays true and columnIndex is 1.
                        for (int styleIndex = 0; styleIndex < control.ColumnStyles.Count; styleIndex++) {
                            ColumnStyle style = control.ColumnStyles[styleIndex];
                            if (style != null) {
                                if (object.ReferenceEquals(this, style)) {
                                    columnIndex = styleIndex;
                                }
                                if (style.CheckBoxes) {
                                    anyCheckBoxes = true;
                                }
                            }
                        }
                        // If this style is not in the owner's list, nothing is pushed to the
                        // control.
                        if (columnIndex >= 0) {
							control._checkBoxes = anyCheckBoxes;
                            // Each node gets the new check box state for this column, by index.
                            for (int nodeIndex = 0; nodeIndex < control.NodeCount; nodeIndex++) {
                                control._UseCheckBoxes(nodeIndex, columnIndex, value);
                            }
                        }
                    }
                }
			}
		}

		[Description("Indicates whether tool tips are displayed in this column for truncated cells.")]
		[DefaultValue(typeof(bool), "true")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ToolTips {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				// Stored inverted: the NoToolTips bit set turns tool tips off.
				return ((this.flags & ColumnFlags.NoToolTips) == ColumnFlags.None);
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set {
				if (value) {
					this.flags &= ~ColumnFlags.NoToolTips;
				} else {
					this.flags |= ColumnFlags.NoToolTips;
				}
				this.UpdateControl(false);
			}
		}

		[DefaultValue(0)]
		[Description("Minimum width of the column in pixels.")]
		public virtual short MinimalWidth {
			get {
				return this.minimalWidth;
			}
			set {
				// Negative values throw; zero means no minimum.
				if (value < 0) {
					throw new ArgumentOutOfRangeException("value");
				}
				if (value != this.minimalWidth) {
					this.minimalWidth = value;
					this.UpdateControl(false);
				}
			}
		}

		[DefaultValue(-1)]
		[Description("Index of bitmap in TreeView.Control.ColumnHeaderBitmapList to display in the column's header. Set to -1 if no bitmap is desired.")]
		public virtual int HeaderBitmapIndex {
			get {
				return this.headerBitmapIndex;
			}
			set {
				// -1 means no bitmap, so only values below -1 are rejected.
				if (value < -1) {
					throw new ArgumentOutOfRangeException("value");
				}
				if (value != this.headerBitmapIndex) {
					this.headerBitmapIndex = value;
					this.UpdateControl(false);
				}
			}
		}

		[DefaultValue(typeof(SortMode), "RootText")]
		[Description("This property determines the way the TreeView control´s nodes will be sorted if this is the column to sort the nodes for.")]
		public virtual SortMode SortMode {
			get {
                return this.sortMode;
			}
			// Stored without a refresh, unlike most other setters.
			set {
				this.sortMode = value;
			}
		}

		[Description("Default background color used to draw cells that are not selected.")]
		public virtual Color BackColor {
			get {
				return this.backColor;
			}
			set {
				if (value != this.backColor) {
					this.backColor = value;
					this.UpdateControl(false);
				}
			}
		}

		[Description("Default foreground color used to draw cells that are not selected.")]
		public virtual Color ForeColor {
			get {
				return this.foreColor;
			}
			set {
				if (value != this.foreColor) {
					this.foreColor = value;
					this.UpdateControl(false);
				}
			}
		}

		[DefaultValue(typeof(HorizontalAlignment), "Left")]
		[Description("Item text style used for the column.")]
		public virtual HorizontalAlignment Alignment {
			get {
				return this.alignment;
			}
			set {
				if (value != this.alignment) {
					this.alignment = value;
					this.UpdateControl(false);
				}
			}
		}

		[Description("Item text style used for the column header.")]
		[DefaultValue(typeof(HorizontalAlignment), "Left")]
		public virtual HorizontalAlignment HeaderAlignment {
			get {
				return this.headerAlignment;
			}
			set {
				if (value != this.headerAlignment) {
					this.headerAlignment = value;
					this.UpdateControl(false);
				}
			}
		}

		[Description("Bitmap location relative to the column header text.")]
		[DefaultValue(typeof(HorizontalAlignment), "Right")]
		public virtual HorizontalAlignment HeaderBitmapAlignment {
			get {
				return this.headerBitmapAlignment;
			}
			set {
				if (value != this.headerBitmapAlignment) {
					this.headerBitmapAlignment = value;
					this.UpdateControl(false);
				}
			}
		}

		[Description("If checkboxes are used to display the content of cells in this column (see property CheckBoxes) this text is used to identify cells for which a checked box should be used.")]
		[DefaultValue("1")]
		public virtual string CheckedText {
			get {
				return this.checkedText;
			}
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				if (!value.Equals(this.checkedText)) {
					this.checkedText = value;
					this.UpdateControl(false);
				}
			}
		}

		[Description("If checkboxes are used to display the content of cells in this column (see property CheckBoxes) this text is used to identify cells for which an unchecked box should be used.")]
		[DefaultValue("0")]
		public virtual string UncheckedText {
			get {
				return this.uncheckedText;
			}
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				if (!value.Equals(this.uncheckedText)) {
					this.uncheckedText = value;
					this.UpdateControl(false);
				}
			}
		}

		[DefaultValue("?")]
		[Description("If checkboxes are used to display the content of cells in this column (see property CheckBoxes) this text is used to identify cells for which an indeterminate check box should be used.")]
		public virtual string IndeterminateText {
            get {
				return this.indeterminateText;
			}
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				if (!value.Equals(this.indeterminateText)) {
					this.indeterminateText = value;
					this.UpdateControl(false);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual SortState SortState {
			get {
				// Derived from the header bitmap index: 0 gives Up, 1 gives Down, and anything
				// else, including -1, gives None.
				int index = this.headerBitmapIndex;
				if (index == 0) {
					return SortState.Up;
				}
				if (index == 1) {
					return SortState.Down;
				}
				return SortState.None;
			}
		}

		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object UserData {
			// Opaque to this class; stored and returned without refreshing the owner.
			get {
				return this.userData;
			}
			set {
				this.userData = value;
			}
		}

		/// <summary>
		/// The place of the column in the header, from the left; until set, its index in the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int DisplayPosition {
			get {
				// Falls back to the column's index in the owner only when no position was set and
				// an owner exists. For example, with displayPosition at -1 and this style third in
				// ColumnStyles, the result is 2; with no owner it returns -1.
				return (this.displayPosition >= 0 || this.control == null) ? this.displayPosition : this.control.ColumnStyles.IndexOf(this);
			}
			set {
				// Any value is stored, so setting a negative one brings back the index fallback.
				if (value != this.displayPosition) {
					this.displayPosition = value;
					this.UpdateControl(false);
				}
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal int PreviousWidth {
            get {
                return this.previousWidth;
            }
            set {
                this.previousWidth = value;
            }
        }

		/// <summary>
		/// Only stores the owner; no refresh happens here.
		/// </summary>
		internal void _SetControl(Control control) {
			this.control = control;
		}

		/// <summary>
		/// Shows the changed style in the owning control's column headers.
		/// </summary>
		internal void UpdateControl(bool widthChanged) {
			// Without an owner the new value is only kept in the fields.
			if (this.control != null) {
				this.control._UpdateColumns();
			}
		}

		/// <summary>
		/// Sets the width without the negative check and without refreshing the owner.
		/// </summary>
		internal void _SetWidth(int value) {
			this.width = value;
		}

        /// <summary>
        /// Skips the range check and refresh. The int is narrowed to short in the default unchecked
        /// context, so 40000 would become -25536.
        /// </summary>
        internal void _SetMinimalWidth(int value) {
            this.minimalWidth = (short)value;
        }

		/// <summary>
		/// These defaults match the DefaultValue attributes above, except headerText, which starts
		/// null. displayPosition is left to its field initializer of -1.
		/// </summary>
		void Init() {
			this.control = null;
			this.headerText = null;
			this.width = 40;
			this.flags = ColumnFlags.None;
			this.minimalWidth = 0;
            this.previousWidth = 0;
			this.headerBitmapIndex = -1;
            this.sortMode = SortMode.RootText;
			this.alignment = HorizontalAlignment.Left;
			this.headerAlignment = HorizontalAlignment.Left;
			this.headerBitmapAlignment = HorizontalAlignment.Right;
			this.backColor = Color.Empty;
			this.foreColor = Color.Empty;
			this.checkedText = "1";
			this.uncheckedText = "0";
			this.indeterminateText = "?";
            this.userData = null;
		}
	}


 }
