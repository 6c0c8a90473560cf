namespace MIVEZA.License.Gateways.Data
{
    /// <summary>
    /// A ticket's blocked flag, identification and the licences it holds.
    /// </summary>
    public class TicketInformationData
    {
        public bool TempBlocked { get; set; }

        public string TicketIdentification { get; set; }

        public TicketLicenseData[] TicketLicense { get; set; }
    }
}
