namespace MELVANOR.Hardware.RaySource.Comet.Messages.Responses
{
    /// <summary>A line of the response pipe: the answer to a command, or a push (IsPush, with its PushType).</summary>
    public class RaySourceResponse
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }

        public bool IsPush { get; set; }

        public string PushType { get; set; }
    }

    public class OperationResponse : RaySourceResponse
    {
        public object Data { get; set; }
    }

    public class StatusResponse : RaySourceResponse
    {
        public float SetVoltage { get; set; }
        public float ActualVoltage { get; set; }
        public float SetCurrent { get; set; }
        public float ActualCurrent { get; set; }
        public bool IsXRayOn { get; set; }
        public string WarmUpStatus { get; set; }
        public string VacuumStatus { get; set; }
        public string StartUpStatus { get; set; }
        public string AutoCenterStatus { get; set; }
        public string FilamentAdjustStatus { get; set; }
        public bool IsInterlockActive { get; set; }
        public string WatchdogStatus { get; set; }
        public string PowerMode { get; set; }
        public string TxiStatus { get; set; }
    }

    public class ErrorDataResponse : RaySourceResponse
    {
        public string SystemError { get; set; }
        public string HSGError { get; set; }
        public string TubeError { get; set; }
        public string TubeVacError { get; set; }
    }

    public class LogResponse : RaySourceResponse
    {
        public string Level { get; set; }

        /// <summary>The message template; Args fill its {0}, {1}, ...</summary>
        public string Message { get; set; }

        public string[] Args { get; set; }
    }
}
