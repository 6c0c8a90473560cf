/*
 * Four constants; ACTIVE_CPU is 0, so it, not NONE, is the default.
 */
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    public enum TransferTarget
    {
        ACTIVE_CPU,
        INACTIVE_CPU,
        CONNECTED_CPU,
        NONE
    }
}
