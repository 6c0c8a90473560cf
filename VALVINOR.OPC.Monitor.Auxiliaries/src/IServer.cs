namespace VALVINOR.OPC.Monitor.Auxiliaries
{
    using System;
    using System.Xml;

    /// <summary>
    /// <see cref="IServer"/> describes an OPC Data Access server.
    /// </summary>
    /// <remarks>
    /// <see cref="IServer"/> supports the creation and handling
    /// of all possible OPC Data Access and OPC Alarm and Event server function.
    /// </remarks>
    public interface IServer : ICloneable, IDisposable
    {
        /// <summary>
        /// Server Name.
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// Returns the Name of the Server.
        /// </summary>
        /// <remarks>
        /// Normaly you have to provide the name of the
        /// server to connect to the server. But this
        /// object does this for you. <see cref="IServer.Connect"/> 
        /// </remarks>
        string ServerName { get; }

        /// <summary>
        /// Returns the location of the server.
        /// </summary>
        /// <remarks>
        /// Normaly you have to provide the node name on which the server
        /// is located. Set this parameter to &lt;empty&gt; for local servers.
        /// But this class does this for you, so simply leave it untouched.
        /// </remarks>
        string Location { get; }

        /// <summary>
        /// Returns the description of the server.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Provider name of the server.
        /// </summary>
        string Provider { get; }

        /// <summary>
        /// Returns the vendor of the server.
        /// </summary>
        string Vendor { get; }

        /// <summary>
        /// Gets a value indicating, if this <see cref="IServer"/> is able to communicate
        /// to an OPC data access server.
        /// </summary>
        bool IsDataServer { get; }

        /// <summary>
        /// Gets a value indicating, if this <see cref="IServer"/> is able to communicate
        /// to an OPC alarms and events server.
        /// </summary>
        bool IsAlarmServer { get; }

        /// <summary>
        /// Gets a value indicating, if this <see cref="IServer"/> is able to communicate
        /// to a PLC target.
        /// </summary>
        bool IsBurTarget { get; }

        /// <summary>
        /// Gets a value indicating, if this <see cref="IServer"/> is able to communicate
        /// to an Aprol Target.
        /// </summary>
        bool IsAprolTarget { get; }

        /// <summary>
        /// Gets a value indicating, if this <see cref="IServer"/> has been disposed.
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Gets the current status of the server.
        /// </summary>
        void GetStatus();

        /// <summary>
        /// Refreshes the tree.
        /// </summary>
        void RefreshTree();

        /// <summary>
        /// Connects to a server with the list of all used items. <see cref="IItem"/>
        /// </summary>
        void Connect();

        /// <summary>
        /// Connects ony new items. <see cref="IItem"/>
        /// </summary>
        void ConnectNewItems();

        /// <summary>
        /// Removes all items and disconnects from the OPC server. <see cref="IItem"/>
        /// </summary>
        void RemoveItems();

        /// <summary>
        /// Server node
        /// </summary>
        MIVEZA.TreeView.Node ServerNode { get; }

        /// <summary>
        /// Item node
        /// </summary>
        MIVEZA.TreeView.Node ItemNode { get; }

        /// <summary>
        /// Alarm node
        /// </summary>
        MIVEZA.TreeView.Node AlarmNode { get; }

        /// <summary>
        /// Event node
        /// </summary>
        MIVEZA.TreeView.Node EventNode { get; }

        /// <summary>
        /// ValueChanged event is fired when item value changes.
        /// </summary>
        event ItemChangedEventHandler ValueChanged;

        /// <summary>
        /// ErrorChanged event is fired when item error message changes.
        /// </summary>
        event ItemChangedEventHandler ErrorChanged;

        /// <summary>
        /// HistoryNotification event is fired when history notification triggered.
        /// </summary>
        event EventNotificationEventHandler HistoryNotification;

        /// <summary>
        /// EventNotification event is fired when event notification triggered.
        /// </summary>
        event EventNotificationEventHandler EventNotification;

        /// <summary>
        /// AlarmNotification is fired when alarm event triggered.
        /// </summary>
        event EventNotificationEventHandler AlarmNotification;

        /// <summary>
        /// Creates an item in the server object and connects it with its name and with a more specialized DisplayName.
        /// </summary>
        IItem CreateItem(bool IsItem, bool IsProperty, string Name, string AdditionalConnectInfo, string DisplayName);

        /// <summary>
        /// Determines if this <see cref="IServer"/> is empty.
        /// </summary>
        bool ContainsItems();

        /// <summary>
        /// Removes all items from the server object.
        /// </summary>
        void RemoveAllItems();

        /// <summary>
        /// Acknowledge a OPC alarm and event entry.
        /// </summary>
        /// <param name="SourceName">Source name</param>
        /// <param name="ConditionName">Condition name</param>
        /// <param name="ActiveTime">Active time</param>
        /// <param name="Cookie">Cookie</param>
        void AcknowledgeCondition(
            string SourceName,
            string ConditionName,
            System.DateTime ActiveTime,
            int Cookie);

        /// <summary>
        /// Saves all server config information to xml element.
        /// </summary>
        void SaveServerInfoToXmlElement(XmlElement xe, XmlDocument doc);
    }
}
