/*
 * Builds a send-receipt request from ticket, firmCode and dongleContext, posting to
 * sendReceiptMultipleTickets_LB.php under the base url; the class is marked obsolete.
 */
using System.Collections.Generic;
using System.Linq;

namespace MIVEZA.License.Gateways.Parameters
{
    /// <summary>
    /// Holds the parameters for a gateway call to the sendReceipt function.
    /// </summary>
    /// <remarks>remove in final version</remarks>
    #pragma warning disable 1591
    [System.Obsolete("Remove in final version.")]
    public class SendReceiptParameters : BaseParameters
    {
        public SendReceiptParameters(string ticket, uint firmCode, string dongleContext, IEnumerable<string> ticketLicenseIds, string url)
        {
            // License ids are joined with ";" and the trailing separator trimmed, giving "1;2" for
            // ids "1" and "2", or an empty string when ids is null.
            var ticketLicenseIdData = ticketLicenseIds != null
                                            ? ticketLicenseIds.Aggregate(string.Empty, (current, ticketLicenseIdent) => current + ticketLicenseIdent + ";")
                                            .Trim(';')
                                            : string.Empty;

            // string.Format fills {0}, {1} and {2} with the first three arguments in order.
            Query = string.Format("TICKET_COUNT={0}&{1}&CONTEXT={2}", ticket, firmCode, dongleContext, ticketLicenseIdData);
            Url   = $@"{url.TrimEnd('/')}/sendReceiptMultipleTickets_LB.php";
        }
    }
    #pragma warning restore 1591
}
