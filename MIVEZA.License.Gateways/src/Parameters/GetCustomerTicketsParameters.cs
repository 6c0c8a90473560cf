namespace MIVEZA.License.Gateways.Parameters
{
    /// <summary>
    ///     Holds the parameters for a JSON gateway call to getCustomerTickets.
    /// </summary>
    public class GetCustomerTicketsParameters : BaseParameters
    {
        /// <summary>
        ///     Initializes a new instance of the GetCustomerTicketsParameters class.
        /// </summary>
        /// <param name="url">The base url of the gateway.</param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="details">Defines the detail when retrieving ticket information.</param>
        /// <param name="dongleSerialNumber">The serial number of the cloud dongle or null for any.</param>
        public GetCustomerTicketsParameters(string url, string customerId, GetCustomerTicketsDetails details = GetCustomerTicketsDetails.All, string dongleSerialNumber = null)
        {
            CustomerId  = customerId;
            // The enum name lowercased is the STATUS value, e.g. Notactivated becomes
            // "notactivated"; DONGLE is added only for a non-empty serial number.
            Query       = string.IsNullOrEmpty(dongleSerialNumber) 
                                        ? $@"CUSTOMERID={CustomerId}&STATUS={details.ToString().ToLowerInvariant()}&lang=en" 
                                        : $@"CUSTOMERID={CustomerId}&STATUS={details.ToString().ToLowerInvariant()}&DONGLE={dongleSerialNumber}&lang=en";
            Url         = $@"{url.TrimEnd('/')}/{Constants.Gateways.GetCustomerTicketsGateway}";
        }

        /// <summary>
        ///     Returns the customer id.
        /// </summary>
        public string CustomerId { get; }

        /// <summary>
        ///     The information about the status of licenses you want to get.
        /// </summary>
        public enum GetCustomerTicketsDetails
        {
            /// <summary>
            ///     Locked and activated and not activated - all tickets are returned
            /// </summary>
            All,
            /// <summary>
            ///     Only locked tickets are returned
            /// </summary>
            Locked,
            /// <summary>
            ///     Only activated tickets are returned
            /// </summary>
            Activated,
            /// <summary>
            ///     Locked, which are not activated
            /// </summary>
            Notactivated
        }
    }
}
