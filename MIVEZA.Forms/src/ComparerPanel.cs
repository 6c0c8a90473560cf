/*
 * Keeps two lists of comparable items aligned row by row by inserting null blank rows. Each row is
 * marked equal or different, and both columns are painted with a box for the visible range and an
 * arrow at the current row.
 */
using System.ComponentModel;

namespace MIVEZA.Forms
{
	#region Using

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	#endregion

	public partial class ComparerPanel : UserControl
	{
		#region Fields

		/// <summary>
		/// A value of -1 after Reset means no arrow is painted.
		/// </summary>
		private int _currentItemIndex;
		private int _firstVisibleItemIndex;
		/// <summary>
		/// Maps a row to its top pixel, rebuilt on each paint. The extra key ItemCount holds the
		/// bottom edge.
		/// </summary>
		private Dictionary<int, float> _itemPixelMapper;
		private Dictionary<int, bool> _itemStatus;
		private IList<IComparable> _leftItems;
		/// <summary>
		/// This is false between BeginUpdate and EndUpdate, so syncing and painting are skipped.
		/// </summary>
		private bool _refreshIsActivated;
		private IList<IComparable> _rightItems;
		private int _visibleItemCount;
		private Dictionary<int, bool> _overlieItemStatus;
		private ItemSyncMode _syncMode;

		private Color _barBorderColor;
		private Color _barBackgroundColor;
		private Color _triangleBorderColor;
		private Color _triangleBackgroundColor;
		private Color _visibleAreaBorderColor;
		private Color _visibleAreaBackgroundColor;
		private Color _itemColor;
		private Color _itemIsDifferentColor;

		#endregion Fields

		#region Delegates and Events (1)

		// Events (1) 

		/// <summary>
		/// Event raised when the current item was changed
		/// </summary>
		[Description("Event raised when the current item was changed"), Browsable(true)]
		public event SelectedIndexChangedHandler SelectedIndexChanged = null;

		#endregion Delegates and Events

		#region Enums

		public enum ComparerPanelSide
		{
			Left,
			Right
		}

		public enum ItemSyncMode
		{
			None,
			LeftBlankLines,
			RightBlankLines,
			LeftRightBlankLines
		}

		#endregion
	}
}
