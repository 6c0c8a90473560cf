// STAND-IN: the controller communication SDK: what an installer asks of a CPU (see Simulation.cs): its table of
// contents, application and redundancy information, restart, the switch of the active CPU of a redundant pair and the
// application's synchronisation. The simulation file describes the controller with these lines:
//   @ConfigurationId <id>                 (the configuration ID of the application on the CPU)
//   @Redundancy <IP address> <IP address> (a redundant pair: the CPUs at these addresses; the first is active)
//   @RedundancySwitch <Impossible|Possible|Forced>  (whether the active CPU can be switched; Possible when not given)
//   @Storage <sectors> <bytes per sector> (the CPU's storage, which its TT disk service describes; without it the CPU
//                                          serves no disk commands)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VALVINOR.AN.PviServices
{
    public enum CpuState
    {
        Stopped,
        Running
    }

    public enum RedundancySwitchPossibility
    {
        Impossible,
        Possible,
        Forced
    }

    public enum InstallOption
    {
        Consistent,
        Overload,
        ForceReboot
    }

    public delegate void PviProgressHandler(object sender, PviProgessEventArgs e);

    public delegate void PviEventHandlerXmlData(object sender, PviEventArgsXML e);

    public delegate void PviEventHandlerXmlApplicationInfo(object sender, PviEventArgsXMLApplicationInfo e);

    public delegate void CpuTTServiceEventHandler(object sender, CpuTTServiceEventArgs e);

    public class PviProgessEventArgs : PviEventArgs
    {
        public PviProgessEventArgs(string name, string address, int errorCode, string language, Action action, int percentage)
            : base(name, address, errorCode, language, action)
        {
            Percentage = percentage;
        }

        public int Percentage { get; private set; }
    }

    public class PviEventArgsXML : PviEventArgs
    {
        public PviEventArgsXML(string name, string address, int errorCode, string language, Action action, string xmlData)
            : base(name, address, errorCode, language, action)
        {
            XMLData = xmlData;
        }

        public string XMLData { get; private set; }
    }

    public class AppInfo
    {
        public string ConfigurationId { get; set; }

        public string OsVersion { get; set; }
    }

    public class PviEventArgsXMLApplicationInfo : PviEventArgs
    {
        public PviEventArgsXMLApplicationInfo(string name, string address, int errorCode, string language, Action action, AppInfo applicationInfo)
            : base(name, address, errorCode, language, action)
        {
            ApplicationInfo = applicationInfo;
        }

        public AppInfo ApplicationInfo { get; private set; }
    }

    public class CpuTTServiceEventArgs : PviEventArgs
    {
        public CpuTTServiceEventArgs(string name, string address, int errorCode, string language, Action action, byte[] ttData, ushort ttGroup, byte ttServiceId)
            : base(name, address, errorCode, language, action)
        {
            TTData = ttData;
            TTGroup = ttGroup;
            TTServiceID = ttServiceId;
        }

        public byte[] TTData { get; private set; }

        public ushort TTGroup { get; private set; }

        public byte TTServiceID { get; private set; }
    }

    public class IpAdressConfiguration
    {
        public string IpAdress { get; set; }

        public string ClusterIpAdress { get; set; }
    }

    public class IpConfigurations
    {
        public IpAdressConfiguration Active { get; set; }

        public IpAdressConfiguration Inactive { get; set; }

        public IpAdressConfiguration Local { get; set; }

        public IpAdressConfiguration Partner { get; set; }

        public List<IpAdressConfiguration> Primary { get; set; } = new List<IpAdressConfiguration>();

        public List<IpAdressConfiguration> Secundary { get; set; } = new List<IpAdressConfiguration>();
    }

    public struct RedundancyInformation
    {
        public string ConfigurationId;
        public bool CpuRedundancyLink;
        public int CpuRedundancySwitchState;
        public bool SynchronisationDone;
        public IpConfigurations IpConfigurations;
    }

    public partial class Cpu
    {
        private static string _activeCpuAddress;
        private static readonly List<Cpu> Cpus = new List<Cpu>();
        private bool _synchronised = true;

        public event PviEventHandler Restarted;
        public event PviEventHandler CpuInfoUpdated;
        public event PviEventHandler ActiveCpuChanged;
        public event PviEventHandler RedundancyInfoChanged;
        public event PviEventHandler RedundancyInfoRead;
        public event PviEventHandler ApplicationSynchronizeStarted;
        public event PviProgressHandler ApplicationSyncing;
        public event PviEventHandlerXmlData TOCRead;
        public event PviEventHandlerXmlApplicationInfo ApplicationInfoRead;
        public event CpuTTServiceEventHandler TTServiceResponse;

        public string FullName
        {
            get { return Service.Name + "/" + Name; }
        }

        public CpuState State
        {
            get { return IsConnected ? CpuState.Running : CpuState.Stopped; }
        }

        /// <summary>The simulated controller's cyclic system load in percent (@CpuUsage; 10 when not given).</summary>
        public int CurrentCyclicSystemUsage
        {
            get { return IsConnected ? int.Parse(Simulation.Setting("CpuUsage", "10")) : 0; }
        }

        private string IpAddress
        {
            get { return Connection.ANSLTcp.DestinationIpAddress ?? Connection.TcpIp.DestinationIpAddress; }
        }

        /// <summary>The pair's addresses, active first, or null for a single CPU.</summary>
        private static string[] Pair
        {
            get
            {
                string[] pair = Simulation.Setting("Redundancy", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (pair.Length != 2) return null;
                string active = _activeCpuAddress ?? pair[0];
                return new[] { active, pair[0] == active ? pair[1] : pair[0] };
            }
        }

        /// <summary>The redundancy information of the simulated pair.</summary>
        public RedundancyInformation RedundancyInformationStruct
        {
            get
            {
                string[] pair = Pair;
                var information = new RedundancyInformation
                {
                    ConfigurationId = Simulation.Setting("ConfigurationId", ""),
                    CpuRedundancyLink = pair != null,
                    CpuRedundancySwitchState = (int)(RedundancySwitchPossibility)Enum.Parse(typeof(RedundancySwitchPossibility), Simulation.Setting("RedundancySwitch", "Possible"), true),
                    SynchronisationDone = _synchronised,
                    IpConfigurations = new IpConfigurations()
                };
                if (pair == null)
                    return information;
                information.IpConfigurations.Active = new IpAdressConfiguration { IpAdress = pair[0] };
                information.IpConfigurations.Inactive = new IpAdressConfiguration { IpAdress = pair[1] };
                information.IpConfigurations.Local = new IpAdressConfiguration { IpAdress = IpAddress };
                information.IpConfigurations.Partner = new IpAdressConfiguration { IpAdress = IpAddress == pair[0] ? pair[1] : pair[0] };
                information.IpConfigurations.Primary.Add(information.IpConfigurations.Active);
                information.IpConfigurations.Secundary.Add(information.IpConfigurations.Inactive);
                return information;
            }
        }

        /// <summary>Raises the answer of a connected CPU; a CPU that is not connected answers ObjectNotFound.</summary>
        private int Answer(System.Action raise)
        {
            lock (Cpus)
                if (!Cpus.Contains(this)) Cpus.Add(this);
            if (!IsConnected)
                return Simulation.ObjectNotFound;
            Simulation.Post(Service, raise);
            return 0;
        }

        /// <summary>Raises TOCRead with the modules downloaded to the CPU as XML.</summary>
        public int ReadTOC()
        {
            var toc = new StringBuilder("<TOC>");
            foreach (string module in Modules.Names.Where(name => Modules[name].IsDownloaded))
                toc.AppendFormat("<Module Name=\"{0}\" />", System.Security.SecurityElement.Escape(module));
            toc.Append("</TOC>");
            return Answer(() => TOCRead?.Invoke(this, new PviEventArgsXML(Name, Address, 0, Language, Action.Read, toc.ToString())));
        }

        public int UpdateCpuInfo()
        {
            return Answer(() => CpuInfoUpdated?.Invoke(this, Raise(0, Action.Read)));
        }

        public int ReadApplicationInfo()
        {
            var info = new AppInfo { ConfigurationId = Simulation.Setting("ConfigurationId", ""), OsVersion = RuntimeVersion };
            return Answer(() => ApplicationInfoRead?.Invoke(this, new PviEventArgsXMLApplicationInfo(Name, Address, 0, Language, Action.Read, info)));
        }

        public int ReadRedundancyInfo()
        {
            return Answer(() => RedundancyInfoRead?.Invoke(this, Raise(Pair == null ? Simulation.NoRedundancy : 0, Action.Read)));
        }

        /// <summary>Restarts the CPU; Restarted follows.</summary>
        public void Restart(BootMode bootMode)
        {
            Answer(() => Restarted?.Invoke(this, Raise(0, Action.Connected)));
        }

        /// <summary>
        /// Makes the partner the active CPU of the pair when the switch is possible (or forced, when it must be): both
        /// CPUs raise ActiveCpuChanged.
        /// </summary>
        public int SwitchActiveCpu(bool force)
        {
            string[] pair = Pair;
            var possibility = (RedundancySwitchPossibility)RedundancyInformationStruct.CpuRedundancySwitchState;
            if (pair == null || possibility == RedundancySwitchPossibility.Impossible || (possibility == RedundancySwitchPossibility.Forced && !force))
                return Simulation.SwitchImpossible;
            _activeCpuAddress = pair[1];
            foreach (Cpu cpu in PairCpus())
                cpu.Answer(() => cpu.ActiveCpuChanged?.Invoke(cpu, cpu.Raise(0, Action.ChangeConnection)));
            return 0;
        }

        /// <summary>Copies the active CPU's application to this inactive one, with its progress; the pair is then synchronised.</summary>
        public int SynchronizeRApplication(bool automatic)
        {
            string[] pair = Pair;
            if (pair == null || pair[0] == IpAddress)
                return Simulation.SwitchImpossible;
            _synchronised = false;
            return Answer(() =>
            {
                ApplicationSynchronizeStarted?.Invoke(this, Raise(0, Action.Write));
                for (int percentage = 0; percentage <= 100; percentage += 50)
                    ApplicationSyncing?.Invoke(this, new PviProgessEventArgs(Name, Address, 0, Language, Action.Write, percentage));
                _synchronised = true;
                RedundancyInfoChanged?.Invoke(this, Raise(0, Action.Read));
            });
        }

        /// <summary>
        /// A request to the CPU's TT service; the answer is a TTServiceResponse of the same group and service. The
        /// simulated CPU's disk service (group 0xFE03) answers which commands it serves (13) and describes its storage
        /// (10: sector count and bytes per sector); it formats and partitions nothing.
        /// </summary>
        public int TTService(ushort ttGroup, byte ttServiceId, byte[] ttData)
        {
            string[] storage = Simulation.Setting("Storage", "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] answer;
            if (ttGroup != 0xFE03)
                return Simulation.NoService;
            if (ttServiceId == 13)
                answer = new[] { (byte)(storage.Length == 2 && ttData.Length > 0 && ttData[0] == 10 ? 1 : 0) };
            else if (ttServiceId == 10 && storage.Length == 2)
                answer = BitConverter.GetBytes(uint.Parse(storage[0])).Concat(BitConverter.GetBytes(uint.Parse(storage[1]))).ToArray();
            else
                return Simulation.NoService;
            return Answer(() => TTServiceResponse?.Invoke(this, new CpuTTServiceEventArgs(Name, Address, 0, Language, Action.Read, answer, ttGroup, ttServiceId)));
        }

        private List<Cpu> PairCpus()
        {
            string[] pair = Pair;
            lock (Cpus)
                return Cpus.Where(cpu => pair != null && pair.Contains(cpu.IpAddress)).ToList();
        }
    }
}
