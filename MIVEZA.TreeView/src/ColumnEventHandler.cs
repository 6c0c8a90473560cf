namespace MIVEZA.TreeView
{
	/// <include file='Doc/ColumnEventHandler.xml' path='doc/type[@name="ColumnEventHandler"]/docs/*'/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);
}
