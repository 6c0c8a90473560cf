/*
 * Sends a gateway POST in three stages (CreateRequest, SendRequest, GetRequestResponse) and folds
 * every outcome into a BaseResult whose Status mimics an HTTP status. Each stage returns early on
 * a non-OK status. ValidateRequestResponse maps the gateway's JSON ReturnCode to OK, Conflict or
 * InternalServerError, while transport and parse failures become BadRequest or NotFound. Call
 * relies on these codes to decide whether to deserialize the body.
 */
using System;
using System.IO;
using System.Net;
using System.Text.Json;
using MIVEZA.License.Gateways.Parameters;
using MIVEZA.License.Gateways.Properties;
using MIVEZA.License.Gateways.Results;

namespace MIVEZA.License.Gateways
{
    internal class HttpWrapper
    {
        internal static BaseResult DoRequest(BaseParameters parameter)
        {
            // In form-urlencoded bodies "+" is read as a space, so literal plus signs are escaped
            // first; this changes the caller's parameter object, not a copy.
            parameter.Query = parameter.Query.Replace("+", "%2B");

            var httpRequest = CreateRequest(parameter);

            if (httpRequest.Status != HttpStatusCode.OK)
            {
                return httpRequest;
            }

            // On success its result is discarded and the response is then read from the same
            // HttpWebRequest.
            var requestResult = SendRequest(httpRequest.HttpRequest, parameter);

            if (requestResult.Status != HttpStatusCode.OK)
            {
                return requestResult;
            }

            requestResult = GetRequestResponse(httpRequest.HttpRequest);

            return requestResult;
        }

        /// <summary>
        /// Drops the first character and makes sure the text starts with "{"; for example
        /// "x{\"a\":1}" becomes "{\"a\":1}" and "x\"a\":1}" becomes "{\"a\":1}". Null or empty
        /// input is returned unchanged.
        /// </summary>
        internal static string ModifyResultResponseString(string responseString)
        {
            if (!string.IsNullOrEmpty(responseString))
            {
                responseString = responseString.Remove(0, 1); // remove offset byte
                if (!responseString.StartsWith("{"))
                {
                    responseString = responseString.Insert(0, "{"); // insert missing start tag
                }
            }

            return responseString;
        }

        private static CreateHttpRequestResult CreateRequest(BaseParameters parameter)
        {
            var httpRequestResult = new CreateHttpRequestResult();

            try
            {
                var httpRequest = (HttpWebRequest)WebRequest.Create(parameter.Url);
                httpRequest.Method          = "POST";
                // SendRequest writes Utf8QueryArray again, so both reads must give the same bytes
                // or the declared length no longer matches the body.
                httpRequest.ContentLength   = parameter.Utf8QueryArray.Length;
                httpRequest.ContentType     = "application/x-www-form-urlencoded; charset=utf-8";
                httpRequest.KeepAlive       = false;
                httpRequest.Credentials     = CredentialCache.DefaultCredentials;
                httpRequest.Proxy           = WebRequest.DefaultWebProxy;
                httpRequest.Proxy.Credentials = Call.ProxyNetworkCredentials ?? CredentialCache.DefaultCredentials;
                // Converts the seconds setting to milliseconds: 100 becomes 100000.
                httpRequest.Timeout         = Call.HttpRequestTimeOut * 1000;
                httpRequestResult.HttpRequest = httpRequest;
            }
            catch (Exception ex)
            {
                // Any failure while building the request becomes BadRequest with the exception
                // message, and HttpRequest stays null.
                httpRequestResult.Status    = HttpStatusCode.BadRequest;
                httpRequestResult.Message   = ex.Message;
            }

            return httpRequestResult;
        }

        private static BaseResult GetRequestResponse(HttpWebRequest httpRequest)
        {
            var httpRequestResult = new BaseResult();

            try
            {
                using (var httpResponse = httpRequest.GetResponse())
                {
                    using (var stream = httpResponse.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (var responseStreamReader = new StreamReader(stream))
                            {
                                try
                                {
                                    httpRequestResult.Response = responseStreamReader.ReadToEnd();
                                }
                                catch (Exception ex)
                                {
                                    httpRequestResult.Status    = HttpStatusCode.BadRequest;
                                    httpRequestResult.Message   = ex.Message;
                                    return httpRequestResult;
                                }
                            }
                        }
                    }
                }

                // Validation runs only after the whole body has been read; a read failure has
                // already returned BadRequest.
                ValidateRequestResponse(httpRequestResult);
            }
            catch (WebException xcpt)
            {
                HandleRequestResponseException(xcpt, httpRequestResult);
            }

            return httpRequestResult;
        }

