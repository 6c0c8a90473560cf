/*
 * Holds one ticket's identifiers, creation date, order reference, blocked flag and licences as
 * settable properties, with each licence nested as a TicketLicenseData that carries its own
 * activations.
 */
namespace MIVEZA.License.Gateways.Data
{
    /// <summary>
    /// A ticket's blocked flag, identification and the licences it holds.
    /// </summary>
    public class TicketInformationData
    {
        public string ClientIdentification { get; set; }

        /// <summary>
        /// Kept as a string, so no date parsing or format check happens here.
        /// </summary>
        public string CreationDate { get; set; }

        public string CustomerIdentification { get; set; }

        public int OrderId { get; set; }

        public string OrderIdentification { get; set; }

        public int TicketLicenseCount { get; set; }

        public bool TempBlocked { get; set; }

        public string TicketIdentification { get; set; }

        /// <summary>
        /// Nothing ties this array's length to TicketLicenseCount, and it stays null until set.
        /// </summary>
        public TicketLicenseData[] TicketLicense { get; set; }
    }
}
