namespace MIVEZA.License.Gateways.Parameters
{
    /// <summary>
    ///     Holds the parameters for a JSON gateway call to getTicketInformation.
    /// </summary>
    public class GetTicketInformationParameters : BaseParameters
    {
        /// <summary>
        ///     Initializes a new instance of the GetTicketInformationParameters class.
        /// </summary>
        /// <param name="url">The base url of the gateway.</param>
        /// <param name="ticketId">The ticket id to get the information of.</param>
        /// <param name="details">Defines the detail when retrieving ticket information.</param>
        public GetTicketInformationParameters(string url, string ticketId, GetTicketInformationDetails details = GetTicketInformationDetails.Medium)
        {
            Url   = $@"{url.TrimEnd('/')}/{Constants.Gateways.GetTicketInformationGateway}";
            // The enum name lowercased is the details value, so renaming a member changes what the
            // server receives.
            Query = $@"id={ticketId}&details={details.ToString().ToLowerInvariant()}&lang=en";
        }

        /// <summary>
        ///     Holds the possible detail information for the target ticket.
        /// </summary>
        public enum GetTicketInformationDetails
        {
            /// <summary>
            ///     Returns only generic data.
            /// </summary>
            Small,
            /// <summary>
            ///     Returns customer, feature and generic data.
            /// </summary>
            Medium,
            /// <summary>
            ///     Returns every available detail.
            /// </summary>
            Large
        }
    }
}
