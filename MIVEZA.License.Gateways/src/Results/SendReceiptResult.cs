using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds the result information about the operation to send a license tickets receipt.
    /// </summary>
    public class SendReceiptResult : GatewayBaseResult
    {
        private StatusData _result;

        /// <summary>
        ///     Holds status as result.
        /// </summary>
        public StatusData Result
        {
            // Never returns null; failed calls expose an empty StatusData.
            get => _result ?? (_result = new StatusData());
            set => _result = value;
        }
    }
}
