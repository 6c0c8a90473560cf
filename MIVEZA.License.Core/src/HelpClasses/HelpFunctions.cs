/*
 * Helper operations on LicenseData lists: give a printable file path, match local licenses against
 * server ticket licenses to collect ticket license ids per ticket, and merge licenses that share a
 * license ident into one entry with the summed count. Matching and grouping both key on
 * GetLicenseIdent, and both report problems as status messages instead of throwing.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Core.Data;
    using Core.Extensions;
    using Core.Results;

    using Interfaces = VALVINOR.TechnologyGuarding.Interfaces;

    internal static class HelpFunctions
    {
        internal static string GetFilePathFromLicenseData(LicenseData licenseData)
        {
            // Falls back to a resource error text when the license has no file information.
            var result = licenseData.FileInfo != null ? licenseData.FileInfo.FullName : Properties.Resources.Error_NoFileInformation;

            return result;
        }

        /// <summary>
        /// Fills ticketIdentList with ticket ident keys mapped to ticket license ids, and firmCode
        /// ends as the firm code of the last license that matched a server entry, or 0 when none
        /// did.
        /// </summary>
        internal static Result GetTicketIdentListFromLicenses(this List<LicenseData> serverlicenseDatas, List<LicenseData> licenseDatas, bool activated, out Dictionary<string, List<int>> ticketIdentList, out uint firmCode)
        {
            var result = new Result();
            firmCode = 0;
            ticketIdentList = new Dictionary<string, List<int>>();

            foreach (var licenseData in licenseDatas)
            {
                var serverLicenseDataList = serverlicenseDatas.Where(item => item.GetLicenseIdent().Equals(licenseData.GetLicenseIdent()) && item.IsActivated == activated).ToList();

                if (serverLicenseDataList.Any() == false)
                {
                    // When nothing matches by ident, the server Description is compared with the
                    // local OrderNumber as a fallback.
                    serverLicenseDataList = serverlicenseDatas.Where(item => item.Description.Equals(licenseData.OrderNumber) && item.IsActivated == activated).ToList();
                }

                // Software licenses without a server match are skipped without any message.
                if (licenseData.IsSoftwareLicense && serverLicenseDataList.Any() == false)
                {
                    continue;
                }

                // Check if given license can be found on server.

                if (serverLicenseDataList.Any() == false)
                {
                    var action = activated ? Properties.Resources.Error_CantFindLicenseOnServer_ToReturn : Properties.Resources.Error_CantFindLicenseOnServer_ToActivate;

                    result.StatusMessages.Add(new StatusMessage(new Exception(string.Format(Properties.Resources.Error_CantFindLicenseOnServer, action, licenseData.OrderNumber)), Interfaces.Results.StatusMessageType.Error));

                    continue;
                }

                firmCode = serverLicenseDataList.First().FirmCode;

                // If the server license does not have the requested count we only add the count that is available.

                for (var i = 0; i < licenseData.Count; i++)
                {
                    // Hardware licenses take one server entry per unit of Count; for example Count
                    // 3 with 2 matching server entries adds two ids and one error message, and a
                    // Count of 0 adds nothing.
                    if (licenseData.IsSoftwareLicense == false && i >= serverLicenseDataList.Count)
                    {
                        var action = activated ? Properties.Resources.Error_CantFindLicenseOnServer_ToReturn : Properties.Resources.Error_CantFindLicenseOnServer_ToActivate;

                        result.StatusMessages.Add(new StatusMessage(new Exception(string.Format(Properties.Resources.Error_CantFindLicenseOnServer, action, licenseData.OrderNumber)), Interfaces.Results.StatusMessageType.Error));

                        continue;
                    }

                    var serverLicenseData = serverLicenseDataList[i];

                    if (!ticketIdentList.ContainsKey(serverLicenseData.TicketIdent))
                    {
                        ticketIdentList.Add(serverLicenseData.TicketIdent, new List<int>());
                    }

                    // An id already listed under its ticket is not added again.
                    if (!ticketIdentList[serverLicenseData.TicketIdent].Contains(serverLicenseData.TicketLicenseIdent))
                    {
                        ticketIdentList[serverLicenseData.TicketIdent].Add(serverLicenseData.TicketLicenseIdent);
                    }

                    if (licenseData.IsSoftwareLicense)
                    {
                        // A software license takes only the first matching server entry, whatever
                        // its Count.
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Merges licenses by license ident, using the first item of each group as the template and
        /// the sum of all counts as the new count.
        /// </summary>
        internal static GetLicensesResult GroupLicenses(this IEnumerable<LicenseData> licenseList)
        {
            var result = new GetLicensesResult();

            // Group only by license identifier (item number + version number)
            var licensesGroupedByLicenseIdentifier = licenseList.GroupBy(item => item.GetLicenseIdent(), item => item);

            var groupedLicenseCollection = new System.Collections.Concurrent.BlockingCollection<LicenseData>();
            // No validation since this converts item numbers to licenses and can't be checked.
            foreach (var licenseCollection in licensesGroupedByLicenseIdentifier)
            {
                var licenseCollectionList = licenseCollection.Select(item => item).ToList();
                var licenseCount = licenseCollectionList.Aggregate(0, (current, item) => current + item.Count); // Max. 2,147,483,647 licenses
                groupedLicenseCollection.Add(new LicenseData(licenseCollectionList.First()) { Count = licenseCount });
            }

            // Validation problems become warnings; every grouped license is still returned.
            var validationExceptions = LicenseDataValidator.ValidateLicenseCollection(groupedLicenseCollection, false, false, true);
            foreach (var exception in validationExceptions)
            {
                result.StatusMessages.Add(new StatusMessage(exception, Interfaces.Results.StatusMessageType.Warning));
            }

            result.Licenses.AddRange(groupedLicenseCollection);
            return result;
        }
    }
}
