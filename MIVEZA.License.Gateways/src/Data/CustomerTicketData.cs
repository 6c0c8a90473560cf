/*
 * Holds a semicolon-separated ticket identification string and exposes it as separate tickets.
 */
namespace MIVEZA.License.Gateways.Data
{
    public class CustomerTicketData
    {
        public string TicketIdentification { get; set; }

        public string[] TicketList
        {
            get
            {
                // A null or empty string yields an empty array, never null; "A;;B;" yields only A
                // and B because empty entries are dropped.
                if (!string.IsNullOrEmpty(TicketIdentification))
                    return TicketIdentification.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                return new string[] { };
            }
        }
    }
}
