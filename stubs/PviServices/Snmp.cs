// STAND-IN: the controller communication SDK: the SNMP search for network adapters (see Simulation.cs). The
// adapters that a search finds, and their variables, are the @snmp lines of the simulation file.
using System.Collections.Generic;

namespace VALVINOR.AN.PviServices
{
    public class SimpleNetworkManagementProtocol
    {
        private readonly Service _service;

        internal SimpleNetworkManagementProtocol(Service service)
        {
            _service = service;
            NetworkAdapters = new NetworkAdapterCollection(service);
        }

        public NetworkAdapterCollection NetworkAdapters { get; private set; }

        public int ResponseTimeout { get; set; }

        public event ErrorEventHandler SearchCompleted;

        public void Search()
        {
            Simulation.Post(_service, () => SearchCompleted?.Invoke(this, new ErrorEventArgs("SNMP", "", 0, null, Action.Search)));
        }
    }

    /// <summary>The network adapters that the last search found, by MAC address.</summary>
    public class NetworkAdapterCollection : Dictionary<string, NetworkAdapter>
    {
        private readonly Service _service;

        internal NetworkAdapterCollection(Service service)
        {
            _service = service;
        }

        public int RefreshTime { get; set; }

        public event ErrorEventHandler SearchCompleted;

        /// <summary>Raised when adapters appear between searches; the simulated network does not change.</summary>
        public event CollectionErrorEventHandler Changed;

        public void Search()
        {
            Simulation.Post(_service, () =>
            {
                Clear();
                foreach (var adapter in Simulation.Adapters)
                    this[adapter.Key] = new NetworkAdapter(_service, adapter.Key, adapter.Value);
                SearchCompleted?.Invoke(this, new ErrorEventArgs("NetworkAdapters", "", 0, null, Action.Search));
            });
        }

        public void Cleanup()
        {
            Clear();
        }
    }

    public class NetworkAdapter
    {
        private readonly Service _service;

        internal NetworkAdapter(Service service, string macAddress, Dictionary<string, object> variables)
        {
            _service = service;
            MACAddress = macAddress;
            Variables = new SNMPVariableCollection(service, this);
            foreach (var variable in variables)
                Variables.Add(variable.Key, new Variable(service, variable.Key, variable.Value));
        }

        public string MACAddress { get; private set; }

        public SNMPVariableCollection Variables { get; private set; }

        public event ErrorEventHandler SearchCompleted;

        public void Search()
        {
            Simulation.Post(_service, () => SearchCompleted?.Invoke(this, new ErrorEventArgs(MACAddress, "", 0, null, Action.Search)));
        }

        public void Disconnect(bool noResponse)
        {
        }
    }

    /// <summary>The SNMP variables of a network adapter, by name.</summary>
    public class SNMPVariableCollection : Dictionary<string, Variable>
    {
        private readonly Service _service;

        internal SNMPVariableCollection(Service service, NetworkAdapter parent)
        {
            _service = service;
            Parent = parent;
        }

        public object Parent { get; private set; }

        /// <summary>The variable of that name, or null.</summary>
        public new Variable this[string name]
        {
            get { Variable variable; return TryGetValue(name, out variable) ? variable : null; }
        }

        public event ErrorEventHandler ValuesReadFiltered;

        /// <summary>Reads the named variables; ValuesReadFiltered follows.</summary>
        public void ReadFiltered(List<string> names)
        {
            Simulation.Post(_service, () =>
            {
                foreach (string name in names)
                    this[name]?.ReadValue(true);
                ValuesReadFiltered?.Invoke(this, new ErrorEventArgs("Variables", "", 0, null, Action.Read));
            });
        }

        public void Disconnect(bool noResponse)
        {
            foreach (var variable in Values)
                variable.Disconnect(true);
        }
    }
}
