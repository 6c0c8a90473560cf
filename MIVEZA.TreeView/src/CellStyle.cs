/*
 * Holds per-cell display settings (colors, bitmap index and alignment, font, edit flags) and keeps
 * an ordered list of them for each tree node. A CellStyle learns its owner only through the
 * collection that holds it: CellStyleCollection sets the back-link on add and insert and clears it
 * on remove and clear, and the collection's own Node comes from _SetNode. Most property setters
 * call _UpdateControl, which walks from style to collection to node and asks the node to rebuild
 * its cell styles, so changes to a detached style refresh nothing. Fonts are mirrored into shared
 * static tables on Control, so each Font gets one cached GDI handle and each external handle maps
 * back to one Font.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MIVEZA.TreeView
{
	#region Enumerations
	#endregion

	#region Delegates
	#endregion

	#region Hybrid delegates
	#endregion

	#region Interfaces
	#endregion

	#region Event Args
	#endregion

	#region Styles

	#region CellStyle
	[Serializable]
	[Guid("BBFD54FC-3DA7-4fdd-98A6-C54BA91C58FB")]
	[ClassInterface(ClassInterfaceType.None)]
	public partial class CellStyle : ICloneable,ICellStyle
	{
		#region Fields

		/// <summary>
		/// Set only through _SetCollection; while it is null, Node is null and _UpdateControl does
		/// nothing.
		/// </summary>
		private CellStyleCollection collection;

		private Color backColor;
		private Color foreColor;
		private Color selectionBackColor;
		private Color selectionForeColor;

		/// <summary>
		/// Starts at -1, and no range check is done here, so any value is passed straight on to the
		/// node.
		/// </summary>
		private Int32 bitmapIndex;
		private HorizontalAlignment bitmapAlignment;

		private Font font;
		/// <summary>
		/// Raw handle kept only when FontHandle was given a handle that Font.FromHfont could not
		/// convert, and in that case font is null; any assignment through the Font property resets
		/// it to zero.
		/// </summary>
		private IntPtr nonTrueTypeFontHandle;

		private CellFlags flags;

		#endregion

		#region Constructor
		public CellStyle()
		{
			this.collection = null;

			this.backColor = Color.Empty;
			this.foreColor = Color.Empty;
			this.selectionBackColor = Color.Empty;
			this.selectionForeColor = Color.Empty;

			this.bitmapIndex = -1;
			this.bitmapAlignment = HorizontalAlignment.Left;

			this.font = null;
			this.nonTrueTypeFontHandle = IntPtr.Zero;

			this.flags = CellFlags.None;
		}
		#endregion

		#region Properties

		#region BackColor
		/// <summary>
		/// Each color, bitmap and font setter stores the value and then calls _UpdateControl, so
		/// the owning node rebuilds at once; there is no equality check, so setting the same value
		/// still triggers a refresh.
		/// </summary>
		public virtual Color BackColor
		{
			get { return this.backColor; }
			set
			{
				this.backColor = value;

				_UpdateControl();
			}
		}
		#endregion
			
		#region ForeColor
		public virtual Color ForeColor
		{
			get { return this.foreColor; }
			set 
			{
				this.foreColor = value;

				_UpdateControl();
			}
		}
		#endregion
			
		#region SelectionBackColor
		public virtual Color SelectionBackColor
		{
			get { return this.selectionBackColor; }
			set 
			{
				this.selectionBackColor = value;

				_UpdateControl();
			}
		}
		#endregion
			
		#region SelectionForeColor
		public virtual Color SelectionForeColor
		{
			get { return this.selectionForeColor; }
			set 
			{
				this.selectionForeColor = value;

				_UpdateControl();
			}
		}
		#endregion

		#region BitmapIndex
		public virtual Int32 BitmapIndex
		{
			get {return this.bitmapIndex;}
			set 
			{
				this.bitmapIndex = value;

				_UpdateControl();
			}
		}
		#endregion
	
		#region BitmapAlignment
		public virtual HorizontalAlignment BitmapAlignment
		{
			get  {  return this.bitmapAlignment;  }
			set 
			{
				this.bitmapAlignment = value;

				_UpdateControl();
			}
		}
		#endregion
			
		#region Font
		public virtual Font Font
		{
			get 
			{
				return this.font;
			}
			set 
			{
				// Cleared first, so a raw non-TrueType handle does not survive a switch to a
				// managed font.
				this.nonTrueTypeFontHandle = IntPtr.Zero;
				this.font = value;

				// The HFONT for a Font is created once and shared in a static table keyed by that
				// Font, so a Font already present, for example one set on another style, reuses
				// its handle; a null value skips the table.
				if(value != null && !Control._fontHandles.ContainsKey(font))
				{
					IntPtr hfont = font.ToHfont();
					Control._fontHandles.Add(font, hfont);
				}

				_UpdateControl();
			}
		}
		#endregion

		#region FontHandle
		/// <summary>
		/// Write-only, and maps a native font handle to a Font: zero clears the font, a handle seen
		/// before reuses the Font cached for it, and a new handle is converted and cached; a handle
		/// that cannot be converted is kept raw.
		/// </summary>
		public virtual IntPtr FontHandle
		{
			set 
			{
				if(value == IntPtr.Zero) 
				{ 
					this.Font = null;
				}
				else if(Control._externalFonts.ContainsKey(value))
				{
					this.Font = Control._externalFonts[value] as Font;
				}
				else 
				{ 
					try 
					{
						// Going through the Font setter also registers the new Font's own HFONT
						// and refreshes the node; the given handle is recorded in the table only
						// after the conversion succeeds.
						this.Font = Font.FromHfont(value);

						Control._externalFonts.Add(value, font);
					}
					catch(Exception) 
					{
						// setting fonthandle that's not truetype

						this.nonTrueTypeFontHandle = value;
						// Set on the field rather than the Font property so that
						// nonTrueTypeFontHandle is not reset and no HFONT entry is made; the
						// explicit refresh that follows replaces the one the setter would have
						// done.
						this.font = null;
				
						_UpdateControl();
					}
				}
			}
		}
		#endregion

		#region Node
		/// <summary>
		/// Worked out on each read from the owning collection; it is null while the style is
		/// detached or while the collection has no node.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Node Node { get { return collection != null ? collection.Node : null;} }
		#endregion

		#region Flags
		/// <summary>
		/// Unlike the color, bitmap and font setters, this one does not call _UpdateControl, so a
		/// change of flags alone does not refresh the node.
		/// </summary>
		public virtual CellFlags Flags
		{
			get 
			{
				return flags;
			}
			set 
			{
				if(value != flags)
				{
					flags = value;
				}
			}
		}
		#endregion

		#region CanEdit
		/// <summary>
		/// Marshalled as a one-byte bool for COM callers; setting true clears only the ReadOnly bit
		/// and setting false sets it, leaving the other bits as they are and causing no refresh.
		/// </summary>
		public virtual bool CanEdit
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get 
			{
				// True when the ReadOnly bit is clear: with flags = ReadOnly, ~flags has that bit
				// cleared, so the AND gives 0 and the result is false.
				return ((~flags)&CellFlags.ReadOnly) != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set 
			{
				if(value)
				{
					flags &= ~CellFlags.ReadOnly;
				}
				else
				{
					flags |= CellFlags.ReadOnly;
				}
			}
		}
		#endregion

		#endregion

		#region Methods
			
		#region Clone
		/// <summary>
		/// Copies every value into a fresh, detached style, so the setters called here refresh
		/// nothing; the Font instance is shared, not duplicated. nonTrueTypeFontHandle is assigned
		/// after Font because the Font setter zeroes it, so swapping those two lines would lose a
		/// raw handle.
		/// </summary>
		public virtual object Clone()
		{
			CellStyle style = new CellStyle();

			style.BackColor = this.backColor;
			style.BitmapAlignment = this.bitmapAlignment;
			style.BitmapIndex = this.bitmapIndex;
			style.Font = this.font;
			style.ForeColor = this.foreColor;
			style.nonTrueTypeFontHandle = this.nonTrueTypeFontHandle;
			style.SelectionBackColor = this.selectionBackColor;
			style.SelectionForeColor = this.selectionForeColor;
			style.Flags = this.flags;

			return style;
		}
		#endregion

		#region _SetCollection
		/// <summary>
		/// Debug-only guard: a style may be attached only while it is detached, while detaching is
		/// always allowed; release builds skip the check.
		/// </summary>
		internal void _SetCollection(CellStyleCollection value) 
		{ 
			Debug.Assert(value == null || collection == null);
			collection = value; 
		}
		#endregion

		#region _UpdateControl
		/// <summary>
		/// Asks the owning node, if there is one, to rebuild its cell styles.
		/// </summary>
		internal void _UpdateControl()
		{
			Node node = this.Node;
			if (node != null)
				node._UpdateCellStyles();
		}
		#endregion

		#endregion
	}
	#endregion

	#region CellStyleCollection

	/// <summary>
	/// Ordered cell styles of one node; Add, Insert, Remove, RemoveAt and Clear keep each member's
	/// back-link in step and refresh the node after the change.
	/// </summary>
	[Guid("3746EFD9-E299-45ee-94B1-6A35FC687FC3")]
	[ClassInterface(ClassInterfaceType.None)]
	[Serializable]
	public class CellStyleCollection : IEnumerable,ICollection,ICellStyleCollection
	{
		#region Fields

		/// <summary>
		/// Set through _SetNode; while it is null, refreshes triggered by list changes reach no
		/// node.
		/// </summary>
		private Node node = null;
		private ArrayList objects = null;

		#endregion

		#region Constructor

		public CellStyleCollection()
		{
			node = null;
			objects = new ArrayList();
		}
		
		#endregion

		#region Properties

		#region Count
		public virtual int    Count { get { return objects.Count; } }
		#endregion

		#region IsReadOnly
		public bool   IsReadOnly { [return: MarshalAs(UnmanagedType.U1)]  get { return false; } }
		#endregion

		#region SyncRoot
		public virtual object SyncRoot { get { return objects.SyncRoot; } }
		#endregion

		#region IsSynchronized
		public virtual bool IsSynchronized 
		{ 
			[return: MarshalAs(UnmanagedType.U1)] 
			get { return objects.IsSynchronized; }
		}
		#endregion

		#region this[]
		public CellStyle this[int index] 
		{ 
			get { return objects[index] as CellStyle; }
			// Stores the value directly: no null check, no clone, no back-link and no node
			// refresh, unlike Add and Insert.
			set { objects[index] = value; }
		}
		#endregion

		#region Node
		public Node Node { get { return node; } }
		#endregion

		#endregion

		#region Methods

		#region IXXX

		#region get_ItemIf
		public virtual ICellStyle get_ItemIf(int index)
		{
			return this[index];
		}
		#endregion

		#region set_ItemIf
		public virtual void set_ItemIf(int index, ICellStyle style)
		{
			// A value that is not a CellStyle is stored as null.
			objects[index] = style as CellStyle;
		}
		#endregion

		#region Add
		public virtual void Add(ICellStyle style)
		{
			// Anything that is not a CellStyle becomes null here and is rejected by the typed Add
			// with ArgumentNullException.
			this.Add(style as CellStyle);
		}
		#endregion

		#region Insert
		public virtual void Insert(int index, ICellStyle style)
		{
			this.Insert(index, style as CellStyle);
		}
		#endregion

		#endregion

		#region Clear
		/// <summary>
		/// Detaches every member first so none keeps pointing at this collection, then empties the
		/// list and refreshes the node once.
		/// </summary>
		public virtual void Clear() 
		{
			for(int i = 0; i < Count; i++)
			{
				CellStyle style = objects[i] as CellStyle;

				if(style != null)
				{
					style._SetCollection(null);
				}
			}
			objects.Clear();

			Node node = this.node;
			if(node != null)
			{ 
				node._UpdateCellStyles(); 
			}
		}
		#endregion

		#region Add
		public void Add(CellStyle style) 
		{ 
			if(style == null)
			{
				throw new ArgumentNullException("style");
			}

			CellStyle styleToAdd = style;

			// avoid elem belongs to two nodes	 
			if(style.Node != null)
			{
				// The clone has no collection, so it can be attached below; the caller's style
				// stays with its current owner and is not the object stored here.
				styleToAdd = style.Clone() as CellStyle;
			}
			objects.Add(styleToAdd); 

			// Linked before _UpdateControl because the refresh finds the node through this
			// back-link.
			styleToAdd._SetCollection(this);
			styleToAdd._UpdateControl();
		}
		#endregion

		#region Remove
		public void Remove(CellStyle style) 
		{
			if(style == null)
			{
				throw new ArgumentNullException("style");
			}

			int i, index;

			// The index is taken before removal, since afterwards the style is no longer in the
			// list; -1 means it was not a member, and then nothing else happens.
			index = objects.IndexOf(style);
			objects.Remove(style);
			if(index >= 0)
			{
				style._SetCollection(null);

				// Members after the removed one shift down by one, so each is refreshed: removing
				// index 1 of four leaves three and refreshes the styles now at 1 and 2.
				for(i = index; i < objects.Count; i++)
				{
					CellStyle s = objects[i] as CellStyle;

					if(s != null)
					{
						s._UpdateControl();
					}
				}
			}                
		}
		#endregion

		#region RemoveAt
		public virtual void RemoveAt(Int32 index)
		{
			// Reading first also throws ArgumentOutOfRangeException for a bad index before
			// anything has changed.
			CellStyle removedStyle = this[index];

			if(removedStyle != null)
			{
				removedStyle._SetCollection(null);
			}

			objects.RemoveAt(index);
			for(int i = index; i < objects.Count; i++)
			{
				CellStyle s = objects[i] as CellStyle;

				if(s != null)
				{
					s._UpdateControl();
				}
			}                                
		}
		#endregion

		#region Insert
		public void Insert(int index, CellStyle style) 
		{
			if(style == null)
			{
				throw new ArgumentNullException("style");
			}

			CellStyle styleToAdd = style;

			// avoid elem belongs to two nodes	 
			if(style.Node != null)
			{
				styleToAdd = style.Clone() as CellStyle;
			}
			// ArrayList.Insert accepts an index equal to Count, which appends.
			objects.Insert(index, styleToAdd); 

			styleToAdd._SetCollection(this);

			// Refreshes the inserted style and every style it pushed back by one.
			for(int i = index; i < objects.Count; i++)
			{
				CellStyle s = objects[i] as CellStyle;

				if(s != null)
				{
					s._UpdateControl();
				}
			}
		}
		#endregion

		#region Contains
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Contains(CellStyle style) 
		{ 
			return objects.Contains(style); 
		}
		#endregion

		#region IndexOf
		public int IndexOf(CellStyle style) 
		{ 
			return objects.IndexOf(style); 
		}
		#endregion

		#region CopyTo
		public virtual void CopyTo(Array dest, int index) { this.objects.CopyTo(dest, index); }
		#endregion

		#region GetEnumerator
		public virtual IEnumerator GetEnumerator() { return objects.GetEnumerator();  }
		#endregion

		#region _SetNode
		/// <summary>
		/// Debug-only guard: a node may be assigned only while none is set, and clearing is always
		/// allowed.
		/// </summary>
		internal void _SetNode(Node node) 
		{ 
			Debug.Assert(node == null || this.node == null);
			this.node = node; 
		} 
		#endregion

		#endregion
	}
	#endregion
	
	#endregion

	#region Classes
	#endregion
}
