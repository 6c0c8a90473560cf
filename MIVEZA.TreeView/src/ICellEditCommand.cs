namespace MIVEZA.TreeView
{
	/// <include file='Doc/ICellEditCommand.xml' path='doc/type[@name="ICellEditCommand"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("48B43806-EF6D-4569-AAD7-31B47617CD5F")]
	public interface ICellEditCommand
	{
		/// <include file='Doc/ICellEditCommand.xml' path='doc/member[@name="Init(INode,Int32,System.String,System.String)"]/docs/*'/>
		void Init(INode node, int column, string oldText, string newText);
	}
}
