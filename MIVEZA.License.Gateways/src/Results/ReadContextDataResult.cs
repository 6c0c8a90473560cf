using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds the result for the get CloudDongle context data call.
    /// </summary>
    public class ReadContextDataResult : GatewayBaseResult
    {
        private ReadContextDataData[] _result;

        /// <summary>
        ///     Holds a list of the CloudDongle license information.
        /// </summary>
        public ReadContextDataData[] Result
        {
            // An empty array instead of null when the reply held no context data.
            get => _result ?? (_result = new ReadContextDataData[0]);
            set => _result = value;
        }
    }
}
