namespace MIVEZA.TreeView
{
	/// <include file='Doc/ICompareNodesEventArgs.xml' path='doc/type[@name="ICompareNodesEventArgs"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("649792AB-37A8-4f4e-9AEC-13C8D499749E")]
	public interface ICompareNodesEventArgs
	{
		/// <include file='Doc/ICompareNodesEventArgs.xml' path='doc/member[@name="LeftNodeIf"]/docs/*'/>
		INode LeftNodeIf { get; }

		/// <include file='Doc/ICompareNodesEventArgs.xml' path='doc/member[@name="RightNodeIf"]/docs/*'/>
		INode RightNodeIf { get; }
	}
}
