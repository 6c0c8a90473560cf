/*
 * Holds the gateway script names and query templates; the {n} placeholders are filled by
 * string.Format or, in ReadContextDataParameters, by Replace("{0}", ...), without URL-encoding the
 * inserted values.
 */
namespace MIVEZA.License.Gateways
{
    internal class Constants
    {
        /// <summary>
        /// File names appended after the trimmed base url, as in "{url}/getCustomerId.php".
        /// </summary>
        internal class Gateways
        {
            internal const string ActivateMultipleLicensesGateway    = "activateMultipleLicenses_LB.php";
            internal const string GetCustomerIdGateway               = "getCustomerId.php";
            internal const string GetCustomerTicketsGateway          = "getCustomerTickets.php";
            internal const string GetCustomerLicensesGateway         = "getCustomerLicenses.php";
            internal const string GetTicketInformationGateway        = "getTicketInformation.php";
            internal const string ReadContextDataGateway             = "ReadContextData.php";
            internal const string ReturnMultipleLicensesGateway      = "returnMultipleLicenses_LB.php";
            internal const string SendReceiptMultipleTicketsGateway  = "sendReceiptMultipleTickets_LB.php";
        }

        internal class Queries
        {
            /// <summary>
            /// Field order matches ComputerIdentificationParameters.GetQueryString, which builds
            /// the same pairs with encoded values.
            /// </summary>
            internal const string ComputerInformationQuery                       = "PCNAME={0}&COMPANY={1}&MACADDR={2}";
            internal const string GetCustomerIdQuery                             = "username={0}&userpasswd={1}";
            internal const string GetCustomerTicketsQuery                        = "CUSTOMERID={0}&STATUS={1}&lang=en";
            internal const string GetCustomerLicensesQuery                       = "CUSTOMERID={0}";
            /// <summary>
            /// Variant of the tickets query used when a dongle serial number is given.
            /// </summary>
            internal const string GetCustomerTicketsQueryWithDongle              = "CUSTOMERID={0}&STATUS={1}&DONGLE={2}&lang=en";
            internal const string GetTicketInformationQuery                      = "id={0}&details={1}&lang=en";
            /// <summary>
            /// {2} takes a pre-joined ticket fragment, for example "TICKET1=A&amp;LICENSEID1=1_2".
            /// </summary>
            internal const string MultipleLicensesQuery                          = "TICKET_COUNT={0}&FIRMCODE={1}&{2}&CONTEXT={3}";
            internal const string ReadContextDataQuery                           = "CONTEXT={0}";
            /// <summary>
            /// Chosen instead of ReadContextDataQuery when the context text contains the
            /// CodeMeterAct license request description.
            /// </summary>
            internal const string ReadCmActContextDataQuery                      = "BINDING=SmartBind&CONTEXT={0}";
            internal const string SendReceiptMultipleTicketsQuery                = "TICKET_COUNT={0}&{1}&CONTEXT={2}";
        }
    }
}
