/*
 * Defines equality for LicenseData: two licenses are equal when Name and OrderNumber match
 * ordinally, they have the same number of properties, and every property outside the usage-period
 * fields, Count and Description has an equal value in the other license. The hash code is the
 * license ident, so hash-based collections compare only licenses that share an ident.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;

    using MIVEZA.License.Core.Data;
    using MIVEZA.License.Core.Extensions;

    internal class LicenseDataComparer : IEqualityComparer<LicenseData>
    {
        public static bool Compare(LicenseData first, LicenseData second)
        {
            // Name and OrderNumber are compared case-sensitively, and a null value on the first
            // license makes Equals throw.
            if (!first.Name.Equals(second.Name, StringComparison.Ordinal))
                return false;

            if (!first.OrderNumber.Equals(second.OrderNumber, StringComparison.Ordinal))
                return false;

            if (first.Properties.Count != second.Properties.Count)
                return false;

            // The check runs in both directions so that a key missing on either side makes the
            // result false.
            var isEqual = CompareLicenseDataProperties(first, second);

            if (isEqual)
                isEqual = CompareLicenseDataProperties(second, first);

            return isEqual;
        }

        public static int GetHashCodeForCompare(LicenseData obj)
        {
            return obj.GetLicenseIdent();
        }

        public bool Equals(LicenseData x, LicenseData y)
        {
            return LicenseDataComparer.Compare(x, y);
        }

        public int GetHashCode(LicenseData obj)
        {
            return LicenseDataComparer.GetHashCodeForCompare(obj);
        }

        private static bool CompareLicenseDataProperties(LicenseData first, LicenseData second)
        {
            var listOfPropertiesThatCanDiffer = new List<string> { "UsagePeriod",  
                                                                    "UsagePeriodStartTime",  
                                                                    "UsagePeriodEndTime",  
                                                                    "UsagePeriodEnded",
                                                                    "Count",
                                                                    "Description"
                                                                  };
            var isEqual = true;

            // Entries are checked in parallel; isEqual is only ever set to false, so concurrent
            // writes cannot turn a mismatch back into a match.
            System.Threading.Tasks.Parallel.ForEach(first.Properties, propertyEntry =>
                                                    {
                                                        // The count and the description can differ, e.g. after activation.
                                                        if (listOfPropertiesThatCanDiffer.Contains(propertyEntry.Key))
                                                            return;

                                                        if (!second.Properties.ContainsKey(propertyEntry.Key))
                                                        {
                                                            isEqual = false;
                                                        }
                                                        else
                                                        {
                                                            // Values are compared with the Equals of the stored
                                                            // value, so their runtime type decides what counts
                                                            // as equal.
                                                            if (!second.Properties[propertyEntry.Key].Equals(propertyEntry.Value))
                                                                isEqual = false;
                                                        }
                                                    });

            return isEqual;
        }
    }
}
