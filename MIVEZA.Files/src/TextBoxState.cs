using System;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	/// <summary>
	/// UI state for an <see cref="TextBoxBase"/> element.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
    [Guid("42548E54-0265-41ea-94A7-CC16171CFE93")]
	public class TextBoxState : State, ITextBoxState
	{
        /// <summary>
        /// Explicit implementation of <see cref="ITextBoxState.Text"/>
        /// </summary>
        string ITextBoxState.Text
        {
            get { return Text; }
            set { Text = value; }
        }

		private string _text;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TextBoxState()
		{
		} //constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public TextBoxState(string id, string text): base(id)
		{
			_text = text;
		} //constructor


        /// <summary>
        /// Specifies the current contents of the TextBox control.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
			get
			{
				return _text;
			} //get
			set
			{
				_text = value;
			} //set
		} //Text

		/// <summary>
		/// Reads state informations for this <see cref="TextBoxState"/> element from the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="reader">The XmlReader.</param>
		/// <seealso cref="State.Read"/>
		/// <seealso cref="StateFile.Load"/>
		public override void Read(XmlReader reader)
		{
			if (reader.HasAttributes)
			{
				for (int i=0; i<reader.AttributeCount; i++)
				{
					reader.MoveToAttribute(i);
					switch (reader.Name)
					{
						case "ID":
							_id = reader.Value;
							break;
						case "Text":
							_text = reader.Value;
							break;
					} //switch
				} //for
				reader.MoveToElement();
			} // if
		} // Read


		/// <summary>
		/// Writes the state informations of this <see cref="TextBoxState"/> element to the specified <see cref="XmlWriter"/>.
		/// </summary>
		/// <param name="writer">The XmlWriter.</param>
		/// <seealso cref="State.Write"/>
		/// <seealso cref="StateFile.Save"/>
		public override void Write(XmlWriter writer)
		{
			// The element name must match the "TextBox" case in StateFile.Load.
			writer.WriteStartElement("TextBox");
			writer.WriteAttributeString("ID", _id);
			// WriteAttributeString escapes the text, so line breaks and markup characters survive
			// a save and load.
			writer.WriteAttributeString("Text", _text);
			writer.WriteEndElement();
		} //Write
	} //TextBoxState
}
