using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds the result information for multiple license tickets operation.
    /// </summary>
    public class MultipleLicensesResult : GatewayBaseResult
    {
        private MultipleLicensesData _result;

        /// <summary>
        ///     Holds result information about the multiple tickets gateway call.
        /// </summary>
        public MultipleLicensesData Result
        {
            // Never returns null; failed calls expose an empty MultipleLicensesData.
            get => _result ?? (_result = new MultipleLicensesData());
            set => _result = value;
        }
    }
}
