namespace MIVEZA.TreeView
{
	/// <include file='Doc/IComboBox.xml' path='doc/type[@name="IComboBox"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("40501CC0-2BED-4f88-A159-2073FF0F4B27")]
	public interface IComboBox
	{
		/// <include file='Doc/IComboBox.xml' path='doc/member[@name="AddItem(System.String)"]/docs/*'/>
		void AddItem(string text);

		/// <include file='Doc/IComboBox.xml' path='doc/member[@name="Sorted"]/docs/*'/>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool Sorted { get; set; }

		/// <include file='Doc/IComboBox.xml' path='doc/member[@name="Sorted"]/docs/*'/>

		/// <include file='Doc/IComboBox.xml' path='doc/member[@name="GetItemAt(Int32)"]/docs/*'/>
		string GetItemAt(int index);

		/// <include file='Doc/IComboBox.xml' path='doc/member[@name="RemoveItemAt(Int32)"]/docs/*'/>
		void RemoveItemAt(int index);
	}
}
