namespace MELVANOR.Hardware.RaySource.Comet.Messages.Commands
{
    /// <summary>A command line of the command pipe; CommandType names what to do.</summary>
    public class RaySourceCommand
    {
        public string CommandType { get; set; }
    }

    public class InitializeCommand : RaySourceCommand
    {
        public string IpAddress { get; set; }

        public int Port { get; set; }

        public string CpuName { get; set; }

        public int SourcePort { get; set; }

        public int StationNumber { get; set; }
    }

    public class SetVoltageCommand : RaySourceCommand
    {
        /// <summary>The tube voltage in kV.</summary>
        public float Voltage { get; set; }
    }

    public class SetCurrentCommand : RaySourceCommand
    {
        /// <summary>The tube current in µA.</summary>
        public float Current { get; set; }
    }

    public class SetPowerModeCommand : RaySourceCommand
    {
        /// <summary>1 Micro Focus, 2 High Power.</summary>
        public int Mode { get; set; }
    }
}
