/*
 * Carries the HttpWebRequest built by HttpWrapper.CreateRequest alongside the inherited status.
 */
using System.Net;

namespace MIVEZA.License.Gateways.Results
{
    internal class CreateHttpRequestResult : BaseResult
    {
        public HttpWebRequest HttpRequest { get; internal set; }
    }
}
