namespace MIVEZA.TreeView
{
	using INode = MIVEZA.TreeView.INode;
	using INodeCollection = MIVEZA.TreeView.INodeCollection;

	/// <include file='Doc/IInsertEventArgs.xml' path='doc/type[@name="IInsertEventArgs"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("B6F738F5-CC1D-4eff-BD13-1B07E4C2681F")]
	public interface IInsertEventArgs
	{
		/// <include file='Doc/IInsertEventArgs.xml' path='doc/member[@name="SourceIf"]/docs/*'/>
		IControl get_SourceIf();

		/// <include file='Doc/IInsertEventArgs.xml' path='doc/member[@name="SourceNodesIf"]/docs/*'/>
		INodeCollection get_SourceNodesIf();

		/// <include file='Doc/IInsertEventArgs.xml' path='doc/member[@name="TargetNodesIf"]/docs/*'/>
		INodeCollection get_TargetNodesIf();

		/// <include file='Doc/IInsertEventArgs.xml' path='doc/member[@name="ParentIf"]/docs/*'/>
		INode get_ParentIf();
		/// <include file='Doc/IInsertEventArgs.xml' path='doc/member[@name="ParentIf"]/docs/*'/>
		void set_ParentIf(INode value);
	}
}
