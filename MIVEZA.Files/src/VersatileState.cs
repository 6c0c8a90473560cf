using System;
using System.Collections.Specialized;
using System.Xml;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	/// <summary>Flexible state object.</summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("34932344-C19D-4d72-92E4-B773C907F55C")]
	public class VersatileState : State, IVersatileState
	{

		// Member variables
		/// <summary>Internal storage</summary>
		protected StringDictionary properties = new StringDictionary();
		
		/// <summary>Initializes a new instance of the <see cref="MIVEZA.Files.VersatileState" /> class.</summary>
		public VersatileState() {}
	
		/// <summary>Initializes a new instance of the <see cref="MIVEZA.Files.VersatileState" /> class.</summary>
		/// <param name="id">The id of a VersatileState.</param>
		public VersatileState(string id) : base(id) {}

		#region Member functions
		
		/// <summary>Initializes the VersatileState with an id</summary>
		/// <param name="id">The id of a VersatileState.</param>
		public void Init(string id) {
			_id = id;
		}

		/// <summary>Reads data from the XmlReader.</summary>
		/// <param name="reader"></param>
		public override void Read(XmlReader reader) {
			if (reader.HasAttributes) {
				for (int i=0; i<reader.AttributeCount; i++) {
					reader.MoveToAttribute(i);
					if (reader.Name == "ID")
						_id = reader.Value;
				}
				reader.MoveToElement();
			}
			// For a self-closing element, reading on would run past the element into the following
			// content, so only the attributes are read.
			if (!reader.IsEmptyElement) {
				while (reader.Read()) {
					if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Versatile")
						break;
					// A Property with an empty Name or Value is never loaded. Existing properties
					// are not cleared before reading, so reloading a name already present replaces it.
					if (reader.NodeType == XmlNodeType.Element && reader.Name == "Property" && reader.HasAttributes) {
						string name = "";
						string value = "";
						for (int i=0; i<reader.AttributeCount; i++) {
							reader.MoveToAttribute(i);
							string attName = reader.Name;
							if (attName == "Name")
								name = reader.Value;
							if (attName == "Value")
								value = reader.Value;
							// This check runs after every attribute. Once both Name and Value have
							// been seen, any further attribute stores the same entry again, which
							// simply overwrites it. Keys are also stored lower-cased by StringDictionary.
							if (name != "" && value != "")
								properties[name] = value;
						}
						reader.MoveToElement();
					}
				}
			}
		}

		/// <summary>Writes xml representation of a VersatileState to an XmlWriter.</summary>
		/// <param name="writer"></param>
		public override void Write(XmlWriter writer) {
			writer.WriteStartElement("Versatile");
			writer.WriteAttributeString("ID",_id);
			foreach (string key in properties.Keys) {
				// StringDictionary accepts null values through SetProperty, and those entries are
				// skipped when writing.
				if (properties[key] != null) {
					writer.WriteStartElement("Property");
					writer.WriteAttributeString("Name",key);
					writer.WriteAttributeString("Value",properties[key]);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}

		/// <summary>Gets a property of a VersatileState.</summary>
		/// <param name="name">The name of the property to get.</param>
		/// <returns>The property.</returns>
		public string GetProperty(string name) {
			if (properties.ContainsKey(name))
				return properties[name];
			else
				return null;
		}


		/// <summary>Sets a property of a VersatileState.</summary>
		/// <param name="name">The name of the property to set.</param>
		/// <param name="val">The value of the property to set.</param>
		public void SetProperty(string name, string val) {
			// SetProperty works as an upsert, so it never throws on an
			// existing name.
			if (properties.ContainsKey(name))
				properties[name] = val;
			else
				properties.Add(name, val);
		}

		/// <summary>Clears the properties.</summary>
		public void ClearProperties() {
			properties.Clear();
		}

		/// <summary>Clears a property by name.</summary>
		/// <param name="name">The name of the property to clear.</param>
		public void ClearPropertyByName(string name) {
			if (properties.ContainsKey(name))
				properties.Remove(name);
		}

		#endregion Member functions
	}
}