        private static void HandleRequestResponseException(WebException xcpt, BaseResult result)
        {
            //fangt die httpos exceptions ab wie werfen wenn die seite nicht gefunden wird
            if (xcpt.Response != null)
            {
                // The server's real status code is copied when the response is an HttpWebResponse.
                if (xcpt.Response is HttpWebResponse response)
                {
                    result.Status = response.StatusCode;
                }

                // For 404 the exception message is kept; for other statuses the error body text
                // becomes the Message.
                if (result.Status == HttpStatusCode.NotFound)
                {
                    result.Message = xcpt.Message;
                    return;
                }

                using (var stream = xcpt.Response.GetResponseStream())
                {
                    if (stream != null)
                    {
                        using (var errorStreamReader = new StreamReader(stream))
                        {
                            result.Message = errorStreamReader.ReadToEnd();
                            return;
                        }
                    }
                }
            }
            else
            {
                // With no response at all, the failure is reported as BadRequest with the
                // exception text.
                result.Message  = xcpt.Message;
                result.Status   = HttpStatusCode.BadRequest;
            }
        }

        private static BaseResult SendRequest(HttpWebRequest httpRequest, BaseParameters parameter)
        {
            var httpRequestResult = new BaseResult();

            try
            {
                using (var requestStream = httpRequest.GetRequestStream())
                {
                    requestStream.Write(parameter.Utf8QueryArray, 0, parameter.Utf8QueryArray.Length);
                }
            }
            catch (Exception ex)
            {
                httpRequestResult.Message   = ex.Message;
                if (ex is WebException webEx)
                {
                    httpRequestResult.ExceptionStatus = webEx.Status;
                }

                // Write failures are reported as NotFound, with the WebExceptionStatus kept when
                // available.
                httpRequestResult.Status    = HttpStatusCode.NotFound;
            }

            return httpRequestResult;
        }

        private static void ValidateRequestResponse(BaseResult result)
        {
            try
            {
                // An HTML page has already set BadRequest and a message, so JSON parsing is
                // skipped.
                if (CheckResponseForPossibleFirewallBlocks(result))
                {
                    return;
                }

                var gatewayResult = JsonSerializer.Deserialize<GatewayBaseResult>(ModifyResultResponseString(result.Response), JsonSerializerOptions.Web);
                // The ReturnMessage getter creates an empty instance on demand, so this branch
                // only reacts to the deserializer returning null.
                if (gatewayResult?.ReturnMessage == null)
                {
                    result.Status = HttpStatusCode.NotFound;
                }
                else if (gatewayResult.ReturnMessage.ReturnCode == 0)
                {
                    result.Status = HttpStatusCode.OK;
                }
                else if (gatewayResult.ReturnMessage.ReturnCode == 403046401)
                {
                    //ticket issuer server error (ReturnMessage.ErrorText = Upstream ticket issuer server error)
                    result.Status   = HttpStatusCode.InternalServerError;
                    result.Message  = gatewayResult.ReturnMessage.ErrorText;
                }
                else
                {
                    // Any other nonzero code becomes Conflict, which Call still parses so the
                    // caller gets the gateway's ErrorText.
                    result.Status   = HttpStatusCode.Conflict;
                    result.Message  = gatewayResult.ReturnMessage.ErrorText;
                }
            }
            catch (Exception ex)
            {
                // Unparseable bodies, including an empty response, end as BadRequest.
                result.Message  = ex.Message;
                result.Status   = HttpStatusCode.BadRequest;
                if (ex is WebException webEx)
                {
                    result.ExceptionStatus = webEx.Status;
                }
            }
        }

        private static bool CheckResponseForPossibleFirewallBlocks(BaseResult result)
        {
            // Only bodies starting with an HTML doctype, compared ignoring case, are treated as
            // blocked pages.
            if (!result.Response.StartsWith("<!doctype html>", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var errorMessage = Resources.Error_Server_Return_Unknown;

            try
            {
                var reasonIndexStart    = result.Response.IndexOf("<p class=\"reason\">", StringComparison.OrdinalIgnoreCase);
                if (reasonIndexStart != -1)
                {
                    var reasonIndexEnd  = result.Response.IndexOf("</p>", reasonIndexStart, StringComparison.OrdinalIgnoreCase);
                    // Takes the text from the reason tag up to "</p>", so "<p
                    // class=\"reason\">Blocked</p>" yields "Blocked". If "</p>" is missing,
                    // Substring throws and the resource message is kept.
                    errorMessage        = result.Response.Substring(reasonIndexStart, reasonIndexEnd - reasonIndexStart);
                    errorMessage        = errorMessage.Replace("<p class=\"reason\">", string.Empty);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            result.Status   = HttpStatusCode.BadRequest;
            result.Message  = errorMessage;
            return true;
        }
    }
}
