using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace MIVEZA.Forms
{
	/// <summary>Implements an abstraction for the properties and options of a <see cref="ComboBox"/> control.</summary>
	/// <remarks>
	/// This class' primary use is to serialize a combo box configuration.
	/// The <see cref="Items"/> property is just the collection of items in a list form.
	/// </remarks>
	[Guid("FDEE5AF0-843B-462c-9261-AA782A7567EE")]
	[ClassInterface(ClassInterfaceType.None)]
	[Serializable]
	public class ComboBoxCfg : IComboBoxCfg
	{
		/// <summary>See <see cref="CanEdit"/>.</summary>
		protected bool canEdit;

		/// <summary>See <see cref="DynamicItems"/>.</summary>
		protected bool dynamicItems;

		/// <summary>Gets or sets a bool indicating whether or not the user should be able to directly edit the combo box's edit control text.</summary>
		/// <value>True if the text box is editable by the user; otherwise, false.</value>
		public bool CanEdit
		{
			get
			{
				return canEdit;
			}

			set
			{
				canEdit = value;
			}
		}

		bool IComboBoxCfg.CanEdit
		{
			get
			{
				return CanEdit;
			}

			set
			{
				CanEdit = value;
			}
		}

		/// <summary>Gets or sets a bool indicating whether or not the combo box's contents should be based on the underlying configuration's state.</summary>
		/// <value>True if the combo box's text/item list may change; false if the contents are meant to be analogous to an enumerated value.</value>
		public bool DynamicItems
		{
			get
			{
				return dynamicItems;
			}

			set
			{
				dynamicItems = value;
			}
		}

		bool IComboBoxCfg.DynamicItems
		{
			get
			{
				return DynamicItems;
			}

			set
			{
				DynamicItems = value;
			}
		}

		/// <summary>Gets or sets the list of items.</summary>
		/// <value>An <see cref="ArrayList"/> of <see cref="IComboBoxItem"/> instances.</value>
		public ArrayList Items
		{
			get
			{
				return items;
			}

			// The setter replaces the list reference itself, so ItemCount and get_ItemIf then read
			// the new list. After null is assigned, both throw NullReferenceException.
			set
			{
				items = value;
			}
		}

		/// <exclude />
		public IComboBoxItem get_ItemIf(int index)
		{
			// An index outside 0 to ItemCount - 1 throws ArgumentOutOfRangeException. An element
			// that does not implement IComboBoxItem throws InvalidCastException.
			return (IComboBoxItem) Items[index];
		}

		IComboBoxItem IComboBoxCfg.this[int index]
		{
			get
			{
				return get_ItemIf(index);
			}
		}

		/// <summary>The backing field of the <see cref="Items"/> property.</summary>
		protected ArrayList items = new ArrayList();

		/// <summary>Gets the count of items in the combo box configuration.</summary>
		/// <value>An int indicating how many items are in the collection of items.</value>
		public int ItemCount
		{
			get
			{
				// Counts the backing field directly, which is the same list that Items returns.
				return items.Count;
			}
		}

		int IComboBoxCfg.ItemCount
		{
			get
			{
				return ItemCount;
			}
		}
	}
}
