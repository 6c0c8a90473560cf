using VALVINOR.AN.PviServices;

namespace VALVINOR.TechnologyGuarding.Utility.OnlineCommunication
{
    /// <summary>
    ///     PVI Cpu class extensions
    /// </summary>
    public static class Extension
    {
        #region Methods

        /// <summary>
        ///     Determines whether the cpu is connected over ansl.
        /// </summary>
        /// <param name="cpu">The cpu.</param>
        /// <returns>
        ///     <c>true</c> if the cpu is connected via an ansl; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsConnectedOverAnsl(this Cpu cpu)
        {
            // A null cpu, a missing connection or a cpu that is not connected all count as "not
            // over ansl", so callers need no null checks.
            if (cpu == null 
                || cpu.Connection == null 
                || !cpu.IsConnected)
            {
                return false;
            }

            // Only the connection's DeviceType decides the result.
            return cpu.Connection.DeviceType == DeviceType.ANSL;
        }

        #endregion
    }
}
