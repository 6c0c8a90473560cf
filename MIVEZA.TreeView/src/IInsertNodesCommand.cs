namespace MIVEZA.TreeView
{

	/// <include file='Doc/IInsertNodesCommand.xml' path='doc/type[@name="IInsertNodesCommand"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("BD41D56F-3F0D-42d6-96C5-E8162F77C097")]
	public interface IInsertNodesCommand
	{
		/// <include file='Doc/IInsertNodesCommand.xml' path='doc/member[@name="Init(VALVINOR._rapid.AS.TreeView.IControl,VALVINOR._rapid.AS.TreeView.IControl,VALVINOR._rapid.AS.TreeView.INodeCollection,System.Int32)"]/docs/*'/>
		void Init(IControl target, IControl source, INodeCollection sourceNodes, int index);

		/// <include file='Doc/IInsertNodesCommand.xml' path='doc/member[@name="Init(MIVEZA.TreeView.INode,MIVEZA.TreeView.IControl,MIVEZA.TreeView.INodeCollection,Int32)"]/docs/*'/>
		void Init(INode parent, IControl source, INodeCollection sourceNodes, int index);
	}
}
