namespace MIVEZA.License.Gateways.Data
{
    /// <summary>
    /// One activation of a ticket licence, with its status and box serial.
    /// </summary>
    public class LicenseActivationData
    {
        public string ActivationStatus { get; set; }

        public string CmBoxSerial { get; set; }
    }
}
