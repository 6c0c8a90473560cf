using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds result information about a single gateway call.
    /// </summary>
    public class GatewayBaseResult
    {
        private GatewayReturnMessageData _returnMessage;

        /// <summary>
        ///     Contains the result information about the web request.
        /// </summary>
        /// <remarks>Is null if the call didn't went through.</remarks>
        public BaseResult RequestResult { get; internal set; }

        /// <summary>
        ///     Contains the result status of the gateway call in the form of server specific values.
        /// </summary>
        public GatewayReturnMessageData ReturnMessage
        {
            // Created on first read, so a catch block can set ErrorText even after deserialization
            // failed.
            get => _returnMessage ?? (_returnMessage = new GatewayReturnMessageData());
            set => _returnMessage = value;
        }
    }
}
