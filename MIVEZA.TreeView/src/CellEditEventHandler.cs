namespace MIVEZA.TreeView
{
	/// <include file='Doc/CellEditEventHandler.xml' path='doc/type[@name="CellEditEventHandler"]/docs/*'/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);
}
