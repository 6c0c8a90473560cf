namespace MIVEZA.TreeView
{

	/// <include file='Doc/ICellValidatingEventArgs.xml' path='doc/type[@name="ICellValidatingEventArgs"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("CD3BAEB9-60E2-4257-8D32-7A8538853F65")]
	public interface ICellValidatingEventArgs
	{
		/// <include file='Doc/ICellValidatingEventArgs.xml' path='doc/member[@name="NodeIf"]/docs/*'/>
		INode NodeIf { get; }
	}
}
