namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    /// <summary>
    /// The parameters of a CPU connection: device name and parameters, the CPU's connection parameters and the line.
    /// </summary>
    public class ConParams
    {
        public string deviceName;
        public string deviceParam;
        public string connectionParam;
        public PviLine line;

        public ConParams(string pDeviceName, string pDeviceParam, string pConnectionParam, PviLine pLine)
        {
            deviceName = pDeviceName;
            deviceParam = pDeviceParam;
            connectionParam = pConnectionParam;
            line = pLine;
        }

        /// <summary>ANSL is tried first on the ANSL line and on the automatic one.</summary>
        public bool UseAnsl
        {
            get { return line == PviLine.ANSL || line == PviLine.Automatic_ANSL_INA; }
        }
    }
}
