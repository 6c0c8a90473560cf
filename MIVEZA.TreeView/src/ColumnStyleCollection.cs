/*
 * Keeps an ordered list of column styles for one Control and tells that control to rebuild its
 * columns after each Add, Insert, Remove, RemoveAt and Clear. Add and Insert also link the new
 * style to the control through _SetControl, while the removal paths leave a removed style's link
 * as it is. With a null control the list still changes, but no links or refreshes happen. The
 * interface-typed overloads cast to ColumnStyle and hand off to the typed ones.
 */
using System;
using System.Collections;
using System.ComponentModel;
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

	#endregion

	#region Classes

	#region ColumnStyleCollection

	[Guid("17426AFA-E879-4230-AAD4-A363ABD54E2B")]
	[ClassInterface(ClassInterfaceType.None)] 
	[TypeConverter(typeof(System.ComponentModel.CollectionConverter))]
	public class ColumnStyleCollection : System.Collections.IEnumerable,System.Collections.ICollection,IColumnStyleCollection 
	{
		#region Fields
		/// <summary>
		/// Fixed at construction and may be null.
		/// </summary>
		private Control control = null;
		private ArrayList objects = null;
		#endregion

		#region Constructor

		public ColumnStyleCollection(Control control) 
		{
			this.control = control;
			this.objects = new ArrayList();
		}

		#endregion

		#region Properties

		#region Count
		public virtual int    Count { get { return objects.Count; } }
		#endregion

		#region IsReadOnly
		public virtual bool   IsReadOnly { [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] get { return false; } }
		#endregion

		#region SyncRoot
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object SyncRoot { get { return objects.SyncRoot; } }
		#endregion

		#region IsSynchronized
		public virtual bool   IsSynchronized { [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] get { return objects.IsSynchronized; } }
		#endregion

		#region this[]
		public virtual ColumnStyle this[int index] 
		{ 
			get 
			{
				return objects[index] as ColumnStyle; 
			} 
			// Rejects null but, unlike Add, neither links the style to the control nor refreshes
			// the columns.
			set 
			{ 
				if(value == null)
				{
					throw new ArgumentNullException("style");
				}
				objects[index] = value;
			} 
		}
		#endregion

		#region Control
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control Control { get { return this.control; } }
		#endregion

		#endregion

		#region Methods

		#region IXXX

		#region get_ItemIf
		public virtual IColumnStyle get_ItemIf(Int32 index)
		{
			return this[index];
		}
		#endregion

		#region set_ItemIf
		public virtual void set_ItemIf(Int32 index, IColumnStyle style) 
		{ 
			// A value that is not a ColumnStyle becomes null, and the indexer then throws
			// ArgumentNullException.
			this[index] = style as ColumnStyle; 
		}

		#endregion

		#region Add
		public virtual void Add(IColumnStyle style)
		{
			// Values that are not ColumnStyle become null and are rejected by the typed Add.
			this.Add(style as ColumnStyle);
		}
		#endregion

		#region Insert
		public virtual void Insert(Int32 index, IColumnStyle style)
		{
			this.Insert(index, style as ColumnStyle);
		}
		#endregion

		#endregion

		#region Clear
		public virtual void Clear()
		{
			// The list is emptied even without a control; only the refresh depends on one.
			objects.Clear();

			Control control = this.control;
			if(control == null)
			{ 
				return; 
			}

			control._UpdateColumns();
		}
		#endregion

		#region Add
		public void Add(ColumnStyle style)
		{
			if(style == null)
			{
				throw new ArgumentNullException("style");
			}

			// Added before linking, so the style is already in the list when the control rebuilds
			// its columns.
			objects.Add(style);

			Control control = this.control;
			if(control != null)
			{
				style._SetControl(control);
				this.control._UpdateColumns();
			}
		}
		#endregion
		
		#region Remove
		public void Remove(ColumnStyle style)
		{
			if(style == null)
			{
				throw new ArgumentNullException("style");
			}

			// A style that is not in the list leaves the list unchanged, but the control is still
			// refreshed.
			objects.Remove(style);

			Control control = this.control;
			if(control != null)
			{
				this.control._UpdateColumns();
			}
		}
		#endregion

		#region RemoveAt
		public virtual void RemoveAt(Int32 index)
		{
			objects.RemoveAt(index);

			Control control = this.control;
			if(control != null)
			{
				control._UpdateColumns();
			}
		}
		#endregion

		#region Insert
		public void Insert(Int32 index, ColumnStyle style) 
		{ 
			if(style == null)
			{
				throw new ArgumentNullException("style");
			}
                
			// The index may equal Count, which appends; an out-of-range index throws before
			// anything is linked.
			objects.Insert(index, style);

			Control control = this.control;
			if(control != null)
			{
				style._SetControl(control);
				this.control._UpdateColumns();
			}
		}
		#endregion
		
		#region Contains
		[return: MarshalAs(UnmanagedType.U1)] 
		public bool   Contains(ColumnStyle style) 
		{ 
			return objects.Contains(style); 
		}
		#endregion
			
		#region CopyTo
		public virtual void CopyTo(Array dest, int index) { this.objects.CopyTo(dest, index); }
		#endregion

		#region GetEnumerator
		public virtual IEnumerator GetEnumerator() { return objects.GetEnumerator(); }
		#endregion

		#region IndexOf
		public int IndexOf(ColumnStyle style) 
		{ 
			return objects.IndexOf(style); 
		}
		#endregion

		#endregion
	}
	#endregion

	#endregion
}
