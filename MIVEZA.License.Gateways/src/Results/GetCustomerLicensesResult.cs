using System.Collections.Generic;
using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds the result information about retrieving the tickets for a customer.
    /// </summary>
    public class GetCustomerLicensesResult : GatewayBaseResult
    {
        /// <summary>
        ///     Holds all tickets of the customer.
        /// </summary>
        public List<TicketLicenseData> Result { get; set; }
    }
}
