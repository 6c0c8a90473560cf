/*
 * Wraps the Windows Forms combo box behind IComboBox, exposing item access by index, an item
 * count, sorting, and a style mapped onto DropDownStyle.
 */
using System;
using System.Runtime.InteropServices;
using WF = System.Windows.Forms;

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

	#region ComboBox
	[Guid("386D69BA-E1C5-498f-A947-1D38D5B4C025")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ComboBox : WF.ComboBox,IComboBox
	{
		#region Constructor
		public ComboBox() : base()
		{
		}
		#endregion

		#region Methods
		public virtual void AddItem(string text)
		{
			Items.Add(text);
		}

		public virtual String GetItemAt(int index)
		{
			// Items that are not strings are returned through ToString, and a null item gives
			// null.
			string text = Items[index] as string;

			if (text == null && Items[index] != null)
			{
				text = Items[index].ToString();
			}

			return text;
		}

		public virtual void RemoveItemAt(int index)
		{
			Items.RemoveAt(index);
		}
		#endregion

		#region Properties
		public virtual ComboBoxStyle Style
		{
			// Converts by underlying value, so the mapping holds only where this ComboBoxStyle
			// numbers its members the same as the Windows Forms enum.
			get { return (ComboBoxStyle)DropDownStyle; }
			set { DropDownStyle = (System.Windows.Forms.ComboBoxStyle)value; }
		}

		public virtual bool Sorted
		{
			// Re-exposes the base Sorted with a one-byte bool for COM callers.
			[return: MarshalAs(UnmanagedType.U1)]
			get { return base.Sorted; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { base.Sorted = value; }
		}

		public virtual int ItemCount
		{
			get { return Items.Count; }
		}
		#endregion
	}
	#endregion

	#endregion
}
