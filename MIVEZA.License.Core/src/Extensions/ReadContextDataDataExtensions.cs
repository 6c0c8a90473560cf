/*
 * Keys read context data by summing the hash codes of its Firmcode and Coli; a null instance
 * yields 0.
 */
using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Core.Extensions
{
    internal static class ReadContextDataDataExtensions
    {
        public static int GetLicenseIdent(this ReadContextDataData instance)
        {
            if (instance == null)
                return 0;

            return instance.Firmcode.GetHashCode() + instance.Coli.GetHashCode();
        }
    }
}
