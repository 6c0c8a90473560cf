/*
 * Keeps one shared connection to a controller CPU through a PVI Service: a lazily created
 * singleton owns the Service, a central Cpu and its AsConnection, and runs connect, change and
 * disconnect requests one at a time. ConnectCpu and DisconnectCpu turn requests into Command
 * values; ExecuteCommand runs one at once when idle and queues the rest, and the Service and Cpu
 * event handlers finish the current command and start the next. On an automatic line, an ANSL
 * connection that fails or reaches a runtime below MinimalANSLVersion is retried over INA, and a
 * failed INA retry switches back to ANSL. The static setters only take effect if called before the
 * instance is created, because the constructor configures and connects the service. Teardown is
 * asynchronous: the CPU disconnects first, then the service, and the singleton is cleared in the
 * service's Disconnected handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using VALVINOR.AN.PviServices;
using VALVINOR.TechnologyGuarding.Utility.Interop;
using VALVINOR.TechnologyGuarding.Utility.Logging;
using VALVINOR.TechnologyGuarding.Utility.Properties;
using VALVINOR.TechnologyGuarding.Utility.Versions;

namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
	public class OnlineCommunication
	{
		/// <summary>
		/// Tick count suffix keeps the name distinct between process runs; the constructor logs it.
		/// </summary>
		public static readonly string PviLineName = "AS_Line_" + Environment.TickCount;

		/// <summary>
		/// Runtimes ordered below this version are moved from ANSL to INA by the fallback logic.
		/// </summary>
		internal static readonly ARVersion MinimalANSLVersion = new ARVersion("A4.08");

		/// <summary>
		/// Created by GetOnlineCommunication and set back to null by OnServiceDisconnected during
		/// teardown, so a later call builds a fresh instance.
		/// </summary>
		private static OnlineCommunication instance;

		private Service onlineService;
		private Cpu onlineCpu;
		/// <summary>
		/// Holds only the most recent partner created by GetPartnerCpu; each call overwrites it.
		/// </summary>
		private Cpu partnerCpu;
		private AsConnection onlineConnection;

		private VALVINOR.TechnologyGuarding.Utility.Logging.Logger onlineLogger;
		/// <summary>
		/// Incremented under partnerCpuLock so every partner Cpu gets a distinct name.
		/// </summary>
		private int partnerCpuCounter;
        
		private SnmpCommunication _snmpCommunication;
        
		private const int SnmpTimeout = 0;
		private const string SNMPCpuName = "SNMP_Cpu";
		private const int ErrorChangeConnectionToSameConnection = 4804;

		/// <summary>
		/// Set when teardown has started; the Disconnected handlers of the CPU and the service
		/// check it to continue tearing down instead of just reporting.
		/// </summary>
		private bool _doDeinizialize;
		/// <summary>
		/// Guards the CPU event subscriptions so ConnectCpu adds them once; FinalDisconnectCpu
		/// clears it after removing them.
		/// </summary>
		private bool _onceConnected;

		private object partnerCpuLock = new object();

		public ConParams conParams;
		/// <summary>
		/// Records what the CPU is waiting for, so the Connected handler can tell a requested
		/// connect from an unexpected one, and QueueCommand can turn a connect into a change.
		/// </summary>
		private EventState cpuState;
		/// <summary>
		/// The command in progress; None means idle, which ExecuteCommand needs before it will run
		/// a new command instead of queuing it.
		/// </summary>
		private Command actualCommand;
		/// <summary>
		/// FIFO of pending commands, drained by ExecuteNextCommand when the current one finishes.
		/// </summary>
		private List<Command> commandQueue;

		/// <summary>
		/// Static so SetRemoteParameters can be called before the instance exists;
		/// InitializeService reads it when connecting the service.
		/// </summary>
		private static RemoteParams _remoteParams = new RemoteParams("", 0);
		public event BootModeEventHandler SNMP_BootModeChanged;
		public event EventHandler<PviEventArgs> ModuleDownloadReady;
		public event EventHandler<ModuleEventArgs> ModuleDownloadProgress;
		public event EventHandler<PviEventArgs> ConnectionReady;
		public event EventHandler ConnectionChangedToSameConnection;

		/// <summary>
		/// Per-instance names include the tick count at field initialization, so a re-created
		/// singleton uses new object names.
		/// </summary>
		private readonly string _serviceName = "AS_Service_" + Environment.TickCount;
		private readonly string _cpuName = "ASCpuObject_" + Environment.TickCount;
		private static int _processTimeout;
		private static bool _processTimeoutSet;
		private static int _timeout;
		private static bool _timeoutSet;
		private static int _retryTimeout;
		private static bool _retryTimeoutSet;
		private static int _messageLimitation;
		private static bool _messageLimitationSet;
		private static bool _isRemoteConnection;
		private bool useSnmp;
		private bool snmpInitialized;

		/// <summary>
		/// Changes only later calls; the SNMP helper object is created once, on the first
		/// ConnectCpu, using the value at that moment.
		/// </summary>
		public bool UseSnmp
		{
			set { useSnmp = value; }
		}

		private bool IsConnectionSetToAnsl
		{
			get { return onlineCpu != null && onlineCpu.Connection != null && onlineCpu.Connection.DeviceType == DeviceType.ANSL; }
		}

		private bool IsConnectionSetToIna
		{
			get { return onlineCpu != null && onlineCpu.Connection != null && onlineCpu.Connection.DeviceType == DeviceType.INA; }
		}

		/// <summary>
		/// Unlike the two properties above, this asks the Cpu itself and is false when no CPU
		/// object exists.
		/// </summary>
		public bool IsCpuConnectedOverAnsl
		{
			get { return onlineCpu == null ? false : onlineCpu.IsConnectedOverAnsl(); }
		}

		public bool IsRemoteConnection
		{
			get { return _isRemoteConnection; }
		}

		public static bool IsInitialized { get { return instance != null; } }

		public static OnlineCommunication GetOnlineCommunication()
		{
			// Not synchronized; concurrent first calls could each construct an instance.
			return instance ?? (instance = new OnlineCommunication());
		}

		private OnlineCommunication()
		{
			// SNMP is on unless pg.ini beside the executable disables it.
			useSnmp = !SnmpDeactivatedViaIniFile();
			onlineLogger = VALVINOR.TechnologyGuarding.Utility.Logging.Logger.GetLogger("BR.AN.Diagnostics.OnlineCommunication");
			onlineLogger.Write("", LoggingType.Information);
			onlineLogger.Write("Constructor", LoggingType.Debug);
			onlineLogger.Write("Using LineName: " + PviLineName, LoggingType.Information);
            
			_onceConnected = false;
			_doDeinizialize = false;

			conParams = new ConParams("", "", "", PviLine.INA);
			cpuState = EventState.None;
			actualCommand = Command.None;
			commandQueue = new List<Command>();

			// Starts the service connection; commands issued before it completes are queued and
			// run from OnServiceConnected.
			InitializeService();
		}

		~OnlineCommunication()
		{
			onlineLogger.Write("Destructor", LoggingType.Debug);
			// Skips Dispose once teardown has already cleared the singleton.
			if (instance != null)
				Dispose();
		}

		public void Dispose()
		{
			// May return early while the CPU is still connected; the rest of teardown then runs
			// from OnCpuDisconnected.
			DeinitializeService();
			DeinitializeSnmp();
			GC.SuppressFinalize(this);
		}

		private void InitializeService()
		{
			if (onlineService == null)
			{
				onlineService = new Service(_serviceName) { Language = Resources.Language, LogicalObjectsUsage = LogicalObjectsUsage.Disallowed };
				onlineService.Error += OnError;
				onlineService.Connected += OnServiceConnected;
				onlineService.Disconnected += OnServiceDisconnected;
			}
			// Marks the state only while the service is not yet connected; OnServiceConnected
			// later resets it through ExecuteNextCommand.
			if (!onlineService.IsConnected)
				cpuState = EventState.ConnectingService;

			// Timeout settings must be applied before Connect, which is why the static setters
			// only matter before construction.
			ConfigureServiceObjectBeforeConnect();
			if (IsRemoteConnection)
				onlineService.Connect(_remoteParams.RemoteAddress, _remoteParams.PortNumber);
			else
				onlineService.Connect();

			if (onlineCpu == null)
				InitializeCpu();

			if (onlineConnection == null)
				onlineConnection = new AsConnection(onlineCpu);
		}

		/// <summary>
		/// Copies only values whose setter was called, so unset ones keep the Service defaults.
		/// </summary>
		private void ConfigureServiceObjectBeforeConnect()
		{
			if (_processTimeoutSet)
				onlineService.ProcessTimeout = _processTimeout;
			if (_timeoutSet)
				onlineService.Timeout = _timeout;
			if (_retryTimeoutSet)
				onlineService.RetryTime = _retryTimeout;
			if (_messageLimitationSet)
				onlineService.MessageLimitation = _messageLimitation;
		}

		public ArrayList GetLoggerCollection()
		{
			return onlineService.LoggerCollections;
		}

		public void ResetLoggerCollection()
		{
			onlineService.LoggerCollections.Clear();
		}

		/// <summary>
		/// Two-stage teardown: with a live CPU connection it sets _doDeinizialize, disconnects and
		/// returns; OnCpuDisconnected then disposes the CPU and calls this again, which now reaches
		/// the service branch and disconnects the service, finished by OnServiceDisconnected.
		/// </summary>
		private void DeinitializeService()
		{
			if (onlineCpu != null)
			{
				if (onlineCpu.HasPVIConnection)
				{
					_doDeinizialize = true;
					onlineCpu.Disconnect();
					return;
				}
				DisposeCpu();
			}
			if (onlineService != null)
			{
				onlineConnection = null;
				_doDeinizialize = true;
				onlineService.Disconnect();
			}
		}

		public LoggerEntryCollection GetLoggerEntries()
		{
			return onlineService.LoggerEntries;
		}

		/// <summary>
		/// Clears the service entries and then those of every logger on the central CPU.
		/// </summary>
		public void ResetLoggerEntries()
		{
			onlineService.LoggerEntries.Clear();
			foreach (VALVINOR.AN.PviServices.Logger logger in onlineCpu.Loggers)
			{
				logger.LoggerEntries.Clear();
			}
		}

		public void RemoveArchiveFromService(string modulePath)
		{
			onlineService.RemoveArchive(modulePath);
		}

		private void InitializeSnmp()
		{
			if (!useSnmp)
				return;
			_snmpCommunication = new SnmpCommunication();
		}

		private void ConnectSnmpCpu()
		{
			if (!useSnmp)
				return;
			RemoveSnmpCpu();
			// RemoveSnmpCpu first drops any earlier SNMP CPU and its handler, so repeated connects
			// don't stack BootModeChanged subscriptions.
			_snmpCommunication.ConnectCpu(onlineService, SNMPCpuName, conParams, SnmpTimeout);
			_snmpCommunication.BootModeChanged += OnBootModeChanged;
		}

		private void RemoveSnmpCpu()
		{
			if (!useSnmp)
				return;
			_snmpCommunication.BootModeChanged -= OnBootModeChanged;
			_snmpCommunication.RemoveCpu();
		}

		/// <summary>
		/// Safe to call when SNMP was never set up, as _snmpCommunication stays null then.
		/// </summary>
		private void DeinitializeSnmp()
		{
			if (_snmpCommunication == null)
				return;
			RemoveSnmpCpu();
			_snmpCommunication = null;
		}

		public static void SetRemoteParameters(string strRemoteAddress, int nPortNumber)
		{
			_remoteParams.RemoteAddress = strRemoteAddress;
			_remoteParams.PortNumber = nPortNumber;
			// An empty or null address selects a local service connection.
			_isRemoteConnection = !string.IsNullOrEmpty(strRemoteAddress);
		}

		public static string GetRemoteAddress()
		{
			return _remoteParams.RemoteAddress;
		}

		public static void SetProcessTimeout(int processTimeout)
		{
			_processTimeout = processTimeout;
			_processTimeoutSet = true;
		}

		public static void SetTimeout(int timeout)
		{
			_timeout = timeout;
			_timeoutSet = true;
		}

		public static void SetRetryTimeout(int retryTime)
		{
			_retryTimeout = retryTime;
			_retryTimeoutSet = true;
		}

		public static void SetMessageLimitation(int messageLimitation)
		{
			_messageLimitation = messageLimitation;
			_messageLimitationSet = true;
		}

		public Cpu GetPartnerCpu(string connectionIdentifier)
		{
			return GetPartnerCpu(connectionIdentifier, "");
		}

		/// <summary>
		/// Creates and connects an extra Cpu that uses the central CPU's parameters with the target
		/// address swapped; the lock keeps the counter and the partnerCpu field consistent across
		/// threads.
		/// </summary>
		public Cpu GetPartnerCpu(string connectionIdentifier, string optNamePostfix)
		{
			lock (partnerCpuLock)
			{
				if (onlineCpu == null)
					return null;

				// Example: the third call with postfix "B" yields _cpuName + "Partner3B".
				string newCpuName = _cpuName + "Partner" + ++partnerCpuCounter + optNamePostfix;
				partnerCpu = new Cpu(onlineService, newCpuName);
				partnerCpu.ApplicationModuleFilter = "*";

				string partnerParam = conParams.connectionParam;
				// Replaces the whole /IP= token up to the next space, e.g. "/IP=a /PT=1" with
				// identifier "b" becomes "/IP=b /PT=1"; if there is no /IP= token the /DAIP= token
				// is replaced instead, and if neither exists the string is unchanged.
				Regex ipRegex = new Regex(@"/IP=[^ ]*");
				if (ipRegex.IsMatch(partnerParam))
				{
					partnerParam = ipRegex.Replace(partnerParam, "/IP=" + connectionIdentifier);
				}
				else
				{
					ipRegex = new Regex(@"/DAIP=[^ ]*");
					partnerParam = ipRegex.Replace(partnerParam, "/DAIP=" + connectionIdentifier);
				}

				var partnerConParams = new ConParams(conParams.deviceName, conParams.deviceParam, partnerParam, conParams.line);
				var newConnection = new AsConnection(onlineCpu);
				newConnection.SetConnectionParameter(partnerConParams, newCpuName);
				partnerCpu.Connection = newConnection;

				var waitHandle = new AutoResetEvent(false);

				onlineLogger.Write("GetPartnerCpu(): " + partnerCpu.Connection, LoggingType.Debug);

				// Subscribed before Connect so a Connected event raised quickly is not missed.
				partnerCpu.Connected += delegate
				{
					waitHandle.Set();
				};
                
				partnerCpu.Connect();
				// WaitOne has no timeout, so the caller blocks, holding the lock, until the
				// partner reports Connected; an error result still sets the handle, since the
				// Connected event fires either way.
				waitHandle.WaitOne();
				return partnerCpu;
			}
		}

		public void ReleasePartnerCpu(Cpu pPartnerCpu)
		{
			if (pPartnerCpu == null)
				return;

			// Child objects are disconnected before the CPU itself, and Dispose runs even when no
			// connection exists.
			if (pPartnerCpu.HasPVIConnection)
			{
				pPartnerCpu.DisconnectChildObjects();
				pPartnerCpu.Disconnect();
			}
			pPartnerCpu.Dispose();
		}

		public Cpu GetCentralCpu()
		{
			return onlineCpu;
		}

		private void InitializeCpu()
		{
			onlineCpu = new Cpu(onlineService, _cpuName);
			onlineCpu.ApplicationModuleFilter = "*";
			onlineCpu.Connection = new AsConnection(onlineCpu);
		}

		/// <summary>
		/// Derives the line from flags in the connection string before connecting; the flags it
		/// recognizes are removed from the string passed on.
		/// </summary>
		public Cpu ConnectCpu(string pDeviceName, string pDeviceParam, string pConnectionParam)
		{
			PviLine line = GetLineToConnect(pDeviceParam, ref pConnectionParam);
			return ConnectCpu(pDeviceName, pDeviceParam, pConnectionParam, line);
		}

		/// <summary>
		/// Explicit "/INA=1" or "/INA=0" wins and is stripped from the string; a loopback /DAIP,
		/// /DA= or /CN forces INA but stays in the string; anything else leaves the line automatic.
		/// Example: "/IP=a /INA=0" returns ANSL and leaves "/IP=a ".
		/// </summary>
		public PviLine GetLineToConnect(string pDeviceName, ref string pConnectionParam)
		{
			var line = PviLine.Automatic_ANSL_INA;

			if (pConnectionParam.Contains("/INA=1"))
			{
				pConnectionParam = pConnectionParam.Replace("/INA=1", "");
				line = PviLine.INA;
			}
			else if (pConnectionParam.Contains("/INA=0"))
			{
				pConnectionParam = pConnectionParam.Replace("/INA=0", "");
				line = PviLine.ANSL;
			}
			else if (pConnectionParam.Contains("/DAIP=127.0.0.1") || pConnectionParam.Contains("/DA=") || pConnectionParam.Contains("/CN"))
			{
				line = PviLine.INA;
			}
			return line;
		}

		public Cpu ConnectCpu(string pDeviceName, string pDeviceParam, string pConnectionParam, PviLine line)
		{
			onlineLogger.Write("ConnectCpu() Start - Line=" + line.ToString(), LoggingType.Debug);

			// The SNMP helper is created lazily on the first connect request only.
			if (!snmpInitialized)
			{
				InitializeSnmp();
				snmpInitialized = true;
			}
            
			if (line == PviLine.ANSL || line == PviLine.Automatic_ANSL_INA)
			{
				// ANSL and automatic connections are expected to carry a /PT= port; its absence is
				// only logged.
				if (!pConnectionParam.Contains("/PT="))
				{
					onlineLogger.Write("Warning: No PT Parameter in ANSL-Connection-String " + pConnectionParam,
						LoggingType.Error);
				}
			}

			if (onlineCpu == null)
				InitializeCpu();

			// A single field, so every queued connect or change executes with the most recent
			// parameters, not the ones in effect when it was queued.
			conParams = new ConParams(pDeviceName, pDeviceParam, pConnectionParam, line);
			ExecuteCommand(CreateCommandForConnect(line));
			return onlineCpu;
		}

		/// <summary>
		/// Picks connect when the CPU has no PVI connection yet and change otherwise, keeping the
		/// INA fallback flag for automatic lines.
		/// </summary>
		private Command CreateCommandForConnect(PviLine line)
		{
			if (line == PviLine.Automatic_ANSL_INA)
			{
				if (!onlineCpu.HasPVIConnection)
					return Command.DoConnectWithINAFallback;
				else
					return Command.DoChangeWithINAFallback;
			}
			if (!onlineCpu.HasPVIConnection)
				return Command.DoConnect;
			else
				return Command.DoChange;
		}

		private void ConnectCpu()
		{
			if (!_onceConnected)
			{
				onlineCpu.Connected += OnCpuConnected;
				onlineCpu.Disconnected += OnCpuDisconnected;
				onlineCpu.Error += OnError;
				onlineCpu.ConnectionChanged += OnConnectionChanged;
				_onceConnected = true;
				onlineLogger.Write("CPU Events connected", LoggingType.Debug);
			}
            
			// Applies the parameters from the latest ConnectCpu call; completion arrives in
			// OnCpuConnected while cpuState is Connecting.
			onlineConnection.SetConnectionParameter(conParams, _cpuName);
			onlineCpu.Connection = onlineConnection;

			onlineLogger.Write("ConnectCpu(): " + onlineCpu.Connection, LoggingType.Debug);
			
			cpuState = EventState.Connecting;
			
			onlineCpu.Connect();
            
			ConnectSnmpCpu();
		}

		/// <summary>
		/// A request with no active connection is ignored rather than queued.
		/// </summary>
		public void DisconnectCpu()
		{
			if (onlineCpu.HasPVIConnection)
				ExecuteCommand(Command.DoDisconnect);
		}

		/// <summary>
		/// Removing and re-adding Disconnected leaves exactly one subscription, which
		/// OnCpuDisconnected needs to complete the disconnect; clearing _onceConnected lets the
		/// next connect re-subscribe the other events.
		/// </summary>
		private void FinalDisconnectCpu()
		{
			onlineLogger.Write("DisconnectCpu()", LoggingType.Debug);
			RemoveSnmpCpu();
			onlineCpu.Connected -= OnCpuConnected;
			onlineCpu.Error -= OnError;
			onlineCpu.ConnectionChanged -= OnConnectionChanged;
			_onceConnected = false;
			onlineCpu.Disconnected -= OnCpuDisconnected;
			onlineCpu.Disconnected += OnCpuDisconnected;

			cpuState = EventState.Disconnecting;
			_remoteParams = new RemoteParams("", 0);
			onlineCpu.DisconnectChildObjects();
			onlineCpu.Disconnect(false);
		}

		/// <summary>
		/// A zero result means the change is under way and finishes in OnConnectionChanged; 4804 is
		/// handled as already connected by calling Connected directly with a zero error code; any
		/// other result moves on to the next queued command without raising ConnectionReady.
		/// </summary>
		private void ChangeConnection()
		{
			string change = $"ChangeConnection {Environment.NewLine}\t FROM: \t{onlineCpu.Connection}\t ANSL: {onlineConnection.UseAnsl}";
			onlineConnection.ChangeConnectionParameter(conParams);
			onlineCpu.Connection = onlineConnection;
			onlineLogger.Write(change + $"{Environment.NewLine}\t TO: \t{onlineCpu.Connection}\t ANSL: {conParams.UseAnsl}", LoggingType.Debug);

			cpuState = EventState.Changing;
			int result = onlineCpu.ChangeConnection();
			if (result == 0)
			{
				ConnectSnmpCpu();
				return;
			}
			if (result == ErrorChangeConnectionToSameConnection)
			{
				onlineLogger.Write("Change Connection called for same Connection (ErrorCode 4804)", LoggingType.Information);
				if (ConnectionChangedToSameConnection != null)
					ConnectionChangedToSameConnection.Invoke(this, new EventArgs());
				Connected(new PviEventArgs("", "", 0, "", VALVINOR.AN.PviServices.Action.ChangeConnection));
			}
			else
			{
				onlineLogger.Write("ChangeConnection() returned ErrorCode: ", result.ToString(), LoggingType.Debug);
				ExecuteNextCommand();
			}
		}

		/// <summary>
		/// Drops all pending work along with the CPU, so a queued command never runs against a
		/// disposed object.
		/// </summary>
		private void DisposeCpu()
		{
			onlineCpu.Disconnected -= OnCpuDisconnected;
			onlineCpu.Dispose();
			_doDeinizialize = false;
			onlineCpu = null;
			actualCommand = Command.None;
			commandQueue.Clear();
		}

		/// <summary>
		/// Runs the command immediately only if nothing is in progress and the service is
		/// connected; otherwise it waits in the queue.
		/// </summary>
		private void ExecuteCommand(Command command)
		{
			if (actualCommand == Command.None && onlineService.IsConnected)
			{
				actualCommand = command;
				ExecuteActualCommand();
			}
			else
				QueueCommand(command);
		}

		private void QueueCommand(Command command)
		{
			// A second disconnect while one is running is dropped.
			if (command == Command.DoDisconnect && actualCommand == Command.DoDisconnect)
				return;

			onlineLogger.Write("QueueCommand " + command + " cause state is " + cpuState.ToString() + " and actual command is " + actualCommand,
				LoggingType.Debug);

			// While a connect or change is in flight the CPU will already have a connection, so a
			// queued connect becomes a change; the change cases still fall back to ConnectCpu if
			// no connection exists when they run.
			if (command == Command.DoConnect && (cpuState == EventState.Changing || cpuState == EventState.Connecting))
			{
				commandQueue.Add(Command.DoChange);
			}
			else if (command == Command.DoConnectWithINAFallback && (cpuState == EventState.Changing || cpuState == EventState.Connecting))
			{
				commandQueue.Add(Command.DoChangeWithINAFallback);
			}
			else
			{
				commandQueue.Add(command);
			}
			onlineLogger.Write(commandQueue.Aggregate("CommandQueue Sequence: ", (current, comm) => current + comm + " - "), LoggingType.Debug);
		}

		/// <summary>
		/// Sets the command directly, bypassing the queue, because it continues the current connect
		/// rather than starting a new request.
		/// </summary>
		private void ExecuteInaFallbackCommand()
		{
			actualCommand = Command.DoChangeINAFallback;
			ExecuteActualCommand();
		}

		private void ExecuteAnslConnectCommand()
		{
			actualCommand = Command.DoChangeANSL;
			ExecuteActualCommand();
		}

		private void ExecuteActualCommand()
		{
			if (actualCommand == Command.None)
				return;

			onlineLogger.Write("ExecuteActualCommand: " + actualCommand, LoggingType.Debug);
			onlineLogger.Write(commandQueue.Aggregate("CommandQueue Sequence: ", (current, comm) => current + comm + " - "), LoggingType.Debug);

			switch (actualCommand)
			{
				case Command.DoConnect:
				case Command.DoConnectWithINAFallback:
					ConnectCpu();
					break;
				case Command.DoDisconnect:
					FinalDisconnectCpu();
					break;
				case Command.DoChange:
				case Command.DoChangeWithINAFallback:
					// A change with no live connection is carried out as a plain connect.
					if (onlineCpu.HasPVIConnection)
						ChangeConnection();
					else
						ConnectCpu();
					break;
				case Command.DoChangeINAFallback:
					// Both fallback cases edit the current conParams in place before changing
					// connection, so later commands also use the new line.
					conParams.line = PviLine.INA;
					onlineLogger.Write("Retry ChangeConnection with INA!", LoggingType.Debug);
					ChangeConnection();
					break;
				case Command.DoChangeANSL:
					conParams.line = PviLine.ANSL;
					onlineLogger.Write("Fallback-Connection to INA failed. Change back to ANSL again!", LoggingType.Debug);
					ChangeConnection();
					break;
			}
		}

		/// <summary>
		/// Each completion path ends here; it resets cpuState and runs the next queued command.
		/// Exceptions are swallowed, which can leave actualCommand set to the dequeued command.
		/// </summary>
		private void ExecuteNextCommand()
		{
			try
			{
				cpuState = EventState.None;
				if (commandQueue.Count == 0)
				{
					actualCommand = Command.None;
				}
				else
				{
					actualCommand = commandQueue.First();
					commandQueue.RemoveAt(0);
					RemoveMultipleChangedCommandesFromQueue();
					ExecuteActualCommand();
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Since all commands share the latest conParams, change commands directly behind a connect
		/// or change would repeat the same target. Example: queue [DoChange, DoChange,
		/// DoDisconnect, DoChange] dequeues DoChange and leaves [DoDisconnect, DoChange].
		/// </summary>
		private void RemoveMultipleChangedCommandesFromQueue()
		{
			if (actualCommand == Command.DoChange || actualCommand == Command.DoChangeWithINAFallback || actualCommand == Command.DoConnect || actualCommand == Command.DoConnectWithINAFallback)
			{
				while (commandQueue.Count > 0 && (commandQueue.First() == Command.DoChange || commandQueue.First() == Command.DoChangeWithINAFallback))
					commandQueue.RemoveAt(0);
			}
		}
		#region Service Eventhandler

		public string GetCpuName()
		{
			return _cpuName;
		}

		public string GetPviVersion()
		{
			if (onlineService == null)
				return string.Empty;
			var versions = new Hashtable();
			onlineService.GetPVIVersionInfo(ref versions);
			// The version table is keyed by component name; only the setup entry is returned, or
			// an empty string if it is absent.
			if (versions.ContainsKey("§PVI Setup§"))
				return versions["§PVI Setup§"] as string;
			return string.Empty;
		}

		public void DownloadModule(string name, string path, MemoryType targetMemory, InstallMode installMode)
		{
			// Returns silently when there is no connected CPU.
			if (onlineService == null || onlineCpu == null || !onlineCpu.IsConnected)
				return;
			Module module = onlineCpu.Modules[name];
			if (module == null)
				module = new Module(onlineCpu, name);
			// Handlers are removed again in module_Downloaded, so repeated downloads of the same
			// module don't stack them.
			module.Downloaded += module_Downloaded;
			module.DownloadProgress += module_DownloadProgress;
			onlineLogger.Write("Start Module Download: " + name, LoggingType.Debug);
			module.Download(targetMemory, installMode, path);
		}

		private void module_Downloaded(object sender, PviEventArgs e)
		{
			var module = sender as Module;
			if (module == null)
				return;
			onlineLogger.Write("Module Download ready:  " + module.Name, LoggingType.Debug);
			module.Downloaded -= module_Downloaded;
			module.DownloadProgress -= module_DownloadProgress;
			if (ModuleDownloadReady != null)
				ModuleDownloadReady.Invoke(this, e);
		}

		private void module_DownloadProgress(object sender, ModuleEventArgs e)
		{
			if (!(sender is Module))
				return;
			if (ModuleDownloadProgress != null)
				ModuleDownloadProgress.Invoke(this, e);
		}

		public void CancelDownload(string name)
		{
			Module module = onlineCpu.Modules[name];
			if (module == null)
				return;

			onlineLogger.Write("Cancel Module  Download: " + name, LoggingType.Debug);
			module.Cancel();
		}

		private void OnServiceConnected(object sender, PviEventArgs eventArgs)
		{
			onlineLogger.Write("Service CONNECTED ->" + eventArgs.Action.ToString() + " Fehler: " + eventArgs.ErrorCode, LoggingType.Information);
			// Starts any commands that were queued while the service was connecting.
			ExecuteNextCommand();
		}

		private void OnServiceDisconnected(object sender, PviEventArgs eventArgs)
		{
			onlineLogger.Write("Service DISCONNECTED ->" + eventArgs.Action.ToString() + " Fehler: " + eventArgs.ErrorCode, LoggingType.Information);
			// A disconnect outside teardown is only logged; during teardown the service is
			// disposed and the singleton cleared so a later GetOnlineCommunication starts fresh.
			if (!_doDeinizialize)
				return;
			onlineService.Dispose();
			onlineService.Error -= OnError;
			onlineService.Connected -= OnServiceConnected;
			onlineService.Disconnected -= OnServiceDisconnected;
			onlineService = null;
			instance = null;
			_doDeinizialize = false;
		}

		#endregion

		#region Cpu Eventhandler

		private void OnCpuConnected(object sender, PviEventArgs eventArgs)
		{
			WriteLoggerEntry(sender, eventArgs, "CONNECTED");
			// A Connected event while Changing or Disconnecting is only logged.
			if (cpuState == EventState.Connecting)
				Connected(eventArgs);
			else if (cpuState == EventState.None)
				ConnectedUnexpected(eventArgs);
		}

		private void ConnectedUnexpected(PviEventArgs eventArgs)
		{
			// Handles a connect that no command started, such as one while idle, by still checking
			// the runtime version so an old ANSL runtime is moved to INA.
			if (eventArgs.ErrorCode == 0 && IsConnectionSetToAnsl && !AnslConnectionIsOkay())
			{
				ExecuteInaFallbackCommand();
			}
			else
			{
				RaiseConnectionReadyEvent(eventArgs);
			}
		}

		private void WriteLoggerEntry(object sender, PviEventArgs eventArgs, string action)
		{
			try
			{
				// The cast and the Connection access may throw for an unexpected sender, so
				// logging failures are ignored.
				Connection connection = ((Cpu)sender).Connection;
				onlineLogger.Write("Cpu " + action + " ->" + eventArgs.Action.ToString() + " : " + connection.Device + " Fehler: " + eventArgs.ErrorCode, LoggingType.Information);
			}
			catch
			{
				// ignored
			}
		}

		private void Connected(PviEventArgs args)
		{
			var executeINAFallback = false;
			var executeExecuteAnslConnect = false;

			// With fallback enabled, an ANSL connection that failed or reached an old runtime is
			// retried over INA; if the INA retry itself fails, ANSL is restored. Either way the
			// current command stays active until that retry completes.
			if ((actualCommand == Command.DoChangeWithINAFallback || actualCommand == Command.DoConnectWithINAFallback) && IsConnectionSetToAnsl
			  && (args.ErrorCode != 0 || !AnslConnectionIsOkay()))
			{
				executeINAFallback = true;
			}
			else if (actualCommand == Command.DoChangeINAFallback && args.ErrorCode != 0 && IsConnectionSetToIna)
			{
				executeExecuteAnslConnect = true;
			}

			if (executeINAFallback)
				ExecuteInaFallbackCommand();
			else if (executeExecuteAnslConnect)
				ExecuteAnslConnectCommand();
			else
			{
				RaiseConnectionReadyEvent(args);
				ExecuteNextCommand();
			}
		}

		private void RaiseConnectionReadyEvent(PviEventArgs args)
		{
			// Raised with the central Cpu as sender, also for disconnects and unexpected connects.
			if (ConnectionReady != null)
				ConnectionReady.Invoke(onlineCpu, args);
		}

		private bool AnslConnectionIsOkay()
		{
			var runtimeVersion = onlineCpu.RuntimeVersion;
			// An empty runtime version is treated as acceptable, so no fallback happens when it is
			// unknown.
			if (string.IsNullOrEmpty(runtimeVersion))
				return true;
			var version = new ARVersion(runtimeVersion);
			if (version < MinimalANSLVersion)
			{
				onlineLogger.Write("Connected to CPU with AR-Version: " + version + ". -> Change to INA", LoggingType.Debug);
				return false;
			}
			return true;
		}

		private void OnCpuDisconnected(object sender, PviEventArgs eventArgs)
		{
			onlineLogger.Write("Cpu DISCONNECTED ->" + eventArgs.Action.ToString() + ": " + ((Cpu)sender).Connection.TcpIp + " Fehler: " +
				eventArgs.ErrorCode, LoggingType.Information);
			// Subscribers hear about disconnects through the same ConnectionReady event.
			RaiseConnectionReadyEvent(eventArgs);

			// Only a disconnect started by FinalDisconnectCpu finishes a command; with an empty
			// queue the parameters are reset so the next connect starts from empty settings.
			if (cpuState == EventState.Disconnecting)
			{
				onlineCpu.Disconnected -= OnCpuDisconnected;
				if (commandQueue.Count != 0)
					ExecuteNextCommand();
				else
				{
					cpuState = EventState.None;
					actualCommand = Command.None;
					var conParamsNew = new ConParams("", "", "", PviLine.INA);
					onlineConnection.SetConnectionParameter(conParamsNew, "");
					conParams = conParamsNew;
					_remoteParams = new RemoteParams("", 0);
				}
			}
			// Teardown path: dispose the CPU, then call DeinitializeService again, which now
			// proceeds to disconnect the service.
			if (_doDeinizialize)
			{
				DisposeCpu();
				DeinitializeService();
			}
		}

		private void OnConnectionChanged(object sender, PviEventArgs eventArgs)
		{
			WriteLoggerEntry(sender, eventArgs, "CHANGED");
			// Logger entries gathered from the previous connection are discarded before the change
			// is reported.
			ResetLoggerEntries();
			ResetLoggerCollection();
			Connected(eventArgs);
		}

		private void OnBootModeChanged(object pSender, BootModeEventArgs pEventArgs)
		{
			if (pEventArgs == null)
				return;
			onlineLogger.Write("BOOTMODE CHANGED " + pEventArgs.BootState.ToString() + " Fehler: " + pEventArgs.ErrorCode, LoggingType.Information);
			if (SNMP_BootModeChanged != null)
				SNMP_BootModeChanged.Invoke(this, pEventArgs);
		}

		private void OnError(object sender, PviEventArgs eventArgs)
		{
			onlineLogger.Write("ERROR..." + sender + "(" + eventArgs.Name + "/" + eventArgs.Address + "/" + eventArgs.Action + ") -> " + eventArgs.ErrorText + "(" + eventArgs.ErrorCode + ")", LoggingType.Error);
			Trace.WriteLine("[OnlineCommunication] " + "ERROR: (" + sender + ") ... " + eventArgs.ErrorText);
		}

		#endregion

		/// <summary>
		/// Reads key Snmp in section Communication of pg.ini beside the executable, with a default
		/// of 1; only a value of 0 disables SNMP, and a missing file or any exception leaves it
		/// enabled.
		/// </summary>
		private static bool SnmpDeactivatedViaIniFile()
		{
			try
			{
				var fileInfo = new FileInfo(Application.ExecutablePath);
				var configPath = string.Format(@"{0}\pg.ini", fileInfo.DirectoryName);
				if (!File.Exists(configPath))
					return false;
				return IniFile.GetIntValue(configPath, "Communication", "Snmp", 1) == 0;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Connect and change variants with INA fallback come from automatic lines;
		/// DoChangeINAFallback and DoChangeANSL are set only internally as retry steps and never
		/// queued.
		/// </summary>
		private enum Command
		{
			None,
			DoConnect,
			DoConnectWithINAFallback,
			DoChange,
			DoChangeWithINAFallback,
			DoChangeINAFallback,
			DoChangeANSL,
			DoDisconnect,
		}

		/// <summary>
		/// ConnectingService is set while the service connects; the other states mark which CPU
		/// operation's completion event is awaited.
		/// </summary>
		private enum EventState
		{
			None,
			Connecting,
			Disconnecting,
			Changing,
			ConnectingService,
		}
	}
}
