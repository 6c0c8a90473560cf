using VALVINOR.AN.PviServices;

namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    /// <summary>
    ///     This is a wrapper class for <see cref="Connection" /> that adds automatic support for ansl connections
    /// </summary>
    public class AsConnection : Connection
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="AsConnection" /> class.
        /// </summary>
        /// <param name="pCpu">CPU to use with this connection.</param>
        public AsConnection(Cpu pCpu)
            : base(pCpu)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets a value indicating whether this connection uses an ansl endpoint
        /// </summary>
        public bool UseAnsl { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Sets the connection parameter
        /// </summary>
        /// <param name="parameter">The plc parameters.</param>
        /// <param name="pPlcName">Name of the plc.</param>
        public void SetConnectionParameter(ConParams parameter, string pPlcName)
        {
            // Device type and line are set by one shared method, so this method and
            // ChangeConnectionParameter always apply them the same way.
            SetCommonConnectionSettings(parameter);

            DeviceName = parameter.deviceName;
            // The station name comes from the caller, not from the parameter object.
            StationName = pPlcName;
            DeviceParameter = parameter.deviceParam;
            ConnectionParameter = parameter.connectionParam;
        }

        /// <summary>
        ///     Sets the common connection settings
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void SetCommonConnectionSettings(ConParams parameter)
        {
            // UseAnsl is kept so the chosen endpoint can be read back later. DeviceType follows
            // it: ANSL when true, TcpIp otherwise.
            UseAnsl = parameter.UseAnsl;
            if (UseAnsl)
            {
                DeviceType = DeviceType.ANSL;
            }
            else
            {
                DeviceType = DeviceType.TcpIp;
            }
            // The line name is the same shared PviLineName for both device types.
            LineName = OnlineCommunication.PviLineName;
        }

        /// <summary>
        ///     Changes the connection parameter
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void ChangeConnectionParameter(ConParams parameter)
        {
            // Only device type, line and parameters change here. DeviceName and StationName keep
            // the values they were given earlier.
            SetCommonConnectionSettings(parameter);

            DeviceParameter = parameter.deviceParam;
            ConnectionParameter = parameter.connectionParam;
        }

        #endregion
    }
}
