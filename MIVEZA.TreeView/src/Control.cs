using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using Accessibility;
using Microsoft.Win32;
using MIVEZA.Files;
using System.Collections.Generic;
using System.Security;
namespace MIVEZA.TreeView
{	
	#region TreeView

	/// <summary>
	/// The TreeView control displays Node objects in a tree-like hierarchy.
	/// </summary>
	[ Guid( "8D9D2871-707B-4193-ACC1-F0E255D95846" ), 
		System.Runtime.InteropServices.ClassInterface( ClassInterfaceType.None ),
  	ComSourceInterfaces( typeof(ICellEditEvents), typeof( IStructureEditEvents), typeof( INavigationEvents), typeof( IContextMenuEvents))]	
	[ Serializable]
	public partial class Control : UserControl, IControl
	{
        #region IControl Members
        #region EventHandlers
        /// <summary>
        /// Backing delegates for the control's events. Each is null until a handler is attached.
        /// </summary>
        private CellEditEventHandler TextEdited;
		private CellValidatingEventHandler TextValidating;
		private CellEditEventHandler TextEditing;
		private CellEditEventHandler TextClicked;
		private StructureEditEventHandler NodesPasting;
		private InsertEventHandler NodeInserting;
		private InsertEventHandler NodeInserted;
		private StructureEditEventHandler NodesMoving;
		private StructureEditEventHandler NodesMoved;
		private TreeEventHandler KeyboardExpanded;
		private TreeEventHandler KeyboardCollapsed;
		private TreeEventHandler MenuExpanded;
		private TreeEventHandler MenuCollapsed;
		private EventHandler ZoomedInOut;
		private EventHandler UnzoomedInOut;
		private MenuClickEventHandler MenuClicked;
		private SortEventHandler BeforeUserSorting;
		private SortEventHandler AfterUserSorting;
		private EventHandler ContextMenuDisplaying;
		private EventHandler ContextMenuDisplayed;
		private KeyEventHandler KeyDowned;
		private TreeEventHandler NodeDoubleClicked;
		private EventHandler HeaderDividerDoubleClicked;
		private EventHandler ColumnResized;
		private EventHandler ColumnResizing;
		private TreeEventHandler NodeChecked;
		private CompareNodesEventHandler CompareNodes;
		private ToolTipEventHandler ToolTipDisplaying;
		private ColumnEventHandler ColumnInserted;
		private VirtualNodeEventHandler NodeRequested;
		private ClipboardEventHandler ClipboardOperationToBeDone;
		#endregion

		#region Member Functions

		internal bool _checkBoxes = false;
		internal int _sortColumn = 0;
		internal bool _continueEditing = false;
		/// <summary>
		/// Points into native tree item memory, so it is only valid while the native tree owns that
		/// item.
		/// </summary>
		internal unsafe tagSftTreeITEM * _virtualItem;
		private IntPtr hwndTree;

		#region node bitmap list
		private System.Windows.Forms.ImageList nodeBitmapList;
		#endregion
	
		#region column header bitmap list
		private System.Windows.Forms.ImageList columnHeaderBitmapList;
		#endregion
	
		#region cell bitmap list
		private System.Windows.Forms.ImageList cellBitmapList;
		#endregion
	
		#region label bitmap list
		private System.Windows.Forms.ImageList labelBitmapList;
		#endregion

		#endregion

		#endregion

		#region Member Variables

		#region Collections

		#region nodes

		NodeCollection nodes;

		#endregion

		#region columnStyles

		ColumnStyleCollection columnStyles;

		#endregion

		#region commandStack

		MIVEZA.Forms.CommandStack commandStack;

		#endregion

		#endregion

		#region editControl

		private System.Windows.Forms.Control editControl;

		#endregion

		#region defaultContextMenu

		bool defaultContextMenu;

		#endregion

		#region editColumn

		int editColumn;

		#endregion

		#region editRow

		int editRow;

		#endregion

		#region zoomedNode

		Node zoomedNode;
		#endregion

		#region zoomedRow

		int zoomedRow;

		#endregion

		#region Tree/bmpCheckedBox

		private IntPtr hBmpCheckedBox;

		#endregion

		#region Tree/bmpUncheckedBox

		private IntPtr hBmpUncheckedBox;

		#endregion

		#region Tree/bmpCheckedDisabledBox

		private IntPtr hBmpCheckedDisabledBox;

		#endregion

