namespace MIVEZA.TreeView
{
	/// <include file='Doc/IColumnStyleCollection.xml' path='doc/type[@name="IColumnStyleCollection"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("3C13AF96-3D11-4e16-8822-EF8D3C655013")]
	public interface IColumnStyleCollection
	{
		/// <include file='Doc/IColumnStyleCollection.xml' path='doc/member[@name="ItemIf(Int32)"]/docs/*'/>
		IColumnStyle get_ItemIf(int index);
		/// <include file='Doc/IColumnStyleCollection.xml' path='doc/member[@name="ItemIf(Int32)"]/docs/*'/>
		void set_ItemIf(int index, IColumnStyle style);

		/// <include file='Doc/IColumnStyleCollection.xml' path='doc/member[@name="Clear"]/docs/*'/>
		void Clear();
		/// <include file='Doc/IColumnStyleCollection.xml' path='doc/member[@name="RemoveAt(Int32)"]/docs/*'/>
		void RemoveAt(int index);
		/// <include file='Doc/IColumnStyleCollection.xml' path='doc/member[@name="Add(VALVINOR._rapid.AS.TreeView.IColumnStyle)"]/docs/*'/>
		void Add(IColumnStyle style);
		/// <include file='Doc/IColumnStyleCollection.xml' path='doc/member[@name="Insert(Int32,VALVINOR._rapid.AS.TreeView.IColumnStyle)"]/docs/*'/>
		void Insert(int index, IColumnStyle style);
	}
}
