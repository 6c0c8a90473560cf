namespace MIVEZA.Forms
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Runtime.InteropServices;

	/// <summary>
	/// List box that paints each item itself: an optional image from ImageList at the left, with
	/// the item text beside it.
	/// </summary>
	[ComVisible(false)]
	public class ImageListBox : ListBox
	{
		private ImageList _imageList;
		
		public ImageList ImageList
		{
			get
			{
				return this._imageList;
			}
			set
			{
				this._imageList = value;
			}
		}
		
		/// <summary>
		/// Gets the selected <see cref="ListBoxItem">item</see>.
		/// </summary>
		/// <value>
		/// The selected <see cref="ListBoxItem">item</see> as <see cref="ListBoxItem"/>.
		/// </value>
		public ListBoxItem SelectedItem
		{
			get
			{
				// Needs a selected item of type ListBoxItem. With SelectedIndex -1 the indexer
				// throws, and other item types fail the cast.
				return (ListBoxItem)Items[this.SelectedIndex];					
			}
		}
		
		public ImageListBox() : base()
		{
			this._imageList = new ImageList();

			// OwnerDrawVariable makes the control raise MeasureItem for each item, so rows can
			// grow with the image size.
			this.DrawMode = DrawMode.OwnerDrawVariable;
			this.DrawItem += new DrawItemEventHandler(this.DrawItemHandler);
			this.MeasureItem += new MeasureItemEventHandler(this.MeasureItemHandler); 
		}
		
		public void AddItem(string text, int imageIndex)
		{		
			this.AddItem(text, null, imageIndex);
		}
		
		public void AddItem(string text, string descrpiton, int imageIndex)
		{
			this.Items.Add(new ListBoxItem(text, descrpiton, imageIndex));
		}
		
		public void SetImageSize(int width, int height)
		{
			// ImageList accepts only 1 to 256 pixels in each dimension and throws outside that
			// range.
			this._imageList.ImageSize = new Size(width, height);
		}

		/// <summary>
		/// Adds an image from the specified file to the end of the <see cref="ImageList"/>.
		/// </summary>		
		/// <param name="path">Filename of the image that should be added.</param>
		/// <returns>
		/// Returns <c>true</c> on success, otherwise <c>false</c>.
		/// </returns>
		public bool SetImage(int index, string path)
		{
			// Bitmap throws if the file is missing or is not an image.
			Bitmap image = new Bitmap(path);
			// With no argument, GDI+ treats the colour of the bottom-left pixel as transparent.
			image.MakeTransparent();
			this._imageList.Images.Add(image);			
			return true;
		}

		/// <summary>
		/// Handles the <see cref="ListBox.DrawItem"/> event.
		/// </summary>
		private void DrawItemHandler(object sender, DrawItemEventArgs e)
		{
			// items are not filled
			if (this.Items.Count == 0)
			{
				return;
			}

			e.DrawBackground();
			e.DrawFocusRectangle();
			
			if (e.Index >= 0)
			{
				if (this.Items[e.Index] == null)
				{
					return;
				}				
				
				ListBoxItem item;
				// Items added through Items.Add instead of AddItem are drawn as their ToString
				// text with no image.
				if (this.Items[e.Index].GetType() != typeof(ListBoxItem))
				{
					item = new ListBoxItem(this.Items[e.Index].ToString(), null, -1);                 
				}
				else
				{
					item = (ListBoxItem)this.Items[e.Index];
				}
				
				if (item.ImageIndex != -1 && this._imageList != null && this._imageList.Images.Count > item.ImageIndex)
				{					
					e.Graphics.DrawImage(this._imageList.Images[item.ImageIndex], e.Bounds.X, e.Bounds.Y, this._imageList.ImageSize.Width, this._imageList.ImageSize.Height);
				}

				// standard size
				Size imageSize = new Size(16, 16);
				// if ImageList exist, set standard size to its image size
				if (this._imageList != null)
				{
					// Text is offset by one image width even when the item has no image, so texts
					// line up. With 16-pixel images the text starts at X + 16.
					imageSize = this._imageList.ImageSize;
				}

				// draw text
				e.Graphics.DrawString(item.Name, this.Font, new SolidBrush(Color.Black), new Point(e.Bounds.X + imageSize.Width, e.Bounds.Y));
			}
		}
		
		/// <summary>
		/// Handles the <see cref="ListBox.MeasureItem"/> event.
		/// </summary>
		private void MeasureItemHandler(object sender, MeasureItemEventArgs e)
		{	
			if (this._imageList != null)
			{
				// Row height is the larger of image and font height plus 4 pixels. For example, 16
				// and 13 give 20. Without an ImageList the default height stays.
				e.ItemHeight = Math.Max(this._imageList.ImageSize.Height, this.Font.Height) + 4;
			}
		}
		
		public void SetSelection(string text)
		{
			// FindString matches a case-insensitive prefix. With start index 0 the search begins
			// at item 1 and wraps, so item 0 is checked last. If nothing matches, the selection is
			// unchanged.
			int item = this.FindString(text, 0);
			
			if (item != -1)
			{
				this.SelectedIndex = item;
			}
		}
		
		/// <summary>
		/// Selects the next <see cref="ListBoxItem"/> in <see cref="ImageListBox"/>.
		/// </summary>
		public void SelectNextItem()
		{
			// With no selection (-1) this moves to the first item.
			if (this.SelectedIndex < this.Items.Count - 1)
			{
				this.SelectedIndex ++;
			}
		}

		/// <summary>
		/// Selects the previous <see cref="ListBoxItem"/> in <see cref="ImageListBox"/>.
		/// </summary>
		public void SelectPreviousItem()
		{
			if (this.SelectedIndex > 0)
			{
				this.SelectedIndex --;
			}
		}
	}
}
