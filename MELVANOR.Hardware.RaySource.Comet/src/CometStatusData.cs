/*
 * Holds one reading of the Comet source as plain settable properties: set and actual voltage and
 * current, X-ray and interlock flags, and text states for warm-up, vacuum and the other
 * subsystems.
 */
namespace MELVANOR.Hardware.RaySource.Comet
{
    /// <summary>
    /// Comet source status data, matching PVI Comet_Status_Type.
    /// </summary>
    public class CometStatusData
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
        /// <summary>
        /// Set to local time when the object is built, so it marks creation time unless a caller
        /// overwrites it.
        /// </summary>
        public System.DateTime Timestamp { get; set; } = System.DateTime.Now;
    }
}
