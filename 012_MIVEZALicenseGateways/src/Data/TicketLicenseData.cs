namespace MIVEZA.License.Gateways.Data
{
    /// <summary>
    /// One licence on a ticket, with its activations, entries and licensing systems, each an array.
    /// </summary>
    public class TicketLicenseData
    {
        public LicenseActivationData[] Activation { get; set; }

        public bool CanBeActivated { get; set; }

        public string ItemIdentification { get; set; }

        public LicenseEntryData[] LicenseEntry { get; set; }

        public LicensingSystemData[] LicensingSystem { get; set; }

        public string Name { get; set; }

        public int TicketLicenseId { get; set; }

        public string TicketIdentification { get; set; }
    }
}
