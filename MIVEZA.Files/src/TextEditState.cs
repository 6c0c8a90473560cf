using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	/// <summary>
	/// UI state for an TextEdit <see cref="AxElement"/> element.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
    [Guid("9A9AEA3B-2A9F-4093-81A9-3AB334AE87BB")]
	public class TextEditState : State, ITextEditState
	{
        /// <summary>
        /// Explicit implementation of <see cref="ITextEditState.CaretLine"/>
        /// </summary>
        int ITextEditState.CaretLine
        {
            get { return CaretLine; }
            set { CaretLine = value; }
        }

        /// <summary>
        /// Explicit implementation of <see cref="ITextEditState.CaretColumn"/>
        /// </summary>
        int ITextEditState.CaretColumn
        {
            get { return CaretColumn; }
            set { CaretColumn = value; }
        }

        /// <summary>
        /// Explicit implementation of <see cref="ITextEditState.FirstVisibleLine"/>
        /// </summary>
        int ITextEditState.FirstVisibleLine
        {
            get { return FirstVisibleLine; }
            set { FirstVisibleLine = value; }
        }

        /// <summary>
        /// Explicit implementation of <see cref="ITextEditState.BookmarkCount"/>
        /// </summary>
        int ITextEditState.BookmarkCount
        {
            get { return BookmarkCount; }
        }

        private int _firstVisibleLine = 1;
		private int _caretColumn = 1;
		private int _caretLine = 1;
		private readonly ArrayList _bookmarks;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TextEditState()
		{
			_bookmarks = new ArrayList();
		} //constructor

		/// <summary>
		/// Reads state informations for this <see cref="TextEditState"/> element from the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="reader">The XmlReader.</param>
		/// <seealso cref="State.Read"/>
		/// <seealso cref="StateFile.Load"/>
		public override void Read(XmlReader reader)
		{
			if (reader == null)
				throw new System.ArgumentNullException("reader");
			_bookmarks.Clear();
			// int.Parse throws on a bad number, and StateFile.Load then reports the whole file as
			// not loaded. Values below 1 are accepted here, bypassing the property setters'
			// checks.
			for (int i=0; i<reader.AttributeCount; i++) 
			{
				reader.MoveToAttribute(i);
				if (reader.Name == "ID")
					ID = reader.Value;
				else if (reader.Name == "CaretLine")
					_caretLine = int.Parse(reader.Value);
				else if (reader.Name == "CaretColumn")
					_caretColumn = int.Parse(reader.Value);
				else if (reader.Name == "FirstVisibleLine")
					_firstVisibleLine = int.Parse(reader.Value);
			} //for
			reader.MoveToElement();
			// Reads forward to the closing TextEdit tag, consuming the Bookmark children so the
			// outer loop in StateFile.Load does not see them. A self-closing <TextEdit/> has no
			// end tag, so the loop reads on into sibling elements and skips them.
			while (reader.Read()) 
			{
				if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == "TextEdit"))
					return;
				if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "Bookmark"))
				{
					int line = 0;
					for (int i=0; i<reader.AttributeCount; i++) 
					{
						reader.MoveToAttribute(i);
						if (reader.Name == "Line")
							line = int.Parse(reader.Value);
					} //for
					// Line numbers are 1-based; a missing or non-positive Line attribute drops the
					// bookmark.
					if (line > 0)
						_bookmarks.Add(line);
					reader.MoveToElement();
				} //if
			} //while
		} //Read

		/// <summary>
		/// Writes the state informations of this <see cref="TextEditState"/> element to the specified <see cref="XmlWriter"/>.
		/// </summary>
		/// <param name="writer">The XmlWriter.</param>
		/// <seealso cref="State.Write"/>
		/// <seealso cref="StateFile.Save"/>
		public override void Write(XmlWriter writer)
		{
			if (writer == null)
				throw new System.ArgumentNullException("writer");
			writer.WriteStartElement("TextEdit");
			writer.WriteAttributeString("ID", _id);
			writer.WriteAttributeString("CaretLine", _caretLine.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("CaretColumn", _caretColumn.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("FirstVisibleLine", _firstVisibleLine.ToString(CultureInfo.InvariantCulture));
			// Bookmarks are wrapped in a Bookmarks element; Read only looks for Bookmark elements,
			// so the wrapper is ignored on load.
			writer.WriteStartElement("Bookmarks");
			for (int i=0; i<_bookmarks.Count; i++) 
			{
				writer.WriteStartElement("Bookmark");
				writer.WriteAttributeString("Line", _bookmarks[i].ToString());
				writer.WriteEndElement();
			} //for
			writer.WriteEndElement();
			writer.WriteEndElement();
		} //Write


		/// <summary>
		/// Gets or sets the caret line.
		/// </summary>
		/// <value>The caret line. The first line is 1.</value>
		public int CaretLine
		{
			get
			{
				return _caretLine;
			} //get
			set
			{
				// Lines and columns are 1-based, so zero and negative values are rejected.
				if (value < 1)
					throw new ArgumentOutOfRangeException(nameof(value));
				_caretLine = value;
			} //set
		} //CaretLine


        /// <summary>
        /// Gets or sets the caret column.
        /// </summary>
        /// <value>The caret column. The first column is 1.</value>
        public int CaretColumn
        {
			get
			{
				return _caretColumn;
			} //get
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException(nameof(value));
				_caretColumn = value;
			} //set
		} //CaretColumn

        /// <summary>
		/// Gets or sets the first visible line.
		/// </summary>
        /// <value>The first visible line. The first line is 1.</value>
        public int FirstVisibleLine
		{
			get
			{
				return _firstVisibleLine;
			} //get
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException(nameof(value));
				_firstVisibleLine = value;
			} //set
		} //FirstVisibleLine


		/// <summary>
		/// Gets a list of bookmarks.
		/// </summary>
		public ArrayList Bookmarks
		{
			get
			{
				return _bookmarks;
			} //get
		} //Bookmarks


        /// <summary>
        /// Gets the count of bookmarks.
        /// </summary>
        public int BookmarkCount
        {
            get { return _bookmarks.Count; }
        }

		/// <summary>
		/// Gets a bookmark specified by the index.
		/// </summary>
        /// <param name="index">The index.</param>
		/// <returns>The bookmark.</returns>
        public int GetBookmark(int index)
        {
            // Bookmarks are stored boxed as int; the cast throws if a caller adds another type
            // through the Bookmarks list.
            return (int)_bookmarks[index];
        }

		/// <summary>
		/// Adds a bookmark.
		/// </summary>
        /// <param name="line">The line.</param>
		public void AddBookmark(int line)
		{
			// No range check or duplicate check is made, unlike Read, which drops values below 1.
			_bookmarks.Add(line);
		} //AddBookmark

	} //TextEditState
}
