using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	/// <summary>
	/// State for radio button element.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
    [Guid("DC675E28-9346-4bf5-AA47-6281AA2C362E")]
	public class RadioButtonGroupState : State, IRadioButtonGroupState
	{
		/// <summary>
		/// Backing field for <see cref="Selection"/>
		/// </summary>
		private int _selection;

		/// <summary>
		/// Explicit implementation for <see cref="IRadioButtonGroupState.Selection"/>
		/// </summary>
		int IRadioButtonGroupState.Selection
		{
			get { return Selection; }
			set { Selection = value; }
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public RadioButtonGroupState()
		{
		}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		/// <param name="id">id of the <see cref="Element"/></param>
		/// <param name="selection">index of the selected radiobutton</param>
		public RadioButtonGroupState(string id, int selection): base(id)
		{
			// The index is stored as given; no range check against the number of radio buttons is
			// made here.
			_selection = selection;
		}
		/// <summary>
		/// Gets or sets the Value of the state.
		/// </summary>
		public int Selection
		{
			get
			{
				return _selection;
			}
			set
			{
				_selection = value;
			}
		}

		/// <summary>
		/// Reads state informations for this <see cref="RadioButtonGroupState"/> element from the specified <see cref="XmlReader"/>.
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
							ID = reader.Value;
							break;
						case "Selection":
							// Convert.ToInt32 uses the current culture and throws FormatException
							// on a non-numeric value; StateFile.Load catches it and reports the
							// whole file as not loaded.
							_selection = Convert.ToInt32(reader.Value);
							break;
					} //switch
				} //for
				// Returns the reader to the element node so the caller's Read loop continues from
				// the element rather than from an attribute.
				reader.MoveToElement();
			} // if
		} //Read


		/// <summary>
		/// Writes the state informations of this <see cref="RadioButtonGroupState"/> element to the specified <see cref="XmlWriter"/>.
		/// </summary>
		/// <param name="writer">The XmlWriter.</param>
		/// <seealso cref="State.Write"/>
		/// <seealso cref="StateFile.Save"/>
		public override void Write(XmlWriter writer)
		{
			// The element name must match the "RadioButtonGroup" case in StateFile.Load, or the
			// state is skipped when the file is read.
			writer.WriteStartElement("RadioButtonGroup");
			writer.WriteAttributeString("ID", _id);
			// Written with the invariant culture so the value reads back the same way on any
			// machine.
			writer.WriteAttributeString("Selection", _selection.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		} //Write

	} //RadioButtonGroupState
}
