namespace MIVEZA.TreeView
{
	/// <include file='Doc/CellValidatingEventHandler.xml' path='doc/type[@name="CellValidatingEventHandler"]/docs/*'/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void CellValidatingEventHandler(object sender, CellValidatingEventArgs e);
}
