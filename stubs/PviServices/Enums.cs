// STAND-IN: the controller communication SDK: enumerations (see Simulation.cs).
namespace VALVINOR.AN.PviServices
{
    public enum DeviceType
    {
        TcpIp,
        ANSLTcp,
        /// <summary>The names that the callers use for the same two device types.</summary>
        INA = TcpIp,
        ANSL = ANSLTcp,
        ANSL_TCP = ANSLTcp,
        AnsyLan = ANSLTcp
    }

    public enum LogicalObjectsUsage
    {
        Allowed,
        Disallowed
    }

    public enum BootMode
    {
        Run,
        Service,
        Backup,
        BootNewVersion,
        DiagnosticsMemory,
        Error,
        BootAr,
        ColdReset,
        SwRestore
    }

    public enum MemoryType
    {
        TransferModuleMemory,
        OperatingSystemUpdateMemory,
        OperatingSystemUpdateAR65
    }

    public enum InstallMode
    {
        Consistent,
        Overload,
        ForceReboot
    }
}
