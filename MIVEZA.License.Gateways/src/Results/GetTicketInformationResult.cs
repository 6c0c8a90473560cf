using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds the result for the get ticket information call.
    /// </summary>
    public class GetTicketInformationResult : GatewayBaseResult
    {
        private TicketInformationData[] _result;

        /// <summary>
        ///     Holds a list of the ticket informations.
        /// </summary>
        public TicketInformationData[] Result
        {
            // An empty array instead of null when the reply had no ticket data.
            get => _result ?? (_result = new TicketInformationData[0]);
            set => _result = value;
        }
    }
}
