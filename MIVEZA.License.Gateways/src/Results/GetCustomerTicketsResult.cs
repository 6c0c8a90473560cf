using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds the result information about retrieving the tickets for a customer.
    /// </summary>
    public class GetCustomerTicketsResult : GatewayBaseResult
    {
        private CustomerTicketData _result;

        /// <summary>
        ///     Holds all tickets of the customer.
        /// </summary>
        public CustomerTicketData Result
        {
            // Never returns null, so callers can read ticket data without a null check.
            get => _result ?? (_result = new CustomerTicketData());
            set => _result = value;
        }
    }
}
