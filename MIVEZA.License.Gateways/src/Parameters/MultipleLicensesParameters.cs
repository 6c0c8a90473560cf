using System.Collections.Generic;
using System.Linq;

namespace MIVEZA.License.Gateways.Parameters
{
    /// <summary>
    ///     Holds the parameters for a gateway call to the multiple tickets function.
    /// </summary>
    public class MultipleLicensesParameters : BaseParameters
    {
        private readonly MultipleLicensesOperation _operationType;
        private readonly string _licenseIdentSeparator = "_";

        /// <summary>
        ///     Initializes a new instance of the MultipleLicensesParameters class.
        /// </summary>
        /// <param name="operationType">The desired operation (activation or return or send receipt).</param>
        /// <param name="url">The base url of the gateway.</param>
        /// <param name="firmCode">The firmcode of the first CodeMeter license.</param>
        /// <param name="ticketList">A list of tickets and license idents to activate or return.</param>
        /// <param name="context">
        ///     Determines the adressed attached CloudDongle.
        /// </param>
        public MultipleLicensesParameters(MultipleLicensesOperation operationType, string url, uint firmCode, Dictionary<string, List<int>> ticketList, string context)
        {
            _operationType              = operationType;
            var separatorAsCharArray    = _licenseIdentSeparator.ToCharArray();

            var modifiedTicketList      = string.Empty;
            var ticketCount             = 0;

            if (ticketList != null)
            {
                foreach (var ticket in ticketList)
                {
                    // Ticket {"T1": [3, 5]} gives "3_5_", trimmed to "3_5", and the pair
                    // "TICKET1=T1&LICENSEID1=3_5".
                    var licenseIdents = ticket.Value.Aggregate(string.Empty,
                                                               (current, ticketLicenseIdent) => current + ticketLicenseIdent + _licenseIdentSeparator);

                    var licenseIdentsWithoutTrailer = licenseIdents.Trim(separatorAsCharArray);

                    // Numbering starts at 1 and follows the dictionary's enumeration order.
                    ticketCount++;
                    modifiedTicketList += $@"TICKET{ticketCount}={ticket.Key}&LICENSEID{ticketCount}={licenseIdentsWithoutTrailer}&";
                }
            }

            // Removes the trailing '&'; an empty or null ticket list leaves an empty string.
            modifiedTicketList          = modifiedTicketList.Trim('&');

            // Any value other than Activate or Return goes to the receipt script.
            var paraString              = _operationType == MultipleLicensesOperation.Activate
                                                ? "activateMultipleLicenses_LB.php"
                                                : _operationType == MultipleLicensesOperation.Return
                                                    ? "returnMultipleLicenses_LB.php"
                                                    : "sendReceiptMultipleTickets_LB.php";

            var queryString             = _operationType == MultipleLicensesOperation.SendReceipt
                                                ? "TICKET_COUNT={0}&{1}&CONTEXT={2}"
                                                : "TICKET_COUNT={0}&FIRMCODE={1}&{2}&CONTEXT={3}";

            // TICKET_COUNT is the dictionary size, 0 when null; the receipt query has no FIRMCODE.
            Query                       = _operationType == MultipleLicensesOperation.SendReceipt
                                            ? string.Format(queryString, ticketList?.Count ?? 0, modifiedTicketList.Trim(separatorAsCharArray), context)
                                            : string.Format(queryString, ticketList?.Count ?? 0, firmCode, modifiedTicketList.Trim(separatorAsCharArray), context);

            Url                         = $@"{url.TrimEnd('/')}/{paraString}";
        }

        /// <summary>
        ///     The operation type to execute.
        /// </summary>
        public enum MultipleLicensesOperation
        {
            /// <summary>
            ///     Activate the given tickets.
            /// </summary>
            Activate,
            /// <summary>
            ///     Return the given tickets.
            /// </summary>
            Return,
            /// <summary>
            ///     Sends the receipts for the given tickets.
            /// </summary>
            SendReceipt
        }

        /// <summary>
        ///     Returns the installed operation type.
        /// </summary>
        public MultipleLicensesOperation OperationType => _operationType;
    }
}
