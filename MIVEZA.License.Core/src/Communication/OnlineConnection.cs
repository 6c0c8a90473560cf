namespace MIVEZA.License.Core.Communication
{
    /// <summary>
    /// Carries whether the online connection finished initializing.
    /// </summary>
    public class OnlineConnectionInitializedEventArgs
    {
        public bool Initialized { get; internal set; }
    }

    /// <summary>Represents an online connection to locate the plc with the cog wheel which contains the licenses</summary>
    public class OnlineConnection
    {
        /// <summary>Initializes a new instance of the <see cref="OnlineConnection"/> class.</summary>
        /// <param name="connectionParameters">The connection parameters.</param>
        /// <param name="deviceParameters">The device parameters.</param>
        /// <param name="server">The local server address (optional, only for ipc connection).</param>
        /// <param name="port">The local server port (optional, only for ipc connection).</param>
        public OnlineConnection(string connectionParameters, string deviceParameters, string server = null, int port = 0)
        {
            this.ConnectionParameters = connectionParameters;
            this.DeviceParameters = deviceParameters;
            this.Server = server;
            this.Port = port;
        }

        /// <summary>Gets the string of connection parameters.</summary>
        public string ConnectionParameters { get; private set; }

        /// <summary>Gets the string of device parameters.</summary>
        public string DeviceParameters { get; private set; }

        /// <summary>The port of the local server.</summary>
        public int Port { get; private set; }

        /// <summary>
        /// The server address of the local server.
        /// </summary>
        public string Server { get; private set; }
    }
}
