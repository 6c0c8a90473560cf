using System;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Data;

namespace MIVEZA.License.Core.HelpClasses
{
    /// <summary>What to read when licences are read: the firm code, whether to group them, and the portal to ask.</summary>
    public class GetLicenseParameters
    {
        public GetLicenseParameters(LicenseServer licenseServer, uint firmCode = Constants.FirmItemCode, bool groupLicenses = true, bool returnPredefinedBrLicenses = false)
        {
            LicenseServer = licenseServer;
            FirmCode = firmCode;
            GroupLicenses = groupLicenses;
            ReturnPredefinedBrLicenses = returnPredefinedBrLicenses;
        }

        /// <summary>All licences of the maker's firm code, grouped, without a portal.</summary>
        public static GetLicenseParameters DefaultParameters
        {
            get { return new GetLicenseParameters(null, Constants.FirmItemCode, true, false); }
        }

        public uint FirmCode { get; set; }

        public bool GroupLicenses { get; set; }

        public LicenseServer LicenseServer { get; set; }

        public bool ReturnPredefinedBrLicenses { get; set; }
    }

    /// <summary>What to ask the licence portal for.</summary>
    public class GetServerLicenseParameters
    {
        public GetServerLicenseParameters(bool groupLicenses, string[] ticketIdentArray, bool includeActivated, bool includeLocked, string containerSerialNumber = null, bool includeSoftwareLicenses = true)
        {
            GroupLicenses = groupLicenses;
            TicketIdentArray = ticketIdentArray;
            IncludeActivated = includeActivated;
            IncludeLocked = includeLocked;
            ContainerSerialNumber = containerSerialNumber;
            IncludeSoftwareLicenses = includeSoftwareLicenses;
        }

        public bool GroupLicenses { get; set; }

        public string[] TicketIdentArray { get; set; }

        public bool IncludeActivated { get; set; }

        public bool IncludeLocked { get; set; }

        public string ContainerSerialNumber { get; set; }

        public bool IncludeSoftwareLicenses { get; set; }
    }

    /// <summary>How a container's LED is to blink.</summary>
    public class ActivateContainerBlinkParameters
    {
        public ActivateContainerBlinkParameters(LicenseContainer container, LicenseContainerBlinkColor color, int blinkCount, int interval)
        {
            Container = container;
            Color = color;
            BlinkCount = blinkCount;
            Interval = interval;
        }

        public LicenseContainer Container { get; set; }

        public LicenseContainerBlinkColor Color { get; set; }

        public int BlinkCount { get; set; }

        public int Interval { get; set; }
    }
}
