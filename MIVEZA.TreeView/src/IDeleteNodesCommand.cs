namespace MIVEZA.TreeView
{
	using System.Runtime.InteropServices;

	/// <include file='Doc/IDeleteNodesCommand.xml' path='doc/type[@name="IDeleteNodesCommand"]/docs/*'/>
	[Guid("502E0417-542C-47ef-87E5-992EBFF83104")]
	public interface IDeleteNodesCommand
	{
		/// <include file='Doc/IDeleteNodesCommand.xml' path='doc/member[@name="Init(VALVINOR._rapid.AS.TreeView.INodeCollection,System.Boolean)"]/docs/*'/>
		void Init(INodeCollection nodes, [MarshalAs(UnmanagedType.U1)] bool cut);
	}
}
