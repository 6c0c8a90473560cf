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
		#region Constructors (1)

		public ComparerPanel()
		{
			InitializeComponent();

			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();

			TabStop = false;

			Reset();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Backgroundcolor for the main bar control.
		/// </summary>
		[Description("Backgroundcolor for the main bar control."),
		Category("Layout"),
		Browsable(true)]
		public Color BarBackgroundColor
		{
			get { return _barBackgroundColor; }
			set
			{
				_barBackgroundColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The color of border/frame for the main bar control.
		/// </summary>
		[Category("Layout"),
		Browsable(true),
		Description("The color of border/frame for the main bar control.")]
		public Color BarBorderColor
		{
			get { return _barBorderColor; }
			set
			{
				_barBorderColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Number of all items (Summary).
		/// </summary>
		[Category("Layout"),
		Browsable(false),
		Description("Number of all items (Summary).")]
		public int ItemCount
		{
			get { return _leftItems.Count; }
		}

		/// <summary>
		/// Number of the current item. 
		///  For example: Value 3 means the item fourth. This value is zero based.
		/// </summary>
		[Category("Layout"),
		Browsable(true),
		Description("Number of the current item. " + "\n" + "For example: Value 3 means the item fourth. This value is zero based.")]
		public int CurrentItemIndex
		{
			get { return _currentItemIndex; }

			set
			{
				// The value is clamped to 0..ItemCount. ItemCount itself is allowed, which is one
				// past the last row.
				_currentItemIndex = value;

				if (_currentItemIndex < 0) _currentItemIndex = 0;
				if (_currentItemIndex > ItemCount) _currentItemIndex = ItemCount;

				Invalidate();
			}
		}

		/// <summary>
		/// Color of a (normal) item.
		/// </summary>
		[Category("Layout"),
		Browsable(true),
		Description("Color of a (normal) item.")]
		public Color ItemColor
		{
			get { return _itemColor; }
			set { _itemColor = value; }
		}

		/// <summary>
		/// Color of a item, that is different.
		/// </summary>
		[Category("Layout"),
		Browsable(true),
		Description("Color of a item, that is different.")]
		public Color ItemIsDifferentColor
		{
			get { return _itemIsDifferentColor; }
			set { _itemIsDifferentColor = value; }
		}

		/// <summary>
		/// Number of the first visible item. 
		///  For example: Value 99 means the item one hundred. This value is zero based.
		/// </summary>
		[Description("Number of the first visible item. " + "\n" + "For example: Value 99 means the item one hundred. This value is zero based."),
		Category("Layout"),
		Browsable(true)]
		public int FirstVisibleItemIndex
		{
			get { return _firstVisibleItemIndex; }

			set
			{
				_firstVisibleItemIndex = value;

				if (_firstVisibleItemIndex < 0) _firstVisibleItemIndex = 0;
				if (_firstVisibleItemIndex > ItemCount) _firstVisibleItemIndex = ItemCount;

				Invalidate();
			}
		}

		/// <summary>
		/// These per-row values override the computed equal/different state by row index.
		/// </summary>
		public Dictionary<int, bool> OverlieItemStatus
		{
			get { return _overlieItemStatus; }
			set { _overlieItemStatus = value; }
		}

		/// <summary>
		/// Sets the Sync-Mode for generating blank lines while comparing items.
		/// </summary>
		[ Category("Layout"),
		Description("Sets the Sync-Mode for generating blank lines while comparing items."),
		Browsable(true)]
		public ItemSyncMode SyncMode
		{
			get { return _syncMode; }

			set
			{
				// Setting the current mode again does not resync the lists.
				if (_syncMode == value)
					return;
				_syncMode = value;
				SyncItems();
				Invalidate();
			}
		}

		/// <summary>
		/// The color of border/frame, that symbolize the visible are.
		/// </summary>
		[Category("Layout"),
		Browsable(true),
		Description("The color of border/frame, that symbolize the visible are.")]
		public Color VisibleAreaBorderColor
		{
			get { return _visibleAreaBorderColor; }
			set
			{
				_visibleAreaBorderColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The color of border/frame, that symbolize the visible are.
		/// </summary>
		[Category("Layout"),
		Browsable(true),
		Description("The color of border/frame, that symbolize the visible are.")]
		public Color VisibleAreaBackgroundColor
		{
			get { return _visibleAreaBackgroundColor; }
			set
			{
				_visibleAreaBackgroundColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Number of maximum visible item of the parent control. 
		///  For example: Value 20 means the item twenty. This value begins with value 1.
		/// </summary>
		[Category("Layout"),
		Description("Number of maximum visible item of the parent control. " + "\n" + "For example: Value 20 means the item twenty. This value begins with value 1."),
		Browsable(true)]
		public int VisibleItemCount
		{
			get { return _visibleItemCount; }

			set
			{
				_visibleItemCount = value;

				if (_visibleItemCount < 1) _visibleItemCount = 1;

				Invalidate();
			}
		}

		/// <summary>
		/// Backgroundcolor for current postion arrow.
		/// </summary>
		[Browsable(true),
		Category("Layout"),
		Description("Backgroundcolor for current postion arrow.")]
		public Color TriangleBackgroundColor
		{
			get { return _triangleBackgroundColor; }
			set
			{
				_triangleBackgroundColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The color of border/frame for current postion arrow.
		/// </summary>
		[Browsable(true),
		Category("Layout"),
		Description("The color of border/frame for current postion arrow.")]
		public Color TriangleBorderColor
		{
			get { return _triangleBorderColor; }
			set
			{
				_triangleBorderColor = value;
				Invalidate();
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Deaktiviert die automatische Aktualisierung der Anzeige.
		/// Aufruf muss mit EndUpdate beendet werden. 
		/// </summary>
		public void BeginUpdate()
		{
			// Until EndUpdate is called, SyncItems and painting are skipped, so a batch of item
			// edits is aligned only once.
			_refreshIsActivated = false;
		}

		/// <summary>
		/// Erneuert die Anzeige und reaktiviert sie automatische Aktualisierung.
		/// (Nach "BeginUpdate" aufrufen)) 
		/// </summary>
		/// 
		public void EndUpdate()
		{
			_refreshIsActivated = true;
			SyncItems();
			Invalidate();
		}

		/// <summary>
		/// (Re-)Sets the items for the both sides.
		/// </summary>
		/// <param name="side"></param>
		/// <param name="values"></param>
		public void SetItems(ComparerPanelSide side, IList<IComparable> values)
		{
			// The list is stored by reference, and alignment inserts and removes null rows in the
			// list passed in.
			if (side == ComparerPanelSide.Left)
				this._leftItems = values;
			else
				this._rightItems = values;
			SyncItems();
			Invalidate();
		}

		/// <summary>
		/// Get the list of items on the given side.
		/// </summary>
		/// <param name="side"></param>
		public IList<IComparable> GetItems(ComparerPanelSide side)
		{
			if (side == ComparerPanelSide.Left)
				return _leftItems;
			else
				return _rightItems;
		}

		/// <summary>
		/// Removes only one item from one side.
		/// </summary>
		/// <param name="side"></param>
		/// <param name="value"></param>
		public void RemoveItem(ComparerPanelSide side, IComparable value)
		{
			if (side == ComparerPanelSide.Left)
				_leftItems.Remove(value);
			else
				_rightItems.Remove(value);

			SyncItems();
			Invalidate();
		}

		/// <summary>
		/// Removes only one item from one side, with the given index.
		/// </summary>
		/// <param name="side"></param>
		/// <param name="index"></param>
		public void RemoveItemAt(ComparerPanelSide side, int index)
		{
			if (side == ComparerPanelSide.Left)
				_leftItems.RemoveAt(index);
			else
				_rightItems.RemoveAt(index);

			SyncItems();
			Invalidate();
		}

		/// <summary>
		/// Insert only one item at a given index.
		/// </summary>
		/// <param name="side"></param>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void InsertItem(ComparerPanelSide side, int index, IComparable value)
		{
			if (side == ComparerPanelSide.Left)
				_leftItems.Insert(index, value);
			else
				_rightItems.Insert(index, value);
			SyncItems();
			Invalidate();
		}

		/// <summary>
		/// Changes only one item at a given index.
		/// </summary>
		/// <param name="side"></param>
		/// <param name="index"></param>
		/// <param name="value"></param>
		public void ChangeItem(ComparerPanelSide side, int index, IComparable value)
		{
			if (side == ComparerPanelSide.Left)
				_leftItems[index] = value;
			else
				_rightItems[index] = value;
			SyncItems();
			Invalidate();
		}

		/// <summary>
		/// (Re-)Sets the control.
		/// </summary>

		public void Reset()
		{
			// -1 means no current row, and then no marker is drawn.
			this._currentItemIndex = -1;
			this._firstVisibleItemIndex = 0;
			this._visibleItemCount = 10;
			this._refreshIsActivated = true;

			// Left and right modes throw from SyncItems, so this default, or None, is needed for
			// the control to paint.
			this._syncMode = ItemSyncMode.LeftRightBlankLines;

			this._leftItems = new List<IComparable>();
			this._rightItems = new List<IComparable>();

			this._overlieItemStatus = new Dictionary<int, bool>();

			//state for every item
			this._itemStatus = new Dictionary<int, bool>();

			//for mapping item => pixel
			this._itemPixelMapper = new Dictionary<int, float>();

			//default colors
			this._barBorderColor = SystemColors.ActiveBorder;
			this._barBackgroundColor = SystemColors.Window;

			this._triangleBorderColor = SystemColors.ActiveBorder;
			this._triangleBackgroundColor = SystemColors.Info;

			this._visibleAreaBorderColor = SystemColors.ActiveBorder;
			this._visibleAreaBackgroundColor = SystemColors.Control;

			this._itemColor = Color.Gray;
			this._itemIsDifferentColor = Color.Red;

			Invalidate();
		}

		public void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for the Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ComparerPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ComparerPanel";
			this.Size = new System.Drawing.Size(57, 303);
			this.ResumeLayout(false);
		}

		#endregion

		#region Helper

		private void FireSelectedIndexChangedEvent()
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Normaliert die Blockmatrix.
		/// </summary>
		private void SyncItems()
		{
			if (!_refreshIsActivated)
				return;

			_itemStatus.Clear();

			//ignore empty
			if (_leftItems.Count == 0)
				return;

			//ignore empty
			if (_rightItems.Count == 0)
				return;

			switch (_syncMode) {
				//"Sync" left
				case ItemSyncMode.LeftBlankLines:
					throw new NotImplementedException();

				//"Sync" right
				case ItemSyncMode.RightBlankLines:
					throw new NotImplementedException();

				//"Sync" leftright
				case ItemSyncMode.LeftRightBlankLines:
					// The bound b is recomputed at the end of each pass because the search helpers
					// insert nulls into either list, so the loop runs until it has walked past the
					// longer list's last index.
					for (int a = 0, b = 1; a < b; a++) {
						bool canOverlieActivated = false;
						int status;

						// A missing or null right entry counts as "left is smaller" (status -1), a
						// missing or null left entry as "right is smaller" (status 1); only two
						// present items are compared with CompareTo.
						if (_rightItems.Count <= a || _rightItems[a] == null)
							status = -1;
						else if (_leftItems.Count <= a || _leftItems[a] == null)
							status = 1;
						else
							status = _leftItems[a].CompareTo(_rightItems[a]);

						//which is "younger"?
						if (status < 0) {
							if (_leftItems[a] != null)
								canOverlieActivated = SearchInRightList(_leftItems[a], a);

							// The opposite side is searched only after the first search inserted
							// blank rows, so a pair that already lines up is not padded twice.
							if (canOverlieActivated) {
								if (_rightItems[a] != null)
									SearchInLeftList(_rightItems[a], a);
							}
						}
						else if (status > 0) {
							if (_rightItems[a] != null)
								canOverlieActivated = SearchInLeftList(_rightItems[a], a);

							if (canOverlieActivated) {
								if (_leftItems[a] != null)
									SearchInRightList(_leftItems[a], a);
							}
						}
						else {
							//skip... same status
						}

						// A blank row inserted on both sides at the same index carries no
						// information, so rows that are null on both sides are dropped from here
						// on.
						if (canOverlieActivated) {
							RemoveEmptyLines(a);
						}

						b =
							(_leftItems.Count > _rightItems.Count ? _leftItems.Count : _rightItems.Count) -
							1;
					}
					break;

				//"Sync" none
				case ItemSyncMode.None:
					break;
			}

			//lücken ausgleichen... 
			for (int a = 0, b = Math.Abs(_leftItems.Count - _rightItems.Count); a < b; a++) {
				if (_leftItems.Count < _rightItems.Count)
					_leftItems.Add(null);
				else
					_rightItems.Add(null);
			}

			_itemStatus.Clear();

			//kleiner Zustand... equals
			for (int a = 0; a < _leftItems.Count; a++) {
				// A row with a blank on either side is always marked as differing.
				if (_leftItems[a] == null || _rightItems[a] == null)
					_itemStatus.Add(a, false);
				else
					_itemStatus.Add(a, _leftItems[a].CompareTo(_rightItems[a]) == 0);

				//Gestureller Zustand... check-up
				if (_overlieItemStatus.ContainsKey(a)) {
					_itemStatus[a] = _overlieItemStatus[a];
				}
			}
		}

		/// <summary>
		/// Insert an empty String at startPos "right side"
		/// </summary>
		/// <param name="searchObject"></param>
		/// <param name="startPos">search start position</param>
		/// <returns></returns>
		private bool SearchInRightList(IComparable searchObject, int startPos)
		{
			int result = -1;
			bool inserted = false;
			int a;

			//ignore empty
			if (searchObject == null)
				return false;

			//ignore empty
			if (_rightItems.Count - 1 < startPos)
				return false;

			if (_rightItems[startPos] == null)
				return false;

			// Scanning stops at the first null on the right, because a blank row marks the end of
			// the stretch that can still be matched at this position.
			for (a = (a = startPos); a < _rightItems.Count; a++) {
				if (a < _rightItems.Count) {
					if (_rightItems[a] == null) {
						result = 0;
						break;
					}

					if (searchObject.CompareTo(_rightItems[a]) == 0) {
						result = a;
						break;
					}
				}
			}
			// result == startPos means the item is already aligned and nothing is inserted. If
			// there is no match, one blank goes into the right list at startPos; on a match at
			// index 7 with startPos 4, three blanks go into the left list so the match moves up to
			// row 7.
			if (startPos != result) {
				if (result == -1) {
					_rightItems.Insert(startPos, null);
					inserted = true;
				}
				else {
					for (int b = 0, c = (result - startPos); b < c; b++) {
						_leftItems.Insert(startPos, null);
						inserted = true;
					}
				}
			}
			return inserted;
		}

		/// <summary>
		/// insert an empty String at startPos "left side"
		/// </summary>
		/// <param name="searchObject"></param>
		/// <param name="startPos">search start position</param>
		/// <returns></returns>

		private bool SearchInLeftList(IComparable searchObject, int startPos)
		{
			int result = -1;
			bool inserted = false;

			//ignore empty
			if (searchObject == null)
				return false;

			//ignore empty
			if (_rightItems.Count - 1 < startPos)
				return false;

			if (_rightItems[startPos] == null)
				return false;

			int a;
			// The loop bound uses the right list's count while the left list is indexed, so the
			// inner check keeps the index in range.
			for (a = (a = startPos); a < _rightItems.Count; a++) {
				if (a < _leftItems.Count) {
					if (_leftItems[a] == null) {
						result = 0;
						break;
					}

					if (searchObject.CompareTo(_leftItems[a]) == 0) {
						result = a;
						break;
					}
				}
			}
			if (startPos != result) {
				if (result == -1) {
					_leftItems.Insert(startPos, null);
					inserted = true;
				}
				else {
					for (int b = 0, c = (result - startPos); b < c; b++) {
						_rightItems.Insert(startPos, null);
						inserted = true;
					}
				}
			}
			return inserted;
		}

		/// <summary>
		/// Entfernt Null-Zeilen
		/// </summary>
		/// <param name="startPos"></param>
		private void RemoveEmptyLines(int startPos)
		{
			if (startPos > _leftItems.Count - 1)
				return;
			if (startPos > _rightItems.Count - 1)
				return;

			// The bound is recomputed from the shorter list after each removal, and a-- repeats
			// the same index because RemoveAt shifts the next row into it.
			for (int a = startPos, b = a + 1; a < b; a++) {
				if (_leftItems[a] == null && _rightItems[a] == null) {
					_leftItems.RemoveAt(a);
					_rightItems.RemoveAt(a);
					a--;
				}
				b = _leftItems.Count < _rightItems.Count ? _leftItems.Count : _rightItems.Count;
			}
		}

		/// <summary>
		/// Updates the "CurrentItemIndex"-Eigenschaft
		/// </summary>
		/// <param name="yPos">Interrupt value</param>
		private void SetCurrentItem(int yPos)
		{
			if (_itemPixelMapper.Count == 0)
				return;

			// The mapper holds ItemCount + 1 boundaries, so row a spans from mapper[a] to mapper[a
			// + 1]. A click between the two boundaries selects row a, and a click on a shared
			// boundary selects the upper row. The event fires only when the row actually changes.
			for (int a = 0; a < _itemPixelMapper.Count - 1; a++) {
				float interruptValue = _itemPixelMapper[a];
				float endValue = this.ClientSize.Height;

				if (a != _itemPixelMapper.Count - 1)
					endValue = _itemPixelMapper[a + 1];

				//Marker ERFOLGREICH setzen
				if (yPos >= interruptValue && yPos <= endValue && _currentItemIndex != a) {
					_currentItemIndex = a;
					Invalidate();
					FireSelectedIndexChangedEvent();
					return;
				}
			}
		}

		/// <summary>
		/// Ermittelt die Höhe eines Items (wird von PaintItems genutzt))
		/// </summary>
		/// <param name="itemIndex"></param>
		/// <returns></returns>
		private float GetItemHeight(int itemIndex)
		{
			float result;
			// The last row (the mapper holds index + 2 entries) runs to one pixel above the bottom
			// edge instead of to the next boundary.
			if (itemIndex + 2 == _itemPixelMapper.Count) {
				result = this.ClientSize.Height - _itemPixelMapper[itemIndex] - 1;
			}
			else {
				result = _itemPixelMapper[itemIndex + 1] - _itemPixelMapper[itemIndex];
			}

			return result;
		}

		#endregion Helper

		#region Paint

		/// <summary>
		/// Paint the control on Paint-Event by Windows Forms Framework.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// While BeginUpdate is in effect nothing is painted at all, including the background.
			if (_refreshIsActivated) {
				SyncItems();

				//for mapping item => pixel
				InitializeMapper();

				//paint the backgrounds records
				PaintVisibleArea(e);
				PaintBarBackgrounds(e);
				//paint the backgrounds items
				PaintItems(e);

				//SmoothingMode
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

				//paint the current item marker
				PaintCurrentItemMarker(e);
			}
		}

		private void InitializeMapper()
		{
			// Entry 0 is written before the empty check so that the mapper is never empty when the
			// painters read it.
			_itemPixelMapper.Clear();
			_itemPixelMapper[0] = 0;

			if (ItemCount == 0)
				return;

			try {
				// Rows share the height minus a 1-pixel border at the top and bottom. For example,
				// with a height of 302 and 100 rows, each row is 3 pixels, and the boundaries are
				// 1, 4, 7, … with the last one at 300.
				float zoomFactor = (this.ClientSize.Height - 2f) / ItemCount;

				for (int itemIndex = 1; itemIndex < ItemCount; itemIndex++) {
					_itemPixelMapper[itemIndex] = _itemPixelMapper[itemIndex - 1] + zoomFactor;
				}
				_itemPixelMapper[0] = 1;
				// The last boundary is pinned to Height - 2 so rounding in the float steps cannot
				// push the bottom row past the frame.
				_itemPixelMapper[ItemCount] = this.ClientSize.Height - 2;
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Zeichnet die Sichtbarkeitsanzeige. 
		/// </summary>
		/// <param name="e"></param>
		private void PaintVisibleArea(PaintEventArgs e)
		{
			Pen borderPen = new Pen(new SolidBrush(_visibleAreaBorderColor), 1);

			SolidBrush fillBrush = new SolidBrush(_visibleAreaBackgroundColor);

			float height = 0;
			// When every row fits, the visible area covers the whole height. Otherwise it runs
			// from the first visible boundary to the boundary VisibleItemCount rows further down,
			// clamped to the last mapper entry.
			if (_visibleItemCount < _itemPixelMapper.Count) {
				int lastShowedItem = _firstVisibleItemIndex + _visibleItemCount;
				if (lastShowedItem > _itemPixelMapper.Count - 1)
					lastShowedItem = _itemPixelMapper.Count - 1;

				height = height + _itemPixelMapper[lastShowedItem] - _itemPixelMapper[_firstVisibleItemIndex];
			}
			else {
				height = ClientSize.Height - 1;
			}

			RectangleF rect = new RectangleF(0, 0, this.ClientSize.Width - 8, height);

			float top = 0;
			if (_firstVisibleItemIndex != 0)
				top = _itemPixelMapper[_firstVisibleItemIndex];

			rect.Location = new PointF(5, top);

			// The height is clipped so the rectangle, including its 1-pixel border, stays inside
			// the client area.
			if (rect.Location.Y + rect.Height >= this.ClientSize.Height)
				rect.Height = this.ClientSize.Height - rect.Location.Y - 1;

			if (rect.Y + rect.Height + 3 >= this.ClientSize.Height)
				rect.Height = this.ClientSize.Height - rect.Y - 1;

			e.Graphics.FillRectangle(fillBrush, rect);
			e.Graphics.DrawRectangle(borderPen, rect.X, rect.Y, rect.Width, rect.Height);

			borderPen.Dispose();
			fillBrush.Dispose();
		}

		/// <summary>
		/// 3eckige Markierung der offen stehenden Adresse.
		/// </summary>
		/// <param name="e"></param>
		private void PaintCurrentItemMarker(PaintEventArgs e)
		{
			if (_currentItemIndex <= -1)
				return;

			Pen borderPen = new Pen(new SolidBrush(_triangleBorderColor), 1);
			SolidBrush fillBrush = new SolidBrush(_triangleBackgroundColor);

			float top = _itemPixelMapper[_currentItemIndex];

			// The arrow tip points at the middle of the current row, not at its top.
			if (_currentItemIndex < _itemPixelMapper.Count - 1)
				top += (_itemPixelMapper[_currentItemIndex + 1] - _itemPixelMapper[_currentItemIndex])/2;

			PointF[] pts = new PointF[3];
			// Near the top and bottom edges the triangle is flattened on that side so it is not
			// cut off by the client area.
			if (top < 5) {
				pts[0].X = 2;
				pts[0].Y = top;
			}
			else {
				pts[0].X = 2;
				pts[0].Y = top - 5;
			}
			pts[1].X = 11;
			pts[1].Y = top;
			if (top > this.ClientSize.Height - 6) {
				pts[2].X = 2;
				pts[2].Y = top;
			}
			else {
				pts[2].X = 2;
				pts[2].Y = top + 5;
			}

			e.Graphics.FillPolygon(fillBrush, pts);
			e.Graphics.DrawPolygon(borderPen, pts);
			fillBrush.Dispose();
			borderPen.Dispose();
		}

		/// <summary>
		/// Zeichnet die Hintergrundgrafiken (Left, Right)
		/// </summary>
		/// <param name="e"></param>
		private void PaintBarBackgrounds(PaintEventArgs e)
		{
			Pen borderPen = new Pen(new SolidBrush(_barBorderColor), 1);
			SolidBrush fillBrush = new SolidBrush(_barBackgroundColor);

			Rectangle rect = new Rectangle(14, 0, 15, this.ClientSize.Height - 1);
			e.Graphics.FillRectangle(fillBrush, rect);
			e.Graphics.DrawRectangle(borderPen, rect);

			rect = new Rectangle(29, 0, 15, this.ClientSize.Height - 1);
			e.Graphics.FillRectangle(fillBrush, rect);
			e.Graphics.DrawRectangle(borderPen, rect);

			fillBrush.Dispose();
			borderPen.Dispose();
		}

		/// <summary>
		/// Zeichnet die Items (Left, Right)
		/// </summary>
		/// <param name="e"></param>
		private void PaintItems(PaintEventArgs e)
		{
			for (int index = 0; index < _itemStatus.Count; index++) {
				float height = GetItemHeight(index);

				Color myColor;

				// A blank row is left in the bar background colour, which shows it as a gap. A
				// filled row is grey if it is equal and in the "different" colour otherwise.
				if (_leftItems[index] == null)
					myColor = _barBackgroundColor;
				else
					myColor = _itemStatus[index] ? _itemColor : _itemIsDifferentColor;

				if (_barBackgroundColor != myColor)
					using (SolidBrush leftBrush = new SolidBrush(myColor))
					e.Graphics.FillRectangle(
						leftBrush,
						17,
						_itemPixelMapper[index],
						10,
						height);


				if (_rightItems[index] == null)
					myColor = _barBackgroundColor;
				else
					myColor = _itemStatus[index] ? _itemColor : _itemIsDifferentColor;

					if (_barBackgroundColor != myColor)
						using (SolidBrush rightBrush = new SolidBrush(myColor))
						e.Graphics.FillRectangle(
							rightBrush,
							32,
							_itemPixelMapper[index],
							10,
							height);
			}
		}

		#endregion Paint

		#region MouseEvents

		/// <summary>
		/// Auswahl nach dem Loslassen der Widgetmaus setzen
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			SetCurrentItem(e.Y);
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Drag and Drop-Unterstützung, wenn Mausknopf gehalten wird.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			this.Cursor = Cursors.NoMoveVert;
			SetCurrentItem(e.Y);
		}

		#endregion MouseEvents

		#region Event overrides

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			Invalidate();
		}

		#endregion

		#endregion Methods
	}
}
