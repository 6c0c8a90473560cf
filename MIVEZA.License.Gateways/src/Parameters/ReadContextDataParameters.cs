namespace MIVEZA.License.Gateways.Parameters
{
    /// <summary>
    ///     Holds the parameters for a JSON gateway call to ReadContextData server.
    /// </summary>
    public class ReadContextDataParameters : BaseParameters
    {
        /// <summary>
        ///     Initializes a new instance of the ReadContextDataParameters class.
        /// </summary>
        /// <param name="url">The base url of the gateway.</param>
        /// <param name="contextString">The context to get the license information of.</param>
        public ReadContextDataParameters(string url, string contextString)
        {
            // A CodeMeterAct request file is sent with the SmartBind binding.
            if (contextString.Contains("Description=CodeMeterAct License Request File"))
            {
                // Replace is used instead of string.Format, so braces in the context cannot break
                // the formatting.
                Query = Constants.Queries.ReadCmActContextDataQuery.Replace("{0}", contextString);
            }
            else
            {
                Query = Constants.Queries.ReadContextDataQuery.Replace("{0}", contextString);
            }

            Url   = $@"{url.TrimEnd('/')}/{Constants.Gateways.ReadContextDataGateway}";
        }
    }
}
