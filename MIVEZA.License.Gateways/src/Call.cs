/*
 * Gateway calls follow one pattern. HttpWrapper.DoRequest posts the parameter's query.
 * CancelExecution then decides from the HTTP-like status whether the body is worth parsing. If it
 * is, the body is trimmed by ModifyResultResponseString and deserialized into the call's result
 * type with the web JSON defaults. A failure before parsing returns an empty result that carries
 * only RequestResult; a parse failure keeps the empty result and stores the exception text in
 * ReturnMessage.ErrorText. HttpWrapper reads the static timeout and proxy credentials each time it
 * builds a request, so they must be set before a call to take effect. GetCustomerId also remembers
 * its last successful result in static fields.
 */
using System;
using System.Net;
using System.Text.Json;
using MIVEZA.License.Gateways.Parameters;
using MIVEZA.License.Gateways.Results;

namespace MIVEZA.License.Gateways
{
    /// <summary>
    ///     Gives access to the Gateway methods.
    /// </summary>
    public static class Call
    {
        /// <summary>
        ///     Holds the http request timeout in seconds.
        ///     Default: 100 Seconds
        /// </summary>
        public static int HttpRequestTimeOut = 100;

        /// <summary>
        /// Null until SetProxyNetworkCredentials is called; HttpWrapper.CreateRequest falls back to
        /// CredentialCache.DefaultCredentials while it is null.
        /// </summary>
        internal static NetworkCredential ProxyNetworkCredentials;

        /// <summary>
        /// Single-entry cache for GetCustomerId, paired with the query hash below; a hash of 0
        /// together with a null result means nothing is cached.
        /// </summary>
        private static GetCustomerIdResult _lastGetCustomerIdResult;
        private static int _lastGetCustomerIdHash;

        /// <summary>
        ///     Activates the given tickets.
        /// </summary>
        /// <param name="parameter">The MultipleLicensesParameters.</param>
        /// <returns>The result of the operation.</returns>
        public static MultipleLicensesResult ActivateMultipleLicenses(MultipleLicensesParameters parameter)
        {
            return ActivateOrReturnMultipleLicenses(parameter);
        }

        /// <summary>
        ///     Requests the customer id for customers or the server employee flag.
        /// </summary>
        /// <param name="parameter">The GetCustomerIdParameters.</param>
        /// <returns>The result of the operation.</returns>
        public static GetCustomerIdResult GetCustomerId(GetCustomerIdParameters parameter)
        {
            // A hit skips the network entirely and hands back the same result instance to every
            // caller, so changes a caller makes to it are seen by later hits.
            if (_lastGetCustomerIdHash == parameter.Query.GetHashCode() && _lastGetCustomerIdResult != null)
            {
                return _lastGetCustomerIdResult;
            }

            var customerIdResult = new GetCustomerIdResult();
            var requestResult    = HttpWrapper.DoRequest(parameter);

            // Only 200 and 409 go on to parsing; ValidateRequestResponse sets 409 when the gateway
            // reports a nonzero ReturnCode, so gateway error bodies are still deserialized to
            // expose ErrorText.
            if (CancelExecution(requestResult.Status))
            {
                // Gives callers a readable message when the transport or validation stage produced
                // none.
                if (string.IsNullOrEmpty(requestResult.Message))
                {
                    requestResult.Message = "Error retrieving user information from server.";
                }

                customerIdResult.RequestResult = requestResult;
                return customerIdResult;
            }

            try
            {
                customerIdResult = JsonSerializer.Deserialize<GetCustomerIdResult>(HttpWrapper.ModifyResultResponseString(requestResult.Response), JsonSerializerOptions.Web);
            }
            catch (Exception ex)
            {
                // When Deserialize throws, the freshly constructed result is still in place, and
                // its ReturnMessage getter creates the data object on demand, so ErrorText can be
                // set directly.
                customerIdResult.ReturnMessage.ErrorText = ex.ToString();
            }

            customerIdResult.RequestResult = requestResult;

            // Only a response whose ErrorText is exactly "No Error" is cached; any other outcome
            // clears the cache so the next call asks the server again. The hash is taken after
            // DoRequest has rewritten "+" to "%2B" in the query.
            if (customerIdResult.ReturnMessage.ErrorText == "No Error")
            {
                _lastGetCustomerIdHash   = parameter.Query.GetHashCode();
                _lastGetCustomerIdResult = customerIdResult;
            }
            else
            {
                _lastGetCustomerIdHash   = 0;
                _lastGetCustomerIdResult = null;
            }

            return customerIdResult;
        }

