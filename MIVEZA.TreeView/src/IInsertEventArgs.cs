namespace MIVEZA.TreeView
{

	/// <include file='Doc/IInsertEventArgs.xml' path='doc/type[@name="IInsertEventArgs"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("B6F738F5-CC1D-4eff-BD13-1B07E4C2681F")]
	public interface IInsertEventArgs
	{
		/// <include file='Doc/IInsertEventArgs.xml' path='doc/member[@name="SourceIf"]/docs/*'/>
		IControl SourceIf { get; }

		/// <include file='Doc/IInsertEventArgs.xml' path='doc/member[@name="SourceNodesIf"]/docs/*'/>
		INodeCollection SourceNodesIf { get; }

		/// <include file='Doc/IInsertEventArgs.xml' path='doc/member[@name="TargetNodesIf"]/docs/*'/>
		INodeCollection TargetNodesIf { get; }

		/// <include file='Doc/IInsertEventArgs.xml' path='doc/member[@name="ParentIf"]/docs/*'/>
		INode ParentIf { get; set; }
	}
}
