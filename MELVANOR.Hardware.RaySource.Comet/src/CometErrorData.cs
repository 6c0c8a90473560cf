using System.Linq;

namespace MELVANOR.Hardware.RaySource.Comet
{
    // Error data collected from the Comet PLC
    public class CometErrorData
    {
        /// <summary>
        /// Each message stays null until set; any string, including empty, is stored unchanged.
        /// </summary>
        public string SystemError { get; set; }
        public string HSGError { get; set; }
        public string TubeError { get; set; }
        public string TubeVacError { get; set; }
    }
}
