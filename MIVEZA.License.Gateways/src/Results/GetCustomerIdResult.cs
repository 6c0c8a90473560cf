using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds the result information about getting the customer id.
    /// </summary>
    public class GetCustomerIdResult : GatewayBaseResult
    {
        private CustomerIdData _result;

        /// <summary>
        ///     Holds data about the customer.
        /// </summary>
        public CustomerIdData Result
        {
            // Never returns null; an empty CustomerIdData appears when the server sent no result.
            get => _result ?? (_result = new CustomerIdData());
            set => _result = value;
        }
    }
}
