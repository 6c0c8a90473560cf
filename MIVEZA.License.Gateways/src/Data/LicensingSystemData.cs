/*
 * Describes one licensing system with its id, name, telephone id and firm code, its activation
 * schemes, and activation counts.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class LicensingSystemData
    {
        /// <summary>
        /// Nothing here checks that the current count stays at or below the maximum.
        /// </summary>
        public int ActivationCountCurrent { get; set; }

        public int ActivationCountMax { get; set; }

        public LicenseActivationSchemeData[] ActivationSchemeData { get; set; }

        public bool CanBeActivated { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public string TelephoneId { get; set; }

        public uint FirmCode { get; set; }
    }
}
