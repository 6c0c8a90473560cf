/*
 * Queries a license gateway over HTTP for the licenses available to a user. The work runs on a
 * separate worker thread, and the caller polls it against a timeout. GetLicenses packs a new
 * GetLicensesResult and the parameters into an object array, starts GetLicensesThread, blocks in
 * WaitForGetLicensesThread and then drops the thread reference. The worker and the timeout
 * handling both write into that same result object, and failures are recorded there as status
 * messages rather than thrown. When no ticket idents are supplied, the worker first resolves the
 * customer and its tickets through GetTicketIdentsForUser. It then fetches every ticket's
 * information in parallel, filters the licenses and optionally groups them.
 */
namespace MIVEZA.License.Core.Communication
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    using MIVEZA.License.Core.Data;
    using MIVEZA.License.Core.HelpClasses;
    using MIVEZA.License.Core.Properties;
    using MIVEZA.License.Core.Results;
    using MIVEZA.License.Gateways;
    using MIVEZA.License.Gateways.Parameters;
    using MIVEZA.License.Gateways.Results;

    using VALVINOR.TechnologyGuarding.Interfaces.Results;
    using VALVINOR.TechnologyGuarding.Utility.Extensions;

    /// <summary>Represents a license server for logon.</summary>
    [Serializable]
    public class LicenseServer
    {
        /// <summary>The standard time out in seconds.</summary>
        public const int DefaultTimeOut = 300;

        /// <summary>The sub url.</summary>
        internal const string GateWaySubUrl = @"/gatewaysExt/";

        /// <summary>The credential.</summary>
        private readonly NetworkCredential _credential;

        /// <summary>The get licenses thread.</summary>
        private Thread _getLicencesThread;

        /// <summary>Initializes a new instance of the <see cref="LicenseServer"/> class.</summary>
        /// <param name="serverUrl">The server url.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <param name="serverName">Name of the server.</param>
        public LicenseServer(
            string serverUrl,
            string userName,
            string password,
            string serverName = null,
            int timeOut = DefaultTimeOut)
        {
            // The Url and the stored credential feed every gateway call; GetTicketIdentsForUser
            // reads the user name and password back through the UserName and Password properties.
            this.Url = serverUrl;
            this._credential = new NetworkCredential(userName, password);
            this.Name = serverName;
            this.TimeOut = timeOut;
            // Call.HttpRequestTimeOut is assigned through the type, so it is shared: constructing
            // any server changes the HTTP timeout for all gateway calls, not just this instance's.
            // The same seconds value also sets the polling budget in WaitForGetLicensesThread.
            Call.HttpRequestTimeOut = timeOut;
        }

        /// <summary>Gets the name.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the password.</summary>
        public string Password
        {
            get
            {
                // Returns the password given to the constructor, held inside the
                // NetworkCredential.
                return this._credential == null ? (string)null : this._credential.Password;
            }
        }

        /// <summary>Gets or sets the time out th wait for the server in seconds.</summary>
        public int TimeOut { get; set; }

        /// <summary>
        ///   Gets or sets the url.
        /// </summary>
        [XmlAttribute]
        public string Url { get; private set; }

        /// <summary>Gets the username.</summary>
        public string UserName
        {
            get
            {
                return this._credential == null ? (string)null : this._credential.UserName;
            }
        }

        /// <summary>Gets the licenses.</summary>
        /// <param name="groupLicenses">
        /// A value indicating whether the licenses should be grouped.
        /// </param>
        /// <param name="ticketIdentArray">
        /// The ticket ident array.
        /// </param>
        /// <param name="includeActivated">Indicates whether activated licenses should be included.</param>
        /// <param name="containerSerialNumber">
        /// Indicates the cog wheel serial number to reduce the result set to.
        /// </param>
        /// <param name="includeSoftwareLicenses">
        /// Indicates whether to include software license categories e.g. WIBU license (default is <c>true</c>)
        /// </param>
        /// <returns>A collection of found licenses grouped and filtered.</returns>
        public GetLicensesResult GetLicenses(
            bool groupLicenses = true,
            string[] ticketIdentArray = null,
            bool includeActivated = false,
            string containerSerialNumber = null,
            bool includeSoftwareLicenses = true)
        {
            // This overload offers no choice for the fourth constructor argument and always passes
            // false for it.
            return this.GetLicenses(
                new GetServerLicenseParameters(
                    groupLicenses,
                    ticketIdentArray,
                    includeActivated,
                    false,
                    containerSerialNumber,
                    includeSoftwareLicenses));
        }

        /// <summary>The get licenses.</summary>
        /// <param name="licenseParameters">The conditions the licenses have to meet.</param>
        /// <returns>A collection of licenses.</returns>
        public GetLicensesResult GetLicenses(GetServerLicenseParameters licenseParameters)
        {
            // The worker fills this object in place, and WaitForGetLicensesThread adds timeout
            // messages to it, so the caller receives both in one result.
            var result = new GetLicensesResult();
            this._getLicencesThread = new Thread(this.GetLicensesThread)
                                          {
                                              Name = "MIVEZA.License.Core Server GetLicensesThread"
                                          };
            // Thread.Start accepts a single object, so the result and the parameters travel as a
            // two-element array that GetLicensesThread unpacks by position: index 0 is the result
            // and index 1 is the parameters.
            this._getLicencesThread.Start(new object[] { result, licenseParameters });

            // Blocks the caller until the worker ends or the budget runs out. The result is
            // returned either way, so after a timeout it can hold partial licenses next to the
            // timeout message.
            this.WaitForGetLicensesThread(result);

            this._getLicencesThread = null;

            return result;
        }

        /// <summary>The to string.</summary>
        /// <returns>The <see cref="string"/>.</returns>
        public override string ToString()
        {
            // Example: Name "Main" and Url "srv" give "Main (srv)"; a null or empty Name returns
            // just the Url.
            return string.IsNullOrEmpty(this.Name)
                       ? this.Url
                       : string.Format("{0} ({1})", this.Name, this.Url).Trim();
        }

        /// <summary>The get licences thread.</summary>
        /// <param name="obj">The licence parameters.</param>
        private void GetLicensesThread(object obj)
        {
            // A malformed argument makes the worker return silently, leaving the result with no
            // licenses and no status message.
            var buf = obj as object[];
            if (buf == null || buf.Length < 2)
            {
                return;
            }

            var result = buf[0] as GetLicensesResult;
            if (result == null)
            {
                return;
            }

            var licenseParameters = buf[1] as GetServerLicenseParameters;
            if (licenseParameters == null)
            {
                return;
            }

            // Medium detail is used for ticket idents the caller supplied; tickets discovered for
            // the user are requested with Large detail instead.
            GetTicketInformationParameters.GetTicketInformationDetails details =
                GetTicketInformationParameters.GetTicketInformationDetails.Medium;

            string[] ticketIdentArray = licenseParameters.TicketIdentArray;
            if (ticketIdentArray == null)
            {
                ticketIdentArray = this.GetTicketIdentsForUser(
                    result,
                    licenseParameters.ContainerSerialNumber);
                details =
                    GetTicketInformationParameters.GetTicketInformationDetails
                        .Large;

                // GetTicketIdentsForUser adds a status message and returns null on each failure,
                // so either check stops the worker. A user with no tickets also ends here, with an
                // empty result and no message.
                if (!result.StatusMessages.IsNullOrEmpty() || ticketIdentArray.IsNullOrEmpty())
                {
                    return;
                }
            }

            // These thread-safe buffers collect output from the parallel loop. They are copied
            // into the result only after every iteration has finished.
            var licenseList = new BlockingCollection<LicenseData>();
            var statusMessages = new BlockingCollection<StatusMessage>();
            Parallel.ForEach(
                ticketIdentArray,
                ticket =>
                {
                    // One gateway request per ticket, run concurrently; a failing ticket adds an
                    // error message but does not stop the other tickets.
                    GetTicketInformationResult gatewayResult =
                        Call.GetTicketInformation(
                            new GetTicketInformationParameters(this.Url, ticket, details));

                    // A ticket counts as successful only when a return message exists with code 0
                    // and the request either recorded no result or finished with
                    // WebExceptionStatus.Success.
                    if (gatewayResult.ReturnMessage != null && gatewayResult.ReturnMessage.ReturnCode == 0 && (gatewayResult.RequestResult == null || gatewayResult.RequestResult.ExceptionStatus == WebExceptionStatus.Success))
                    {
                        List<LicenseData> licenses = HelpClasses.Convert.GatewayTicketInformationToLicenseData(
                            gatewayResult.Result,
                            true,
                            licenseParameters.IncludeLocked,
                            licenseParameters.ContainerSerialNumber,
                            licenseParameters.IncludeSoftwareLicenses);

                        foreach (LicenseData license in licenses)
                        {
                            // Unactivated licenses are always kept, and activated ones only when
                            // IncludeActivated is set. The pending check is independent of that
                            // filter, so an activated license with a pending operation lands in
                            // PendingLicenses even when it is left out of the main list.
                            if (!license.IsActivated || (license.IsActivated
                                && licenseParameters.IncludeActivated))
                            {
                                licenseList.Add(license);
                            }

                            if (license.HasPendingOperation)
                            {
                                result.PendingLicenses.Add(license);
                            }
                        }
                    }
                    else
                    {
                        // The HTTP request message takes priority over the gateway's error text;
                        // when neither exists, the message text is null.
                        statusMessages.Add(
                            new StatusMessage(
                                gatewayResult.RequestResult != null
                                    ? gatewayResult.RequestResult.Message
                                    : (gatewayResult.ReturnMessage != null ? gatewayResult.ReturnMessage.ErrorText : null),
                                StatusMessageType.Error));
                    }
                });

            // Messages from failed tickets are added even when other tickets succeeded, so one
            // result can carry both licenses and errors.
            result.StatusMessages.AddRange(statusMessages);
            if (licenseParameters.GroupLicenses)
            {
                // Grouping goes through HelpFunctions.GroupLicenses and is merged with AddResult;
                // otherwise the filtered list is added flat.
                result.AddResult(HelpFunctions.GroupLicenses(licenseList));
            }
            else
            {
                result.Licenses.AddRange(licenseList);
            }
        }

        /// <summary>
        /// The get customer id.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <param name="containerSerialNumber">
        /// The container Serial Number.
        /// </param>
        /// <returns>
        /// A collection of ticket idents.
        /// </returns>
        private string[] GetTicketIdentsForUser(Result result, string containerSerialNumber)
        {
            // The customer is looked up with the credential given to the constructor. Each failure
            // below adds one status message and returns null, which GetLicensesThread treats as
            // the end of the request.
            GetCustomerIdResult cusResult = Call.GetCustomerId(
                new GetCustomerIdParameters(this.Url, this.UserName, this.Password));

            // A missing RequestResult is not treated as a failure here; only a recorded status
            // other than OK is.
            if (cusResult.RequestResult != null
                && cusResult.RequestResult.Status != HttpStatusCode.OK)
            {
                result.StatusMessages.Add(
                    new ConnectionStatusMessage(
                        cusResult.RequestResult.Status,
                        new EntryPointNotFoundException(cusResult.RequestResult.Message),
                        StatusMessageType.Error));
                return null;
            }

            // A gateway-level failure that arrives over a successful HTTP exchange is reported
            // with BadRequest as its status.
            if (cusResult.ReturnMessage != null && cusResult.ReturnMessage.ReturnCode != 0)
            {
                result.StatusMessages.Add(
                    new ConnectionStatusMessage(
                        HttpStatusCode.BadRequest,
                        new EntryPointNotFoundException(cusResult.ReturnMessage.ErrorText),
                        StatusMessageType.Error));
                return null;
            }

            // Employee accounts are looked up by customer name and all other accounts by customer
            // ID. The container serial number is passed on, so the gateway can narrow the ticket
            // list.
            GetCustomerTicketsResult ticketsResult = Call.GetCustomerTickets(
                new GetCustomerTicketsParameters(
                    this.Url,
                    cusResult.Result.Employee
                        ? cusResult.Result.CustomerName
                        : cusResult.Result.CustomerId,
                    GetCustomerTicketsParameters.GetCustomerTicketsDetails.All,
                    containerSerialNumber));

            // As with the customer lookup, errors here return early without reading the ticket
            // list.
            if (ticketsResult.RequestResult != null
                && ticketsResult.RequestResult.Status != HttpStatusCode.OK)
            {
                result.StatusMessages.Add(
                    new ConnectionStatusMessage(
                        ticketsResult.RequestResult.Status,
                        new EntryPointNotFoundException(ticketsResult.RequestResult.Message),
                        StatusMessageType.Error));
                return null;
            }

            if (ticketsResult.ReturnMessage != null && ticketsResult.ReturnMessage.ReturnCode != 0)
            {
                // Unlike the other three failure branches, this one adds a plain StatusMessage
                // that carries no HTTP status.
                result.StatusMessages.Add(
                    new StatusMessage(
                        new EntryPointNotFoundException(
                            ticketsResult.ReturnMessage.ErrorText),
                        StatusMessageType.Error));
                return null;
            }

            // The list can be null or empty; GetLicensesThread checks for both before using it.
            return ticketsResult.Result.TicketList;
        }

        /// <summary>
        /// The wait for license thread.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        private void WaitForGetLicensesThread(GetLicensesResult result)
        {
            // The budget counts 200 ms steps, e.g. the default 300 s gives 1500. The loop breaks
            // only once counter drops below zero, so it waits 1501 steps, about 300.2 s; a TimeOut
            // of 0 still waits one step.
            int counter = this.TimeOut * 1000 / 200;

            while (this._getLicencesThread.IsAlive)
            {
                if (counter < 0)
                {
                    break;
                }

                // A thread joining itself can never see itself end, so this call simply pauses for
                // 200 ms.
                Thread.CurrentThread.Join(200);
                counter--;
            }

            try
            {
                // A worker still running after the budget is aborted, and a timeout message is
                // recorded. If Abort throws, the catch records the same message, so the caller
                // sees one timeout error either way.
                if (this._getLicencesThread.IsAlive)
                {
                    this._getLicencesThread.Abort();
                    result.StatusMessages.Add(
                        new StatusMessage(
                            new Exception(string.Format(Resources.Error_ServerConnection_TimeOut, this.Url)),
                            StatusMessageType.Error));
                }
            }
            catch (Exception)
            {
                result.StatusMessages.Add(
                    new StatusMessage(
                        new Exception(string.Format(Resources.Error_ServerConnection_TimeOut, this.Url)),
                        StatusMessageType.Error));
            }
        }
    }
}
