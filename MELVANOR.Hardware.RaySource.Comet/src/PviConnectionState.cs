/*
 * Connection stages; HandleInitialize waits for ServiceConnected to be reported.
 */
namespace MELVANOR.Hardware.RaySource.Comet
{
    public enum PviConnectionState
    {
        Disconnected,
        ServiceConnected,
        VariablesConnected,
        RaySourceConnected
    }
}
