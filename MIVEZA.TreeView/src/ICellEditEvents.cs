/*
 * Dispatch-only event interface that exposes the four cell-edit notifications to late-bound
 * clients under fixed dispatch IDs 101 to 104.
 */
namespace MIVEZA.TreeView
{
	/// <include file='Doc/ICellEditEvents.xml' path='doc/type[@name="ICellEditEvents"]/docs/*'/>
	[System.Runtime.InteropServices.Guid("D719017F-7DE8-4335-83D3-06BDFD1FB6ED")]
	[System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	public interface ICellEditEvents
	{
		/// <summary>
		/// Late-bound sinks bind by these dispatch IDs, so renumbering them breaks existing
		/// clients.
		/// </summary>
		[System.Runtime.InteropServices.DispId(101)] void CellEditing(object sender, CellEditEventArgs e);
		[System.Runtime.InteropServices.DispId(102)] void CellValidating(object sender, CellValidatingEventArgs e);
		[System.Runtime.InteropServices.DispId(103)] void CellEdited(object sender, CellEditEventArgs e);
		[System.Runtime.InteropServices.DispId(104)] void CellEditCancelled(object sender, CellEditEventArgs e);
	}
}
