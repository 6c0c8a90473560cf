namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    using VALVINOR.AN.PviServices;

    /// <summary>
    /// Follows the boot state of the CPU that a connection names through an SNMP CPU object beside the online CPU.
    /// </summary>
    internal class SnmpCommunication
    {
        private SnmpCpu _snmpCpu;

        public event BootModeEventHandler BootModeChanged;

        /// <summary>
        /// Creates the SNMP CPU with the connection's parameters and connects it; a timeout above 0 is its SNMP
        /// response timeout.
        /// </summary>
        public void ConnectCpu(Service pService, string pName, ConParams pConParams, int pTimeout)
        {
            RemoveCpu();
            _snmpCpu = new SnmpCpu(pService, pName);
            if (pTimeout > 0)
                _snmpCpu.SNMPResponseTimeout = pTimeout;
            var connection = new AsConnection(_snmpCpu);
            connection.SetConnectionParameter(pConParams, pName);
            _snmpCpu.Connection = connection;
            _snmpCpu.BootModeChanged += OnBootModeChanged;
            _snmpCpu.Connect();
        }

        public void RemoveCpu()
        {
            if (_snmpCpu == null)
                return;
            _snmpCpu.BootModeChanged -= OnBootModeChanged;
            _snmpCpu.Dispose();
            _snmpCpu = null;
        }

        private void OnBootModeChanged(object pSender, BootModeEventArgs pEventArgs)
        {
            BootModeChanged?.Invoke(this, pEventArgs);
        }
    }
}
