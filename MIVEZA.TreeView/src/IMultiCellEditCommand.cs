namespace MIVEZA.TreeView
{
	/// <include file='Doc/MultiCellEditCommand.xml' path='doc/type[@name="IMultiCellEditCommand"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("0664C65D-0CCF-4eea-81D5-BFEF4F5B9E35")]
	public interface IMultiCellEditCommand
	{
		/// <include file='Doc/IMultiCellEditCommand.xml' path='doc/member[@name="AddItemIf(VALVINOR._rapid.AS.TreeView.INode,Int32,System.String,System.String)"]/docs/*'/>
		void AddItemIf(INode node, int column, string oldText, string newText);

		/// <include file='Doc/IMultiCellEditCommand.xml' path='doc/member[@name="Init(System.Boolean)"]/docs/*'/>
		void Init([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool implicite);
	}
}
