using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MIVEZA.Forms
{
    #region Public Classes

    #region ImageComboBox

    /// <summary>
    /// Combo box designed to display strings with bitmaps
    /// </summary>
    [ComVisible(false)]
    public class ImageComboBox : ComboBox
    {
        private ImageList _imageList;
        private readonly ArrayList _comboBoxItems;

        public ImageList ImageList
        {
            get { return _imageList; }
            set { _imageList = value; }
        }

        /// <summary>
        /// protected class representing an items in the combo box list
        /// </summary>
        protected class ComboBoxItem
        {
            /// <summary>
            /// public constructor
            /// </summary>
            /// <param name="name">
            /// Name to be displayed in the combo box
            /// </param>
            /// <param name="imageIndex">
            /// Index of the image associated with this item
            /// </param>
            public ComboBoxItem(string name, int imageIndex)
            {
                this.name = name;
                this.imageIndex = imageIndex;
            }
            /// <summary>
            /// Name to display in combo box
            /// </summary>
            public string name;
            /// <summary>
            /// Index of the image associated with this item
            /// </summary>
            public int imageIndex;
        }

        /// <summary>
        /// Default constructor, set default properties needed fo owner drawn combo box
        /// </summary>
        public ImageComboBox()
            : base()
        {
            _imageList = new ImageList();
            _comboBoxItems = new ArrayList();

            // update default properties
            this.DropDownStyle = ComboBoxStyle.DropDown;
            // we need to draw the combo by ourselves
            this.DrawMode = DrawMode.OwnerDrawVariable;
            // add the event handlers needed to draw
            this.DrawItem += new DrawItemEventHandler(DrawItemHandler);
            this.MeasureItem += new MeasureItemEventHandler(MeasureItemHandler);
        }

        /// <summary>
        /// Add a item to the ComboBox list of items
        /// </summary>
        /// <param name="text">
        /// Display text in combo box
        /// </param>
        /// <param name="imageIndex">
        /// Index of the image associate with this item
        /// </param>
        public void AddItem(string text, int imageIndex)
        {
            // Both lists must stay in the same order. DrawItemHandler reads _comboBoxItems by the
            // Items index, so add entries only through AddItem.
            _comboBoxItems.Add(new ComboBoxItem(text, imageIndex));
            Items.Add(text);
        }
        /// <summary>
        /// Sets the size of image to be drawn in the combo box
        /// </summary>
        /// <param name="width">
        /// Width of the image and height of this item
        /// </param>
        /// <param name="height">
        /// Height of the image and height of this item
        /// </param>
        public void SetImageSize(int width, int height)
        {
            // Call this before AddItem. With OwnerDrawVariable each item's height is measured as
            // it is added, from this height. The height must exceed 6, or the font size in
            // DrawItemHandler is zero or negative.
            _imageList.ImageSize = new Size(width, height);
        }

        /// <summary>
        /// Images are appended in call order, so an item's imageIndex is the position of its
        /// SetImage call. The result is always true: a bad path throws from the Bitmap constructor
        /// instead. Transparency uses the bitmap's default transparent colour.
        /// </summary>
        public bool SetImage(int index, string path)
        {
            // create bitmap
            var b = new Bitmap(path);
            // set the transparent color
            b.MakeTransparent();
            // save this in image list
            _imageList.Images.Add(b);
            return true;
        }

        #region private helper methods

        private void DrawItemHandler(object sender, DrawItemEventArgs e)
        {
            // draw the background first
            e.DrawBackground();
            // next the focus rect
            e.DrawFocusRectangle();

            // Index is -1 when there is no item to draw, for example the edit area with nothing
            // selected.
            if (e.Index >= 0)
            {
                // we have something to draw, first let us restore the saved item
                var item = (ComboBoxItem)_comboBoxItems[e.Index];
                // draw the image in the left without checking
                e.Graphics.DrawImage(_imageList.Images[item.imageIndex], e.Bounds.X, e.Bounds.Y, _imageList.ImageSize.Width, _imageList.ImageSize.Height);
                // now draw the text
                e.Graphics.DrawString(item.name, new Font(FontFamily.GenericSansSerif, (float)(_imageList.ImageSize.Height - 6), FontStyle.Regular), new SolidBrush(Color.Black), new Point(e.Bounds.X + _imageList.ImageSize.Width, e.Bounds.Y));
            }
        }

        private void MeasureItemHandler(object sender, MeasureItemEventArgs e)
        {
            // Every row is exactly as tall as the image.
            e.ItemHeight = _imageList.ImageSize.Height;
        }

        #endregion
    }

    #endregion

    #region ListBoxItem

    [ComVisible(false)]    
    public class ListBoxItem
    {
        /// <summary>
        /// Contstructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="imageIndex"></param>
        public ListBoxItem(string name, string description, int imageIndex)
        {
            _name = name;
            _description = description;
            this.imageIndex = imageIndex;
        }
        /// <summary>
        /// Displayed name
        /// </summary>
        public string Name { get { return _name; } }

        private readonly string _description;
        public string Description { get { return _description; } }

        protected int imageIndex;
        public int ImageIndex { get { return imageIndex; } }

        private readonly string _name;

        /// <summary>
        /// List controls show this text, so entries appear by name.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
    }

    #endregion

    #endregion
}
