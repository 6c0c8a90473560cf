using System;
using MIVEZA.License.Gateways.Data;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds the result information about the server call.
    /// </summary>
    /// <remarks>Suppress obsolete warnings for CustomerLicenses.</remarks>
    [Obsolete("Remove in final version.")]
    public class GetLicensesFromServerResult : GatewayBaseResult
    {
        /// <summary>
        /// Obsolete type; its Result, like the others, is created on first read instead of being
        /// null.
        /// </summary>
        private LicensesUpdateContextData _result;

        /// <summary>
        ///     Holds a list of licenses.
        /// </summary>
        public LicensesUpdateContextData Result
        {
            get => _result ?? (_result = new LicensesUpdateContextData());
            set => _result = value;
        }
    }
}
