/*
 * Pairs a context string with an update context string.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class MultipleLicensesData
    {
        public string Context { get; set; }

        public string UpdateContext { get; set; }
    }
}
