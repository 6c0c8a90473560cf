/*
 * Keys a box entry by summing the hash codes of its firm code and firm item text; a null entry
 * yields 0.
 */
using CodeMeter;

namespace MIVEZA.License.Core.Extensions
{
    internal static class CmBoxEntry2Extensions
    {
        public static int GetLicenseIdent(this CmBoxEntry2 instance)
        {
            if (instance == null)
                return 0;

            return instance.FirmCode.GetHashCode() + instance.FirmItemText.GetHashCode();
        }
    }
}
