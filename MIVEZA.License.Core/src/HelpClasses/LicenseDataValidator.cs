/*
 * Checks a collection of license records for missing firm codes, missing URLs and, optionally,
 * repeated order numbers. Each problem becomes an Exception object that is collected and returned
 * rather than thrown. The entry method copies the input once and passes the copy to each enabled
 * check. Each check adds its errors from a parallel loop into one shared thread-safe collection,
 * so the order of the returned errors can differ from run to run. The duplicate order number check
 * is off unless the caller turns it on.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Properties;
using System;
using System.Diagnostics;

namespace MIVEZA.License.Core.HelpClasses
{
    internal class LicenseDataValidator
    {
        internal static List<Exception> ValidateLicenseCollection(BlockingCollection<LicenseData> licenseDatas,
            bool validateMissingFirmCode = true, bool validateMissingUrl = true,
            bool validateDoubledOrdnernumber = false)
        {
            // A BlockingCollection is used because the Parallel.ForEach loops in the checks add to
            // this list from several threads at once.
            var errorList = new BlockingCollection<Exception>();
            var sw = new Stopwatch();
            sw.Start();
            // Enumerating the BlockingCollection copies its current items without removing them,
            // so every check sees the same snapshot.
            var allLicenses = licenseDatas.ToList();
            if (validateMissingFirmCode)
                ValidateLicenseCollectionFirmCode(errorList, allLicenses);
            if (validateMissingUrl)
                ValidateLicenseCollectionUrl(errorList, allLicenses);
            if (validateDoubledOrdnernumber)
                ValidateLicenseCollectionForUniqueOrderNumbers(errorList, allLicenses);

            sw.Stop();

            return errorList.ToList();
        }

        private static void ValidateLicenseCollectionFirmCode(BlockingCollection<Exception> errorList,
            IEnumerable<LicenseData> allLicenses)
        {
            // A FirmCode equal to UInt32.MaxValue counts as missing.
            var missingFirmcodeList = allLicenses.Where(item => item.FirmCode == UInt32.MaxValue).ToList();
            if (missingFirmcodeList.Any())
            {
                Parallel.ForEach(missingFirmcodeList,
                    incompleteLicense =>
                        errorList.Add(new Exception(string.Format(String.Format("{0} {1}",
                            Resources.Error_IncompleteLicense, Resources.Error_Missing_FirmCode),
                            incompleteLicense.IdentString, HelpFunctions.GetFilePathFromLicenseData(incompleteLicense))))
                    );
            }
        }

        private static void ValidateLicenseCollectionForUniqueOrderNumbers(BlockingCollection<Exception> errorList,
            IEnumerable<LicenseData> allLicenses)
        {
            var searchMultipleOrdernumbers = allLicenses
                .GroupBy(item => item.OrderNumber)
                .ToList();
            Parallel.ForEach(searchMultipleOrdernumbers, entry =>
            {
                var availableLicenses = entry.Select(item => item).ToList();
                // Every member of a repeated group gets its own error. For example, three licenses
                // sharing order number 7 produce three identical errors.
                if (availableLicenses.Count > 1)
                {
                    foreach (var item in availableLicenses)
                    {
                        errorList.Add(new Exception(string.Format(Resources.Error_Multiple_OrderNumber, item.OrderNumber)));
                    }
                }
            });
        }

        private static void ValidateLicenseCollectionUrl(BlockingCollection<Exception> errorList,
            IEnumerable<LicenseData> allLicenses)
        {
            var searchMissingUrlList = allLicenses
                .Where(item => String.IsNullOrEmpty(item.Url))
                .ToList();
            if (searchMissingUrlList.Any())
            {
                Parallel.ForEach(searchMissingUrlList,
                    incompleteLicense =>
                        errorList.Add(new Exception(string.Format(String.Format("{0} {1}", Resources.Error_IncompleteLicense, Resources.Error_Missing_Url),
                            incompleteLicense.IdentString, HelpFunctions.GetFilePathFromLicenseData(incompleteLicense))))
                    );
            }
        }
    }
}
