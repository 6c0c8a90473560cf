/*
 * Plain data holder for an application's CPU state: flags for differences from the active,
 * inactive and central CPUs and the target project, plus versions per CPU.
 */
namespace MIVEZA.CPUInstaller
{
    /// <summary>
    /// Provides parameters for the state of an application on a CPU
    /// </summary>
    internal class CPUStateParameters
    {
        public bool targetHasDifferentProjectContent;
        public bool hasDifferenceToActiveCPU;
        public bool hasDifferenceToInactiveCPU;
        public bool hasDifferenceToCentralCPU;


        public ulong aCpuVersion;
        public ulong iCpuVersion;

        public string aCpuConfigurationVersion;
        public string iCpuConfigurationVersion;

        /// <summary>
        /// Sets only the two numeric versions; the flags and configuration strings are written
        /// through the public fields.
        /// </summary>
        public void SetApplicationVersions(ulong activeCpuVersion, ulong inactiveCpuVersion)
        {
            this.aCpuVersion = activeCpuVersion;
            this.iCpuVersion = inactiveCpuVersion;
        }
    }
}
