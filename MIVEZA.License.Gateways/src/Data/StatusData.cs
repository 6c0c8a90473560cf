/*
 * Wraps a single boolean status flag, with no other data.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class StatusData
    {
        public bool Status { get; set; }
    }
}
