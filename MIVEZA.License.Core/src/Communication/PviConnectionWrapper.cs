/*
 * Adapts the Connection base type so that a Cpu connection takes its connection and device
 * parameter strings from an OnlineConnection; the other constructor only wraps a service object.
 */
namespace MIVEZA.License.Core.Communication
{
    using VALVINOR.AN.PviServices;

    internal sealed class PviConnectionWrapper : Connection
    {
        public PviConnectionWrapper(Service serviceObj)
            : base(serviceObj)
        {
        }

        public PviConnectionWrapper(Cpu cpu, OnlineConnection connection)
            : base(cpu)
        {
            this.ConnectionParameter = connection.ConnectionParameters;
            this.DeviceParameter = connection.DeviceParameters;
        }
    }
}