        /// <summary>
        ///     Requests the tickets for a specific customer.
        /// </summary>
        /// <param name="parameter">The GetCustomerTicketsParameters.</param>
        /// <returns>The result of the operation.</returns>
        public static GetCustomerTicketsResult GetCustomerTickets(GetCustomerTicketsParameters parameter)
        {
            var ticketsResult = new GetCustomerTicketsResult();
            var requestResult = HttpWrapper.DoRequest(parameter);

            // Same early exit as GetCustomerId, but without a default message, so Message stays
            // whatever DoRequest set.
            if (CancelExecution(requestResult.Status))
            {
                ticketsResult.RequestResult = requestResult;
                return ticketsResult;
            }

            try
            {
                ticketsResult = JsonSerializer.Deserialize<GetCustomerTicketsResult>(HttpWrapper.ModifyResultResponseString(requestResult.Response), JsonSerializerOptions.Web);
            }
            catch (Exception ex)
            {
                ticketsResult.ReturnMessage.ErrorText = ex.ToString();
            }

            ticketsResult.RequestResult = requestResult;
            return ticketsResult;
        }

        /// <summary>
        ///     Gets the licenses for a customer.
        /// </summary>
        /// <param name="parameter">The GetCustomerLicensesParameters</param>
        /// <returns>The result of the operation.</returns>
        public static GetCustomerLicensesResult GetCustomerLicenses(GetCustomerLicensesParameters parameter)
        {
            var licensesResult = new GetCustomerLicensesResult();
            var requestResult  = HttpWrapper.DoRequest(parameter);

            if (CancelExecution(requestResult.Status))
            {
                licensesResult.RequestResult = requestResult;
                return licensesResult;
            }

            try
            {
                licensesResult = JsonSerializer.Deserialize<GetCustomerLicensesResult>(HttpWrapper.ModifyResultResponseString(requestResult.Response), JsonSerializerOptions.Web);
            }
            catch (Exception ex)
            {
                licensesResult.ReturnMessage.ErrorText = ex.ToString();
            }

            licensesResult.RequestResult = requestResult;
            return licensesResult;
        }

        /// <summary>
        ///     Gets the ticket information for a specific ticket.
        /// </summary>
        /// <param name="parameter">The GetTicketInformationParameters.</param>
        /// <returns>The result of the operation.</returns>
        public static GetTicketInformationResult GetTicketInformation(GetTicketInformationParameters parameter)
        {
            var ticketInformationResult = new GetTicketInformationResult();
            var requestResult           = HttpWrapper.DoRequest(parameter);

            if (CancelExecution(requestResult.Status))
            {
                ticketInformationResult.RequestResult = requestResult;
                return ticketInformationResult;
            }

            try
            {
                ticketInformationResult = JsonSerializer.Deserialize<GetTicketInformationResult>(HttpWrapper.ModifyResultResponseString(requestResult.Response), JsonSerializerOptions.Web);
            }
            catch (Exception ex)
            {
                ticketInformationResult.ReturnMessage.ErrorText = ex.ToString();
            }

            ticketInformationResult.RequestResult = requestResult;
            return ticketInformationResult;
        }

