// Stand-in for the OPC client SDK (TsOpcNet) that 023 uses: not the vendor's library. The OPC servers it finds and
// connects to are simulated in this process from the file that OPC_SIMULATION names (see Simulation.cs): a DA
// address space of items with types, values and access rights, and A&E areas, sources and conditions. Its
// licence check refuses every key.
using System;
using System.Collections.Generic;

namespace Technosoftware.Logging
{
    public enum LogSeverity { Debug, Info, Warning, Error }
}

namespace TsOpcNet
{
    /// <summary>Result code of an OPC call; negative codes are errors.</summary>
    public struct TsOpcResult
    {
        public static readonly TsOpcResult S_OK = new TsOpcResult(0, "The operation succeeded.");
        public static readonly TsOpcResult E_FAIL = new TsOpcResult(-2147467259, "The operation failed.");
        public static readonly TsOpcResult E_UNKNOWN_ITEM_NAME = new TsOpcResult(-1073479672, "The item name is not in the server's address space.");
        public static readonly TsOpcResult E_BADRIGHTS = new TsOpcResult(-1073479674, "The item's access rights do not allow the operation.");
        public static readonly TsOpcResult E_BADTYPE = new TsOpcResult(-1073479676, "The value cannot be converted to the item's type.");
        public static readonly TsOpcResult E_INVALIDARG = new TsOpcResult(-2147024809, "An argument is not valid.");

        private readonly int code;
        private readonly string description;

        public TsOpcResult(int code, string description) { this.code = code; this.description = description; }

        public bool IsSuccess() { return code >= 0; }
        public bool IsError() { return code < 0; }
        
        public bool Succeeded() { return code >= 0; }
        public string Description() { return description; }
        public override string ToString() { return description; }
        public override bool Equals(object obj) { return obj is TsOpcResult && ((TsOpcResult)obj).code == code; }
        public override int GetHashCode() { return code; }
        public static bool operator ==(TsOpcResult a, TsOpcResult b) { return a.code == b.code; }
        public static bool operator !=(TsOpcResult a, TsOpcResult b) { return a.code != b.code; }
    }

    public class TsOpcResultException : Exception
    {
        public TsOpcResultException(TsOpcResult result, string message) : base(message) { Result = result; }
        public TsOpcResult Result { get; private set; }
    }

    public class TsOpcComputerInfo
    {
        public TsOpcComputerInfo(string computerName) { ComputerName = computerName; }
        public string ComputerName { get; set; }
    }

    public enum TsOpcSpecification { OPC_DA_20, OPC_DA_30, OPC_AE_10 }

    public class TsOpcServerInfo
    {
        public string ServerName { get; set; }
        public string Description { get; set; }
        public Guid ServerGuid { get; set; }
        public string VendorInfo { get; set; }
    }

    /// <summary>Lists the OPC servers of a computer.</summary>
    public class TsOpcBrowse
    {
        public TsOpcResult ListServers(TsOpcSpecification[] specifications, out TsOpcServerInfo[] servers, TsOpcComputerInfo computer)
        {
            servers = new TsOpcServerInfo[0];
            if (!Simulation.IsThisComputer(computer))
                return new TsOpcResult(-2147023174, "The RPC server is unavailable.");
            var list = new List<TsOpcServerInfo>();
            foreach (var server in Simulation.Current.Servers)
                if (Array.Exists(specifications, s => server.Specifications.Contains(s)))
                    list.Add(new TsOpcServerInfo { ServerName = server.Name, Description = server.Vendor, VendorInfo = server.Vendor, ServerGuid = server.Guid });
            servers = list.ToArray();
            return TsOpcResult.S_OK;
        }
    }

    /// <summary>A connection to a simulated server of this computer, with its periodic status report.</summary>
    public abstract class TsOpcServerConnection : IDisposable
    {
        private string serverName;
        private TsOpcComputerInfo computer;
        private System.Threading.Timer statusTimer;
        private int statusRefreshRate;

        public bool IsConnected { get; private set; }

        public void Connect(string serverName, TsOpcComputerInfo computer)
        {
            this.serverName = serverName;
            this.computer = computer;
            Connect();
        }

        public void Connect()
        {
            if (Simulation.Current.FindServer(serverName, computer) == null)
                throw new TsOpcResultException(TsOpcResult.E_FAIL, "The server " + serverName + " is not registered on this computer.");
            IsConnected = true;
        }

        public void Disconnect()
        {
            IsConnected = false;
            StatusRefreshRate = 0;
        }

        public void Dispose() { Disconnect(); }

        /// <summary>Whether the connected server runs, and its vendor text.</summary>
        protected bool Running(out string vendor)
        {
            var server = Simulation.Current.FindServer(serverName, computer);
            vendor = server == null ? "" : server.Vendor;
            return IsConnected && server != null;
        }

        /// <summary>Reports the status every so many milliseconds while not 0.</summary>
        public int StatusRefreshRate
        {
            get { return statusRefreshRate; }
            set
            {
                statusRefreshRate = value;
                if (statusTimer != null) statusTimer.Dispose();
                statusTimer = value > 0 ? new System.Threading.Timer(s => ReportStatus(), null, value, value) : null;
            }
        }

        protected abstract void ReportStatus();
    }

    public class TsOpcItem
    {
        public TsOpcItem() { }
        public TsOpcItem(string itemPath, string itemName) { ItemPath = itemPath; ItemName = itemName; }
        public string ItemPath { get; set; }
        public string ItemName { get; set; }
        public string Key { get { return ItemName; } }
        public object ClientHandle { get; set; }
        public object ServerHandle { get; set; }
    }

    public class TsOpcItemResult : TsOpcItem
    {
        public TsOpcResult Result { get; set; }
    }

    public static class TsOpcLogger
    {
        public static void Enable(string path, int maxSize, Technosoftware.Logging.LogSeverity severity)
        {
            System.IO.File.AppendAllText(path, DateTime.Now.ToString("s") + " logging enabled (" + severity + ")" + Environment.NewLine);
        }
    }

    public static class TsOpcFramework
    {
        /// <summary>The licence check: the stand-in knows no valid key and refuses every one.</summary>
        public static void ValidateLicense(string licenseKey)
        {
            throw new TsOpcResultException(TsOpcResult.E_FAIL, "The licence key is not valid: " + licenseKey);
        }

        public static bool TimeAsUTC { get; set; }
    }

    public static class Convert
    {
        public static string ToString(object value)
        {
            var array = value as Array;
            if (array == null)
                return value == null ? "" : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            var parts = new List<string>();
            foreach (object element in array) parts.Add(ToString(element));
            return "{" + string.Join(" | ", parts) + "}";
        }
    }
}
