using System;

namespace VALVINOR.Core.Net
{
    /// <summary>
    /// This enum defines the various server types that are present on the network. 
    /// </summary>
    [Flags]
    public enum ServerType : long
    {
        /// <summary>
        /// Each member is a distinct bit so values can be combined with bitwise OR.
        /// </summary>
        Workstations = 1,
        /// <summary>
        /// All servers
        /// </summary>
        Server = 2,
        SqlServer = 4,
        PrimaryDomainController = 8,
        BackupDomainController = 0x10,
        TimesourceService = 0x20,
        AppleFileProtocolServers = 0x40,
        NovellServers = 0x80,
        LanManager2xDomainMember = 0x100,
        ServerSharingPrintQueue =0x200,
        DialInServiceServer = 0x400,
        XenixServer = 0x800,
        WindowsNT = 0x1000,
        WindowsForWorkgroups = 0x2000,
        NetwareFileandPrint = 0x4000,
        ServerNT = 0x8000,
        PotentialBrowserServer = 0x10000,
        BackupBrowser = 0x20000,
        MasterBrowser = 0x40000,
        DomainMaster = 0x80000,
        /// <summary>
        /// NT 4.0 (OSF)
        /// </summary>
        DomainMaster_OSF = 0x100000,
        /// <summary>
        /// NT 4.0 (VMS)
        /// </summary>
        DomainMaster_VMS = 0x200000,
        Windows = 0x400000,
        /// <summary>
        /// Server maintains a list of UNC names for other servers acting as a Distributed File System (DFS) root. 
        /// </summary>
        DfsTree = 0x800000,
        /// <summary>
        /// A node running the Microsoft Windows 2000 Advanced Server cluster service. 
        /// </summary>
        NTCluster = 0x1000000,
        /// <summary>
        /// Bits 0x4000000 to 0x8000000 have no member here, so a raw value may hold bits with no
        /// name.
        /// </summary>
        TerminalServer = 0x2000000,
        IbmDss = 0x10000000,
        /// <summary>
        /// Alternate transport.
        /// </summary>
        AlternateTransport = 0x20000000,
        LocalListOnly = 0x40000000,
        /// <summary>
        /// 0x80000000 is the top bit of a 32-bit mask, which only fits unsigned or in this long.
        /// </summary>
        PrimaryDomain = 0x80000000,
        /// <summary>
        /// Backed by long so bits up to 0x80000000 stay positive; All sets every bit of the low 32,
        /// e.g. All has value 4294967295.
        /// </summary>
        All = 0XFFFFFFFF
    }

    /// <summary>
    /// This enum defines types of shares that are configured on a server.
    /// </summary>
    [Flags]
    public enum ShareType
    {
        /// <summary>
        /// Disk driver.
        /// </summary>
        Disk = 0,
        /// <summary>
        /// Printer queue.
        /// </summary>
        Printer = 1,
        /// <summary>
        /// Communication device.
        /// </summary>
        Device = 2,
        /// <summary>
        /// Interprocess communication.
        /// </summary>
        Ipc = 3,
        /// <summary>
        /// Special share type for admin
        /// </summary>
        Special = unchecked((int)0x80000000)
    }
}
