/*
 * Holds a check box's on/off value under an ID and round-trips it through XML as a CheckBox
 * element carrying ID and Checked attributes. Read takes both attributes from the element the
 * reader is on, and Write produces that same shape.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.Globalization;

namespace MIVEZA.Files
{
    [Guid("84E349EB-D4A9-4327-A65C-4DFCE9B107B2")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CheckBoxState : State, ICheckBoxState
    {
        /// <summary>
        /// Starts as false when the parameterless constructor is used, until Read or the setter
        /// assigns it.
        /// </summary>
        private bool _isChecked;

        #region ICheckBoxState Members

        /// <summary>
        /// The explicit interface member forwards to the public property, so interface callers and
        /// direct callers share the same field.
        /// </summary>
        bool ICheckBoxState.Checked
        {
            get { return Checked; }
            set { Checked = value; }
        }

        #endregion

        public CheckBoxState() { }

        public CheckBoxState(string id, bool isChecked)
            : base(id)
        {
            _isChecked = isChecked;
        }

        public bool Checked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }

        public override void Read(XmlReader reader)
        {
            // Attributes other than ID and Checked are ignored, and a missing attribute leaves the
            // earlier value in place.
            if (reader.HasAttributes)
            {
                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);
                    switch (reader.Name)
                    {
                        case "ID": _id = reader.Value; break;
                        // Convert.ToBoolean accepts "true" or "false" in any letter case and
                        // throws FormatException for other text.
                        case "Checked": _isChecked = System.Convert.ToBoolean(reader.Value); break;
                    }
                }
                // Moves back from the last attribute to the element node, so the caller continues
                // reading from the element itself.
                reader.MoveToElement();
            }
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("CheckBox");
            writer.WriteAttributeString("ID", _id);
            // bool.ToString gives "True" or "False"; lowering it writes "true" or "false", which
            // Read parses back.
            writer.WriteAttributeString("Checked", _isChecked.ToString(CultureInfo.InvariantCulture).ToLower());
            writer.WriteEndElement();
        }
    }
}
