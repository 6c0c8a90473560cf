namespace MIVEZA.TreeView
{
	/// <include file='Doc/CompareNodesEventHandler.xml' path='doc/type[@name="CompareNodesEventHandler"]/docs/*'/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void CompareNodesEventHandler(object sender, CompareNodesEventArgs e);
}
