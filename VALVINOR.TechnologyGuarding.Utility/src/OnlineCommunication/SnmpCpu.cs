/*
 * Finds a controller on the network over SNMP before or while connecting to it, and reports its
 * boot state through the BootModeChanged event. For direct connections, Connect creates a second
 * service, waits for it to connect, searches for adapters, reads a fixed set of variables from
 * each adapter, and keeps only the adapter whose host name, IP address or node number matches the
 * connection. The count in snmpDevicesSearched decides when every adapter has answered; the base
 * connection then starts. A single match has its boot phase polled, and otherwise the adapter
 * collection is watched for new adapters. Routed connections skip all SNMP work and use the base
 * connection alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VALVINOR.AN.PviServices;
using Action = VALVINOR.AN.PviServices.Action;

namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    /// <summary>
    /// This internal class holds all CPU related data, properties and functions
    /// </summary>
    internal sealed class SnmpCpu : Cpu, IDisposable
    {
        /// <summary>
        /// Names of the SNMP variables read from every found adapter; they also select the
        /// variables used for matching and for boot-state polling.
        /// </summary>
        private const string _TargetTypeDescription = "targetTypeDescription";
        private const string _ArVersion = "arVersion";
        private const string _ArBootPhase = "arBootPhase";
        private const string _ArBootState = "arState";
        private const string _HostName = "hostName";
        private const string _IpAdress = "ipAddress";
        private const string _Inanodenumber = "inaNodeNumber";

        /// <summary>
        /// Bounds and default for SNMPResponseTimeout, applied to the SNMP search in
        /// StartSnmpSearch.
        /// </summary>
        private const int MinimalSNMPResponseTimeout = 100;
        private const int DefaultSNMPResponseTimeout = 1000;
        private const int MaximalSNMPResponseTimeout = 15000;

        /// <summary>
        /// Polling interval for the boot-phase variable and for the adapter collection while change
        /// monitoring is on.
        /// </summary>
        private const int DefaultSNMPVariableRefreshTime = 1000;

        /// <summary>
        /// Connection error code that OnConnected accepts as connected, but which forces the boot
        /// state back to Offline and stops further boot-mode mapping.
        /// </summary>
        private const int ConnectionRoutingErrorCode = 13034;

        #region Attributes

        /// <summary>
        /// Set by Connect while a disconnect is still running; OnDisconnected then connects the
        /// base again directly instead of searching over SNMP.
        /// </summary>
        bool reConnect;
        /// <summary>
        /// Pending-search flag: StartSnmpSearch sets it when the SNMP service is not yet connected,
        /// and the connection handlers clear it once they start the search.
        /// </summary>
        bool startSNMPSearchWhenServiceIsConnected; 
        /// <summary>
        /// Backing field of BootState; a few paths assign it directly so that no event is raised,
        /// or so that the next setter call sees a change.
        /// </summary>
        BootState bootState;

        private int snmpResponseTimeout = DefaultSNMPResponseTimeout;
        /// <summary>
        /// Passed to ReadFiltered for every adapter, so each adapter reports these seven variables
        /// before CheckNetworkAdapter inspects it.
        /// </summary>
        private readonly List<string> ListOfSNMPVariablesToRead = new List<string>() { _TargetTypeDescription, _ArVersion, _ArBootPhase, _ArBootState, _HostName, _IpAdress, _Inanodenumber };

        /// <summary>
        /// Second service, created per CPU and named from Name, that runs the SNMP search; it
        /// exists only while snmpServiceInitialized is true.
        /// </summary>
        private Service snmpService;
        /// <summary>
        /// Found adapters keyed by MAC address (primary) and, once matched, by host name, IP
        /// address or node number (secondary).
        /// </summary>
        private MultiKeyDictionary<string, string, NetworkAdapter> snmpDeviceList = new MultiKeyDictionary<string, string, NetworkAdapter>();
        /// <summary>
        /// Count of adapters whose variables have been read; starts at -1, is reset to 0 when the
        /// adapter search completes, and is compared with the adapter count to detect the end of a
        /// search.
        /// </summary>
        private int snmpDevicesSearched = -1;
        /// <summary>
        /// MAC address of the single matched adapter; empty until exactly one adapter remains, and
        /// used by the boot-state methods to look it up.
        /// </summary>
        private string macAddress = String.Empty;

        private bool snmpNetworkChangedEnabled;
        private bool snmpServiceInitialized;
        private bool checkHostName;
        /// <summary>
        /// Set when two adapters match the same secondary key; at the end of a search this clears
        /// the device list and reports Error.
        /// </summary>
        private bool duplicateSecondaryKey;
        private bool duplicatePrimaryKey;

        private readonly int _snmpVariableRefeshTime;

        /// <summary>
        /// Guards Connect, Disconnect and OnDisconnected against running twice, and tell them
        /// whether the base connection is up.
        /// </summary>
        private bool _connectingCpu;
        private bool _disconnectingCpu;
        private bool _cpuIsConnected;
        private string _targetType;
        private string _targetRuntimeVersion;
        #endregion

        #region properties

        /// <summary>
        /// Clamps assigned values into [100, 15000] ms, so setting 50 stores 100 and setting 20000
        /// stores 15000.
        /// </summary>
        internal int SNMPResponseTimeout
        {
            get { return snmpResponseTimeout; }
            set
            {
                if (value < MinimalSNMPResponseTimeout)
                    snmpResponseTimeout = MinimalSNMPResponseTimeout;
                else if (value > MaximalSNMPResponseTimeout)
                    snmpResponseTimeout = MaximalSNMPResponseTimeout;
                else
                    snmpResponseTimeout = value;
            }
        }

        #endregion

        #region Events

        public event BootModeEventHandler BootModeChanged;

        /// <summary>
        /// Raises BootModeChanged only on a real change, and only when it has handlers. Error and
        /// Routed states send empty target type and runtime version; other states send the values
        /// from ReadOutTargetInformation or OnConnected.
        /// </summary>
        private BootState BootState {
            get { return bootState; }
            set {
                if(bootState == value ) return;
                
                bootState = value;
     
                if(BootModeChanged == null) return;

                String plcErrorText = String.Empty;
                
                // Reading ErrorText can throw, so a failure is traced and the event is still
                // raised with an empty text.
                try {
                    if(ErrorCode != 0) plcErrorText = ErrorText;
                }
                catch(Exception ex) {
                    Statics.TraceException(ex, Statics.OutputLocation.None);
                }

                Statics.TraceError(bootState.ToString());

                if(bootState == BootState.Error || bootState == BootState.Routed)
                    BootModeChanged(this, new BootModeEventArgs(
                                                  Name,
                                                  "BootModeChanged",
                                                  ErrorCode,
                                                  plcErrorText,
                                                  bootState,
                                                  String.Empty,
                                                  String.Empty));
                else
                    BootModeChanged(this, new BootModeEventArgs(
                                                  Name,
                                                  "BootModeChanged",
                                                  ErrorCode,
                                                  plcErrorText,
                                                  bootState,
                                                  _targetType,
                                                  _targetRuntimeVersion));
            }
        }

        /// <summary>
        /// True when the connection has a routing string; every SNMP method returns early in that
        /// case.
        /// </summary>
        private bool IsRoutedConnection {
            get {
                return Connection != null && !String.IsNullOrEmpty(Connection.Routing);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Sets the state to Offline before any handler can subscribe, so construction raises no
        /// event. It also subscribes to the main service so that a pending SNMP search can begin
        /// once that service connects.
        /// </summary>
        public SnmpCpu(Service pService, string pName)
            : base(pService, pName)
        {

            _cpuIsConnected = false;
            _connectingCpu = false;
            _disconnectingCpu = false;

            BootState = BootState.Offline;

            Service.Connected += OnServiceConnectionChanged;
            Service.Disconnected += OnServiceConnectionChanged;

            _snmpVariableRefeshTime = DefaultSNMPVariableRefreshTime;
            snmpServiceInitialized = false;
        }
        #endregion

        #region Tasks

        /// <summary>
        /// Tears down in order: unsubscribe from the main service, remove the SNMP service,
        /// disconnect and remove the CPU. base.Dispose and the forced collection run even if one of
        /// these steps throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Service.Connected -= OnServiceConnectionChanged;
                Service.Disconnected -= OnServiceConnectionChanged;

                DeinitializeSnmpService();

                base.Disconnect(true);
                Remove();
            }
            catch (Exception ex)
            {
               Statics.TraceException(ex,Statics.OutputLocation.None);
            }
            finally
            {
                base.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }        
        }
        #endregion

        #region BaseInterface overloaded member functions

        public override void Connect()
        {
            try
            {
                // Matches a dotted four-part address with each part from 0 to 255; anything else,
                // such as a name, makes the SNMP match use the hostName variable instead of
                // ipAddress.
                Regex regex = new Regex(@"\b(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b");
                checkHostName = !regex.IsMatch(DestinationIpAddress);

                // A Connect during a disconnect is remembered and completed by OnDisconnected once
                // the disconnect finishes.
                if (_disconnectingCpu)
                {
                   reConnect = true;
                   return;
                }

                if (_connectingCpu || _cpuIsConnected) return;

                BootState = BootState.Offline;
                _connectingCpu = true;

                // A direct connection does not connect the base here; the SNMP search path calls
                // base.Connect once every found adapter has been checked.
                if (!IsRoutedConnection)
                {
                    InitializeSnmpService();
                    StartSnmpSearch();
                    return;
                }

                // A routed connection has no SNMP target information, so the event values are
                // cleared before the base connects.
                _targetType = String.Empty;
                _targetRuntimeVersion = String.Empty;
                base.Connect();
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// Marks a deliberate disconnect so that OnDisconnected does not start a new SNMP search,
        /// then removes the SNMP service.
        /// </summary>
        public override void Disconnect()
        {
            try
            {
                if (_disconnectingCpu) return;

                _connectingCpu = false;
                _disconnectingCpu = true;
                
                base.Disconnect();
                DeinitializeSnmpService();
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// With pNoResponse true the disconnecting flag stays false, so OnDisconnected restarts the
        /// SNMP search afterwards.
        /// </summary>
        public override void Disconnect(bool pNoResponse)
        {
            try
            {
                if (_disconnectingCpu) return;

               _connectingCpu = false;
               //In das else macht keinen Sinn da die Funktion auch bei falscher Hostadresse aufgerufen wird und damit eine PLC trotzdem verbunden bleibt.
               if(!pNoResponse)
                   _disconnectingCpu = true;

               base.Disconnect(pNoResponse);
               DeinitializeSnmpService();
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// Is called, if the PLC is connected
        /// </summary>
        /// <param name="pEventArgs"></param>
        protected override void OnConnected(PviEventArgs pEventArgs)
        {
            try
            {
               // Any other non-zero error code leaves all flags unchanged; the base handler still
               // runs in the finally block.
               if (pEventArgs.ErrorCode != 0 && pEventArgs.ErrorCode != ConnectionRoutingErrorCode) return;

               _cpuIsConnected = true;

               // UpdateBootState returns true when no adapter is matched yet, so without SNMP data
               // the state is left alone here and set by the mapping step below.
               if (!UpdateBootState(true)) BootState = BootState.Error;
               if (pEventArgs.ErrorCode == ConnectionRoutingErrorCode) BootState = BootState.Offline;

               // Keeps SNMP alive while the controller is still starting up (StartUp, Firmware,
               // InitUp) or Offline, so boot-phase polling can follow it. A routing error code
               // removes the SNMP service even when Offline.
               if (BootState != BootState.StartUp &&
                   BootState != BootState.Firmware &&
                   BootState != BootState.InitUp)
                   if (BootState != BootState.Offline || pEventArgs.ErrorCode == ConnectionRoutingErrorCode) DeinitializeSnmpService();
                
               _connectingCpu = false;

               // Only an Error or Routed state, which SNMP could not resolve, falls through to
               // mapping the base BootMode; a routing error code never does.
               if(BootState != BootState.Error && BootState != BootState.Routed) return;
               if(pEventArgs.ErrorCode == ConnectionRoutingErrorCode) return;

               _targetRuntimeVersion = RuntimeVersion;
               BootState = GetMappedBootMode();
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
            finally
            {
                base.OnConnected(pEventArgs);
            }
        }

        /// <summary>
        /// Is called, if the PLC is disconnected
        /// </summary>
        /// <param name="pEventArgs"></param>
        protected override void OnDisconnected(PviEventArgs pEventArgs)
        {
            try
            {
                // The base handler runs before the state is set to Offline, so event handlers see
                // the disconnected CPU.
                _cpuIsConnected = false;

                base.OnDisconnected(pEventArgs);
                BootState = BootState.Offline;

                // A Connect that arrived during a disconnect goes straight to base.Connect,
                // without a new SNMP search.
                if (reConnect)
                {
                    reConnect = false;
                    _connectingCpu = true;
                    base.Connect();
                }
                else if (!_disconnectingCpu)
                {
                    if (snmpServiceInitialized) DeinitializeSnmpService();

                    InitializeSnmpService();
                    StartSnmpSearch();
                }
                // Cleared last, so the checks above still see whether this disconnect was
                // requested.
                _disconnectingCpu = false;
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }
        #endregion

        #region private FUNCTIONS (SNMP)

        /// <summary>
        /// Initialize the global SNMP Service for doing SNMP related stuff like searching for a device.
        /// </summary>
        private void InitializeSnmpService()
        {
            try
            {
                // Creating the service twice would leave duplicate handlers, so an existing
                // instance is kept; routed connections never get one.
                if (IsRoutedConnection || snmpServiceInitialized) return;
                
                // Uses the main service's language, and a name built from the CPU name so that
                // each CPU has its own SNMP service.
                snmpService = new Service(String.Format("{0}_SNMP_Service", Name))
                    {
                        Language = Service.Language
                    };

                snmpService.Connected += OnSnmpServiceConnectionChanged;
                snmpService.Disconnected += OnSnmpServiceConnectionChanged;

                snmpServiceInitialized = true;
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// Disconnect SNMP Service and remove it.
        /// </summary>
        private void DeinitializeSnmpService()
        {
            if (IsRoutedConnection) return;
            
            try
            {
                StopSnmpSearch();
                // NetworkAdapters.Cleanup runs only when the service exists. The unsubscribe and
                // remove calls below throw if snmpService is null, and that exception is traced.
                if (snmpServiceInitialized) snmpService.SNMP.NetworkAdapters.Cleanup();
                    
                snmpService.Connected -= OnSnmpServiceConnectionChanged;
                snmpService.Disconnected -= OnSnmpServiceConnectionChanged;
                
                snmpService.Disconnect(true);
                snmpService.Remove();

                snmpServiceInitialized = false;
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// Start to do a Network Adapter scan
        /// </summary>
        private void StartSnmpSearch()
        {
            if (IsRoutedConnection) return;
            
            try
            {
                // If the SNMP service is not connected yet, the search is deferred. It connects
                // now if the main service is up, using the same server, port and timeout;
                // otherwise OnServiceConnectionChanged connects it later.
                // OnSnmpServiceConnectionChanged then calls this method again.
                if (!snmpService.IsConnected)
                {
                    startSNMPSearchWhenServiceIsConnected = true;
                    if (Service.IsConnected)
                    {
                        snmpService.Timeout = Service.Timeout;
                        if (String.IsNullOrEmpty(Service.Server)) snmpService.Connect();
                        else snmpService.Connect(Service.Server, Service.Port);
                    }
                    return;
                }

                // Only TCP/IP and ANSL TCP connections take part in the SNMP search; other device
                // types return without searching.
                if (Connection == null || (Connection.DeviceType != DeviceType.TcpIp && Connection.DeviceType != DeviceType.ANSLTcp))return;

                startSNMPSearchWhenServiceIsConnected = false;
                // Resets all per-search state before searching, so results from an earlier search
                // cannot count as duplicates or as the matched adapter.
                DeactivateSnmpVariableMonitoring();
                DeactivateSnmpNetworkChangedMonitoring();
                snmpDeviceList.Clear();
                macAddress = String.Empty;
                duplicateSecondaryKey = false;
                duplicatePrimaryKey = false;
                snmpService.SNMP.ResponseTimeout = SNMPResponseTimeout;
                // SearchCompleted is subscribed on every search and removed in
                // OnSNMPSearchCompleted, so each search gets exactly one handler.
                snmpService.SNMP.SearchCompleted += OnSNMPSearchCompleted;
                snmpService.SNMP.Search();
            }
            catch(Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }

        }

        /// <summary>
        /// Stop a OT Network Adapter search and remove the not connected devices from the NetworkAdapterCollection.
        /// </summary>
        private void StopSnmpSearch()
        {
            if (IsRoutedConnection) return;

            try
            {
                DeactivateSnmpVariableMonitoring();
                DeactivateSnmpNetworkChangedMonitoring();

                snmpService.Disconnect(true);
                // Removes every entry by its primary key, walking from the end so that indices
                // stay valid while the list shrinks.
                for (int i = snmpDeviceList.Count - 1; i >= 0; i--)  snmpDeviceList.RemoveByPrimaryKey(snmpDeviceList.ElementAt(i).Key);
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }


        /// <summary>
        /// Sets up monitoring for boot-status via snmp
        /// </summary>
        private void ActivateSnmpVariableMonitoring()
        {
            if(IsRoutedConnection) return;
            
            try
            {
                NetworkAdapter networkAdapter;
                // Without exactly one matched adapter, or without the boot-phase variable, there
                // is nothing to poll, so the state becomes Error.
                if (!snmpDeviceList.TryGetValueByPrimaryKey(macAddress, out networkAdapter) || networkAdapter == null)
                {BootState = BootState.Error; return;}

                Variable arBootPhase = networkAdapter.Variables[_ArBootPhase];
                if (arBootPhase == null)
                {BootState = BootState.Error; return;}

                // The boot phase is polled every _snmpVariableRefeshTime ms, and each change calls
                // OnArSNMPValueChanged. The boot-state variable is switched off and only read on
                // demand in UpdateBootState.
                arBootPhase.RefreshTime = _snmpVariableRefeshTime;
                arBootPhase.ValueChanged += OnArSNMPValueChanged;
                arBootPhase.Active = true;
                
                Variable arBootState = networkAdapter.Variables[_ArBootState];
                if (arBootState != null)
                {
                    arBootState.RefreshTime = 0;
                    arBootState.Active = false;
                }

                // Reads the current values once, since polling reports only later changes.
                if(!UpdateBootState(false))BootState = BootState.Error;
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// Remove boot monitoring via snmp
        /// </summary>
        private void DeactivateSnmpVariableMonitoring()
        {
            if (IsRoutedConnection) return;
            
            try
            {
                NetworkAdapter networkAdapter;
                if (!snmpDeviceList.TryGetValueByPrimaryKey(macAddress, out networkAdapter) || networkAdapter == null)
                { return; }

                Variable arBootPhase = networkAdapter.Variables[_ArBootPhase];
                if (arBootPhase == null)
                { return; }

                arBootPhase.RefreshTime = 0;
                arBootPhase.Active = false;
                arBootPhase.ValueChanged -= OnArSNMPValueChanged;
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// Read out bootstate-snmp-variables
        /// </summary>
        private bool UpdateBootState(Boolean pForceUpdate = false)
        {
            NetworkAdapter networkAdapter;
            if (!snmpDeviceList.TryGetValueByPrimaryKey(macAddress, out networkAdapter) || networkAdapter == null) return true;

            try
            {
                Variable arBootPhase = networkAdapter.Variables[_ArBootPhase];
                if (arBootPhase == null) return false;
                // With pForceUpdate the value is read from the device synchronously; otherwise the
                // last polled value is used.
                if (pForceUpdate) arBootPhase.ReadValue(true);
                Int32 bootState = (Int32)arBootPhase.Value;
                BootState mappedBootMode = ConvertValue2BootState(bootState);
                Boolean valueValid = true;

                if (mappedBootMode == BootState.Ready)
                {
                    Variable arBootstate = networkAdapter.Variables[_ArBootState];
                    if (arBootstate == null) return false;
                    // A failed or invalid read leaves the state unchanged instead of setting a
                    // wrong combined value.
                    if (arBootstate.ReadValue(true) == 0 && arBootstate.DataValid) mappedBootMode = ConvertValue2BootState(bootState + (Int32)arBootstate.Value);
                    else valueValid = false;

                    // Once the controller is Ready and the CPU is connected, SNMP is no longer
                    // needed and is removed; before the connection the combined state is held
                    // back.
                    if (_cpuIsConnected) DeinitializeSnmpService();
                    else valueValid = false;
                }

                if (valueValid) BootState = mappedBootMode;

                return true;
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
                return false;
            }
        }


        /// <summary>
        /// Any number that is not a defined BootState member maps to Error rather than to an
        /// unnamed enum value.
        /// </summary>
        private static BootState ConvertValue2BootState(Int32 pValue)
        {
            return !Enum.IsDefined(typeof(BootState), pValue) ? BootState.Error : (BootState)pValue;
        }

        /// <summary>
        /// Maps the base connection's BootMode to a boot state; any mode without a case gives
        /// Offline.
        /// </summary>
        private BootState GetMappedBootMode()
        {
            switch (BootMode)
            {
                    // ReadyRun
                    case BootMode.Run:
                    case BootMode.Backup:
                    case BootMode.BootNewVersion:
                        return BootState.ReadyRun;
                    // ReadyService
                    case BootMode.Service:
                        return BootState.ReadyService;
                    // ReadyDiagnose
                    case BootMode.DiagnosticsMemory:
                        return BootState.ReadyDiagnose;

                    // Error
                    case BootMode.Error:
                        return BootState.Error;

                    // BootAR
                    case BootMode.BootAr:
                        return BootState.BootAR;

                default:
                    return BootState.Offline;
            }
        }
        #endregion

        #region private FUNCTIONS (common)
        /// <summary>
        /// Check a given NetworkAdapter on valid Hostname and MAC-Adress
        /// </summary>
        /// <param name="pNetworkAdapter">NetworkAdapter which should get checked</param>
        private void CheckNetworkAdapter(NetworkAdapter pNetworkAdapter)
        {
            // Adapters that returned no variables are dropped. Adapters no longer in the device
            // list are only disconnected. The rest are matched by IP or host name when the
            // connection parameters name an IP, and by node number otherwise.
            if (pNetworkAdapter == null) return;

            try
            {
                if (pNetworkAdapter.Variables.Count <= 0) snmpDeviceList.RemoveByPrimaryKey(pNetworkAdapter.MACAddress);
                else if (!snmpDeviceList.ContainsPrimaryKey(pNetworkAdapter.MACAddress))
                { 
                    pNetworkAdapter.Variables.Disconnect(true);
                    pNetworkAdapter.Disconnect(true);
                }
                else
                {
                    if (CheckIpAddress()) CheckNetworkAdaptersIpAddress(pNetworkAdapter);
                    else CheckNetworkAdaptersNodeNumber(pNetworkAdapter);
                }
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// True when the connection's CPU parameter string contains /DAIP= or /IP= for either TCP
        /// device type; any other device type gives false.
        /// </summary>
        private Boolean CheckIpAddress()
        {
            if (Connection.DeviceType == DeviceType.TcpIp) 
                return Connection.TcpIp.CpuParameterString.Contains("/DAIP=") || Connection.TcpIp.CpuParameterString.Contains("/IP=");

            return Connection.DeviceType == DeviceType.ANSLTcp && (Connection.ANSLTcp.CpuParameterString.Contains("/DAIP=") || Connection.ANSLTcp.CpuParameterString.Contains("/IP="));
        }

        /// <summary>
        /// SNMP: Check a given NetworkAdapter on valid Hostname or just Ipadress if hostname is not resolved correctly and MAC-Adress
        /// </summary>
        /// <param name="pNetworkAdapter">NetworkAdapter which should get checked</param>
        private void CheckNetworkAdaptersIpAddress(NetworkAdapter pNetworkAdapter)
        {
            if(pNetworkAdapter == null) return;

            try
            {
                string value;
                Variable networkAdapterVariable;

                // checkHostName was set in Connect from the format of DestinationIpAddress, so a
                // name is compared with hostName and an address with ipAddress.
                if (checkHostName)
                    networkAdapterVariable = pNetworkAdapter.Variables[_HostName];
                else
                    networkAdapterVariable = pNetworkAdapter.Variables[_IpAdress];

                // A value not yet valid from the filtered read gets one synchronous read; if that
                // fails too, the adapter is disconnected and dropped.
                if (!networkAdapterVariable.DataValid)
                {
                    if (networkAdapterVariable.ReadValue(true) == 0 && networkAdapterVariable.DataValid)
                        value = networkAdapterVariable.Value.ToString();
                    else
                    {
                        pNetworkAdapter.Variables.Disconnect(true);
                        pNetworkAdapter.Disconnect(true);
                        snmpDeviceList.RemoveByPrimaryKey(pNetworkAdapter.MACAddress);
                        return;
                    }
                }
                else 
                    value = networkAdapterVariable.Value.ToString();

                // Adapters that are not the configured target are disconnected and removed, so
                // only matching adapters stay in the device list.
                if (!value.Equals(DestinationIpAddress))
                {
                    pNetworkAdapter.Variables.Disconnect(true);
                    pNetworkAdapter.Disconnect(true);
                    snmpDeviceList.RemoveByPrimaryKey(pNetworkAdapter.MACAddress);
                    return;
                }

                // handle duplicated ip addresses
            
                if (snmpDeviceList.ContainsSecondaryKey(value))
                {
                    bootState = BootState.Error;
                    duplicateSecondaryKey = true;
                    
                }

                // Links the matched value to this adapter's MAC so the secondary key can be
                // checked for duplicates.
                snmpDeviceList.Associate(value, pNetworkAdapter.MACAddress);

                DisconnectUnusedNetworkAdapterVariables(pNetworkAdapter);
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
                // On any failure the adapter is disconnected but stays in the device list.
                pNetworkAdapter.Variables.Disconnect(true);
                pNetworkAdapter.Disconnect(true);
            }
        }

        /// <summary>
        /// Reads the destination address from the ANSL TCP settings for that device type, and from
        /// the TCP/IP settings for every other type.
        /// </summary>
        private String DestinationIpAddress {
            get { return Connection.DeviceType == DeviceType.ANSLTcp ? Connection.ANSLTcp.DestinationIpAddress : Connection.TcpIp.DestinationIpAddress; }
        }

        /// <summary>
        /// SNMP: Check a given NetworkAdapter on valid Node-Number and MAC-Adress
        /// </summary>
        /// <param name="pNetworkAdapter">NetworkAdapter which should get checked</param>
        private void CheckNetworkAdaptersNodeNumber(NetworkAdapter pNetworkAdapter)
        {
            if (pNetworkAdapter == null) return;

            try
            {
                string value;
                Variable networkAdapterVariable = pNetworkAdapter.Variables[_Inanodenumber];

                if (!networkAdapterVariable.DataValid)
                {
                    if (networkAdapterVariable.ReadValue(true) == 0 && networkAdapterVariable.DataValid)
                        value = networkAdapterVariable.Value.ToString();
                    else
                    {
                        pNetworkAdapter.Variables.Disconnect(true);
                        pNetworkAdapter.Disconnect(true);
                        snmpDeviceList.RemoveByPrimaryKey(pNetworkAdapter.MACAddress);
                        return;
                    }
                }
                else
                    value = networkAdapterVariable.Value.ToString();

                // Compares the node number read over SNMP, as text, with the destination station
                // from the TCP/IP settings.
                if (!value.Equals(Connection.TcpIp.DestinationStation.ToString()))
                {
                    pNetworkAdapter.Variables.Disconnect(true);
                    pNetworkAdapter.Disconnect(true);
                    snmpDeviceList.RemoveByPrimaryKey(pNetworkAdapter.MACAddress);
                    return;
                }

                // handle duplicated node numbers
            
                if (snmpDeviceList.ContainsSecondaryKey(value))
                {
                    bootState = BootState.Error;
                    duplicateSecondaryKey = true;

                }

                snmpDeviceList.Associate(value, pNetworkAdapter.MACAddress);

                DisconnectUnusedNetworkAdapterVariables(pNetworkAdapter);
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
                pNetworkAdapter.Variables.Disconnect(true);
                pNetworkAdapter.Disconnect(true);
            }
        }

        /// <summary>
        /// Disconnect not needed variables for given NetworkAdapter and read out TargetInformation
        /// </summary>
        /// <param name="pNetworkAdapter">NetworkAdapter for which the variables should get disconnected</param>
        private void DisconnectUnusedNetworkAdapterVariables(NetworkAdapter pNetworkAdapter)
        {
            // Target information is read before the loop because the loop disconnects the
            // variables it comes from.
            if (pNetworkAdapter == null) return;

            ReadOutTargetInformation(pNetworkAdapter);

            // Only the boot-phase and boot-state variables stay connected, for later polling and
            // on-demand reads.
            foreach (Variable variable in pNetworkAdapter.Variables.Values)
            {
                // Disconnect not needed variables
                if (variable.Name.Equals(_ArBootPhase) == false
                    && variable.Name.Equals(_ArBootState) == false)
                {
                    variable.Disconnect();
                }

            }
        }

        /// <summary>
        /// Reads out target information from corresponding snmp variables
        /// </summary>
        /// <param name="pNetworkAdapter"></param>
        private void ReadOutTargetInformation(NetworkAdapter pNetworkAdapter)
        {
            if (pNetworkAdapter == null) return;
            
            // A missing or unreadable variable is ignored, so the previous target type is kept
            // before trimming.
            try
            {
                _targetType = (string)pNetworkAdapter.Variables[_TargetTypeDescription].Value;
            }
            catch{}
            _targetType = _targetType.Trim();
                    
            try
            {
                _targetRuntimeVersion = (string)pNetworkAdapter.Variables[_ArVersion].Value;
            }
            catch{}
             _targetRuntimeVersion = _targetRuntimeVersion.Trim();
        }

        /// <summary>
        /// Activate SNMP Network Changed Monitoring if it isn't activated
        /// </summary>
        private void ActivateSnmpNetworkChangedMonitoring()
        {
            // Each call subscribes at most once; the flag pairs it with
            // DeactivateSnmpNetworkChangedMonitoring.
            if (snmpNetworkChangedEnabled) return;

            snmpNetworkChangedEnabled = true;
            // A non-zero refresh time makes the collection poll for adapters and raise Changed
            // when new ones appear; zero stops this in the deactivate method.
            snmpService.SNMP.NetworkAdapters.RefreshTime = _snmpVariableRefeshTime;
            snmpService.SNMP.NetworkAdapters.Changed += OnNetworkAdaptersChanged;
        }

        /// <summary>
        /// Deactivate SNMP Network Changed Monitoring if it is activated
        /// </summary>
        private void DeactivateSnmpNetworkChangedMonitoring()
        {
            if (!snmpNetworkChangedEnabled) return;

            snmpService.SNMP.NetworkAdapters.RefreshTime = 0;
            snmpService.SNMP.NetworkAdapters.Changed -= OnNetworkAdaptersChanged;
            snmpNetworkChangedEnabled = false;
        }
        #endregion

        #region EventHandler (PVI)
        /// <summary>
        /// If Service is connected, then connect the SNMP Service
        /// </summary>
        /// <param name="pSender">Object which sent this event</param>
        /// <param name="pEventArgs">Contains all PVI information</param>
        private void OnServiceConnectionChanged(object pSender, PviEventArgs pEventArgs)
        {
            // Connects the SNMP service only if a search is waiting for it, and drops it whenever
            // the main service disconnects.
            switch (pEventArgs.Action)
            {
                case Action.Connected:
                    if (!startSNMPSearchWhenServiceIsConnected) break;
                    snmpService.Timeout = Service.Timeout;
                    if (String.IsNullOrEmpty(Service.Server)) snmpService.Connect();
                    else snmpService.Connect(Service.Server, Service.Port);
                    break;

                case Action.Disconnected:
                    if (snmpService != null) snmpService.Disconnect();
                    break;
            }
        }

        /// <summary>
        /// If SNMP Service is disconnected, a flag will be set to disable Connect.
        /// Connect will be called if SNMP Service is connected and signaled by flag
        /// </summary>
        /// <param name="pSender">Object which sent this event</param>
        /// <param name="pEventArgs">Contains all PVI information</param>
        private void OnSnmpServiceConnectionChanged(object pSender, PviEventArgs pEventArgs)
        {
            // On connect, runs the waiting search once; on disconnect, marks the search as pending
            // again so it resumes after the next reconnect.
            switch (pEventArgs.Action)
            {
                case Action.Connected:
                    if (!startSNMPSearchWhenServiceIsConnected) break;
                    startSNMPSearchWhenServiceIsConnected = false;
                    StartSnmpSearch();
                    break;

                case Action.Disconnected:
                    startSNMPSearchWhenServiceIsConnected = true;
                    break;
            }
        }
        #endregion

        #region EventHandler (SNMP)
        /// <summary>
        /// Gets all detected NetworkAdapters and reads out some variables
        /// </summary>
        /// <param name="pSender">SNMP NetworkAdapter</param>
        /// <param name="pEventArgs">OT result</param>
        private void OnSNMPSearchCompleted(object pSender, ErrorEventArgs pEventArgs)
        {
            // Removes itself first so that this step runs once per search, then starts the
            // per-adapter search of the collection.
            if (!(pSender is SimpleNetworkManagementProtocol)) return;

            snmpService.SNMP.SearchCompleted -= OnSNMPSearchCompleted;

            try
            {
                snmpService.SNMP.NetworkAdapters.SearchCompleted += OnNetworkAdaptersSearchCompleted;
                snmpService.SNMP.NetworkAdapters.Search();
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }


        /// <summary>
        /// Gets all detected NetworkAdapters and reads out some variables
        /// </summary>
        /// <param name="pSender">SNMP NetworkAdapter</param>
        /// <param name="pEventArgs">OT result</param>
        private void OnNetworkAdaptersSearchCompleted(object pSender, ErrorEventArgs pEventArgs)
        {
            var networkAdapter = (NetworkAdapterCollection)pSender;

            if (networkAdapter == null) return;

            try
            {
                // Restarts the read counter that OnNetworkAdapterSNMPVariablesValuesRead compares
                // with the adapter count.
                networkAdapter.SearchCompleted -= OnNetworkAdaptersSearchCompleted;
                snmpDevicesSearched = 0;
                duplicatePrimaryKey = false;

                // A found MAC already in the device list counts as two connections to the same
                // adapter, which is reported as Error; the base still connects.
                foreach (NetworkAdapter value in networkAdapter.Values)
                {
                    if (!snmpDeviceList.ContainsPrimaryKey(value.MACAddress)) continue;
                    duplicatePrimaryKey = true;
                    break;
                }
                //Two connections with the same MAC Address is not allowed.
                if (duplicatePrimaryKey)
                {
                    BootState = BootState.Error;
                    base.Connect();
                    return;
                }

                // With no adapters found, the base connects anyway and new adapters are picked up
                // later through OnNetworkAdaptersChanged.
                if (networkAdapter.Count == 0)
                {
                    ActivateSnmpNetworkChangedMonitoring();
                    base.Connect();
                    return;
                }

                // Every adapter is added by MAC and asked for its variables; each answer arrives
                // in OnNetworkAdapterSNMPVariablesValuesRead.
                foreach (NetworkAdapter value in networkAdapter.Values)
                {
                    snmpDeviceList.Add(value.MACAddress, value);
                    value.Variables.ValuesReadFiltered += OnNetworkAdapterSNMPVariablesValuesRead;
                    value.Variables.ReadFiltered(ListOfSNMPVariablesToRead);
                }
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// Gets info when a new network adapter is added to the SNMP network adapter collection.
        /// </summary>
        /// <param name="pSender">SNMP NetworkAdapter</param>
        /// <param name="pEventArgs">OT result</param>
        private void OnNetworkAdapterSearchCompleted(object pSender, ErrorEventArgs pEventArgs)
        {
            var networkAdapter = (NetworkAdapter)pSender;

            if (networkAdapter == null) return;

            try
            {
                if (snmpDeviceList.ContainsPrimaryKey(networkAdapter.MACAddress))
                {
                    duplicatePrimaryKey = true;
                    BootState = BootState.Error;
                    base.Connect();
                    return;
                }

                snmpDeviceList.Add(networkAdapter.MACAddress, networkAdapter);
                networkAdapter.SearchCompleted -= OnNetworkAdapterSearchCompleted;
                networkAdapter.Variables.ValuesReadFiltered += OnNetworkAdapterSNMPVariablesValuesRead;
                networkAdapter.Variables.ReadFiltered(ListOfSNMPVariablesToRead);
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
            }
        }

        /// <summary>
        /// Gets info when all relevant snmp network adapter variables are read
        /// </summary>
        /// <param name="pSender">SNMP NetworkAdapter variable</param>
        /// <param name="pEventArgs">OT result</param>
        private void OnNetworkAdapterSNMPVariablesValuesRead(object pSender, ErrorEventArgs pEventArgs)
        {
            try
            {
                // Removes the handler so that each adapter is checked once per read, then checks
                // the adapter that owns the collection.
                var variableCollection = pSender as SNMPVariableCollection;

                if (variableCollection == null) return;

                variableCollection.ValuesReadFiltered -= OnNetworkAdapterSNMPVariablesValuesRead;

                var networkAdapter = variableCollection.Parent as NetworkAdapter;

                CheckNetworkAdapter(networkAdapter);
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex, Statics.OutputLocation.None);
                BootState = BootState.Error;
            }
            finally
            {
                // The counter rises even when checking failed, so the final step still runs once
                // the last adapter answers. For example, with 3 adapters found the counter goes
                // 0→1→2→3, and the decision below runs on the third answer.
                snmpDevicesSearched++;
                if (snmpDevicesSearched == snmpService.SNMP.NetworkAdapters.Count)
                {
                    // If CPU was already connected - update BootInfo prior deregistering snmp since snmp is needed
                    if (IsConnected)
                    {
                        // When exactly one adapter is left, its MAC is taken so UpdateBootState
                        // can read it. If that read fails or gives Offline, SNMP is removed.
                        if (snmpDeviceList.Count == 1) macAddress = snmpDeviceList.ElementAt(0).Key;
                        if (!UpdateBootState(true) || BootState == BootState.Offline)
                        {
                            DeinitializeSnmpService();
                            GetMappedBootMode();
                        }
                    }

                    // Device is Error or DataProvider is connected to more than one PLC
                    if (BootState == BootState.Error)
                    {
                        if (duplicateSecondaryKey)
                        {
                            // Disconnects and removes every listed adapter, walking backwards so
                            // indices stay valid while the list shrinks.
                            for (int i = snmpDeviceList.Count - 1; i >= 0; i--)
                            {
                                var keyValue = snmpDeviceList.ElementAt(i);
                                if (keyValue.Value == null) continue;
                                keyValue.Value.Variables.Disconnect(true);
                                keyValue.Value.Disconnect(true);
                                snmpDeviceList.RemoveByPrimaryKey(keyValue.Value.MACAddress);
                            }

                            _targetType = String.Empty;
                            _targetRuntimeVersion = String.Empty;
                            // Setting the backing field to Undefined first makes the next
                            // assignment a real change, so BootModeChanged fires for Error even if
                            // the field already held Error.
                            bootState = BootState.Undefined;

                            BootState = BootState.Error;
                            base.Connect();
                        }
                    }
                    // Device is connected to one PLC only => connect CPU and activate monitoring
                    else if (snmpDeviceList.Count == 1)
                    {
                        DeactivateSnmpNetworkChangedMonitoring();
                        macAddress = snmpDeviceList.ElementAt(0).Key;
                        ActivateSnmpVariableMonitoring();
                        base.Connect();
                    }
                    // Device is connected to more than one PLC
                    else
                    {
                        ActivateSnmpNetworkChangedMonitoring();
                        base.Connect();
                    }
                }
            }
        }


        private void OnNetworkAdaptersChanged(object pSender, CollectionErrorEventArgs pEventArgs)
        {
            // Ignores events with no new items and events that arrive after monitoring was
            // switched off.
            if (pEventArgs == null || pEventArgs.NewItems.Count <= 0 || !snmpNetworkChangedEnabled) return;

            // Once the CPU is connected, watching stops after this batch of new adapters.
            if (IsConnected) DeactivateSnmpNetworkChangedMonitoring();

            try
            {
                // Each new item is an adapter key in the collection; its own search leads to
                // OnNetworkAdapterSearchCompleted.
                foreach (string item in pEventArgs.NewItems)
                {
                    var networkAdapter = snmpService.SNMP.NetworkAdapters[item];
                    networkAdapter.SearchCompleted += OnNetworkAdapterSearchCompleted;
                    networkAdapter.Search();
                }
            }
            catch (Exception ex)
            {
                Statics.TraceException(ex,Statics.OutputLocation.None);
            }
        }
        #endregion

        #region EventHandler (SNMP)

        /// <summary>
        /// Runs on each change of the polled boot-phase variable; a failed re-read, or a sender
        /// that is not a Variable, sets the state to Error.
        /// </summary>
        void OnArSNMPValueChanged(object pSender, VariableEventArgs pEventArgs)
        {
            if (pSender == null || !(pSender is Variable)) BootState = BootState.Error;
            else if (!UpdateBootState()) BootState = BootState.Error;
        }
        #endregion
    }
}
