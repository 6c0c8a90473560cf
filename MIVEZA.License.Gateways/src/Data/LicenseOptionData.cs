/*
 * Holds one license option as a type and value pair of strings.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class LicenseOptionData
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }
}
