namespace MIVEZA.TreeView
{
	/// <include file='Doc/ICellStyleCollection.xml' path='doc/type[@name="ICellStyleCollection"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("DE95CBF5-4B91-4d5d-9336-080147128DF6")]
	public interface ICellStyleCollection
	{
		/// <include file='Doc/ICellStyleCollection.xml' path='doc/member[@name="ItemIf(Int32)"]/docs/*'/>
		ICellStyle get_ItemIf(int index);
		/// <include file='Doc/ICellStyleCollection.xml' path='doc/member[@name="ItemIf(Int32)"]/docs/*'/>
		void set_ItemIf(int index, ICellStyle style);

		/// <include file='Doc/ICellStyleCollection.xml' path='doc/member[@name="Clear"]/docs/*'/>
		void Clear();
		/// <include file='Doc/ICellStyleCollection.xml' path='doc/member[@name="RemoveAt(Int32)"]/docs/*'/>
		void RemoveAt(int index);
		/// <include file='Doc/ICellStyleCollection.xml' path='doc/member[@name="Add(VALVINOR._rapid.AS.TreeView.ICellStyle)"]/docs/*'/>
		void Add(ICellStyle style);
		/// <include file='Doc/ICellStyleCollection.xml' path='doc/member[@name="Insert(Int32,VALVINOR._rapid.AS.TreeView.ICellStyle)"]/docs/*'/>
		void Insert(int index, ICellStyle style);
	}
}
