using System;
using System.Net;

namespace VALVINOR.Core.Extensions
{
    /// <summary>
    /// Extensions for IPv4 addresses. Both methods index byte 3 directly, so they assume a 4-byte
    /// address.
    /// </summary>
    public static class IPAddressExtensions
    {
        /// <summary>
        /// Returns the IP address as value.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>System.UInt32.</returns>
        public static uint ToUInt32(this IPAddress instance)
        {
            // An IPv6 address gives 16 bytes, so only its first four are used here.
            var bytes = instance.GetAddressBytes();

            var returnValue = (uint)bytes[3] << 24;
            returnValue += (uint)bytes[2] << 16;
            returnValue += (uint)bytes[1] << 8;
            returnValue += bytes[0];
            return returnValue;
        }

        /// <summary>
        /// Converts a subnet mask to powerlink like network mask e.g. 255.0.0.0
        /// </summary>
        /// <param name="subnetMask">The subnet mask.</param>
        /// <returns>IPAddress.</returns>
        public static IPAddress ToPowerlinkSubnetMask(this IPAddress subnetMask)
        {
            try
            {
                // Null, IPAddress.None and masks that already end in 0 are returned unchanged.
                if (subnetMask == null || subnetMask == IPAddress.None || subnetMask.GetAddressBytes()[3] == 0)
                {
                    return subnetMask;
                }
                var bytes = subnetMask.GetAddressBytes();
                if (bytes.Length >= 4 && bytes[3] != 0)
                {
                    bytes[3] = 0;
                    return new IPAddress(bytes);
                }
            }
            catch
            {

            }
            // Any failure returns the input mask unchanged.
            return subnetMask;
        }
    }
}
