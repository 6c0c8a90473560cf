using System.Net;

namespace MIVEZA.License.Gateways.Results
{
    /// <summary>
    ///     Holds result information about a single gateway call.
    /// </summary>
    public class BaseResult
    {
        /// <summary>
        ///     Initializes a new instance of the BaseResult class.
        /// </summary>
        public BaseResult()
        {
            // Defaults to OK, so a stage that sets no status counts as successful.
            Status = HttpStatusCode.OK;
        }

        /// <summary>
        ///     Holds the WebExceptionStatus if the result failed.
        /// </summary>
        public WebExceptionStatus ExceptionStatus { get; internal set; }

        /// <summary>
        ///     Holds detail information if the result failed.
        /// </summary>
        public string Message { get; internal set; }

        /// <summary>
        ///     Contains the simple response message.
        /// </summary>
        /// <remarks>If the operation is successful the Response property contains the result/result summary.</remarks>
        public string Response { get; internal set; }

        /// <summary>
        ///     Contains the result status of the operation in the form of Http status.
        /// </summary>
        public HttpStatusCode Status { get; internal set; }
    }
}