        /// <summary>
        ///     Gets the license information for a given context.
        /// </summary>
        /// <param name="parameter">The ReadContextDataParameters.</param>
        /// <returns>The result of the operation.</returns>
        public static ReadContextDataResult ReadContextData(ReadContextDataParameters parameter)
        {
            var contextDataResult = new ReadContextDataResult();
            var requestResult     = HttpWrapper.DoRequest(parameter);

            if (CancelExecution(requestResult.Status))
            {
                contextDataResult.RequestResult = requestResult;
                return contextDataResult;
            }

            try
            {
                contextDataResult = JsonSerializer.Deserialize<ReadContextDataResult>(HttpWrapper.ModifyResultResponseString(requestResult.Response), JsonSerializerOptions.Web);
            }
            catch (Exception ex)
            {
                contextDataResult.ReturnMessage.ErrorText = ex.ToString();
            }

            contextDataResult.RequestResult = requestResult;
            return contextDataResult;
        }

        /// <summary>
        ///     Returns the given tickets.
        /// </summary>
        /// <param name="parameter">The MultipleLicensesParameters.</param>
        /// <returns>The result of the operation.</returns>
        public static MultipleLicensesResult ReturnMultipleLicenses(MultipleLicensesParameters parameter)
        {
            return ActivateOrReturnMultipleLicenses(parameter);
        }

        /// <summary>
        ///     Sends the receipt for the given tickets
        /// </summary>
        /// <param name="parameter">The MultipleLicensesParameters.</param>
        /// <returns>The result of the operation.</returns>
        public static SendReceiptResult SendReceiptMultipleLicenses(MultipleLicensesParameters parameter)
        {
            // Posts to whatever Url the parameters carry, so the receipt gateway is reached only
            // when the parameters were built with MultipleLicensesOperation.SendReceipt.
            var sendReceiptResult = new SendReceiptResult();
            var requestResult     = HttpWrapper.DoRequest(parameter);

            if (CancelExecution(requestResult.Status))
            {
                sendReceiptResult.RequestResult = requestResult;
                return sendReceiptResult;
            }

            try
            {
                sendReceiptResult = JsonSerializer.Deserialize<SendReceiptResult>(HttpWrapper.ModifyResultResponseString(requestResult.Response), JsonSerializerOptions.Web);
            }
            catch (Exception ex)
            {
                sendReceiptResult.ReturnMessage.ErrorText = ex.ToString();
            }

            sendReceiptResult.RequestResult = requestResult;
            return sendReceiptResult;
        }

        /// <summary>
        ///     Sets the network credentials used by the http request if a proxy is used.
        /// </summary>
        /// <param name="credentials">A NetworkCredential with your credentials for the proxy.</param>
        public static void SetProxyNetworkCredentials(NetworkCredential credentials)
        {
            // Replaces any earlier credentials; passing null restores the default-credentials
            // fallback in CreateRequest.
            ProxyNetworkCredentials = credentials;
        }

        /// <summary>
        /// Activation and return differ only in the Url chosen by MultipleLicensesParameters, so
        /// one body serves both public methods.
        /// </summary>
        private static MultipleLicensesResult ActivateOrReturnMultipleLicenses(MultipleLicensesParameters parameter)
        {
            var licensesResult = new MultipleLicensesResult();
            var requestResult  = HttpWrapper.DoRequest(parameter);

            if (CancelExecution(requestResult.Status))
            {
                licensesResult.RequestResult = requestResult;
                return licensesResult;
            }

            try
            {
                licensesResult = JsonSerializer.Deserialize<MultipleLicensesResult>(HttpWrapper.ModifyResultResponseString(requestResult.Response), JsonSerializerOptions.Web);
            }
            catch (Exception ex)
            {
                licensesResult.ReturnMessage.ErrorText = ex.ToString();
            }

            return licensesResult;
        }

        /// <summary>
        /// Returns true for every status except OK and Conflict; for example, NotFound from a
        /// failed write or BadRequest from a firewall page stops parsing.
        /// </summary>
        private static bool CancelExecution(HttpStatusCode statusCode)
        {
            if (statusCode == HttpStatusCode.OK || statusCode == HttpStatusCode.Conflict)
            {
                return false;
            }

            return true;
        }
    }
}