		#region Tree/bmpUncheckedDisabledBox

		private IntPtr hBmpUncheckedDisabledBox;

		#endregion

		#region Tree/bmpIndeterminateCheckBox
		private IntPtr hBmpIndeterminateCheckBox;
		#endregion

		#region Tree/hBmpOpenFolder

		private IntPtr hBmpOpenFolder;

		#endregion

		#region Tree/hBmpClosedFolder

		private IntPtr hBmpClosedFolder;

		#endregion

		#region Tree/hBmpDefault

		private IntPtr hBmpDefault;

		#endregion

		#region Tree/hBmpSortedUp

		private IntPtr hBmpSortedUp;

		#endregion

		#region Tree/hBmpSortedDown

        private IntPtr hBmpSortedDown;

        #endregion

        #region Tree/hBmpRadioButtonOff

        private IntPtr hBmpRadioButtonOff;

        #endregion

        #region Tree/hBmpRadioButtonOn

        private IntPtr hBmpRadioButtonOn;

        #endregion

        #region bitmapHandles

        Hashtable bitmapHandles;

		#endregion

		#region Tree/behavioral features

		#region multipleSelection

		bool multipleSelection;

		#endregion

		#region multiLineCells

		bool multiLineCells;

		#endregion

		#region showHeaders

		bool showHeaders;

		#endregion

		#region multiLineHeaders

		bool multiLineHeaders;

		#endregion

		#region openEnded

		bool openEnded;

		#endregion

		#region showRowNumbers

		bool showRowNumbers;

		#endregion

		#region cellEdit

		bool cellEdit;

		#endregion

		#region structureEdit

		bool structureEdit;

		#endregion

		#region sortable

		bool sortable;

		#endregion

		#region isTable

		bool isTable;

		#endregion
	
		#endregion

		#region Tree/Appearance

		#region treeLineStyle

		TreeLineStyle treeLineStyle;

		#endregion

		#region gridStyle

		GridStyle gridStyle;

		#endregion

		#endregion

		#region Configurations

		#region columns

		ColumnStyle[] columns;

		#endregion

		#region pathSeparator

		string pathSeparator;

		#endregion

		#region undoCapacity

		int undoCapacity;

		#endregion

		#endregion

		#region Behavior

		#region selectedNodes

		Node[] selectedNodes;

		#endregion

		#region selectedRows

		int[] selectedRows;

		#endregion

		#region verticalScrollbar

		bool verticalScrollbar;

		#endregion

		#region horizontalScrollbar

		bool horizontalScrollbar;

		#endregion

		#region disableScrollbars

		bool disableScrollbars;

		#endregion

		#endregion

		#region virtual Tree definition members
		private IntPtr hInstance;
		/// <summary>
		/// Every node in the tree in row order, not only the roots. NodeCount and IsTable rely on
		/// it once the native window exists.
		/// </summary>
		private List<Node> allNodes;
		/// <summary>
		/// Holds node positions so rows can be looked up without searching allNodes.
		/// </summary>
		private Dictionary<Node, int> positionCache;

		private String quickFindString;
		private int clickedRow;

		#endregion

		#region internal Member Variables

		Hashtable mergedBitmaps = null;
		Hashtable contextMenuIDs;

		Color toolTipBackColor;
		Color toolTipForeColor;
		Color selectionBackColor;
		Color selectionForeColor;
		int nextPrintRow;
		int maxLevel;
		int updateLevel;
		int sortedColumn;
		IntPtr handle;
		bool hideSelection = false;
		bool printLabelBitmaps = false;
		bool printMultiLines;
		IntPtr nonTrueTypeFontHandle;
		LabelBitmapStyle labelBitmapStyle;
		bool doubleClickEdit;
		int sortLevel;
		QuickFindMode quickFindMode;
		bool retryPaste;
		bool overwritePaste;
		bool insertAfterTargetNode;
		bool insertDrop;
		Point dragHintPosition;
		bool doOverwrite;
		bool preserveCollapsedState;
		bool showDefaultToolTips;
		bool showDragHint;
		bool rightMouseButtonClickedInContextMenu;
		bool autoCreate;
		bool forcedCreate;
		bool virtualDataSource = false;
		int virtualNodeCount = 0;
		TreeViewState oldState;
		int rowIdentifyingColumnIndex;



		#endregion

		#endregion

		#region Constructors/Destructor

		#region TreeView/TreeView

