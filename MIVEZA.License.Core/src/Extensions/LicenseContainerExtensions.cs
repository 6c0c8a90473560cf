/*
 * Container helpers that build a serial string and check a container's Type by exact equality
 * rather than by flag inclusion.
 */
using MIVEZA.License.Core.Data;

namespace MIVEZA.License.Core.Extensions
{
    public static class LicenseContainerExtensions
    {
        internal static string GetSerialNumberAsString(this LicenseContainer instance)
        {
            // Produces BoxMask-SerialNumber; for example, mask 3 and serial 12345 give "3-12345".
            return string.Format("{0}-{1}", instance.CmBoxInfo.BoxMask, instance.CmBoxInfo.SerialNumber);
        }

        public static bool IsSoftwareLicenseContainer(this LicenseContainer instance)
        {
            return instance != null && instance.Type == LicenseContainerType.SoftwareLicenseContainer;
        }

        internal static bool CanBlink( this LicenseContainer instance )
        {
            // Only a non-null Stick container that was not reached over the local area network
            // qualifies.
            return (instance != null)
                && ( instance.Type == LicenseContainerType.Stick)
                && !( instance.Source == LicenseContainerSource.LocalAreaNetwork);
        }
    }
}
