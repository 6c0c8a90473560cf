/*
 * Filters a container lookup result in place, keeping only the containers that match a requested
 * type. Online containers are kept without inspection. Every other container is queried for its
 * licenses, and that query's result is added to the lookup result.
 */
using System.Collections.Generic;
using System.Linq;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.HelpClasses;
using MIVEZA.License.Core.Results;

namespace MIVEZA.License.Core.Extensions
{
    internal static class GetLicenseContainersResultExtensions
    {
        internal static void RemoveInvalidLicenseContainers(this GetLicenseContainersResult instance, LicenseContainerType containerType)
        {
            var validContainers = new List<LicenseContainer>();
            foreach (var container in instance.LicenseContainers)
            {
                if (container.Source == LicenseContainerSource.Online)
                {
                    validContainers.Add(container);
                    continue;
                }

                var getLicensesResult = container.GetLicenses(new GetLicenseParameters(null, 101652u, true, true));
                instance.AddResult(getLicensesResult);
                // This is a flag test, so a request for Stick accepts a container whose Type has
                // Stick among other flags.
                var isValidContainer = (container.Type & containerType) == containerType;

                // When Stick is requested, the container must also hold at least one license with
                // firm code 102151.
                if ((containerType & LicenseContainerType.Stick) == LicenseContainerType.Stick)
                {
                    if(!getLicensesResult.Licenses.Any(item => item.FirmCode == 102151))
                    {
                        isValidContainer = false;
                    }
                }

                if (isValidContainer)
                    validContainers.Add(container);
            }

            // Clearing and refilling the same list means anyone holding a reference to it sees the
            // filtered set.
            instance.LicenseContainers.Clear();
            instance.LicenseContainers.AddRange(validContainers);
        }

    }
}