		/// <summary>
		///  Initializes a new instance of the TreeView class that can create the tree.
		///  This constructor is used when component serialization is required.
		/// </summary>
		/// <param name="multipleSelection"> false if just one node at a time can be selected and true otherwise .</param>
		public Control([ MarshalAs( UnmanagedType.U1)] bool multipleSelection)
		{
			try
			{
				LoadInternalBitmaps();
				
				Init();

				this.multipleSelection=multipleSelection;
			}
			catch( Exception)
			{
				// If bitmap loading or initialization fails, the partly built control is disposed
				// before the exception is rethrown, so no half-created control is left behind.
				base.Dispose(true);
				throw;
			}
		}

		public Control()
		{
			try
			{
				LoadInternalBitmaps();

				Init();
			}
			catch( Exception)
			{
				base.Dispose(true);
				throw;
			}
		}

		#endregion

		#region TreeView/~TreeView

		/// <summary>
		/// The general cleanup runs before the native-tree cleanup.
		/// </summary>
		void CleanUp_BeforeSFT()
		{
			CleanUp();
			CleanUp_SFT();
		}

		#endregion

		#endregion

		#region Properties

		#region Nodes

		/// <summary>
		/// Gets the collection of root level nodes.
		/// </summary>
		[ Category("Data")]
		[ Description("Collection of root level nodes.")]
		public NodeCollection Nodes
		{
			get
			{
				return nodes;
			}
		}

		/// <summary>
		/// Returns the same collection as Nodes, through its interface type.
		/// </summary>
		public virtual INodeCollection NodesIf
		{
			get
			{
				return Nodes;
			}
		}

		#endregion


		#region CommandStack

		[Browsable(false)]
		public MIVEZA.Forms.CommandStack CommandStack
		{
			get
			{
				return this.commandStack;
			}
		}

		/// <summary>
		/// Returns the same stack as CommandStack, through its interface type. Both return the
		/// current stack, so a reference kept across an UndoCapacity change points to the replaced
		/// stack.
		/// </summary>
		public virtual MIVEZA.Forms.ICommandStack CommandStackIf
		{
			get
			{
				return commandStack;
			}
		}

		#endregion


		#region HwndTree

		[ Browsable( false)]
		public virtual IntPtr HwndTree
		{
			get
			{
				return hwndTree;
			}
		}

		#endregion

		#region WindowHandle

		[ Browsable( false)]
		public virtual IntPtr WindowHandle
		{
			get
			{
				// Reading Handle forces the window to be created, and the field is expected to be
				// filled during that creation, so callers never get a zero handle while the
				// control can still be created.
				if( handle == IntPtr.Zero)
				{
					IntPtr x = this.Handle;
				}
				return handle;
			}
		}

		#endregion


		#region CellEdit

