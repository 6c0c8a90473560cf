namespace VALVINOR.OPC.Monitor.Auxiliaries
{
    using System;

    /// <summary>
    /// Definition of an OPC item.
    ///
    /// The <see cref="IItem"/> object contains all informations and methods
    /// you need to interact with OPC.
    /// </summary>
    public interface IItem : IDisposable, ICloneable
    {
        /// <summary>
        /// The event is called, when an item changes its datatype (eg.after a write).
        /// </summary>
        event System.EventHandler DataTypeChanged;

        /// <summary>
        /// Gets or sets a value indicating, if this <see cref="IItem"/> represents a server.
        /// </summary>
        bool IsServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if this <see cref="IItem"/> represents a folder.
        /// </summary>
        bool IsFolder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if this <see cref="IItem"/> represents an item.
        /// </summary>
        bool IsItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if this <see cref="IItem"/> represents a property.
        /// </summary>
        bool IsProperty { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if this <see cref="IItem"/> represents an array item.
        /// </summary>
        bool IsArray { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if this <see cref="IItem"/> represents a array sub item.
        /// </summary>
        bool IsArrayItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if this <see cref="IItem"/> is a readable.
        /// </summary>
        bool IsReadable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if this <see cref="IItem"/> is a writeable.
        /// </summary>
        bool IsWriteable { get; set; }

        /// <summary>
        /// Gets or sets the server path in OPC format (eg. dataserver:plciser1).
        /// </summary>
        string ServerPath { get; set; }

        /// <summary>
        /// Gets or sets the displayname.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Represents the displayname of the parent <see cref="IItem"/>.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets additional members informations (also used for properties).
        /// </summary> 
        string AdditionalConnectInfo { get; set; }

        /// <summary>
        /// Gets or sets the path of the <see cref="IItem"/> (also used for properties).
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// Gets or sets the full path of the <see cref="IItem"/> (also used for properties).
        /// </summary>
        string FullPath { get; set; }

        /// <summary>
        /// Gets or sets the parent <see cref="IServer"/> object.
        /// </summary>
        IServer Server { get; set; }

        /// <summary>
        /// Gets or sets user data.
        /// </summary>
        object UserData { get; set; }

        /// <summary>
        /// Gets or sets the updaterate.
        /// </summary>
        int UpdateRate { get; set; }

        /// <summary>
        /// Exports or imports a <see cref="IItem"/> in OPC data path conventions (without server).
        /// </summary>
        string ItemPath { get; set; }

        /// <summary>
        /// Gets or sets the graphical <see cref="TreeView"/> node.
        /// </summary>
        MIVEZA.TreeView.Node Node { get; set; }

        /// <summary>
        /// Gets or sets the property collection.
        /// </summary>
        ViewPropertyCollection Properties { get; set; }

        /// <summary>
        /// Returns the <see cref="ElementStatus"/> of <see cref="IItem"/>.
        /// </summary>
        Enums.ElementStatus Status { get; }

        /// <summary>
        /// Gets or sets a value indicating, if the item is active.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the text value for visualization purposes.
        /// </summary>
        string TextValue { get; set; }

        /// <summary>
        /// Gets or sets the text datatype for visualization purposes.
        /// </summary>
        string TextDataType { get; set; }

        /// <summary>
        /// Gets or sets the text quality for visualization purposes.
        /// </summary>
        string TextQuality { get; set; }

        /// <summary>
        /// Gets or sets the text timestamp for visualization purposes.
        /// </summary>
        string TextTimestamp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if an item value will be read cyclicaly with <see cref="UpdateRate"/> cycletime.
        /// </summary>
        bool TriggerSingleUpdate { get; set; }

        /// <summary>
        /// Gets or sets the OPC value of the item.
        /// </summary>
        /// <remarks>
        /// Use this Property to write a value. Reading will be done automatically by cyclic calls.
        /// </remarks>
        object Value { get; set; }

        /// <summary>
        /// Gets or sets the OPC datatype of the item.
        /// </summary>
        DataType DataType { get; set; }

        /// <summary>
        /// Gets a value indicating, if the <see cref="IItem"/> has an error.
        /// </summary>
        bool HasError { get; }

        /// <summary>
        /// Gets a value indicating, if the <see cref="IItem"/> is disposed.
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Initializes the <see cref="IItem"/> object. Graphical node is visualized.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Disconnects the <see cref="IItem"/> from OPC server. Graphical
        /// <see cref="Node"/> is removed, but this <see cref="IItem"/> still exists.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Shuts down an <see cref="IItem"/> totally.
        /// </summary>
        void Shutdown();

        /// <summary>
        /// Writes a value to the variable as string. Bool can be "true", or "false".
        /// </summary>
        bool WriteValue(string NewValue);

        /// <summary>
        /// Writes a value to an array variable with index like "[0]" as string.
        /// </summary>
        bool WriteArrayValue(string NewValue, string ArrayIndex);

        /// <summary>
        /// Synchronously reads the value of an item.
        /// </summary>
        bool ReadValueSync();
    }
}
