/*
 * Dispatch-only event interface exposing the context menu's popup and click notifications under
 * dispatch IDs 401 and 402.
 */
namespace MIVEZA.TreeView
{
	/// <include file='Doc/IContextMenuEvents.xml' path='doc/type[@name="IContextMenuEvents"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("A029610C-A9F5-46f6-903E-32DAA898F01A")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface IContextMenuEvents
	{
		[System.Runtime.InteropServices.DispId(401)] void ContextMenuPopup(object sender, System.EventArgs e);
		/// <summary>
		/// Unlike the popup, a click carries MenuClickEventArgs.
		/// </summary>
		[System.Runtime.InteropServices.DispId(402)] void ContextMenuClick(object sender, MenuClickEventArgs e);
	}
}