		/// <summary>
		/// Indicates whether the user can edit the cell texts.
		/// </summary>
		[ Category("Behavior"), 
		  DefaultValue(false),
		  Description("Indicates whether the user can edit the cell texts."),
		]
		public virtual bool CellEdit
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return cellEdit;
			}
			[ param: MarshalAs( UnmanagedType.U1)]
			set
			{
				cellEdit = value;
			}
		}

		#endregion

		#region StructureEdit

		/// <summary>
		/// Indicates whether the user can delete, move and paste nodes.
		/// </summary>
		[ Category("Behavior"), 
		  DefaultValue(false),
		  Description("Indicates whether the user can delete, move and paste nodes.")
		]
		public virtual bool StructureEdit
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return structureEdit;
			}
			[ param: MarshalAs( UnmanagedType.U1)]
			set
			{
				structureEdit = value;
			}
		}

		#endregion
	
		#region MultipleSelection

		/// <summary>
		/// Determines whether mutiple selection is allowed.
		/// </summary>
		[ Browsable(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual bool MultipleSelection
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return multipleSelection;
			}
			[ param: MarshalAs( UnmanagedType.U1)]
			set
			{
				// Selection mode can only change before the native tree window is created; after
				// that the change is refused rather than silently ignored.
				if( ( hwndTree == IntPtr.Zero))
					multipleSelection = value;
				else
					throw new InvalidOperationException ("set_MultipleSelection");
			}
		}

		#endregion

		#region MultiLineCells

		/// <summary>
		/// Determines whether multiple lines are allowed per cell.
		/// </summary>
		[ Browsable(false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual bool MultiLineCells
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return multiLineCells;
			}
			[ param: MarshalAs( UnmanagedType.U1)]
			set
			{
				// Multi-line cells are fixed once the native tree window exists, as with the
				// selection mode.
				if( ( hwndTree == IntPtr.Zero))
					multiLineCells = value;
				else
					throw new InvalidOperationException ("set_MultiLineCells");
			}
		}

		#endregion

		#region IsTable

		/// <summary>
		/// Indicates whether all tree nodes are at level zero.
		/// </summary>
		[ Category("Behavior"), 
		  DefaultValue(false),
		  Description("Indicates whether the TreeView control behaves like a table.")
		]
		public virtual bool IsTable
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return isTable;
			}
			[ param: MarshalAs( UnmanagedType.U1)]
			set
			{
				bool tmp = true;
				// Table mode needs every node to be a root. If the root count differs from the
				// total node count, some node has children and the switch is refused. Turning
				// table mode off is always allowed.
				if( value == tmp && Nodes.Count != NodeCount)
					throw new InvalidOperationException("set_IsTable");
				isTable = value;
			}
		}

		#endregion

		#region ShowHeaders

		/// <summary>
		/// Determines whether the column header buttons are visible.
		/// </summary>
		[ Category("Appearance"), 
		  DefaultValue(true),
		  Description("Indicates whether column headers are displayed.")
		]
		public virtual unsafe bool ShowHeaders
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return showHeaders;
			}
			[ param: MarshalAs( UnmanagedType.U1)]
			set
			{
				showHeaders = value;
				// The flag is always stored, so a later window creation can apply it, and it is
				// pushed to the native tree only when the window already exists.
				if( hwndTree != IntPtr.Zero)
					SftTree_SetShowHeader( hwndTree.ToInt32(), value ? 1 : 0);
			}
		}

		#endregion

		#region ShowRowNumbers

		/// <summary>
		/// Determines whether row headers are visible.
		/// </summary>
		[ Category("Appearance"), 
		  DefaultValue(false),
		  Description("Indicates whether row headers containing the row numbers are displayed.")
		]
		public virtual unsafe bool ShowRowNumbers
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return showRowNumbers;
			}
			[ param: MarshalAs( UnmanagedType.U1)]
			set
			{
				showRowNumbers = value;
				if( hwndTree != IntPtr.Zero)
				{
					// Turning row numbers on sends 5 and turning them off sends 0 to the native
					// tree.
					if( value)
						SftTree_SetShowRowHeader( hwndTree.ToInt32(), 5);
					else
						SftTree_SetShowRowHeader( hwndTree.ToInt32(), 0);
				}
			}
		}
		
		#endregion

		#region TreeView/OpenEnded

		/// <summary>
		/// Gets or sets a value indicating whether the last column should extend to the right edge of the TreeView control
		/// </summary>
		[ Category("Appearance"), 
		  DefaultValue(false),
		  Description("Indicates whether the last column should extent th the right edge of the control.")
		]
		public virtual unsafe bool OpenEnded
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return openEnded;
			}
			[ param: MarshalAs( UnmanagedType.U1)]
			set
			{
				openEnded = value;
				if( hwndTree != IntPtr.Zero)
					SftTree_SetOpenEnded( hwndTree.ToInt32(), value ? 1 : 0);
			}
		}

		#endregion

		#region MultiLineHeaders

		/// <summary>
		/// Determines whether multiple lines are allowed for column headers caption.
		/// </summary>
		[ Category("Appearance"), 
		  DefaultValue(false),
		  Description("Indicates whether column headers can display multiple lines of text.")
		]
		public virtual unsafe bool MultiLineHeaders
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return multiLineHeaders;
			}
			[ param: MarshalAs( UnmanagedType.U1)]
			set
			{
				multiLineHeaders = value;
				if( hwndTree != IntPtr.Zero)
					SftTree_SetMultilineHeader( hwndTree.ToInt32(), value ? 1 : 0);
			}
		}
		
		#endregion

		#region TreeLineStyle

		/// <summary>
		/// Gets or sets the used tree lines.
		/// </summary>
		[ Category("Appearance"), 
		DefaultValue( TreeLineStyle.Dotted),
		Description("Display style of the tree lines connecting the items in different levels of the tree.")
		]
		public virtual unsafe TreeLineStyle TreeLineStyle
		{
			get
			{
				return treeLineStyle;
			}
			set
			{
				// Undefined enum values cast from integers are rejected before anything is stored.
				if( !Enum.IsDefined( typeof( TreeLineStyle), value))
					throw new ArgumentOutOfRangeException();

				treeLineStyle = value;

				// The native tree uses its own codes, so the mapping is explicit: None is 0, Solid
				// is 1 and Dotted is 2.
				if( hwndTree != IntPtr.Zero)
					switch ( value)
					{
						case TreeLineStyle.None:
							SftTree_SetTreeLineStyle( hwndTree.ToInt32(), 0);
							break;
						case TreeLineStyle.Dotted:
							SftTree_SetTreeLineStyle( hwndTree.ToInt32(), 2);
							break;
						case TreeLineStyle.Solid:
							SftTree_SetTreeLineStyle( hwndTree.ToInt32(), 1);
							break;
					}
			}
		}
		
		#endregion

		#region TreeView/GridStyle

		/// <summary>
		/// Gets or sets the used grid lines.
		/// </summary>
		[ Category("Appearance"), 
		DefaultValue( GridStyle.None),
		Description("Style of the grid lines.")
		]
		public virtual unsafe  GridStyle GridStyle
		{
			get
			{
				return gridStyle;
			}
			set
			{
				if( ! Enum.IsDefined( typeof( GridStyle), value))
					throw new ArgumentOutOfRangeException();

				gridStyle = value;

				if( hwndTree != IntPtr.Zero)
				{
					// Grid visibility and grid style are separate native settings. None only hides
					// the grid and sends no style code.
					SftTree_SetShowGrid( hwndTree.ToInt32(), ( ( value == GridStyle.None) ? 0 : 1)); 
					switch ( value)
					{
						case GridStyle.Vertical:
							SftTree_SetGridStyle( hwndTree.ToInt32(), 0);
							break;
						case GridStyle.Horizontal:
							SftTree_SetGridStyle( hwndTree.ToInt32(), 1);
							break;
						case GridStyle.Both:
							SftTree_SetGridStyle( hwndTree.ToInt32(), 2);
							break;
					}
				}
			}
		}
		
		#endregion

		#region TreeView/ColumnStyles

		[ Browsable( false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Collection of properties for the columns of the TreeView control."),
		TypeConverter(typeof(CollectionConverter))
		]
		public ColumnStyleCollection ColumnStyles
		{
			get
			{
				return columnStyles;
			}
		}

		public virtual IColumnStyleCollection ColumnStylesIf
		{
			get
			{
				return ColumnStyles;
			}
		}
		#endregion

		#region TreeView/Columns

		/// <summary>
		/// Gets or sets an Array of ColumnStyle objects that represent the styles of each column in grid.
		/// </summary>
		[ Category("Configurations"),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		  Description("Array of properties for the columns of the TreeView control."),
		  TypeConverter(typeof(ArrayConverter))
		]
		public ColumnStyle[] Columns
		{
			get
			{
				// The array is reused while its length matches the style collection and is
				// refilled on every read, so callers always see the current styles but share one
				// array instance.
				if( columns == null || columns.Length != columnStyles.Count)
					columns = new ColumnStyle[ columnStyles.Count];
				for( int i = 0; i < columnStyles.Count; i ++)
					columns[ i] = columnStyles[ i];
				return columns;
			}
		}
		
		#endregion

		#region TreeView/NodeBitmapList

		/// <summary>
		/// Gets the ImageList that contains the Bitmap objects displayed beside each item.
		/// </summary>
		[ Category("Configurations"), 
		Description("Image list that contains the image objects used for the tree nodes.")
		]
		public System.Windows.Forms.ImageList NodeBitmapList
		{
			get
			{
				return nodeBitmapList;
			}
		}
		
		#endregion

		#region ColumnHeaderBitmapList

		/// <summary>
		/// Gets the ImageList that contains the images for the column headers .
		/// </summary>
		[ Category("Configurations"), 
		Description("Image list that contains the image objects displayed in the column headers.")
		]
		public System.Windows.Forms.ImageList ColumnHeaderBitmapList
		{
			get
			{
				return columnHeaderBitmapList;
			}
		}
		
		#endregion

		#region CellBitmapList

		/// <summary>
		/// Gets the ImageList that contains the images for the cells.
		/// </summary>
		[ Category("Configurations"), 
		Description("Image list that contains the image objects displayed in the cells.")
		]
		public System.Windows.Forms.ImageList CellBitmapList
		{
			get
			{
				return cellBitmapList;
			}
		}

		#endregion

		#region LabelBitmapList

		/// <summary>
		/// Gets the ImageList that contains the images displayed as labels in the margin at the left of the tree nodes except at the right of tree lines.
		/// </summary>
		[ Category("Configurations"), 
		Description("Image list that contains the image objects displayed as labels to the tree nodes left of the tree lines.")
		]
		public System.Windows.Forms.ImageList LabelBitmapList
		{
			get
			{
				return labelBitmapList;
			}
		}

		#endregion

		#region PathSeparator

		/// <summary>
		/// Gets or sets the delimiter string that the tree node Node.FullPath property uses.
		/// </summary>
		[ Category("Configurations"), 
		  DefaultValue("."),
		  Description("The delimiter string that the tree node Node.FullPath property uses.")
		]
		public virtual string PathSeparator
		{
			get
			{
				return pathSeparator;
			}
			set
			{
				pathSeparator = value;
			}
		}

		#endregion

		#region UndoCapacity

		/// <summary>
		/// Gets the undo stack size.
		/// </summary>
		[ Category("Behavior"), 
		  DefaultValue(16),
		  Description("Maximal number of operations that can be undone and redone.")
		]
		public virtual int UndoCapacity
		{
			get
			{
				return undoCapacity;
			}
			set
			{
				// A capacity below one would leave no room for any undoable command, so it is
				// rejected before the old stack is touched.
				if( value < 1)
					throw new System.ArgumentException("value");

				MIVEZA.Forms.CommandStack newCommandStack = new MIVEZA.Forms.CommandStack( value);
				int i;

				// Rebuilds the stack at the new capacity while keeping the recorded commands.
				// Popping returns newest first, so the items are stored in reverse and pushed
				// oldest first; the newest command ends up on top again. Example: with A, B, C
				// pushed (C on top), the pops give C, B, A into slots 2, 1, 0, and the pushes
				// replay A, B, C.
				if( commandStack.Count > 0)
				{
					int count = commandStack.Count;
					ArrayList changes = new ArrayList( new object[ count]);

					for( i = 0; i < count; i ++)
						changes[ count - 1 - i] = commandStack.Pop();
					for( i = 0; i < count; i ++)
						newCommandStack.Push( changes[ i] as  MIVEZA.Forms.ICommand);
				}

				// The old stack is replaced only after every command has been moved, so an
				// exception during the transfer leaves the old stack and capacity in place.
				commandStack = newCommandStack;

				undoCapacity = value;
			}
		}
		
		#endregion

		#region ColumnCount

		/// <summary>
		/// Gets/sets number of columns.
		/// </summary>
		[ Category("Configurations"),
		  Description("Number of columns the TreeView control consists of."),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		  RefreshProperties(RefreshProperties.All)
		]
		public virtual int ColumnCount
		{
			get
			{
				// An empty style collection still reports one column, because the tree always has
				// at least the node column. Setting ColumnCount therefore compares against this
				// value, while styles are added up to the requested count from the raw collection count.
				if( columnStyles.Count == 0)
					return 1;
				return columnStyles.Count; 
			}
			set
			{
				// Zero or negative counts are rejected, which matches the getter never reporting
				// fewer than one column.
				if( value < 1)
					throw new ArgumentOutOfRangeException("value");
				if( value != ColumnCount)
				{
					if( value < ColumnCount)
					{
						int deleteCount;

						// Removing always at index value drops the trailing columns one at a time.
						// Example: going from 5 to 2 columns removes index 2 three times.
						deleteCount = ColumnCount - value;
						if( value < ColumnCount)
							do
							{
								columnStyles.RemoveAt( value);
								deleteCount--;
							}
							while( deleteCount > 0);
						// Clearing the cached array makes the Columns getter rebuild it at the new
						// length.
						columns = null;
					}
					else
					{
						int addCount;

						// Example: going from 2 to 5 columns appends three default styles.
						addCount = value - columnStyles.Count;
						if( ColumnCount < value)
							do
							{
								columnStyles.Add( new ColumnStyle());
								addCount--;
							}
							while( addCount > 0);
						columns = null;
					}
				}
			}
		}
		
		#endregion
		
		#region NodeCount

		/// <summary>
		/// Gets the total number of nodes.
		/// </summary>
		[ Browsable(false)]
		public virtual int NodeCount
		{
			get
			{
				// Before the native tree exists, allNodes is not the source of truth, so the count
				// is found by walking each root: its descendants plus one for the root itself.
				if( hwndTree == IntPtr.Zero)
				{
					int	count = 0;
					for( int i = 0; i < nodes.Count; i ++)
						count += nodes[i].GetNodeCount( true) + 1;
					return count;
				}
				return allNodes.Count;
			}
		}

		#endregion
	
		#region TreeView/ZoomedNode

		/// <summary>
		/// Gets the node at which the TreeView control is zoomed.
		/// </summary>
		[ Browsable( false)]
		public Node ZoomedNode
		{
			get
			{
				return zoomedNode;
			}
		}

		/// <summary>
		/// Returns the same node as ZoomedNode, through its interface type.
		/// </summary>
		public virtual INode ZoomedNodeIf
		{
			get
			{
				return ZoomedNode;
			}
		}

		#endregion

		#region TreeView/EditColumn

		/// <summary>
		/// Gets the index of the column item which is currently under edit.
		/// </summary>
		[ Browsable( false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual int EditColumn
		{
			get
			{
				return editColumn;
			}
			set
			{
				editColumn = value;
			}
		}

		#endregion

		#region TreeView/EditRow

		/// <summary>
		/// Gets the row of the item which is currently under edit if available.
		/// </summary>
		[ Browsable( false),
		  DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual int EditRow
		{
			get
			{
				return editRow;
			}
		}

		#endregion

		#region SelectedNodeCount

		/// <summary>
		/// Gets the number of all selected nodes.
		/// </summary>
		[ Browsable( false)]
		public virtual int SelectedNodeCount
		{
			get
			{
				return SelectedNodes.Length;
			}
		}

		#endregion

		#region CaretRow (SFT only)

		/// <summary>
		/// Gets the index of the item currently surrounded by the caret.
		/// </summary>
		/// <remarks>
		/// In single selection mode the last item which was clicked
		/// or selected by navigation operations like expanding and collapsing 
		/// a tree item, moving selection to the first, previous, next and last item.
		/// </remarks>
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		  Browsable( false)
		]
		public virtual unsafe int CaretRow
		{
			get
			{
				if( hwndTree == IntPtr.Zero)
					return 0;
				// The native tree uses zero-based rows while this property is one-based, so 1 is
				// added here and subtracted in the setter. Without a window the getter returns 0,
				// meaning no caret row.
				return SftTree_GetCaretIndex( hwndTree.ToInt32()) + 1;
			}
			set
			{
				if( hwndTree == IntPtr.Zero)
					return;

				int tmp = value - 1;
				// A nonzero result means the native tree rejected the row, which is reported as an
				// out-of-range value before any selection change.
				if( SftTree_SetCaretIndex( hwndTree.ToInt32(), tmp) != 0)
					throw new ArgumentOutOfRangeException("value");
				
				_SelectRow ( tmp, false, true);
			}
		}

		#endregion

		#region CanDelete

		/// <summary>
		/// Gets a flag indicating whether the delete operation can be executed on selected nodes or items.
		/// </summary>
		[ Browsable( false)]
		public virtual bool CanDelete
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				// While a cell editor is open, Delete applies to the editor text, so it is always
				// offered.
				if( editControl != null)
					return true;

				if( SelectedNodes.Length != 0 && structureEdit) 
				{
					Node[] items = SelectedNodes;
					NodeCollection itemCollection = new NodeCollection();

					for( int i = 0; i < items.Length; i++)
						itemCollection.Add( items[ i]);

					// Availability is asked through the same Deleting event as a real delete, with
					// the UpdateMenu trigger, so handlers can veto menu items by setting Cancel.
					// Handlers must expect to be called just for menu updates.
					StructureEditEventArgs structureEdit = new StructureEditEventArgs
						( 
						DateTime.Now,
						OperationTrigger.UpdateMenu,
						this,
						itemCollection,
						StructureEditOperation.Delete
						);

					OnNodesDeleting( structureEdit);

					return ! structureEdit.Cancel;
				}

				return false;
			}
		}

		#endregion

		#region CanZoomIn

		/// <summary>
		/// Gets a flag indicating whether a ZoomIn operation can be executed
		/// on selected nodes or items.
		/// </summary>
		[ Browsable( false)]
		public virtual bool CanZoomIn
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				// Zooming is not offered in table mode, where every node is a root.
				if( IsTable )
					return false;
				
				Node [] selectedNodes = SelectedNodes;

				// Zooming needs exactly one selected node.
				if( selectedNodes.Length != 1)
					return false;

				Node theParent = selectedNodes[0];

				if( theParent.Nodes == null)
					return false;
		
				// Zooming into the node that is already zoomed would change nothing.
				if( ((object)theParent) == ((object)zoomedNode))
					return false;

				// A root with no siblings is already the whole visible tree, so zooming into it is
				// only offered when other roots exist.
				if( theParent.Level == 0)
				{
					if( theParent.PrevNode != null || theParent.NextNode != null)
						return true;
					return false;
				}

				return true;
			}
		}

		#endregion

		#region CanZoomOut

		/// <summary>
		/// Gets a flag indicating whether a ZoomOut operation can be executed
		/// on selected nodes or items.
		/// </summary>
		[ Browsable( false)]
		public virtual bool CanZoomOut
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return zoomedNode != null;
			}
		}

		#endregion

		#region CanRestoreZoom

		/// <summary>
		/// Gets a flag indicating whether a RestoreZoom operation can be executed
		/// on selected nodes or items.
		/// </summary>
		[ Browsable( false)]
		public virtual bool CanRestoreZoom
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				return zoomedNode != null;
			}
		}

		#endregion

		#region CanRename

		/// <summary>
		/// Gets a flag indicating whether the selected node can be renamed on execution
		/// of a Rename operation.
		/// </summary>
		[ Browsable( false)]
		public virtual bool CanRename
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				if( ! cellEdit)
					return false;
					
				// Renaming applies to exactly one selected node and asks the CellEditing event
				// with the UpdateMenu trigger, using the current edit column's text.
				if(  SelectedNodes.Length != 1)
					return false;

				Node node = SelectedNodes[0];
				CellEditEventArgs textEdit;

				textEdit = new CellEditEventArgs( DateTime.Now, OperationTrigger.UpdateMenu, node, editColumn, null, Rectangle.Empty, node.GetText( editColumn));
				OnCellEditing( textEdit);
				return ! textEdit.Cancel;
			}
		}
		
		#endregion
	
		#region CanCopy

		/// <summary>
		/// Gets a flag indicating whether a Copy operation can be executed on selected
		/// nodes or items.
		/// </summary>
		[ Browsable( false)]
		public virtual bool CanCopy
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				// While a cell editor is open, Copy and Cut depend only on whether the editor has
				// selected text.
				if( editControl != null)
					return EditControlSelectionLength > 0;

				// Copy does not need StructureEdit, unlike Cut and Delete, because it leaves the
				// tree unchanged. It is still subject to the Copying event veto.
				if( SelectedNodes.Length == 0)
					return false;

				Node[] items = SelectedNodes;
				NodeCollection itemCollection = new NodeCollection();

				for( int i = 0; i < items.Length; i++)
					itemCollection.Add( items[ i]);

				StructureEditEventArgs structureEdit = new StructureEditEventArgs
					( 
					DateTime.Now,
					OperationTrigger.UpdateMenu,
					this,
					itemCollection,
					StructureEditOperation.Copy 
					);

				OnNodesCopying( structureEdit);

				return ! structureEdit.Cancel;
			}
		}
		
		#endregion

		#region CanCut

		/// <summary>
		/// Gets a flag indicating whether a Cut operation can be executed on selected
		/// nodes or items.
		/// </summary>
		[ Browsable( false)]
		public virtual bool CanCut
		{
			[ return: MarshalAs( UnmanagedType.U1)]
			get
			{
				if( editControl != null)
					return EditControlSelectionLength > 0;

				// Cut removes nodes, so like Delete it requires StructureEdit and a selection
				// before the Cutting event is asked.
				if( SelectedNodes.Length != 0 && structureEdit) 
				{
					Node[] items = SelectedNodes;
					NodeCollection itemCollection = new NodeCollection();

					for( int i = 0; i < items.Length; i++)
						itemCollection.Add( items[ i]);

					StructureEditEventArgs structureEdit = new StructureEditEventArgs
						( 
						DateTime.Now,
						OperationTrigger.UpdateMenu,
						this,
						itemCollection,
						StructureEditOperation.Cut
						);

					OnNodesCutting( structureEdit);

					return ! structureEdit.Cancel;
				}
					
				return false;
			}
		}

		#endregion

		#endregion
	}
	#endregion

}
