/*
 * Pairs a product code with the license options attached to it.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class LicenseEntryData
    {
        public uint ProductCode { get; set; }

        public LicenseOptionData[] LicenseOption { get; set; }
    }
}
