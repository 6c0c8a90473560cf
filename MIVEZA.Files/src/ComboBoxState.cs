/*
 * Keeps a combo box's edit text, selected index and ordered list of item strings under an ID, and
 * serializes them as a ComboBox element with ID, Selection and Text attributes and one Item child,
 * holding a Name attribute, per entry. Read clears the list, takes the attributes, then reads
 * child nodes up to the closing ComboBox tag. Write emits the same shape, so items "A" and "B"
 * with selection 1 come back in that order with Selection 1.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Collections.Specialized;

namespace MIVEZA.Files
{
    [Guid("A8DB1E55-365F-4913-A228-7BC46C5219C3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ComboBoxState : State, IComboBoxState
    {
        private string _text;
        private int _selection;
        /// <summary>
        /// The reference is fixed, but the contents change through AddItem, through the live
        /// collection returned by Items, or when Read clears and refills it.
        /// </summary>
        private readonly StringCollection _items;

        #region IComboBoxState Members

        string IComboBoxState.Text
        {
            get { return Text; }
            set { Text = value; }
        }

        int IComboBoxState.Selection
        {
            get { return Selection; }
            set { Selection = value; }
        }

        int IComboBoxState.ItemCount
        {
            get { return ItemCount; }
        }

        #endregion

        public ComboBoxState()
        {
            _items = new StringCollection();
        }

        public ComboBoxState(string id, string text, int selection)
            : base(id)
        {
            _text = text;
            _selection = selection;
            _items = new StringCollection();
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int Selection
        {
            get { return _selection; }
            set { _selection = value; }
        }

        public StringCollection Items
        {
            get { return _items; }
        }

        public int ItemCount
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// The index must lie between 0 and ItemCount - 1, or the StringCollection indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetItem(int index)
        {
            return _items[index];
        }

        public void AddItem(string item)
        {
            _items.Add(item);
        }

        public override void Read(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            // Clearing first makes Read replace the list rather than append to items already held;
            // Text and Selection are only overwritten when their attributes are present.
            _items.Clear();

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name)
                {
                    case "ID": _id = reader.Value; break;
                    // Non-numeric text makes Convert.ToInt32 throw FormatException.
                    case "Selection": _selection = Convert.ToInt32(reader.Value); break;
                    case "Text": _text = reader.Value; break;
                }
            }
            reader.MoveToElement();

            // A self-closing ComboBox element has no children and no end tag, so looping here
            // would read on into sibling nodes.
            if (reader.IsEmptyElement) return;

            while (reader.Read())
            {
                // Stops at the closing ComboBox tag and leaves the reader positioned on it.
                if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == "ComboBox"))
                {
                    return;
                }

                // Other child elements are skipped, and an Item element without a Name attribute
                // adds nothing.
                if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "Item"))
                {
                    for (int i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        if (reader.Name == "Name")
                        {
                            _items.Add(reader.Value);
                        }
                    }
                    // Returns to the element node before the next reader.Read call, so reading
                    // continues from the Item element itself.
                    reader.MoveToElement();
                }
            }
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("ComboBox");

            writer.WriteAttributeString("ID", ID);
            writer.WriteAttributeString("Selection", _selection.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Text", _text);

            // Items are written in list order, which is the order Read adds them back.
            for (int i = 0; i < _items.Count; i++)
            {
                writer.WriteStartElement("Item");
                writer.WriteAttributeString("Name", _items[i]);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
    }
}
