namespace MIVEZA.License.Gateways.Data
{
    /// <summary>
    ///     Holds the information about the http response data for getting a customer id.
    /// </summary>
    public class CustomerIdData
    {
        /// <summary>
        ///     Gets or sets the customer id.
        /// </summary>
        public string CustomerId { get; set; }

        /// <summary>
        ///     Gets or sets the customer name.
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        ///     Gets or sets if the user is an employee or not.
        /// </summary>
        public bool Employee { get; set; }
    }
}
