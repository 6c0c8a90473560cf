/*
 * Exposes a tree view's layout: edit column, top row, scroll offset, sorted column, and counted
 * lists of column widths, positions, expanded and selected nodes, and zoom indices.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	[Guid("07AB254E-74BC-4cd0-9D1E-14E9003F2860")]
	public interface ITreeViewState
	{
		int EditColumn{get;}
		int TopRow{get;}
		int HorizontalScrollOffset{get;}
		int ColumnCount{get;}
		int ExpandedNodesCount{get;}
		int SelectedNodesCount{get;}
		int ZoomIndicesCount{get;}

		int GetColumnWidth(int pIndex);
		int GetColumnPosition(int pIndex);
		int GetExpandedNode(int pIndex);
		int GetSelectedNode(int pIndex);
		int GetZoomIndex(int pIndex);

		/// <summary>
		/// Together with RestoreHeaderOnly, this is one of only two writable members; everything
		/// else is read-only.
		/// </summary>
		bool RestoreExpandCollapse{get; set;}

		int SortedColumn{get;}
		bool RestoreHeaderOnly{get; set;}
	}
}
