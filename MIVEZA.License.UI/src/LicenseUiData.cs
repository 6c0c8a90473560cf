/*
 * Combines an optional dongle license and an optional project license for one entry into display
 * values. These are the order number, description, group text, a count string, the number of
 * missing licenses and a count state. Assigning either license recomputes all of them through
 * InitReadOnlyProperties, so they follow whichever licenses are set at that moment. A count type
 * passed to the constructor overrides the computed state on every read.
 */
using MIVEZA.License.Core;
using MIVEZA.License.Core.Data;
using VALVINOR.TechnologyGuarding.Utility.Extensions;
using VALVINOR.Core.Extensions;
using System;

namespace MIVEZA.License.UI
{
    internal class LicenseUiData : ILicenseUiData
    {
        /// <summary>
        /// None means no override; any other value passed to the constructor is what CountType
        /// returns, whatever the licenses say.
        /// </summary>
        private readonly LicenseCountType _overruledCountType = LicenseCountType.None;
        private LicenseData _dongleLicense;
        private LicenseData _projectLicense;
        private LicenseCountType _countType;

        public LicenseUiData(LicenseCountType overruledCountType)
        {
            _overruledCountType = overruledCountType;
        }

        /// <summary>
        /// Leaves the override at None, so CountType reports the state computed from the licenses.
        /// </summary>
        public LicenseUiData()
        {
            CountType = LicenseCountType.None;
        }

        public LicenseData DongleLicense
        {
            get => _dongleLicense;

            set
            {
                _dongleLicense = value;
                InitReadOnlyProperties();
            }
        }

        public LicenseData ProjectLicense
        {
            get => _projectLicense;

            set
            {
                _projectLicense = value;
                InitReadOnlyProperties();
            }
        }

        public string OrderNumber { get; private set; }

        public string Description { get; private set; }

        public string GroupText { get; private set; }

        public LicenseCountType CountType
        {
            get => _overruledCountType != LicenseCountType.None ? _overruledCountType : _countType;
            private set => _countType = value;
        }

        public string Count { get; private set; }

        public int MissingLicensesCount { get; private set; }

        /// <summary>
        /// Project values are applied first and dongle values second, so the dongle's non-empty
        /// order number, description and group text win when both exist. Empty fields and null
        /// licenses never clear earlier values, so results from a previously assigned license can
        /// remain.
        /// </summary>
        private void InitReadOnlyProperties()
        {
            if (ProjectLicense != null)
            {
                if (!ProjectLicense.OrderNumber.IsNullOrEmpty())
                {
                    OrderNumber = ProjectLicense.OrderNumber;
                }

                if (!ProjectLicense.Description.IsNullOrEmpty())
                {
                    Description = ProjectLicense.Description;
                }

                // Type is preferred over Category for the group text; when both are empty the
                // previous group text is kept.
                if (!ProjectLicense.Type.IsNullOrEmpty())
                {
                    GroupText = ProjectLicense.Type;
                }
                else if (!ProjectLicense.Category.IsNullOrEmpty())
                {
                    GroupText = ProjectLicense.Category;
                }

                // Project only: nothing is present yet, so with a project count of 3 the text is
                // CountXofY formatted with 0 and 3, 3 are missing, and the state is Error.
                MissingLicensesCount = ProjectLicense.Count;
                Count = string.Format(ResourceStrings.CountXofY, 0, ProjectLicense.Count);
                CountType = LicenseCountType.Error;
            }

            if (DongleLicense != null)
            {
                if (!DongleLicense.OrderNumber.IsNullOrEmpty())
                {
                    OrderNumber = DongleLicense.OrderNumber;
                }

                if (!DongleLicense.Description.IsNullOrEmpty())
                {
                    Description = DongleLicense.Description;
                }

                if (!DongleLicense.Type.IsNullOrEmpty())
                {
                    GroupText = DongleLicense.Type;
                }
                else if (!DongleLicense.Category.IsNullOrEmpty())
                {
                    GroupText = DongleLicense.Category;
                }

                // Dongle only: nothing is required, so nothing is missing and the state is
                // Unknown; the count is a plain invariant-culture number.
                MissingLicensesCount = 0;
                Count = DongleLicense.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                CountType = LicenseCountType.Unknown;
            }

            if (DongleLicense != null && ProjectLicense != null)
            {
                // Both present. Dongle 2 with project 5 gives Error and 3 missing. Dongle 5 with
                // project 5 gives Ok and 0 missing. Dongle 7 with project 5 gives Unknown, and the
                // difference of -2 is clamped to 0.
                Count = string.Format(ResourceStrings.CountXofY, DongleLicense.Count, ProjectLicense.Count);

                if (DongleLicense.Count == ProjectLicense.Count)
                {
                    CountType = LicenseCountType.Ok;
                }
                else if (DongleLicense.Count > ProjectLicense.Count)
                {
                    CountType = LicenseCountType.Unknown;
                }
                else if (DongleLicense.Count < ProjectLicense.Count)
                {
                    CountType = LicenseCountType.Error;
                }

                MissingLicensesCount = ProjectLicense.Count - DongleLicense.Count;
                if (MissingLicensesCount < 0)
                {
                    MissingLicensesCount = 0;
                }
            }

            // Stores the override in the backing field as well; the getter returns it either way.
            if (_overruledCountType != LicenseCountType.None)
            {
                CountType = _overruledCountType;
            }
        }

        public override int GetHashCode()
        {
            // Hashes by the dongle license and falls back to the project license, giving 0 when
            // neither is set, so the hash changes as licenses are assigned.
            LicenseData data = DongleLicense ?? ProjectLicense;

            return data != null ? data.GetHashCode() : 0;
        }

        public override string ToString()
        {
            // With description "X" and count text "3" this yields "X(3)"; a null description
            // leaves just the parenthesised count.
            return Description + "(" + Count + ")";
        }

    }
}
