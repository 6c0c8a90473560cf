using System.Collections.Specialized;
using System.Xml;

namespace MIVEZA.License.UI
{
    /// <summary>
    ///     Represents a versatile state.
    /// </summary>
    public class VersatileState : State
    {
        #region Fields

        /// <summary>
        ///     The string dictionary
        /// </summary>
        protected StringDictionary properties = new StringDictionary();

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="VersatileState" /> class.
        /// </summary>
        public VersatileState()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="VersatileState" /> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public VersatileState(string id) : base(id)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Inits the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        public void Init(string id)
        {
            _id = id;
        }

        #region State Members

        /// <summary>
        ///     Reads the specified reader.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader">reader</see>.</param>
        public override void Read(XmlReader reader)
        {
            // The ID is taken from the ID attribute; if it is missing, the ID set before Read is
            // kept.
            if (reader.HasAttributes)
            {
                for (var i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);

                    if (reader.Name == "ID")
                    {
                        _id = reader.Value;
                    }
                }

                reader.MoveToElement();
            }

            // A self-closing Versatile element has no children, and reading on would consume
            // sibling elements that belong to the caller's loop.
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    // Reading stops at the first Versatile end tag; everything after it is left
                    // for the caller's loop.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Versatile")
                    {
                        break;
                    }

                    if (!(reader.NodeType == XmlNodeType.Element && reader.Name == "Property" && reader.HasAttributes))
                        continue;

                    var name = "";
                    var value = "";

                    for (var i = 0; i < reader.AttributeCount; i++)
                    {
                        reader.MoveToAttribute(i);
                        var nodeName = reader.Name;

                        if (nodeName == "Name")
                        {
                            name = reader.Value;
                        }

                        if (nodeName == "Value")
                        {
                            value = reader.Value;
                        }

                        // This check runs after every attribute, so a Property with more
                        // attributes after Name and Value calls Add again for the same key, and
                        // StringDictionary throws on a duplicate.
                        if (name != string.Empty && value != string.Empty)
                        {
                            properties.Add(name, value);
                        }
                    }

                    reader.MoveToElement();
                }
            }
        }

        /// <summary>
        ///     Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement("Versatile");
            writer.WriteAttributeString("ID", _id);

            foreach (string name in properties.Keys)
            {
                // Entries with a null value are skipped, so they do not survive a save and reload.
                if (properties[name] != null)
                {
                    writer.WriteStartElement("Property");
                    writer.WriteAttributeString("Name", name);
                    writer.WriteAttributeString("Value", properties[name]);
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        #endregion

        /// <summary>
        ///     Gets the property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public string GetProperty(string name)
        {
            if (properties.ContainsKey(name))
            {
                return properties[name];
            }

            return null;
        }

        /// <summary>
        ///     Sets the property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="val">The val.</param>
        public void SetProperty(string name, string val)
        {
            // Updates an existing key rather than adding it, because StringDictionary.Add throws
            // on a duplicate key; keys match regardless of case.
            if (properties.ContainsKey(name))
            {
                properties[name] = val;
            }
            else
            {
                properties.Add(name, val);
            }
        }

        /// <summary>
        ///     Clears the properties.
        /// </summary>
        public void ClearProperties()
        {
            properties.Clear();
        }

        /// <summary>
        ///     Clears the name of the property by.
        /// </summary>
        /// <param name="name">The name.</param>
        public void ClearPropertyByName(string name)
        {
            if (properties.ContainsKey(name))
            {
                properties.Remove(name);
            }
        }

        #endregion
    }
}
