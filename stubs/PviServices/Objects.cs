// STAND-IN: the controller communication SDK: the process objects (see Simulation.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace VALVINOR.AN.PviServices
{
    /// <summary>
    /// A process object: connects asynchronously and reports the result through Connected (and Error).
    /// </summary>
    public abstract class Base
    {
        protected Base(Service service, string name)
        {
            Service = service ?? this as Service;
            Name = name;
        }

        public string Name { get; private set; }

        public Service Service { get; private set; }

        public bool IsConnected { get; protected set; }

        /// <summary>Whether the object is linked to the controller: from Connect until a disconnect.</summary>
        public bool HasPVIConnection { get; private set; }

        public int ErrorCode { get; protected set; }

        public string ErrorText { get; protected set; }

        public string Language { get; set; }

        public event PviEventHandler Connected;

        public event PviEventHandler Disconnected;

        public event PviEventHandler Error;

        /// <summary>The address of the object below its service, e.g. "Cpu/Var_St2.a".</summary>
        protected virtual string Address
        {
            get { return Name; }
        }

        /// <summary>The error code with which the simulation answers a connect.</summary>
        protected virtual int ConnectError()
        {
            return 0;
        }

        public virtual void Connect()
        {
            int error = ConnectError();
            HasPVIConnection = true;
            Simulation.Post(Service, () =>
            {
                var e = Raise(error, Action.Connected);
                IsConnected = error == 0;
                OnConnected(e);
            }, 20);
        }

        protected virtual void OnConnected(PviEventArgs e)
        {
            Connected?.Invoke(this, e);
        }

        public virtual void Disconnect()
        {
            Unlink(false);
        }

        /// <summary>With noResponse, no Disconnected event follows.</summary>
        public virtual void Disconnect(bool noResponse)
        {
            Unlink(noResponse);
        }

        private void Unlink(bool noResponse)
        {
            HasPVIConnection = false;
            IsConnected = false;
            if (!noResponse)
                Simulation.Post(Service, () => OnDisconnected(new PviEventArgs(Name, Address, 0, Language, Action.Disconnected)));
        }

        protected virtual void OnDisconnected(PviEventArgs e)
        {
            Disconnected?.Invoke(this, e);
        }

        public void Remove()
        {
            Unlink(true);
        }

        public void Dispose()
        {
            Unlink(true);
        }

        /// <summary>Sets the object's error and raises Error when there is one.</summary>
        protected PviEventArgs Raise(int error, Action action)
        {
            var e = new PviEventArgs(Name, Address, error, Language, action);
            ErrorCode = error;
            ErrorText = e.ErrorText;
            if (error != 0) Error?.Invoke(this, e);
            return e;
        }
    }

    public class Service : Base
    {
        public Service(string name) : base(null, name)
        {
            Context = System.Threading.SynchronizationContext.Current;
        }

        /// <summary>Where the events of the service and its objects are raised.</summary>
        internal System.Threading.SynchronizationContext Context { get; private set; }

        public LogicalObjectsUsage LogicalObjectsUsage { get; set; }

        public int ProcessTimeout { get; set; }

        public int Timeout { get; set; }

        public int RetryTime { get; set; }

        public int MessageLimitation { get; set; }

        public string Server { get; private set; }

        public int Port { get; private set; }

        public ArrayList LoggerCollections { get; } = new ArrayList();

        public LoggerEntryCollection LoggerEntries { get; } = new LoggerEntryCollection();

        public SimpleNetworkManagementProtocol SNMP
        {
            get { return snmp ?? (snmp = new SimpleNetworkManagementProtocol(this)); }
        }

        private SimpleNetworkManagementProtocol snmp;

        /// <summary>Connects to a remote PVI manager: here the simulation answers in-process.</summary>
        public void Connect(string server, int port)
        {
            Server = server;
            Port = port;
            Connect();
        }

        public string GetErrorText(int errorCode)
        {
            return Simulation.ErrorText(errorCode);
        }

        public void RemoveArchive(string path)
        {
        }

        public void GetPVIVersionInfo(ref Hashtable versions)
        {
            versions["§PVI Setup§"] = "simulation " + typeof(Service).Assembly.GetName().Version;
        }
    }

    public partial class Cpu : Base
    {
        private string connectedTo;

        public Cpu(Service service, string name) : base(service, name)
        {
            Connection = new Connection(this);
        }

        public Connection Connection { get; set; }

        public string ApplicationModuleFilter { get; set; }

        public ModuleCollection Modules { get; } = new ModuleCollection();

        public ArrayList Loggers { get; } = new ArrayList();

        /// <summary>The simulated controller's runtime version while connected.</summary>
        public string RuntimeVersion
        {
            get { return IsConnected ? Simulation.Setting("RuntimeVersion", "") : ""; }
        }

        public BootMode BootMode
        {
            get { return (BootMode)Enum.Parse(typeof(BootMode), Simulation.Setting("BootMode", "Run"), true); }
        }

        public event CpuEventHandler DateTimeRead;

        public event PviEventHandler ConnectionChanged;

        /// <summary>A controller that does not answer ANSL refuses ANSL connections.</summary>
        protected override int ConnectError()
        {
            bool ansl = Connection != null && Connection.DeviceType == DeviceType.ANSLTcp;
            return ansl && Simulation.Setting("ANSL", "1") == "0" ? Simulation.NoAnslResponse : 0;
        }

        public override void Connect()
        {
            connectedTo = Connection == null ? null : Connection.ToString();
            base.Connect();
        }

        /// <summary>
        /// Switches the linked CPU to its current Connection: 0, then ConnectionChanged; SameConnection when
        /// nothing changed.
        /// </summary>
        public int ChangeConnection()
        {
            string target = Connection.ToString();
            if (target == connectedTo)
                return Simulation.SameConnection;
            connectedTo = target;
            int error = ConnectError();
            Simulation.Post(Service, () =>
            {
                IsConnected = error == 0;
                ConnectionChanged?.Invoke(this, Raise(error, Action.ChangeConnection));
            });
            return 0;
        }

        public void DisconnectChildObjects()
        {
        }

        /// <summary>Whether the CPU has been linked to the controller.</summary>
        public bool HasLinkObject
        {
            get { return IsConnected; }
        }

        /// <summary>The licensing calls refuse: the simulated controller holds no licence container.</summary>
        public void BlinkDongle(string boxMask, string serialNumber, uint color, uint count, uint interval)
        {
        }

        public int GetListOfDongles(ref string xmlList)
        {
            return Simulation.NoLicenseContainer;
        }

        public int GetLicenseContext(string boxMask, string serialNumber, string[] firmCodes, ref string buffer)
        {
            return Simulation.NoLicenseContainer;
        }

        public int GetExistingLicense(string boxMask, string serialNumber, ref string xmlList)
        {
            return Simulation.NoLicenseContainer;
        }

        public int UpdateLicenseData(string updateFileBuffer)
        {
            return Simulation.NoLicenseContainer;
        }

        /// <summary>Raises DateTimeRead with the simulated controller's clock.</summary>
        public void ReadDateTime()
        {
            Simulation.Post(Service, () => DateTimeRead?.Invoke(this, new CpuEventArgs(Name, Address, 0, Language, Action.Read, DateTime.Now)));
        }
    }

    public class Variable : Base
    {
        private readonly Cpu _cpu;
        private readonly object _adapterValue;
        private System.Threading.Timer _refresh;
        private bool _active;

        public Variable(Cpu cpu, string name) : base(cpu.Service, name)
        {
            _cpu = cpu;
        }

        /// <summary>A variable of a network adapter that an SNMP search found.</summary>
        internal Variable(Service service, string name, object value) : base(service, name)
        {
            _adapterValue = value;
        }

        public Value Value { get; set; }

        public bool ExpandMembers { get; set; }

        public bool DataValid { get; private set; }

        /// <summary>How often, in ms, an active variable is read for ValueChanged (100 unless set).</summary>
        public int RefreshTime { get; set; } = 100;

        /// <summary>While active and connected, the variable is read every RefreshTime and raises ValueChanged on a change.</summary>
        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
                _refresh?.Dispose();
                _refresh = null;
                if (value && RefreshTime > 0)
                    _refresh = new System.Threading.Timer(state => Simulation.Post(Service, Refresh), null, RefreshTime, RefreshTime);
            }
        }

        public event PviEventHandler ValueRead;

        public event VariableEventHandler ValueChanged;

        protected override string Address
        {
            get { return (_cpu == null ? "SNMP" : _cpu.Name) + "/" + Name; }
        }

        private bool IsSimulated
        {
            get { return _cpu == null || Simulation.Exists(Name); }
        }

        protected override int ConnectError()
        {
            return IsSimulated ? 0 : Simulation.ObjectNotFound;
        }

        private object Next()
        {
            return _cpu == null ? _adapterValue : Simulation.Read(Name);
        }

        private void Refresh()
        {
            if (!IsConnected || !_active) return;
            object next = Next();
            if (Value != null && Equals(Value.Data, next)) return;
            Value = new Value(next);
            DataValid = true;
            ValueChanged?.Invoke(this, new VariableEventArgs(Name, Address, 0, Language, Action.Read));
        }

        /// <summary>Reads the next simulated value into Value at once; 0, or the error code.</summary>
        public int ReadValue(bool synchronous)
        {
            if (!IsSimulated) return Simulation.ObjectNotFound;
            Value = new Value(Next());
            DataValid = true;
            return 0;
        }

        /// <summary>Reads the next simulated value into Value and raises ValueRead; a variable that is not
        /// connected raises Error instead.</summary>
        public void ReadValueEx()
        {
            Simulation.Post(Service, () =>
            {
                var e = Raise(IsConnected ? 0 : ErrorCode, Action.Read);
                if (!IsConnected) return;
                Value = new Value(Next());
                DataValid = true;
                ValueRead?.Invoke(this, e);
            });
        }

        /// <summary>Keeps the value in the simulation, so that later reads return it.</summary>
        public void WriteValue()
        {
            Simulation.Write(Name, Value == null ? null : Value.Data);
        }
    }

    /// <summary>A process value: a scalar or an array, converted as the caller casts it.</summary>
    public class Value
    {
        public Value(object data)
        {
            Data = data;
        }

        internal object Data { get; private set; }

        /// <summary>An element of an array value; a scalar is its own element 0.</summary>
        public Value this[int index]
        {
            get { return Data is Array array ? new Value(array.GetValue(index)) : this; }
        }

        public static explicit operator int(Value value)
        {
            return Convert.ToInt32(value.Data, CultureInfo.InvariantCulture);
        }

        public static explicit operator string(Value value)
        {
            return value == null ? null : value.ToString();
        }

        public static implicit operator Value(string data)
        {
            return new Value(Simulation.Parse(data));
        }

        public override string ToString()
        {
            return Convert.ToString(Data, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The log book of a service or CPU.</summary>
    public class Logger
    {
        public LoggerEntryCollection LoggerEntries { get; } = new LoggerEntryCollection();
    }

    public class LoggerEntryCollection : ArrayList
    {
    }
}
