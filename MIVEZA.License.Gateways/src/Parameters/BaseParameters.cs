using System.Text;

namespace MIVEZA.License.Gateways.Parameters
{
    /// <summary>
    ///     Holds the parameters for a single gateway call.
    /// </summary>
    public class BaseParameters
    {
        private readonly ComputerIdentificationParameters _pcData;

        /// <summary>
        ///     Initializes a new instance of the BaseParameters class.
        /// </summary>
        public BaseParameters()
        {
            // Computer data is read once per parameter object, at construction.
            _pcData = new ComputerIdentificationParameters();
        }

        /// <summary>
        ///     Holds the parameters to be posted to the given url.
        /// </summary>
        public string Query { get; internal set; }

        /// <summary>
        ///     Holds the modified response information about the web request.
        /// </summary>
        public string ResponseString { get; internal set; }

        /// <summary>
        ///     Holds the Url of the destination.
        /// </summary>
        public string Url { get; internal set; }

        /// <summary>
        ///     Returns the query data in encoding UTF8.
        ///     (some languages can't read the encoded pc data)
        /// </summary>
        internal byte[] Utf8QueryArray
        {
            get
            {
                // The computer identification is appended to every posted body, after the
                // call-specific Query.
                string modifiedQuery    = $@"{Query}&{_pcData.GetQueryString()}";
                var    queryAsAsciiArray = Encoding.UTF8.GetBytes(modifiedQuery);
                return queryAsAsciiArray;
            }
        }
    }
}
