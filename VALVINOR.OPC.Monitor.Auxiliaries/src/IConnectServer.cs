namespace VALVINOR.OPC.Monitor.Auxiliaries
{
    /// <summary>
    /// Public interface for a server connect object.
    /// </summary>
    public interface IConnectServer
    {
        /// <summary>
        /// The event is raised if a server is selected in dynamic configuration.
        /// </summary>
        /// <remarks>
        /// If a server is selected, <see cref="IConnectServer"/> creates
        /// a server object and makes use of <see cref="IFoundation"/>.
        /// The selected server will be contained by that Foundation's Server collection.
        /// </remarks>
        event System.EventHandler ServerSelected;

        /// <summary>
        /// Access to the internal reference of the ServerBrowser control.
        /// </summary>
        MIVEZA.TreeView.Control ServerBrowserControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if the dynamic configuration
        /// is activated.
        /// </summary>
        bool Activated { get; set; }

        /// <summary>
        /// Gets a value indicating, if a server is connected.
        /// </summary>
        bool ConnectStatusOk { get; }

        /// <summary>
        /// Public method to connect to a server. If the dynamic configuration
        /// is activated a server browser is available to select a server first.
        /// </summary>
        /// <remarks>
        /// Depending on setting of property <see cref="Activated"/>, a browser for
        /// available OPC servers is displayed.
        /// After the selection the server object is created, but not connected.
        /// </remarks>
        bool Connect();

        /// <summary>
        /// Shutdowns a server connection and resets the internal flags.
        /// </summary>
        void Clear();
    }
}
