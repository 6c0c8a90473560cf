// STAND-IN: the controller communication SDK: the connection parameters of a CPU (see Simulation.cs). They are
// kept and read back; no address is ever contacted.
using System;
using System.Text.RegularExpressions;

namespace VALVINOR.AN.PviServices
{
    public class Connection
    {
        private string connectionParameter;

        public Connection(Cpu cpu)
        {
        }

        public Connection(Service service)
        {
        }

        public DeviceType DeviceType { get; set; }

        public string LineName { get; set; }

        public string DeviceName { get; set; }

        public string StationName { get; set; }

        /// <summary>The device parameters, e.g. "/IF=TcpIp /SA=113".</summary>
        public string DeviceParameter { get; set; }

        /// <summary>The CPU parameters, e.g. "/IP=10.0.0.2 /PT=11169"; TcpIp and ANSLTcp are read from them.</summary>
        public string ConnectionParameter
        {
            get { return connectionParameter; }
            set
            {
                connectionParameter = value;
                foreach (var parameters in new[] { TcpIp, ANSLTcp })
                {
                    parameters.CpuParameterString = value ?? "";
                    parameters.DestinationIpAddress = Find(value, "IP") ?? Find(value, "DAIP") ?? parameters.DestinationIpAddress;
                    byte station;
                    if (byte.TryParse(Find(value, "DA"), out station)) parameters.DestinationStation = station;
                }
            }
        }

        public string Device
        {
            get { return DeviceParameter; }
        }

        /// <summary>The routing path of a routed connection (/RT=), else empty.</summary>
        public string Routing
        {
            get { return Find(connectionParameter, "RT") ?? ""; }
        }

        public TcpIpParameters TcpIp { get; } = new TcpIpParameters();

        public TcpIpParameters ANSLTcp { get; } = new TcpIpParameters();

        private static string Find(string parameters, string name)
        {
            var match = Regex.Match(parameters ?? "", @"/" + name + @"=([^ ]*)");
            return match.Success ? match.Groups[1].Value : null;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", DeviceType, LineName, DeviceParameter, ConnectionParameter).Trim();
        }
    }

    public class TcpIpParameters
    {
        public string DestinationIpAddress { get; set; }

        public short DestinationPort { get; set; }

        public short SourcePort { get; set; }

        public byte SourceStation { get; set; }

        public byte DestinationStation { get; set; }

        public string CpuParameterString { get; set; } = "";
    }
}
