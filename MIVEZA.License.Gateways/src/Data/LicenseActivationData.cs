/*
 * Describes one license activation, with its date, kind, status and comment kept as strings next
 * to its numeric id, firm code and container serial.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class LicenseActivationData
    {
        public string ActivationDate { get; set; }

        public int ActivationId { get; set; }

        public string Comment { get; set; }

        public uint FirmCode { get; set; }

        public string Kind { get; set; }

        public string ActivationStatus { get; set; }

        public string CmBoxSerial { get; set; }
    }
}
