/*
 * Describes one license on a ticket: its activations, its entries with product options, the
 * licensing systems it lists, and flags for activation, return, split and system switching.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class TicketLicenseData
    {
        public int ActivationCountCurrent { get; set; }

        public string ActivationType { get; set; }

        /// <summary>CanBeActivated as the portal sends it, for callers that filter on it.</summary>
        public bool CanBeActivatedAsBool => CanBeActivated;

        public bool LicensingSystemSwitchAllowed { get; set; }

        public string NextActivation { get; set; }

        public bool ReturnAllowed { get; set; }

        public bool SplitAllowed { get; set; }

        /// <summary>
        /// This quantity is set on its own; nothing here ties it to SplitAllowed.
        /// </summary>
        public int SplitLicenseQuantity { get; set; }

        public LicenseActivationData[] Activation { get; set; }

        /// <summary>
        /// CanBeActivatedAsBool reads this value, so the two always agree.
        /// </summary>
        public bool CanBeActivated { get; set; }

        public string ItemIdentification { get; set; }

        public LicenseEntryData[] LicenseEntry { get; set; }

        public LicensingSystemData[] LicensingSystem { get; set; }

        public string Name { get; set; }

        public int TicketLicenseId { get; set; }

        public string TicketIdentification { get; set; }
    }
}
