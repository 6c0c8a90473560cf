using System;
using System.Collections.Specialized;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	/// <summary>Object keeping the current state of a TreeView.</summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("2FFF417D-1C1F-47a1-8589-159C479341E6")]
	public class TreeViewState : State, ITreeViewState	
	{

		int ITreeViewState.EditColumn
		{
			get {return EditColumn;}
		}

		int ITreeViewState.TopRow
		{
			get {return TopRow;}
		}

		int ITreeViewState.HorizontalScrollOffset
		{
			get {return HorizontalScrollOffset;}
		}

		int ITreeViewState.SortedColumn
		{
			get {return SortedColumn;}
		}

		int ITreeViewState.ColumnCount
		{
			get {return ColumnCount;}
		}

		int ITreeViewState.ExpandedNodesCount
		{
			get {return ExpandedNodesCount;}
		}

		int ITreeViewState.SelectedNodesCount
		{
			get {return SelectedNodesCount;}
		}

		int ITreeViewState.ZoomIndicesCount
		{
			get {return ZoomIndicesCount;}
		}

		bool ITreeViewState.RestoreExpandCollapse
		{
			get {return RestoreExpandCollapse;}
			set {RestoreExpandCollapse = value;}
		}

		bool ITreeViewState.RestoreHeaderOnly
		{
			get {return RestoreHeaderOnly;}
			set {RestoreHeaderOnly = value;}
		}

		private int _editColumn;
		private int _topRow;
		private int _sortedColumn;
		private int _horizontalScrollOffset;
		private readonly ArrayList _columnWidths;
		private readonly ArrayList _columnPositions;
		private readonly ArrayList _expandedNodes;
		private readonly ArrayList _selectedNodes;
		private readonly ArrayList _zoomIndices;
		
		private bool _restoreExpandCollapse = true;
		private bool _restoreHeaderOnly;

		private ArrayList _nodes = new ArrayList();
	
		/// <summary>Initializes a new instance of the <see cref="MIVEZA.Files.TreeViewState" /> class.</summary>
		public TreeViewState() {
			_editColumn = 0;
			_topRow = 0;
			_horizontalScrollOffset = 0;
			_sortedColumn = 0;
			_columnWidths = new ArrayList();
			_columnPositions = new ArrayList();
			_expandedNodes = new ArrayList();
			_selectedNodes = new ArrayList();
			_zoomIndices = new ArrayList();
		}
	
		/// <summary>Initializes a new instance of the <see cref="MIVEZA.Files.TreeViewState" /> with the specified values.</summary>
		/// <param name="id">The id of the TreeView.</param>
		/// <param name="editColumn">The currently edited column.</param>
		/// <param name="topRow">The topmost visible row.</param>
		/// <param name="horizontalScrollOffset">The distance of the vertical scroll bar from the left edge of the client area.</param>
		/// <param name="sortedColumn">The sorted colummn.</param>
		/// <param name="columnWidths">A collection of column widths.</param>
		/// <param name="columnPositions">A collection of column positions.</param>
		/// <param name="expandedNodes">A collection of expanded nodes.</param>
		/// <param name="selectedNodes">A collection of selected nodes.</param>
		/// <param name="zoomIndices">A collection of zoom indices.</param>
		public TreeViewState(string id, int editColumn, int topRow, int horizontalScrollOffset, int sortedColumn, ArrayList columnWidths, ArrayList columnPositions, ArrayList expandedNodes, ArrayList selectedNodes, ArrayList zoomIndices) : base(id) {
			_editColumn = editColumn;
			_topRow = topRow;
			_horizontalScrollOffset = horizontalScrollOffset;
			_sortedColumn = sortedColumn;
			_columnWidths = new ArrayList();
			if (columnWidths != null)
				_columnWidths.AddRange(columnWidths);
			_columnPositions = new ArrayList();
			if (columnPositions != null)
				_columnPositions.AddRange(columnPositions);
			_expandedNodes = new ArrayList();
			if (expandedNodes != null)
				_expandedNodes.AddRange(expandedNodes);
			_selectedNodes = new ArrayList();
			if (selectedNodes != null)
				_selectedNodes.AddRange(selectedNodes);
			_zoomIndices = new ArrayList();
			if (zoomIndices != null)
				_zoomIndices.AddRange(zoomIndices);
		}

		#region Member functions
	
		///<summary>Reads the xml data from an XmlReader.</summary>
		///<param name="reader"></param>
		///<exception cref="ArgumentNullException"><i>reader</i> is null.</exception>
		public override void Read(XmlReader reader) {
			if (reader == null)
				throw new ArgumentNullException("reader");
			// Read replaces all list state rather than merging. Scalars are reset only if their
			// attribute is present, so a missing TopRow keeps whatever value the object already
			// held.
			_columnWidths.Clear();
			_columnPositions.Clear();
			_expandedNodes.Clear();
			_selectedNodes.Clear();
			_zoomIndices.Clear();
			// _nodes is not readonly and is exposed through Nodes, so it is re-created here if it
			// is null before being cleared.
			if (_nodes == null)
				_nodes = new ArrayList();
			_nodes.Clear();
			for (int i=0; i<reader.AttributeCount; i++) {
				reader.MoveToAttribute(i);
				if (reader.Name == "ID")
					ID = reader.Value;
				else if (reader.Name == "EditColumn")
					_editColumn = int.Parse(reader.Value);
				else if (reader.Name == "TopRow")
					_topRow = int.Parse(reader.Value);
				else if (reader.Name == "HorizontalScrollOffset")
					_horizontalScrollOffset = int.Parse(reader.Value);
				else if (reader.Name == "SortedColumn")
					_sortedColumn = int.Parse(reader.Value);
			}
			reader.MoveToElement();
			while (reader.Read()) {
				// Reading stops at the closing TreeView tag, which leaves the reader positioned on
				// it for the caller. Child elements like Columns, ExpandedNodes and Nodes are not
				// matched by name; only their inner elements are.
				if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "TreeView")
					break;
				if (reader.NodeType == XmlNodeType.Element) {
					if (reader.Name == "Column") {
						int index = 0;
						int width = 0;
						int position = 0;
						for (int i=0; i<reader.AttributeCount; i++) {
							reader.MoveToAttribute(i);
							if (reader.Name == "Index")
								index = int.Parse(reader.Value);
							else if (reader.Name == "Width")
								width = int.Parse(reader.Value);
							else if (reader.Name == "Position")
								position = int.Parse(reader.Value);
						}
						// A negative Index is dropped silently. A Column with no Index attribute
						// keeps the default 0 and overwrites column 0.
						if (index >= 0) {
							// Column elements may arrive out of order or with gaps, so both lists
							// are padded with zeros up to the index. Columns 0 and 2 alone give
							// widths [w0, 0, w2], and the missing column reads as width 0.
							for (int i=_columnWidths.Count; i<=index; i++) {
								_columnWidths.Add(0);
								_columnPositions.Add(0);
							}
							// A repeated Index overwrites the earlier entry, so the last Column
							// element read for that index wins.
							_columnWidths[index] = width;
							_columnPositions[index] = position;
						}
						reader.MoveToElement();
					}
					else if (reader.Name == "ExpandedNode") {
						// Rows default to -1 so that an element without a Row attribute is
						// skipped. Duplicate rows are kept as repeated entries.
						int row = -1;
						for (int i=0; i<reader.AttributeCount; i++) {
							reader.MoveToAttribute(i);
							if (reader.Name == "Row")
								row = int.Parse(reader.Value);
						}
						if (row >= 0)
							_expandedNodes.Add(row);
						reader.MoveToElement();
					}
					else if (reader.Name == "SelectedNode") {
						int row = -1;
						for (int i=0; i<reader.AttributeCount; i++) {
							reader.MoveToAttribute(i);
							if (reader.Name == "Row")
								row = int.Parse(reader.Value);
						}
						if (row >= 0)
							_selectedNodes.Add(row);
						reader.MoveToElement();
					}
					else if (reader.Name == "ZoomIndex") {
						int row = -1;
						for (int i=0; i<reader.AttributeCount; i++) {
							reader.MoveToAttribute(i);
							if (reader.Name == "Row")
								row = int.Parse(reader.Value);
						}
						if (row >= 0)
							_zoomIndices.Add(row);
						reader.MoveToElement();
					}
					else if (reader.Name == "Node") {
						TreeViewNode node = new TreeViewNode();
						// TreeViewNode.Read consumes up to its own closing Node tag, so this loop
						// resumes after the whole subtree.
						node.Read(reader);
						_nodes.Add(node);
						reader.MoveToElement();
					}
				}
			}
		}
	
	
		/// <summary>Writes the xml representation of the TreeView to an XmlWriter.</summary>
		/// <param name="writer"></param>
		/// <exception cref="ArgumentNullException"><i>writer</i> is null.</exception>
		public override void Write(XmlWriter writer) {
			if (writer == null)
				throw new ArgumentNullException("writer");
			writer.WriteStartElement("TreeView");
			writer.WriteAttributeString("ID", _id);
			writer.WriteAttributeString("EditColumn", _editColumn.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("TopRow", _topRow.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("HorizontalScrollOffset", _horizontalScrollOffset.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("SortedColumn", _sortedColumn.ToString(CultureInfo.InvariantCulture));
			writer.WriteStartElement("Columns");
			// Only indices present in both lists are written. If the caller leaves ColumnWidths
			// and ColumnPositions at different lengths, the extra entries are lost on the next
			// save.
			for (int i=0; i<_columnWidths.Count && i<_columnPositions.Count; i++) {
				writer.WriteStartElement("Column");
				writer.WriteAttributeString("Index",i.ToString(CultureInfo.InvariantCulture));
				// The list elements are written with ToString, so the lists are expected to hold
				// ints; Read only ever stores ints.
				writer.WriteAttributeString("Width",_columnWidths[i].ToString());
				writer.WriteAttributeString("Position",_columnPositions[i].ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			// An empty or null node list writes no Nodes element at all, while the three row lists
			// always write their container element even when empty.
			if (_nodes != null && _nodes.Count > 0) {
				writer.WriteStartElement("Nodes");
				foreach (object node in _nodes) {
					// This is a hard cast, so a non-TreeViewNode in Nodes throws
					// InvalidCastException. A null entry is skipped.
					TreeViewNode smartNode = (TreeViewNode)node;
					if (smartNode != null)
						smartNode.Write(writer);
				}
				writer.WriteEndElement();
			}
			writer.WriteStartElement("ExpandedNodes");
			foreach (object rowIndex in _expandedNodes) {
				writer.WriteStartElement("ExpandedNode");
				writer.WriteAttributeString("Row",rowIndex.ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("SelectedNodes");
			foreach (object rowIndex in _selectedNodes) {
				writer.WriteStartElement("SelectedNode");
				writer.WriteAttributeString("Row",rowIndex.ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteStartElement("ZoomIndices");
			foreach (object rowIndex in _zoomIndices) {
				writer.WriteStartElement("ZoomIndex");
				writer.WriteAttributeString("Row",rowIndex.ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
		#endregion Member functions
		#region Properties

		///<summary>Current edited column</summary>
		public int EditColumn {
			get {return _editColumn;}
		}
		
		///<summary>The topmost visible row.</summary>
		public int TopRow {
			get {return _topRow;}
		}
		
		///<summary>The distance of the vertical scroll bar from the left edge of the client area.</summary>
		public int HorizontalScrollOffset {
			get {return _horizontalScrollOffset;}
		}
		
		///<summary>The currently sorted column.</summary>
		public int SortedColumn {
			get {return _sortedColumn;}
		}
		
		///<summary>A collection of ints defining the width of all columns.</summary>
		public ArrayList ColumnWidths {
			get {return _columnWidths;}
		}
		
		///<summary>A collection of ints defining the position of all columns.</summary>
		public ArrayList ColumnPositions {
			get {return _columnPositions;}
		}
		
		///<summary>A collection of ints defining all expanded nodes.</summary>
		public ArrayList ExpandedNodes {
			get {return _expandedNodes;}
		}

		///<summary>A Collection of ints defining all selected nodes.</summary>
		public ArrayList SelectedNodes {
			get {return _selectedNodes;}
		}

		///<summary>A collection of ints defining all zoomed nodes.</summary>
		public ArrayList ZoomIndices {
			get {return _zoomIndices;}
		}

		///<summary>Returns the ColumnWidth for a column.</summary>
		public int GetColumnWidth(int index) {
			// These accessors unbox to int and throw if the index is out of range or the stored
			// item is not an int.
			return (int)_columnWidths[index];
		}
		
		///<summary>Returns the ColumnPosition for a column.</summary>
		public int GetColumnPosition(int index) {
			return (int)_columnPositions[index];
		}
		
		///<summary>Returns the index of an expanded node.</summary>
		public int GetExpandedNode(int index) {
			return (int)_expandedNodes[index];
		}
		
		///<summary>Returns the index of an zoomed node.</summary>
		public int GetZoomIndex(int index) {
			return (int)_zoomIndices[index];
		}
		
		///<summary>Returns the number of columns.</summary>
		public int ColumnCount {
			// The column count comes from the widths only. After Read both lists have equal
			// length, but callers may change them independently.
			get {return _columnWidths.Count;}
		}
		
		///<summary>Returns the number of expanded nodes.</summary>
		public int ExpandedNodesCount {
			get {return _expandedNodes.Count;}
		}
		
		///<summary>Returns the number of selected nodes.</summary>
		public int SelectedNodesCount {
			get {return _selectedNodes.Count;}
		}
		
		///<summary>Returns the number of zoomed nodes.</summary>
		public int ZoomIndicesCount {
			get {return _zoomIndices.Count;}
		}

		///<summary>Returns the index of the row of a selected node.</summary>
		public int GetSelectedNode(int index) {
			return (int)_selectedNodes[index];
		}

		///<summary>Determines if the expanded and collapsed state of the nodes should be restored.</summary>
		public bool RestoreExpandCollapse {
			get {return _restoreExpandCollapse;}
			set {_restoreExpandCollapse = value;}
		}

		///<summary>Determines if the header only should be restored.</summary>
		public bool RestoreHeaderOnly {
			get {return _restoreHeaderOnly;}
			set {_restoreHeaderOnly = value;}
		}

		///<summary>A list of nodes.</summary>
		public ArrayList Nodes {
			get {return _nodes;}
		}
			
		#endregion Properties 

	}

	#region TreeViewNode

	/// <summary>Node of a TreeViewState.</summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class TreeViewNode	
	{
		//Member variables

		private StringCollection _cellTexts = new StringCollection(); 
		private ArrayList _childNodes;
		private int _bitmapIndex = -1; 

		#region Member functions

		///<summary>Initializes a new instance of the class.</summary>
		public TreeViewNode() {}

		///<summary>Initializes a new instance of the class with specified values.</summary>
		public TreeViewNode(bool leaf, int bitmapIndex) {
			// A null child list is what marks a leaf. Leaf nodes therefore never allocate a list
			// unless Read later finds a child Node.
			if (!leaf)
				_childNodes = new ArrayList();
			_bitmapIndex = bitmapIndex;
		}
		
		/// <summary>Reads data from the XmlReader.</summary>
		/// <param name="reader"></param>
		/// <exception cref="ArgumentNullException"><i>reader</i> is null.</exception>
		public void Read (XmlReader reader) {
			if (reader == null)
				throw(new ArgumentNullException("reader"));
			if (_cellTexts == null)
				_cellTexts = new System.Collections.Specialized.StringCollection();
			_cellTexts.Clear();
			if (_childNodes != null)
				_childNodes.Clear();
			// get node attributes
			for (int i=0; i<reader.AttributeCount; i++) {
				reader.MoveToAttribute(i);
				if (reader.Name == "BitmapIndex")
					_bitmapIndex = int.Parse(reader.Value);
			}
			reader.MoveToElement();
			if (reader.IsEmptyElement)
				return;
			// read main node
			while (reader.Read()) {
				// Stopping on the first closing Node tag works for nesting because each child's
				// recursive Read consumes its own closing tag first.
				if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Node")
					break;
				if (reader.NodeType == XmlNodeType.Element) {
					// reading all cells of a node
					if (reader.Name == "Cell") {
						int index = 0;
						string text = "";
						// get cell attributes
						for (int i=0; i<reader.AttributeCount; i++) {
							reader.MoveToAttribute(i);
							if (reader.Name == "Index")
								index = int.Parse(reader.Value);
							else if (reader.Name == "Text")
								text = reader.Value;
						}
						// Empty text is not stored, matching Write, which skips empty cells. Gaps
						// are filled with "" so that cell indices keep their positions.
						if (text.Length > 0 && index >=0 ) {
							for (int i=_cellTexts.Count; i<=index; i++)
								_cellTexts.Add("");
							_cellTexts[index] = text; 
						}
						reader.MoveToElement();
					}
					// reading a node
					else if (reader.Name == "Node") {
						TreeViewNode node = new TreeViewNode();
						node.Read(reader);
						if (_childNodes == null)
							_childNodes = new ArrayList();
						_childNodes.Add(node);
						reader.MoveToElement();
					}
				}
			}
		}

		/// <summary>Writes xml representation of the node to an XmlWriter.</summary>
		/// <param name="writer"></param>
		/// <exception cref="ArgumentNullException"><i>writer</i> is null.</exception>
		public void Write(XmlWriter writer) {
			if (writer == null)
				throw(new ArgumentNullException("writer"));
			writer.WriteStartElement("Node");
			// A negative bitmap index, including the default -1, means no image, so the attribute
			// is left out. Read then keeps whatever index the node already had.
			if (_bitmapIndex >= 0)
				writer.WriteAttributeString("BitmapIndex", _bitmapIndex.ToString(CultureInfo.InvariantCulture));
			if (_cellTexts != null && _cellTexts.Count > 0) {
				writer.WriteStartElement("Cells");
				for (int i = 0; i<_cellTexts.Count; i++) {
					if (_cellTexts[i].Length != 0) {
						writer.WriteStartElement("Cell");
						writer.WriteAttributeString("Index",i.ToString(CultureInfo.InvariantCulture));
						writer.WriteAttributeString("Text",_cellTexts[i]);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
			// A non-leaf node with no children writes no ChildNodes element, so on reload it comes
			// back as a leaf.
			if (_childNodes != null && _childNodes.Count > 0) {
				writer.WriteStartElement("ChildNodes");
				foreach (object node in _childNodes) {
					TreeViewNode smartNode = node as TreeViewNode;
					if (smartNode != null)
						smartNode.Write(writer);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		#endregion Member functions
		#region Properties

		/// <summary>A StringCollection of texts.</summary>
		public StringCollection CellTexts {
			get {return _cellTexts;}
		}

		/// <summary>An ArrayList of child nodes.</summary>
		public ArrayList ChildNodes {
			get {return _childNodes;}
		}
		
		/// <summary>Index of the images to display.</summary>
		public int BitmapIndex {
			get {return _bitmapIndex;}
		}
		
		/// <summary>Determines if a node is a leaf.</summary>
		public bool Leaf {
			get {return _childNodes == null;}
		}
			
		#endregion Properties
	}

	#endregion TreeViewNode

}
