namespace MIVEZA.TreeView
{
	/// <include file='Doc/ClipboardEventHandler.xml' path='doc/type[@name="ClipboardEventHandler"]/docs/*'/>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void ClipboardEventHandler(object sender, ClipboardEventArgs e);
}
