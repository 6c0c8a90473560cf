using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace MIVEZA.TreeView
{
	/// <summary>
	/// Diese Klasse repräsentiert einen Knoten und die zugehörigen Zellen im Baum.
	/// </summary>
	/// <remarks>
	/// Um einen neuen Knoten in den Baum einzufügen, erstellen Sie denselben auf
	/// die übliche Art und Weise, indem Sie einen Aufruf von <b>new</b> mit dem
	/// gewünschten Konstruktor oder ein Objekt vom Typ <see cref="MIVEZA.TreeView.Control"/>
	/// selbst, also this, übergeben; danach hängen Sie diesen mit einem Aufruf von
	/// <see cref="MIVEZA.TreeView.NodeCollection.Add"/> an den gewünschten Ort im Baum ein.
	/// </remarks>
	[ClassInterface(ClassInterfaceType.None)]
	[DebuggerDisplay("{FullPath}")]
	[Guid("C36EE9CD-C093-4d9d-93A3-40F7F01271D6")]
	[Serializable]
	public partial class Node : ICloneable, IComparable, INode
	{
		/// <summary>
		/// Der Index des Knotens in seiner KnotenCollection
		/// </summary>
		protected int index;
		/// <summary>
		/// Das Steuerelement, dem dieser Knoten zugeordnet ist
		/// </summary>
		[NonSerialized]
		private Control control;
		/// <summary>
		/// Der übergeordnete Knoten des Knotens, oder <B>null</B>, falls es sich
		/// um einen Wurzelknoten handelt
		/// </summary>
		private Node parent;
		/// <summary>
		/// Die Texte, welche in den Zellen des Knotens angezeigt
		/// werden können.
		/// </summary>
		private ArrayList cells;
		/// <summary>
		/// Die Unterknoten
		/// </summary>
		private NodeCollection nodes;
		/// <summary>
		/// Die Zellenstileinstellungen für diesen Knoten
		/// </summary>
		private CellStyleCollection cellStyles;
		/// <summary>
		/// Die Indizes der Overlay-Grafiken
		/// </summary>
		private OverlayIndexList overlayIndices;
		/// <summary>
		/// Der Index der Grafik, welche im Knoten angezeigt werden soll
		/// </summary>
		private int bitmapIndex;
		private int expandedBitmapIndex;
		private int collapsedBitmapIndex;
		private int labelBitmapIndex;
		/// <summary>
		/// Ist der Knoten gesperrt und kann nicht mehr ausgewählt werden?
		/// </summary>
		private bool disabled;
		/// <summary>
		/// Ist der Knoten fest am darauffolgenden Knoten angehängt und muß dann
		/// mit diesem zusammen bewegt und gelöscht werden (verwendet bei der
		/// Listbox-Anbindung)?
		/// </summary>
		private bool attachedToNextNode;
		/// <summary>
		/// Ist die Lage des Knotens fest und kann nicht mehr mit den Lageknöpfen geändert
		/// werden (verwendet bei der Listbox-Anbindung)?
		/// </summary>
		private bool fixedPosition;
		/// <summary>
		/// Kann der Knoten rekursiv aufgeklappt werden, indem auf einen Unterknoten rechts mit
		/// der linken Maustaste geklickt wird?
		/// </summary>
		private bool canExpandRecursively;
		/// <summary>
		/// Eigene Daten
		/// </summary>
		private object userData;
		/// <summary>
		/// Ist der Knoten mit einem Klammersymbol zum Aktivieren von Unterknoten versehen?
		/// </summary>
		private bool isExpandable;
		/// <summary>
		/// Ist der Knoten aufgeklappt?
		/// </summary>
		private bool isExpanded;
		/// <summary>
		/// Gibt der Anwender selbst den Zustand vor oder regelt dies der Knoten automatisch?
		/// </summary>
		private bool automaticLabelState;

		/* Konstruktoren */

		/// <summary>
		/// Der normale Konstruktor für Knoten.
		/// </summary>
		/// <param name="leaf">Ist der Knoten ein Blatt (<B>true</B>) oder ist er mit Unterknoten
		/// versehen (<B>false</B>)?</param>
		/// <param name="bitmapIndex">Das Bild, welches im Knoten angezeigt werden kann</param>
		/// <param name="cells">Eine ArrayList mit den Texten, die angezeigt werden können</param>
		public Node([MarshalAs(UnmanagedType.U1)] bool leaf, int bitmapIndex, ArrayList cells)
		{
			index = -1;
			parent = null;
			this.cells = cells;
			cellStyles = null;
			overlayIndices = null;
			this.bitmapIndex = bitmapIndex;
			expandedBitmapIndex = -1;
			collapsedBitmapIndex = -1;
			labelBitmapIndex = -1;
			disabled = false;
			attachedToNextNode = false;
			fixedPosition = false;
			canExpandRecursively = true;
			userData = null;
			control = null;
			isExpandable = !leaf;
			isExpanded = false;

			if(leaf) nodes = null;
			else nodes = new NodeCollection(this);
		}

		/// <summary>
		/// Der normale Konstruktor für Knoten.
		/// </summary>
		/// <param name="leaf">Ist der Knoten ein Blatt (<B>true</B>) oder ist er mit Unterknoten
		/// versehen (<B>false</B>)?</param>
		/// <param name="bitmapIndex">Das Bild, welches im Knoten angezeigt werden kann</param>
		/// <param name="cell">Der Text, der angezeigt werden kann</param>
		public Node([MarshalAs(UnmanagedType.U1)] bool leaf, int bitmapIndex, object cell)
		{
			index = -1;
			parent = null;
			cellStyles = null;
			overlayIndices = null;
			this.bitmapIndex = bitmapIndex;
			expandedBitmapIndex = -1;
			collapsedBitmapIndex = -1;
			labelBitmapIndex = -1;
			disabled = false;
			attachedToNextNode = false;
			fixedPosition = false;
			canExpandRecursively = true;
			userData = null;
			control = null;

			cells = new ArrayList();
			cells.Add(cell);

			isExpandable = !leaf;
			isExpanded = false;

			if(leaf) nodes = null;
			else nodes = new NodeCollection(this);
		}

		/// <summary>
		/// Der normale Konstruktor für Knoten.
		/// </summary>
		/// <param name="leaf">Ist der Knoten ein Blatt (<B>true</B>) oder ist er mit Unterknoten
		/// versehen (<B>false</B>)?</param>
		/// <param name="bitmapIndex">Das Bild, welches im Knoten angezeigt werden kann</param>
		public Node([MarshalAs(UnmanagedType.U1)] bool leaf, int bitmapIndex)
		{
			index = -1;
			parent = null;
			cellStyles = null;
			overlayIndices = null;
			this.bitmapIndex = bitmapIndex;
			expandedBitmapIndex = -1;
			collapsedBitmapIndex = -1;
			labelBitmapIndex = -1;
			disabled = false;
			attachedToNextNode = false;
			fixedPosition = false;
			canExpandRecursively = true;
			userData = null;
			control = null;
			cells = new ArrayList();

			isExpandable = !leaf;
			isExpanded = false;

			if(leaf) nodes = null;
			else nodes = new NodeCollection(this);
		}

		/// <summary>
		/// Ein Konstruktor ohne Bilder.
		/// </summary>
		/// <param name="leaf">Ist der Knoten ein Blatt (<B>true</B>) oder ist er mit Unterknoten
		/// versehen (<B>false</B>)?</param>
		/// <param name="cells">Eine ArrayList mit den Texten, die angezeigt werden können</param>
		public Node([MarshalAs(UnmanagedType.U1)] bool leaf, ArrayList cells)
		{
			index = -1;
			parent = null;
			this.cells = cells;
			cellStyles = null;
			overlayIndices = null;
			bitmapIndex = -1;
			expandedBitmapIndex = -1;
			collapsedBitmapIndex = -1;
			labelBitmapIndex = -1;
			disabled = false;
			attachedToNextNode = false;
			fixedPosition = false;
			canExpandRecursively = true;
			userData = null;
			control = null;

			isExpandable = !leaf;
			isExpanded = false;

			if(leaf) nodes = null;
			else nodes = new NodeCollection(this);
		}

		/// <summary>
		/// Dieser Konstruktor legt ein leeres Zellenarray an, das bei Bedarf
		/// mit Texten gefüllt werden kann.
		/// </summary>
		/// <param name="leaf">Ist der Knoten ein Blatt (<B>true</B>) oder ist er mit Unterknoten
		/// versehen (<B>false</B>)?</param>
		public Node([MarshalAs(UnmanagedType.U1)] bool leaf)
		{
			index = -1;
			parent = null;
			cellStyles = null;
			overlayIndices = null;
			bitmapIndex = -1;
			expandedBitmapIndex = -1;
			collapsedBitmapIndex = -1;
			labelBitmapIndex = -1;
			disabled = false;
			attachedToNextNode = false;
			fixedPosition = false;
			canExpandRecursively = true;
			userData = null;
			control = null;

			cells = new ArrayList();

			isExpandable = !leaf;
			isExpanded = false;

			if(leaf) nodes = null;
			else nodes = new NodeCollection(this);
		}

		/// <summary>
		/// Dieser Konstruktor legt einen Knoten ohne Bilder, Zellenarray und
		/// Textzellen mit Unterknoten an.
		/// </summary>
		public  Node()
		{
			index = -1;
			
			control = null;
			parent = null;
			nodes = null;

			cellStyles = null;
			overlayIndices = null;

			bitmapIndex = -1;
			expandedBitmapIndex = -1;
			collapsedBitmapIndex = -1;
			labelBitmapIndex = -1;

			disabled = false;

			attachedToNextNode = false;
			fixedPosition = false;
			canExpandRecursively = true;

			userData = null;

			isExpandable = false;
			isExpanded = false;

			cells = new ArrayList();
		}


		/* Properties */
		
		/// <summary>
		/// Das Steuerelement, dem dieser Knoten zugeordnet ist.
		/// </summary>
		public Control Control 
		{
			get { return control; }
		}

		/// <summary>
		/// Das Steuerelement, dem dieser Knoten zugeordnet ist.
		/// </summary>
		public virtual IControl ControlIf 
		{
			get { return this.control; }
		}
		
		/// <summary>
		/// Der vollständige Pfad des Knotens.
		/// </summary>
		public virtual string FullPath
		{
			get
			{
				// A root node, or one with no control, returns only its own first cell. Deeper
				// nodes join the ancestor path with the control's separator, e.g. "A" + "\" + "B".
				if (parent != null && control != null) 
				{
					StringBuilder	builder = new StringBuilder();

					builder.Append(parent.FullPath);
					builder.Append(control.PathSeparator);
					String			text = this.GetText(0);
					builder.Append(text);
					return builder.ToString();
				}
				else return GetText(0);
			}
		}

		/// <summary>
		/// Der Index des Knotens in seiner KnotenCollection
		/// </summary>
		public virtual int Index 
		{
			get { return index; }
		}
		/// <summary>
		/// Ist der Knoten aufgeklappt?
		/// </summary>
		public virtual bool IsExpanded 
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get 
			{
				// The stored flag is trusted only while the node can expand and the native window
				// exists; otherwise the node always reports collapsed.
				if (isExpandable &&		// only expandable nodes can be expanded
					control != null &&	// only nodes attached to the tree control can be expanded
					control.HwndTree != IntPtr.Zero) 
				{
					return isExpanded;
				}
				else 
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Kann der Knoten unbegrenzt viele Unterknoten besitzen?
		/// </summary>
		public virtual bool IsExpandable 
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return isExpandable; }
			[param: MarshalAs(UnmanagedType.U1)]
			set 
			{
				isExpandable = value;

				// When expansion is turned on, a child collection is created so children can be
				// added. When it is turned off, existing children are removed.
				if (value) 
				{
					// if node allows further subnodes, make sure they can be added
					if (nodes == null)
						nodes = new NodeCollection(this);
				}
				else 
				{
					// if node does not allow further subnodes, delete the child nodes
					if (nodes != null)
						nodes.Clear();
				}
				// The native tree is told only when the node is attached (index at least 0) and
				// has a visible row.
				if (control != null &&				// don't do anything if not connected to a tree
					control.HwndTree != IntPtr.Zero &&
					index >= 0) 
				{
					int i;
					i = Row;
					if (i >= 0) 
					{
						Request.SftTree_SetItemExpandable(control.HwndTree.ToInt32(), i, value ? 1 : 0);
					}
				}
			}
		}
		/// <summary>
		/// Ist der Knoten selektiert?
		/// </summary>
		public virtual bool IsSelected 
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get 
			{
				if (control != null && control.HwndTree != IntPtr.Zero) 
				{
					byte ret;
					int row;
					row = Row;
					// In multiple selection every row has its own selection flag; in single
					// selection only the current row counts.
					if (control.MultipleSelection) 
					{
						ret = (byte)((Request.SftTree_GetSel(control.HwndTree.ToInt32(), row)==0)?0:1);
						return ret!=0;
					}
					ret = (byte)((Request.SftTree_GetCurSel(control.HwndTree.ToInt32())==row) ? 1:0 );
					return ret!=0;
				} 
				return false;
			}
		}
		/// <summary>
		/// Ist der Eintrag außerhalb von Unterknoten sichtbar?
		/// </summary>
		/// <remarks>
		/// Um den Knoten zu sehen, wird zusätzlich die Sichtbarkeit der übergeordneten
		/// Knoten benötigt
		/// </remarks>
		public virtual bool IsVisible 
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get 
			{
				if (control != null && control.HwndTree != IntPtr.Zero) 
				{
					byte ret;
					IntPtr test = control.HwndTree;
					ret = (byte)((Request.SftTree_GetItemShown(test.ToInt32(), Row)==0)?0:1);
					return ret!=0;
				} 
				return false;
			}
		}

		/// <summary>
		/// Der erste Unterknoten des Knotens, falls der Knoten nicht ausgeklappt
		/// werden kann, wird <B>null</B> zurückgegeben.
		/// </summary>
		public Node FirstNode 
		{
			get 
			{
				if (this.nodes != null && this.nodes.Count > 0) 
				{
					return this.nodes[0];
				}
				else 
				{
					return null;
				}
			}
		}
		/// <summary>
		/// Der erste Unterknoten des Knotens, falls der Knoten nicht ausgeklappt
		/// werden kann, wird <B>null</B> zurückgegeben.
		/// </summary>
		public virtual INode FirstNodeIf 
		{
			get 
			{
				if (this.nodes != null && this.nodes.Count > 0) 
				{
					return this.nodes[0];
				}
				else 
				{
					return null;
				}
			}
		}
		/// <summary>
		/// Der letzte Unterknoten des Knotens, falls der Knoten nicht ausgeklappt
		/// werden kann, wird <B>null</B> zurückgegeben.
		/// </summary>
		public Node LastNode 
		{
			get 
			{
				if (this.nodes != null && this.nodes.Count > 0) 
				{
					return this.nodes[this.nodes.Count-1];
				}
				else 
				{
					return null;
				}
			}
		}
		/// <summary>
		/// Der letzte Unterknoten des Knotens, falls der Knoten nicht ausgeklappt
		/// werden kann, wird <B>null</B> zurückgegeben.
		/// </summary>
		public virtual INode LastNodeIf 
		{
			get 
			{
				if (this.nodes != null && this.nodes.Count > 0) 
				{
					return this.nodes[this.nodes.Count-1];
				}
				else 
				{
					return null;
				}
			}
		}
		/// <summary>
		/// Der nachfolgende Knoten auf der selben Ebene, oder <B>null</B>,
		/// falls es keinen gibt
		/// </summary>
		public Node NextNode 
		{
			get 
			{
				NodeCollection parentNodes;
				if (this.control == null) return null;
				if (this.parent == null) 
				{
					if (this.control.Nodes != null && this.Index + 1 < this.control.Nodes.Count) 
						return this.control.Nodes[this.Index + 1]; 
					else return null;
				} 
				else 
				{
					parentNodes = parent.nodes;
					if (parentNodes != null && this.Index + 1 < parentNodes.Count) 
						return this.parent.nodes[this.Index + 1]; 
					else return null;
				} 
			}
		}
		/// <summary>
		/// Der nachfolgende Knoten auf der selben Ebene, oder <B>null</B>,
		/// falls es keinen gibt
		/// </summary>
		public virtual INode NextNodeIf 
		{
			get 
			{
				NodeCollection parentNodes;
				if (this.control == null) return null;
				if (this.parent == null) 
				{
					if (this.control.Nodes != null && this.Index + 1 < this.control.Nodes.Count) 
						return this.control.Nodes[this.Index + 1]; 
					else return null;
				} 
				else 
				{
					parentNodes = parent.nodes;
					if (parentNodes != null && this.Index + 1 < parentNodes.Count) 
						return this.parent.nodes[this.Index + 1]; 
					else return null;
				} 
			}
		}
		/// <summary>
		/// Der nachfolgende Knoten auf der selben oder einer höher liegenden Ebene, der auch im Sichtbereich
		/// liegt, oder <B>null</B>, falls es keinen gibt
		/// </summary>
		public Node NextVisibleNode 
		{
			get 
			{
				if (this.control == null) return null;
				Node testNode;
				// Depth-first order: first child if there is one, otherwise the next sibling of
				// this node or of the nearest ancestor that has one. Collapsed state is not
				// checked.
				NodeCollection childNodes = nodes;
				if (childNodes != null && childNodes.Count > 0)
					return this.FirstNode;

				testNode  = this;
				do 
				{
					if (testNode.NextNode != null)
						return testNode.NextNode;
					testNode = testNode.parent;
				} while (testNode != null);
				return null;
			}
		}
		/// <summary>
		/// Der nachfolgende Knoten auf der selben oder einer höher liegenden Ebene, der auch im Sichtbereich
		/// liegt, oder <B>null</B>, falls es keinen gibt
		/// </summary>
		public virtual INode NextVisibleNodeIf 
		{
			get 
			{
				if (this.control == null) return null;
				Node testNode;
				NodeCollection childNodes = nodes;
				if (childNodes != null && childNodes.Count > 0)
					return this.FirstNode;

				testNode  = this;
				do 
				{
					if (testNode.NextNode != null)
						return testNode.NextNode;
					testNode = testNode.parent;
				} while (testNode != null);
				return null;
			}
		}
		/// <summary>
		/// Der vorangehende Knoten auf der selben Ebene, oder <B>null</B>,
		/// falls es keinen gibt
		/// </summary>
		public Node PrevNode 
		{
			get 
			{
				NodeCollection parentNodes;
				if (this.control == null) return null;
				if (this.parent == null) 
				{
					// Index 0 has no predecessor; the count check only guards against an empty
					// collection.
					if (this.control.Nodes != null && this.control.Nodes.Count > 1 
						&& this.Index > 0) return this.control.Nodes[this.Index - 1];
					else return null;
				} 
				else 
				{
					parentNodes = this.parent.nodes;
					if (parentNodes != null && parentNodes.Count > 1 
							&& this.Index > 0) return this.parent.nodes[this.Index - 1];
					else return null;
				} 
			}
		}
		/// <summary>
		/// Der vorangehende Knoten auf der selben Ebene, oder <B>null</B>,
		/// falls es keinen gibt
		/// </summary>
		public virtual INode PrevNodeIf 
		{
			get 
			{
				NodeCollection parentNodes;
				if (this.control == null) return null;
				if (this.parent == null) 
				{
					if (this.control.Nodes != null && this.control.Nodes.Count > 1 
						&& this.Index > 0) return this.control.Nodes[this.Index - 1];
					else return null;
				} 
				else 
				{
					parentNodes = this.parent.nodes;
					if (parentNodes != null && parentNodes.Count > 1 
						&& this.Index > 0) return this.parent.nodes[this.Index - 1];
					else return null;
				} 
			}
		}
		/// <summary>
		/// Der vorangehende Knoten auf der selben oder einer höher liegenden Ebene, der auch im Sichtbereich
		/// liegt, oder <B>null</B>, falls es keinen gibt
		/// </summary>
		public Node PrevVisibleNode 
		{
			get 
			{
				// The reverse of the walk above: the deepest last descendant of the previous
				// sibling, or the parent when there is no previous sibling.
				Node ret = this.PrevNode;
				if (ret == null) return this.parent;
				
				if (ret.LastNode != null) 
					while (ret.LastNode != null)
						ret = ret.LastNode;
				return ret;
			}
		}
		/// <summary>
		/// Der vorangehende Knoten auf der selben oder einer höher liegenden Ebene, der auch im Sichtbereich
		/// liegt, oder <B>null</B>, falls es keinen gibt
		/// </summary>
		public virtual INode PrevVisibleNodeIf 
		{
			get 
			{
				Node ret = this.PrevNode;
				if (ret == null) return this.parent;
				
				if (ret.LastNode != null) 
					while (ret.LastNode != null)
						ret = ret.LastNode;
				return ret;
			}
		}
		/// <summary>
		/// Der Vaterknoten dieses Knotens.
		/// </summary>
		/// <remarks>
		/// Wird <B>null</B> zurückgegeben, befindet sich der Knoten an oberster Stelle
		/// </remarks>
		public Node Parent 
		{
			get { return parent; }
		}
		/// <summary>
		/// Der Vaterknoten dieses Knotens.
		/// </summary>
		/// <remarks>
		/// Wird <B>null</B> zurückgegeben, befindet sich der Knoten an oberster Stelle
		/// </remarks>
		public virtual INode ParentIf 
		{
			get { return parent; }
		}
		/// <summary>
		/// Ein Array mit den Texten, die in der Zeile dieses Knotens angezeigt werden können.
		/// </summary>
		public ArrayList Cells 
		{
			get { return cells; }
		}
		/// <summary>
		/// Die Ebene, in der dieser Knoten im Baum liegt.
		/// </summary>
		public virtual int Level 
		{
			get 
			{
				if (this.parent == null) return 0;
				else return this.parent.Level + 1;
			}
		}
		/// <summary>
		/// Die Unterknoten dieses Knotens, falls er ausgeklappt werden kann, ansonsten
		/// wird <B>null</B> zurückgegeben.
		/// </summary>
		public NodeCollection Nodes 
		{
			get { return nodes; }
		}
		/// <summary>
		/// Die Unterknoten dieses Knotens, falls er ausgeklappt werden kann, ansonsten
		/// wird <B>null</B> zurückgegeben.
		/// </summary>
		public virtual INodeCollection NodesIf
		{
			get { return nodes; }
		}
		/// <summary>
		/// Die Anzahl aller unter diesem Knoten liegender Unterknoten.
		/// </summary>
		/// <remarks>
		/// Für rekursive Abfragen siehe auch <see cref="MIVEZA.TreeView.Control.GetNodeCount"/>
		/// </remarks>
		public virtual int DescendantCount 
		{
			get 
			{
				byte forAssertDummyVar2;
				byte forAssertDummyVar;
				int ret;
				int node;
				node = Row;

				if (control != null) forAssertDummyVar = (byte)1; else forAssertDummyVar = (byte)0;
				Debug.Assert(forAssertDummyVar!=0);
				if (control != null && control.HwndTree != IntPtr.Zero) 					
				{					
					// The last argument 1 is passed to the native call for this count. A negative
					// result is asserted to never happen; -1 is returned when there is no native
					// window.
					ret = Request.SftTree_GetDependentCount(control.HwndTree.ToInt32(), node, 1);
					forAssertDummyVar2 = (byte)(ret<0 ? 0 : 1);
					Debug.Assert(forAssertDummyVar2!=0);
					return ret;
				} 
				return -1;
			}
		}
		/// <summary>
		/// Die Anzeigezeile dieses Knotens, falt er im Moment nicht sichtbar ist
		/// wird <B>-1</B> zurückgegeben
		/// </summary>
		public virtual int Row
		{
			get 
			{
				if(control == null) return -1;
				return control._GetRow(this);
			}
		}
		/// <summary>
		/// Die Position innerhalb der übergeordneten KnotenCollection
		/// </summary>
		public virtual int Position
		{
			get 
			{
				byte assertDummyVar;
				if (control != null) assertDummyVar = (byte)1; else assertDummyVar = (byte)0;
				Debug.Assert(assertDummyVar!=0);
				if(control==null) return -1;
				return control._GetPosition(this);
			}
		}
		/// <summary>
		/// Der Index der Grafik, welche im Knoten angezeigt wird.
		/// </summary>
		public virtual int BitmapIndex 
		{
			get { return bitmapIndex; }
			set 
			{ 
				bitmapIndex = value;
				
				// The view is refreshed only for an attached node whose index lies below the image
				// count. Values at or above it are stored but not shown.
				if (	index>=0 && 
					control != null &&		// don't do anything if not connected to a tree
					control.HwndTree != IntPtr.Zero &&
					value < control.NodeBitmapList.Images.Count) 
				{
					control._UpdateNodeBitmap(this, -1);
				}
			}
		}
		/// <summary>
		/// Der  Index der Grafik, welche im Knoten angezeigt wird, sofern dieser ausgeklappt dargestellt wird.
		/// </summary>
		public virtual int ExpandedBitmapIndex 
		{
			get { return expandedBitmapIndex; }
			set 
			{ 
				expandedBitmapIndex = value;
				
				if (	index >= 0 && 
					control != null &&		// don't do anything if not connected to a tree
					control.HwndTree != IntPtr.Zero &&
					value < control.NodeBitmapList.Images.Count) 
				{
					control._UpdateNodeBitmap(this, -1);
				}
			}
		}
		/// <summary>
		/// Der Index der Grafik, welche im Knoten angezeigt wird, sofern dieser eingeklappt dargestellt wird.
		/// </summary>
		public virtual int CollapsedBitmapIndex 
		{
			get { return collapsedBitmapIndex; }
			set 
			{ 
				collapsedBitmapIndex = value;
				
				if (	index>=0 && 
					control != null &&		// don't do anything if not connected to a tree
					control.HwndTree != IntPtr.Zero &&
					value < control.NodeBitmapList.Images.Count) 
				{
					control._UpdateNodeBitmap(this, -1);
				}
			}
		}
		/// <summary>
		/// Der Index der Grafik, welche im Knoten angezeigt wird, sofern die Grafik nicht eingeklappt wurde.
		/// </summary>
		public virtual int LabelBitmapIndex 
		{
			get { return labelBitmapIndex; }
			set 
			{ 
				labelBitmapIndex = value;
				
				if (	index>=0 && 
					control != null &&		// don't do anything if not connected to a tree
					control.HwndTree != IntPtr.Zero &&
					value < control.LabelBitmapList.Images.Count) 
				{
					// The label image is a separate native handle, looked up from the label bitmap
					// list and set directly on the row.
					int bitmapHandle = control._GetLabelBitmapHandle(labelBitmapIndex);
					IntPtr p = control.HwndTree;
					Request.SftTree_SetItemLabel(p.ToInt32(), Row, bitmapHandle);
				}
			}
		}
		/// <summary>
		/// Wurde der Knoten gesperrt?
		/// </summary>
		public virtual bool Disabled 
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return disabled; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { disabled = value; }
		}
		/// <summary>
		/// Die Zellenstileinstellungen für diesen Knoten.
		/// </summary>
		public CellStyleCollection CellStyles 
		{
			get { return cellStyles; }
			set 
			{ 
				// The previous style collection is detached from this node before the new one is
				// bound to it, so only one collection refers to this node at a time.
				if(cellStyles != null) cellStyles._SetNode(null);
				cellStyles = value; 
				if(value != null) value._SetNode(this);
				this._UpdateCellStyles();
				}
		}
		/// <summary>
		/// Die Zellenstileinstellungen für diesen Knoten.
		/// </summary>
		public virtual ICellStyleCollection CellStylesIf 
		{
			get { return cellStyles; }
			set 
			{ 
				// A value that is not a CellStyleCollection becomes null and removes the styles.
				this.CellStyles = value as CellStyleCollection; 
				}
		}
		/// <summary>
		/// Die Eigenschaften der Overlay-Grafiken.
		/// </summary>
		public OverlayIndexList OverlayIndices 
		{
			get { return overlayIndices; }
			set { overlayIndices = value; }
		}
		/// <summary>
		/// Die Eigenschaften der Overlay-Grafiken.
		/// </summary>
		public virtual IOverlayIndexList OverlayIndicesIf 
		{
			get { return overlayIndices; }
			// Values of any other list type are stored as null.
			set { overlayIndices = value as OverlayIndexList; }
		}
		/// <summary>
		/// Ist der Knoten fest am darauffolgenden Knoten angehängt und muß dann
		/// mit diesem zusammen bewegt und gelöscht werden (verwendet bei der
		/// Listbox-Anbindung)?
		/// </summary>
		public virtual bool AttachedToNextNode 
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return attachedToNextNode; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { attachedToNextNode = value; }
		}
		/// <summary>
		/// Ist die Lage des Knotens fest und kann nicht mehr mit den Lageknöpfen geändert
		/// werden (verwendet bei der Listbox-Anbindung)?
		/// </summary>
		public virtual bool FixedPosition 
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return fixedPosition; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { fixedPosition = value; }
		}
		/// <summary>
		/// Der Knoten kann durch Doppelklicken des Knotens rechts mit der linken Maustaste oder
		/// der Enter-Taste aufgeklappt werden.
		/// </summary>
		/// <remarks>
		/// Der Level Attribut des <see cref="MIVEZA.TreeView.Control"/> kann geändert werden, um die
		/// Eigenschaft auch für andere Knoten, bei denen diese Eigenschaften nicht gesetzt ist, zu
		/// erhalten.
		/// </remarks>
		public virtual bool CanExpandRecursively 
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return canExpandRecursively; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { canExpandRecursively = value; }
		}
		/// <summary>
		/// Eigene Daten
		/// </summary>
		public object UserData 
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>
		/// Information über den Stil von Bildern, die anhand einer Markierung in einer Zelle zugeschaltet werden können
		/// </summary>
		/// <remarks>
		/// Das Steuerelement muß dazu <see cref="MIVEZA.TreeView.LabelBitmapStyle.RadioButtonsRoot">MIVEZA.TreeView.LabelBitmapStyle.RadioButtonsRoot</see> (<I>Radio Buttons</I>), 
		/// oder <see cref="MIVEZA.TreeView.LabelBitmapStyle.CheckBoxesRoot">MIVEZA.TreeView.LabelBitmapStyle.CheckBoxesRoot</see> (<I>Checkboxen</I>) 
		/// sein.
		/// </remarks>
		public virtual LabelState LabelState 
		{
			get 
			{
				if (this.control == null)
					return LabelState.None;
				// The numeric LabelBitmapIndex is read as a state only under the radio and
				// checkbox styles; index 2 means Indeterminate only under CheckBoxesAll. Any other
				// index, including -1, reads as None.
				switch (this.control.LabelBitmapStyle) 
				{
					case LabelBitmapStyle.User:
						return LabelState.None;
					case LabelBitmapStyle.RadioButtonsRoot:
						if (this.LabelBitmapIndex == 0)
							return LabelState.RadioButtonOff;
						else
							return (this.LabelBitmapIndex == 1) ? LabelState.RadioButtonOn : LabelState.None;
					case LabelBitmapStyle.RadioButtonsAll:
						return LabelState.None;
					case LabelBitmapStyle.CheckBoxesRoot:
						if (this.LabelBitmapIndex == 0)
							return LabelState.Unchecked;
						else
							return (this.LabelBitmapIndex == 1) ? LabelState.Checked : LabelState.None;
					case LabelBitmapStyle.CheckBoxesAll:
						if (this.LabelBitmapIndex == 0)
							return LabelState.Unchecked;
						else if (this.LabelBitmapIndex == 1)
							return LabelState.Checked;
						else
							return (this.LabelBitmapIndex == 2) ? LabelState.Indeterminate : LabelState.None;
					default:
						return LabelState.None;
				}
			}
			set 
			{
				bool bChecked, bUnchecked;
				int i;
				Node childNode;
				NodeCollection childNodes;
				Node parentNode;

				// Only an explicit Automatic request sets this flag; every other value clears it,
				// so the node stops deriving its state once a caller sets a concrete state.
				this.automaticLabelState = (value == LabelState.Automatic);

				switch (value) 
				{
					case LabelState.None:
						this.LabelBitmapIndex = -1;
						break;
					case LabelState.RadioButtonOff:
						this.LabelBitmapIndex = 0;
						break;
					case LabelState.RadioButtonOn:
						this.LabelBitmapIndex = 1;
						break;
					case LabelState.Unchecked:
						this.LabelBitmapIndex = 0;
						break;
					case LabelState.Indeterminate:
						this.LabelBitmapIndex = 2;
						break;
					case LabelState.Checked:
						this.LabelBitmapIndex = 1;
						break;
					case LabelState.Automatic:	// Zustand übernehmen
						// Automatic derives a state only under CheckBoxesAll; under any other
						// style, or with no control attached, nothing is changed here.
						if (this.control != null && this.control.LabelBitmapStyle == LabelBitmapStyle.CheckBoxesAll) 
						{
							// Start by assuming all children are checked and none unchecked, then
							// weaken the assumption child by child. In this loop index 1 (checked)
							// sets bUnchecked, which therefore means "at least one checked".
							bChecked = true;
							bUnchecked = false;

							if ((childNodes = nodes) != null) 
							{
								for (i = 0; i < childNodes.Count; ++i) 
								{
									// Children are read through nodes, the same collection as
									// childNodes.
									childNode = nodes[i];
									if (childNode.LabelBitmapIndex == 1) 
										bUnchecked = true;
									else if (childNode.LabelBitmapIndex == 0) 
										bChecked = false;
									else if (childNode.LabelBitmapIndex == 2)
									{
										bChecked = false;
										bUnchecked = true;
										break;
									}
									// Once some child is known to differ from checked and another
									// is checked, the result is indeterminate and further children
									// cannot change it.
									if (!bChecked && bUnchecked)
										break;
								}
								// Example: children 1,1 give 1; children 0,0 give 0; children 1,0
								// give 2. A node with an empty child collection keeps bChecked and
								// becomes checked (1).
								if (bChecked)	// alle eingeschaltet
									this.LabelBitmapIndex = 1;
								else if (!bUnchecked)	
									this.LabelBitmapIndex = 0;
								else	// wenigstens einer eingeschaltet
									this.LabelBitmapIndex = 2;
							} 
							else if ((parentNode = parent) != null && parentNode.LabelBitmapIndex != 0) 
							{
								if (parent.LabelBitmapIndex == 1 || parent.LabelBitmapIndex == 2)
									this.LabelBitmapIndex = 1;
							} 
							else
								this.LabelBitmapIndex = 0;

							// Walk up to the root and recompute every ancestor from its children,
							// so a change in this node shows in all levels above it.
							if (parent != null) 
							{
								parentNode = this.parent;
								do 
								{
									bUnchecked = false;
									bChecked = true;
									childNodes = parentNode.nodes;
									// Every ancestor has a child collection, since it contains
									// this node, so childNodes is not null here.
									for (i = 0; i < childNodes.Count; ++i) 
									{
										childNode = parentNode.nodes[i];
										if (childNode.LabelBitmapIndex == 1) 
											bUnchecked = true;
										else if (childNode.LabelBitmapIndex == 2) 
										{
											bChecked = false;
											bUnchecked = true;
											break;
										}
										else 
											bChecked = false;
										if (!bChecked && bUnchecked)
											break;
									}
									if (bChecked)
										parentNode.LabelBitmapIndex = 1;
									else if (!bUnchecked)
										parentNode.LabelBitmapIndex = 0;
									else
										parentNode.LabelBitmapIndex = 2;
									// Each ancestor setter can push the new bitmap to the native
									// tree, so one Automatic call may update many rows.
									parentNode = parentNode.parent;
								} while (parentNode != null);
							}
						}
						break;
				}
			}
		}

		/* Interfaces */
		/// <summary>
		/// Erzeuge eine Kopie dieser Instanz
		/// </summary>
		/// <remarks>
		/// Kopien werden auch zum Zweck des Drag-And-Drop-Vorganges angelegt, sind also nicht
		/// im selben Steuerelement angebunden. Ansonsten sind sämtliche Methoden und Eigenschaften
		/// vorhanden.
		/// </remarks>
		public virtual object Clone()
		{
			int cell;
			int node;
			int stylesNode;
			int bitmapsNode;
			int cellsCount;
			Node newNode;
			ArrayList newCells;
			NodeCollection testUnterknoten;
			NodeCollection newUnterknoten;

			cellsCount = cells.Count;
			
			newCells = new ArrayList(cellsCount);
			for(cell = 0; cell < cellsCount; cell++)
			{
				// Cells that implement ICloneable are deep-copied; other cell objects are shared
				// between original and copy. Null cells keep their position so column numbers stay
				// aligned.
				if(cells[cell] != null) 
				{
					ICloneable clonableElement = cells[cell] as ICloneable;
					if(clonableElement != null)
						newCells.Add(clonableElement.Clone());
					else
						newCells.Add(cells[cell]);
				}
				else newCells.Add(null);
			}

			// The copy is created as a leaf and gets isExpandable and nodes copied below. It is
			// not attached to any control, so index stays -1 and the view-update setters do
			// nothing on it.
			newNode = new Node(true, bitmapIndex, newCells);
			newNode.disabled = disabled;
			newNode.AttachedToNextNode = attachedToNextNode;
			newNode.FixedPosition = fixedPosition;
			newNode.CanExpandRecursively = canExpandRecursively;
			newNode.ExpandedBitmapIndex = expandedBitmapIndex;
			newNode.CollapsedBitmapIndex = collapsedBitmapIndex;
			newNode.LabelBitmapIndex = labelBitmapIndex;
			newNode.isExpandable = this.isExpandable;
			newNode.isExpanded = this.isExpanded;
			if (this.userData != null) 
			{
				ICloneable userData = this.userData as ICloneable;
				if (userData != null)
					newNode.userData = userData.Clone();
				else
					newNode.userData = this.userData;
			}

			if (cellStyles != null) 
			{
				CellStyle style;
				// The collection setter binds the new styles to the copy and refreshes them before
				// the cloned styles are added.
				newNode.CellStyles = new CellStyleCollection();
				for(stylesNode = 0; stylesNode < cellStyles.Count; stylesNode++)
				{
					ICloneable cloneableStyle = this.cellStyles[stylesNode];
					if (cloneableStyle != null) 
					{
						style = cloneableStyle.Clone() as CellStyle;
						if (style != null)
							newNode.cellStyles.Add(style);
					}
				}
			}
			if (overlayIndices != null) 
			{
				newNode.overlayIndices = new OverlayIndexList(newNode);
				// Overlay entries are copied one by one into a list owned by the copy.
				for (bitmapsNode = 0; bitmapsNode < overlayIndices.Count; ++bitmapsNode)
					newNode.overlayIndices.Add(this.overlayIndices[bitmapsNode]);
			}
			testUnterknoten = this.nodes;			
			if(testUnterknoten != null) 
			{
				// The child collection is cloned and then re-pointed: both the collection and each
				// child must name the copy as parent, or FullPath, Level and the sibling walks
				// would climb into the original tree.
				newUnterknoten = testUnterknoten.Clone() as NodeCollection;
				newNode.nodes = newUnterknoten;
				if(newUnterknoten != null)
				{
					newUnterknoten._SetParent(newNode);
					for(node=0; node<newNode.nodes.Count; ++node) 
					{
						Node curte = newNode.nodes[node];
						if (curte != null) 
							curte.parent = newNode;
					}
				}
			}
			return newNode;
		}

		
		
		
		/// <summary>
		/// Vergleichsverfahren, um einen Knoten in einen Knotenbaum einzusortieren
		/// </summary>
		/// <param name="obj">Ein anderer Knoten</param>
		/// <returns>-1, 0, 1 wenn der Knoten in der Reihe kleiner,
		/// gleich oder größer dem aktuellen Knoten ist</returns>
		/// <remarks>
		/// Dieses Verfahren wird für die AS-Treeviews als Teil der IComparable-Schnittstelle verwendet.
		/// </remarks>
		public virtual int CompareTo(object obj) 
		{
			Node otherN = obj as Node;
			// A null argument and a non-Node argument are both rejected with
			// ArgumentNullException.
			if (otherN == null)
				throw new ArgumentNullException("obj");

			MIVEZA.Files.CompareMode	mode;
			int			column;
			bool		customSort = false;

			column = 0;
			mode = MIVEZA.Files.CompareMode.Exact;
			if (control != null) 
			{
				// A negative _sortColumn means no explicit sort column, so the edit column is used
				// instead. Without a control, column 0 with exact comparison is used.
				if (control._sortColumn >= 0) 
					column = control._sortColumn;
				else
					column = control.EditColumn;
				// The root-only and all-levels variants map to the same mode; this method returns
				// only the ascending result.
				switch (control.ColumnStyles[column].SortMode) 
				{
					case SortMode.RootText:
					case SortMode.AllText:
						mode = MIVEZA.Files.CompareMode.Exact;
						break;
					case SortMode.RootOrdinal:
					// Case-insensitive modes are compared here with an ordinal comparison that
					// ignores case.
					case SortMode.AllOrdinal:
						mode = MIVEZA.Files.CompareMode.CaseInsensitive;
						break;
					case SortMode.RootNumber:
					case SortMode.AllNumber:
						mode = MIVEZA.Files.CompareMode.Numeric;
						break;
					case SortMode.RootCustom:
					case SortMode.AllCustom:
						customSort = true;
						break;
					case SortMode.RootIPAddress:
					case SortMode.AllIPAddress:
						// IP address columns are compared as a sequence of numbers through the
						// MultipleNumbers mode.
						mode = MIVEZA.Files.CompareMode.MultipleNumbers;
						break;
				}
			}

			if (control != null && customSort) 
			{
				// Allow arbitrary sorting manipulations through CompareNodes event
				CompareNodesEventArgs eventArgs = new CompareNodesEventArgs(this, otherN, column);
				// Custom sorting lets the control's handler set the result; whatever Result holds
				// after the event is returned.
				control.OnQueryCompareNodes(eventArgs);
				return eventArgs.Result;
			} 
			else 
			{
				switch (mode) 
				{
					case MIVEZA.Files.CompareMode.Exact:
						// Exact mode uses string.CompareTo, a culture-sensitive comparison.
						// Missing cells compare as empty strings.
						return this.GetText(column).CompareTo(otherN.GetText(column));
					case MIVEZA.Files.CompareMode.CaseInsensitive:
						return String.Compare(this.GetText(column), otherN.GetText(column), StringComparison.OrdinalIgnoreCase);
					case MIVEZA.Files.CompareMode.MultipleNumbers:
					case MIVEZA.Files.CompareMode.Numeric: 
					{
						String left, right;
						left = this.GetText(column);
						right = otherN.GetText(column);
						return new MIVEZA.Files.FindJob().CompareStrings(left, right, mode);
					}
					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// Füllt den Knoten mit Werten aus.
		/// </summary>
		/// <param name="leaf">Ist der Knoten ein Blatt (<B>true</B>) oder ist er mit Unterknoten
		/// versehen (<B>false</B>)?</param>
		/// <param name="bitmapIndex">Der Grafikindex</param>
		public virtual void Init([MarshalAs(UnmanagedType.U1)] bool leaf, int bitmapIndex)
		{
			// Init replaces the cell list and, for a non-leaf, the child collection. For a leaf an
			// existing child collection is left in place, so IsExpandable and Nodes may disagree
			// afterwards.
			this.cells = new ArrayList();
			this.bitmapIndex = bitmapIndex;
			
			this.isExpandable = !leaf;
			this.isExpanded = false;
					
			if (!leaf)	// if node is non-leaf, add subnode collection
				this.nodes = new NodeCollection(this);
		}

		

		
		/// <summary>
		/// Setzt den Editiermodus für eine Zelle des Knotens
		/// </summary>
		/// <param name="column">Die Zelle des Knotens, die geändert werden soll</param>
		/// <remarks>
		/// Wird der Editiermodus bereits für diesen Knoten und diese Spalte aufgerufen,
		/// wird der Editiermodus verlassen.
		/// </remarks>
		public virtual void BeginEdit(int column)
		{
			int nodeNr;
			if(control != null && control.HwndTree != IntPtr.Zero)
			{
				nodeNr = Row;
				IntPtr p = control.HwndTree;
				// The cell is scrolled into view before editing starts, so the editor opens over a
				// visible cell.
				Request.SftTree_MakeCellVisible(p.ToInt32(), nodeNr, column);
				control._BeginEdit(
					nodeNr,		// Knoten
					column,		// Zelle
					(int)0,		// X-Position
					(int)0		// Y-Position
					);
			}
		}
		/// <summary>
		/// Klappt den Knoten zusammen.
		/// </summary>
		public virtual void Collapse()
		{
			if(control != null && control.HwndTree != IntPtr.Zero)
				control._CollapseNode(Row, true);
		}
		/// <summary>
		/// Klappt den Knoten und alle darunterliegenden Unterknoten zusammen.
		/// </summary>
		public virtual void CollapseAll()
		{
			if(control != null && control.HwndTree != IntPtr.Zero)
				control._CollapseNode(Row, false);
		}
		/// <summary>
		/// Klappt den Knoten auf.
		/// </summary>
		public virtual void Expand()
		{
			if(control != null && control.HwndTree != IntPtr.Zero)
				control._ExpandNode(Row, false);
		}
		/// <summary>
		/// Klappt den Knoten und alle darunterliegenden Unterknoten auf.
		/// </summary>
		public virtual void ExpandAll()
		{
			if(control != null && control.HwndTree != IntPtr.Zero)
				control._ExpandNode(Row, true);
		}
		/// <summary>
		/// Stell sicher, daß der aktuelle Knoten sichtbar ist.
		/// </summary>
		/// <remarks>
		/// Alle übergeordneten Knoten werden dabei sichtbar gemacht, falls dieses noch nicht
		/// der Fall ist
		/// </remarks>
		public virtual void EnsureVisible()
		{
			int rowOfItem;
			if (control != null && control.HwndTree != IntPtr.Zero) 
			{
				rowOfItem = Row;
				// The item is marked shown before scrolling, because a row hidden under a
				// collapsed parent cannot be scrolled into view.
				Request.SftTree_SetItemShown(control.HwndTree.ToInt32(), rowOfItem, 1);
				Request.SftTree_MakeRowVisible(control.HwndTree.ToInt32(), rowOfItem);
			}
		}
		/// <summary>
		/// Die Anzahl aller Unterknoten des Knotens
		/// </summary>
		/// <param name="includeSubTrees">Gilt die Anzahl rekursiv für alle Unterknoten bis zum Ende?</param>
		/// <returns>Die Anzahl der Knoten</returns>
		public virtual int GetNodeCount([MarshalAs(UnmanagedType.U1)] bool includeSubTrees)
		{
			if (nodes == null)
				return 0;
			if (includeSubTrees) 
			{
				int	index;
				int	ret = 0;
				// Each child counts itself (+1) plus its whole subtree. Example: two children with
				// three and zero descendants give 3+1 + 0+1 = 5.
				for (index = 0; index < nodes.Count; ++index)
					ret = nodes[index].GetNodeCount(includeSubTrees) + ret + 1;
				return ret;
			} 
			else 
				return nodes.Count;
		}
		/// <summary>
		/// Entfernt den Knoten vom aktuellen Steuerelement.
		/// </summary>
		public virtual void Remove()
		{
			if(parent == null)
			{
				// Removal goes by the cached index, so it depends on index matching the node's
				// actual position in its collection.
				if(control != null) 
					control.Nodes.RemoveAt(this.index);
			}
			else if(parent.nodes != null) 
				parent.nodes.RemoveAt(this.index);
		}
		/// <summary>
		/// Kehrt den Zustand in dem der Knoten sich gerade befindet um.
		/// </summary>
		public virtual void Toggle()
		{
			// IsExpanded reads false for a node without a native window. Toggle then calls Expand,
			// which does nothing in that case.
			if(this.IsExpanded) this.Collapse();
			else this.Expand();
		}
		/// <summary>
		/// Fügt den Knoten zur Selektion hinzu.
		/// </summary>
		/// <param name="incremental">Im Mehrfachselektion-Modus: Knoten zusätzlich auswählen (=<B>true</B>)
		/// oder nur den aktuellen Knoten auswählen und den Rest löschen (<B>false</B>)</param>
		public virtual void Select([MarshalAs(UnmanagedType.U1)] bool incremental)
		{
			// The trailing true is passed on to the control's row selection together with the
			// incremental flag.
			if(control != null && control.HwndTree != IntPtr.Zero) 
				control._SelectRow(Row, incremental, true);
		}
		/// <summary>
		/// Setze den Knoten selber aber nicht seine eventuellen Unterknoten auf nicht
		/// ausgewählt.
		/// </summary>
		/// <remarks>
		/// Bei einem einfachen Selektionsmodus wird der gesamte Baum deselektiert.
		/// </remarks>
		public virtual void Deselect()
		{
			if (control != null && control.HwndTree != IntPtr.Zero)
			{
				// The current selection is copied first, because clearing the native selection
				// would empty SelectedNodes before it could be read.
				NodeCollection cached = new NodeCollection();
				for (int i = 0; i < control.SelectedNodeCount; ++i)
					cached.Add(control.SelectedNodes[i]);
				// Row -1 clears the selection of every row. All other previously selected nodes
				// are then re-selected incrementally, so only this node drops out. Under single
				// selection nothing else was selected, so the whole tree ends up unselected.
				Request.SftTree_SetSel(control.HwndTree.ToInt32(), -1 /*mode*/, 0 /*Row*/);
				for (int i = 0; i < cached.Count; ++i) 
				{
					Node node = cached[i];
					if (node != null && node != this) 
						node.Select(true /*incremental=true*/);
				}
			}
		}
		/// <summary>
		/// Klappt den Knoten auf und setzt den vorher aufgeklappten Knoten wieder zurück.
		/// </summary>
		public virtual void Zoom()
		{
			if(control != null && control.HwndTree != IntPtr.Zero)
				control._ZoomIn(Row, true);
		}

		/// <summary>
		/// Setzt den Text in der angegebenen Zelle des Knotens.
		/// </summary>
		/// <param name="column">Die Nummer der Zelle</param>
		/// <param name="text">der neue Text für die Zelle</param>
		/// <param name="updateView">Sollen die sichtbaren Änderungen durchgeführt werden?</param>
		public virtual void SetText(int column, string text, [MarshalAs(UnmanagedType.U1)] bool updateView)
		{
			// Nothing happens when the text is unchanged. A null text compares unequal to the
			// empty string GetText returns, so it is still stored.
			if(column >= 0 && GetText(column) != text)
			{
				int row;
				int cellIndex;
				if(cells.Count <= column)
				{
					// Pad with null cells up to the target column. Example: with 2 cells and
					// column 4, three nulls are added, making indices 0..4 valid.
					for(cellIndex = column - cells.Count + 1; cellIndex !=0; cellIndex--)
					{
						cells.Add(null);
					}		
				}
			
				cells[column] = text;
			
				if (updateView &&						// If visible change required
					control != null &&			// don't do anything if not connected to a tree
					control.HwndTree != IntPtr.Zero &&
					index >=0) 
				{			
					row = Row;
					int controlNodeCount = control.GetNodeCount(true, true);
					// Rows outside 0..node count mean the node is not currently mapped to a row,
					// so the native tree is left untouched.
					if (row >= 0 && row <= controlNodeCount) 
					{
						//
						// We don't want this if the tree view is init 
						// from code behind because we are in the middle of a Foreach
						// which can't support modifying the collection
						//
						if (row == 0 && parent!=null && this.Level != parent.Level)
							return;
						// Checkbox columns redraw their check images instead of showing the text.
						if (column < control.ColumnStyles.Count && control.ColumnStyles[column].CheckBoxes)
							control._UseCheckBoxes(row, column, true);
						else
							control._SetCellText(row, column, text);
					}
				}
			}
		}
		/// <summary>
		/// Setzt den Text in der angegebenen Zelle des Knotens.
		/// </summary>
		/// <param name="column">Die Nummer der Zelle</param>
		/// <param name="text">der neue Text für die Zelle</param>
		public void SetText(int column, string text)
		{
			this.SetText(column, text, true);
		}
		/// <summary>
		/// Liefert den Text der angegebenen Zelle.
		/// </summary>
		/// <param name="column">Die Nummer der Zelle</param>
		/// <returns>Der Zellentext, <see cref="System.String.Empty"/>, wenn die
		/// Zelle nicht definiert ist</returns>
		public virtual string GetText(int column)
		{
			if(column >= 0 && column < cells.Count && cells[column] != null)
				return cells[column].ToString();
			else return "";
		}


		/// <summary>
		/// Ändert die Zelle der angegebenen Spalte.
		/// </summary>
		/// <param name="column">Die Nummer der Zelle</param>
		/// <param name="cell">Die neueZelle</param>
		/// <param name="updateView">Sollen die sichtbaren Änderungen durchgeführt werden?</param>
		public void SetCell(int column, object cell, [MarshalAs(UnmanagedType.U1)]bool updateView)
		{
			int row;
			int cellsLength;
			if(cells != null && column >= 0)
			{
				cellsLength = cells.Count;
				if(cellsLength <= column)
				{
					// Same padding as in SetText, so the column index is valid before assignment.
					for(row = column - cellsLength + 1; row !=0; row--)
					{
						cells.Add(null);
					}		
				}
			
				cells[column] = cell;
			
				if (updateView &&				// If visible change required
					control != null &&			// don't do anything if not connected to a tree
					control.HwndTree != IntPtr.Zero &&
					index >= 0) 
				{
					if(column < control.ColumnStyles.Count && control.ColumnStyles[column].CheckBoxes)
						control._UseCheckBoxes(Row, column, true);
					else if (cell == null)
						control._SetCellText(Row, column, "");
					else
						control._SetCellText(Row, column, cell.ToString());
				}
			}
		}

		/// <summary>
		/// Ändert die Zelle der angegebenen Spalte.
		/// </summary>
		/// <param name="column">Die Nummer der Zelle</param>
		/// <param name="cell">Die neueZelle</param>
		public void SetCell(int column, object cell)
		{
			this.SetCell(column, cell, true);
		}
		/// <summary>
		/// Liefert den Inhalt der angegebenen Zelle.
		/// </summary>
		/// <param name="column">Die Nummer der Zelle</param>
		/// <returns>Der Zelleninhalt, <B>null</B>, wenn die Zelle nicht definiert ist</returns>
		public object GetCell(int column)
		{
			// Negative columns are not checked here, so they throw from the ArrayList indexer.
			if (column >= this.cells.Count) return null;
			return this.cells[column];
		}
		/// <summary>
		/// Setzen Sie die Zellen Vordergrundfarbe
		/// </summary>
		/// <param name="column">Die Nummer der Zelle</param>
		/// <param name="color">Die neue Farbe</param>
		public void SetForeColor(int column, Color color)
		{
			if (column < 0)
				return;
			int	slots;
			CellStyle style = null;
			if (cellStyles == null) 
			{
				cellStyles = new CellStyleCollection();
				cellStyles._SetNode(this);
			}
			// The existing style at this column is taken out and re-inserted after the change, so
			// the style object is kept and only its fore color changes.
			if (column < cellStyles.Count) {
				style = cellStyles[column];
				cellStyles.RemoveAt(column);
			}
			if (style == null)
				style = new CellStyle();
			style.ForeColor = color;
			// Empty styles fill any gap before the column. Example: with 1 style and column 3, two
			// are added, and the insert then lands at index 3.
			if ((slots = column - cellStyles.Count) > 0) 
			{
				do 
				{
					cellStyles.Add(new CellStyle());
				} while (--slots > 0);
			}
			cellStyles.Insert(column, style);
		}

		/// <summary>
		/// Interne Methode
		/// </summary>
		internal void _SetParent(Node value)
		{
			this.parent = value;
		}
		/// <summary>
		/// Interne Methode
		/// </summary>
		internal void _SetIndex(int value)
		{
			this.index = value;
		}
		/// <summary>
		/// Interne Methode
		/// </summary>
		internal void _SetControl(Control value)
		{
			this.control = value;
			// The control reference is pushed down the whole subtree, so every descendant can
			// reach the native window.
			if(nodes != null) 
			{
				this.nodes._SetControl(value);
				for(int i = 0; i < nodes.Count; ++i)
					this.nodes[i]._SetControl(value);
			}
		}
		/// <summary>
		/// Interne Methode
		/// </summary>
		internal void _SetIsExpanded([MarshalAs(UnmanagedType.U1)] bool value, [MarshalAs(UnmanagedType.U1)]bool recursive) 
		{
			this.isExpanded = value;
			if (recursive && 
				nodes != null) 
			{
				for (int i = 0; i < this.nodes.Count; ++i) 
				{
					// Collapsing always reaches the whole subtree. Expanding skips children whose
					// CanExpandRecursively is false, and their descendants as well.
					if (nodes[i] != null && (!value || nodes[i].CanExpandRecursively))
						nodes[i]._SetIsExpanded(value, recursive);
				}
			}
		}

		/// <summary>
		/// Returns true if node is this node's parent, or a parent of it.
		/// </summary>
		public bool HasAncestor(Node node)
		{
			for (Node n = parent; n != null; n = n.parent)
				if (n == node)
					return true;
			return false;
		}

		/// <summary>
		/// Shows the cell styles' fore colors in the node's row.
		/// </summary>
		internal void _UpdateCellStyles()
		{
			int row = Row;
			if (control == null || control.HwndTree == IntPtr.Zero || row < 0)
				return;
			Color color = Color.Empty;
			for (int i = 0; cellStyles != null && i < cellStyles.Count && color.IsEmpty; i++)
				if (cellStyles[i] != null)
					color = cellStyles[i].ForeColor;
			Request.SftTree_SetCellForeColor(control.HwndTree.ToInt32(), row, color);
		}

		/// <summary>
		/// The node's row in client coordinates of the control (empty when the row is not shown).
		/// </summary>
		public Rectangle GetCellRectangle(int column, [MarshalAs(UnmanagedType.U1)] bool whole)
		{
			Rectangle rect = Rectangle.Empty;
			System.Windows.Forms.ListView view = control == null ? null : System.Windows.Forms.Control.FromHandle(control.HwndTree) as System.Windows.Forms.ListView;
			int shown = -1;
			for (int r = 0; view != null && r <= Row; r++)
				if (Request.SftTree_GetItemShown(control.HwndTree.ToInt32(), r) != 0)
					shown++;
			if (!IsVisible || shown < 0 || shown >= view.Items.Count)
				return rect;
			rect = column < view.Items[shown].SubItems.Count ? view.Items[shown].SubItems[column].Bounds : view.Items[shown].Bounds;
			return control.RectangleToClient(view.RectangleToScreen(rect));
		}

		public Point Location
		{
			get { return GetCellRectangle(0, true).Location; }
		}

		public Size Size
		{
			get { return GetCellRectangle(0, true).Size; }
		}
	}
}
