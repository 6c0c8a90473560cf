namespace MIVEZA.License.Gateways.Parameters
{
    /// <summary>
    ///     Holds the parameters for a JSON gateway call to getCustomerLicenses.
    /// </summary>
    public class GetCustomerLicensesParameters : BaseParameters
    {
        /// <summary>
        ///     Initializes a new instance of the GetCustomerLicensesParameters class.
        /// </summary>
        /// <param name="url">The base url of the gateway.</param>
        /// <param name="customerId">The customer id.</param>
        public GetCustomerLicensesParameters(string url, string customerId)
        {
            CustomerId  = customerId;
            Query       = $@"CUSTOMERID={CustomerId}";
            Url         = $@"{url.TrimEnd('/')}/{Constants.Gateways.GetCustomerLicensesGateway}";
        }

        /// <summary>
        ///     Returns the customer id.
        /// </summary>
        public string CustomerId { get; }
    }
}
