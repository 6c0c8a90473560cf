/*
 * Wraps one update context string, with no other data or behaviour.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class LicensesUpdateContextData
    {
        public string UpdateContext { get; set; }
    }
}
