/*
 * License data helpers that copy with a capped count, build identity keys and strings, and check
 * whether a license's software kind matches a container's.
 */
using System.Collections.Generic;
using System.Linq;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Results;

namespace MIVEZA.License.Core.Extensions
{
    public static class LicenseDataExtensions
    {
        public static LicenseData CreateCopy(this LicenseData instance, int count = -1, bool ignoreAvailableCount = false)
        {
            if (instance == null)
                return null;

            var copy = new LicenseData(instance);
            // A count of -1 keeps the source count. Otherwise the copy takes the smaller value:
            // source 5 with count 3 gives 3, and with count 8 gives 5.
            if (count != -1 )
            {
                copy.Count = (instance.Count < count) ? instance.Count : count;
            }
            // This overrides the cap: source 5, count 8 and ignoreAvailableCount give 8. With the
            // default count of -1, the copy gets -1.
            if (ignoreAvailableCount)
                copy.Count = count;

            return copy;
        }

        public static int GetLicenseIdent(this LicenseData instance)
        {
            if (instance == null)
                return 0;

            return instance.FirmCode.GetHashCode() + instance.OrderNumber.GetHashCode();
        }

        public static string GetLicenseIdentString(this LicenseData instance, bool createInstalledLicenseIdent = false)
        {
            if (instance == null)
                return "Fatal error";

            // Produces "FirmCode.OrderNumber", or "FirmCode.OrderNumber.IdentString" when an
            // installed-license ident is requested.
            return createInstalledLicenseIdent ? string.Format("{0}.{1}.{2}", instance.FirmCode, instance.OrderNumber, instance.IdentString) : string.Format("{0}.{1}", instance.FirmCode, instance.OrderNumber);
        }

        public static Result SetCount(this LicenseData instance, int count)
        {
            // The returned Result is always new and carries nothing, and a null instance is
            // skipped without notice.
            var result = new Result();

            if (instance != null)
                instance.Count = count;

            return result;
        }

        public static bool IsValidOnContainer(this LicenseData instance, LicenseContainer container)
        {
            // True when both are software or neither is. A null container counts as not software,
            // and a null license throws on IsSoftwareLicense.
            return (instance.IsSoftwareLicense && container.IsSoftwareLicenseContainer()) ||
                   (!instance.IsSoftwareLicense && !container.IsSoftwareLicenseContainer());
        }

        public static bool AreValidOnContainer(this IEnumerable<LicenseData> instance, LicenseContainer container)
        {
            // An empty sequence yields true, as All does.
            return instance.All(item => item.IsValidOnContainer(container));
        }

        public static string GetContainerSerialNumber(this LicenseData instance)
        {
             return instance.LicenseContainerSerialNumber;
        }
    }
}
