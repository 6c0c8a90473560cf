// STAND-IN: the controller communication SDK: the process objects (see Simulation.cs).
using System;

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

        public bool IsConnected { get; private set; }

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
            Simulation.Post(() =>
            {
                var e = Raise(error, Action.Connected);
                IsConnected = error == 0;
                Connected?.Invoke(this, e);
            });
        }

        public virtual void Disconnect()
        {
            Simulation.Post(() =>
            {
                IsConnected = false;
                Disconnected?.Invoke(this, new PviEventArgs(Name, Address, 0, Language, Action.Disconnected));
            });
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
        }
    }

    public enum DeviceType
    {
        TcpIp,
        ANSLTcp,
        /// <summary>027's name for ANSL over TCP.</summary>
        AnsyLan = ANSLTcp
    }

    /// <summary>The connection parameters of a CPU; kept, never used to reach an address.</summary>
    public class Connection
    {
        public DeviceType DeviceType { get; set; }

        public TcpIpParameters ANSLTcp { get; } = new TcpIpParameters();

        public TcpIpParameters TcpIp { get; } = new TcpIpParameters();
    }

    public class TcpIpParameters
    {
        public string DestinationIpAddress { get; set; }
    }

    public class Cpu : Base
    {
        public Cpu(Service service, string name) : base(service, name)
        {
        }

        public Connection Connection { get; set; } = new Connection();

        public event CpuEventHandler DateTimeRead;

        /// <summary>Raises DateTimeRead with the simulated controller's clock.</summary>
        public void ReadDateTime()
        {
            Simulation.Post(() => DateTimeRead?.Invoke(this, new CpuEventArgs(Name, Address, 0, Language, Action.Read, DateTime.Now)));
        }
    }

    public class Variable : Base
    {
        private readonly Cpu _cpu;

        public Variable(Cpu cpu, string name) : base(cpu.Service, name)
        {
            _cpu = cpu;
        }

        public Value Value { get; set; }

        public bool ExpandMembers { get; set; }

        public event PviEventHandler ValueRead;

        protected override string Address
        {
            get { return _cpu.Name + "/" + Name; }
        }

        protected override int ConnectError()
        {
            return Simulation.Exists(Name) ? 0 : Simulation.ObjectNotFound;
        }

        /// <summary>Reads the next simulated value into Value and raises ValueRead; a variable that is not
        /// connected raises Error instead.</summary>
        public void ReadValueEx()
        {
            Simulation.Post(() =>
            {
                var e = Raise(IsConnected ? 0 : ErrorCode, Action.Read);
                if (!IsConnected) return;
                Value = new Value(Simulation.Read(Name));
                ValueRead?.Invoke(this, e);
            });
        }
    }

    /// <summary>A process value: a scalar or an array, converted as the caller casts it.</summary>
    public class Value
    {
        private readonly object _data;

        public Value(object data)
        {
            _data = data;
        }

        /// <summary>An element of an array value; a scalar is its own element 0.</summary>
        public Value this[int index]
        {
            get { return _data is Array array ? new Value(array.GetValue(index)) : this; }
        }

        public static explicit operator int(Value value)
        {
            return Convert.ToInt32(value._data, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return Convert.ToString(_data, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
