using System;
using System.Runtime.InteropServices;

namespace MIVEZA.Forms
{
	/// <summary>Implements an abstraction for an item (an entry in a list) of a <see cref="ComboBox"/> control.</summary>
	/// <remarks><see cref="IComboBoxItem"/> does not provide a method to create new other than just creating a new <see cref="ComboBoxItem"/> and using its constructor.</remarks>
	[Guid("E574C308-E3A3-4eb9-B493-A6CD9A78ACC9")]
	[ClassInterface(ClassInterfaceType.None)]
	[Serializable]
	public class ComboBoxItem : IComboBoxItem
	{
		private string id;
		private string name;

		/// <summary>Instantiates a <see cref="ComboBoxItem"/> with the given <paramref name="id"/> and <paramref name="name"/>.</summary>
		public ComboBoxItem(string id, string name)
		{
			// Either argument may be null; a null name falls back to the ID when read.
			this.name = name;
			this.id = id;
		}

		/// <summary>Gets or sets the ID of the configuration item.</summary>
		/// <remarks>This is the ID that gets set in the associated text box despite whatever <see cref="Name"/> is.</remarks>
		public string ID
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}

		string IComboBoxItem.ID
		{
			get
			{
				return ID;
			}

			set
			{
				ID = value;
			}
		}

		/// <summary>Gets or sets the language- and user-friendly name of the item that is displayed when the list is shown.</summary>
		/// <remarks>If the name hasn't been initialized (is null), then the ID is shown instead.</remarks>
		public string Name
		{
			get
			{
				// Only null falls back to the ID, so an empty name is displayed as empty. ToString
				// returns this value, which makes the list show the ID for unnamed items.
				if (name == null) return ID;
				return name;
			}

			set
			{
				name = value;
			}
		}

		string IComboBoxItem.Name
		{
			get
			{
				return Name;
			}

			set
			{
				Name = value;
			}
		}

		/// <summary>Returns a string representation of the item.</summary>
		/// <remarks>This is the language- and user-friendly name of the item.</remarks>
		public override string ToString()
		{
			return Name;
		}
	}
}
