/*
 * Runs integration tests that send real HTTP requests through Call and HttpWrapper to the licence
 * gateway at GatewayUrl, then check the result objects that come back. Positive tests use fixed
 * ticket, customer and dongle values and assert return codes, HTTP status or content. Negative
 * tests use a wrong ticket, unknown credentials or a URL with "WrongUrl" appended, and expect
 * Conflict or NotFound in RequestResult.Status. Initialize sets proxy credentials on Call once,
 * before any test in the class runs. Tests built on _testCustomerIdArray loop over its ids and
 * write elapsed milliseconds to Trace, so their outcomes depend on what the gateway holds for
 * these values.
 */
namespace MIVEZA.License.Gateways.Tests
{
    #region using...

    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using MIVEZA.License.Gateways.Parameters;
    using MIVEZA.License.Gateways.Results;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;

    #endregion using...

    /// <summary>
    ///This is a test class for CallTest and is intended
    ///to contain all CallTest Unit Tests
    ///</summary>
    [TestClass()]
    public class CallTest
    {
        /// <summary>
        /// Customer ids that the looping GetCustomerTickets tests walk through. Each entry makes
        /// those tests issue one more round of gateway requests, and an empty list would let them
        /// pass without sending a single request.
        /// </summary>
        private readonly List<string> _testCustomerIdArray = new List<string>
                                                                 {
                                                                     "testuser"
                                                                 };

        #region Additional test attributes

        /// <summary>
        /// The licence portal's gateway address: the setting LICENSE_PORTAL_URL, else the live portal.
        /// </summary>
        private static readonly string GatewayUrl = Environment.GetEnvironmentVariable("LICENSE_PORTAL_URL") ?? "https://licensing.example/gatewaysExt";
        /// <summary>
        /// Ticket identifier used by all three positive GetTicketInformation tests, which need the
        /// gateway to answer it with ReturnCode 0 and a non-null Result.
        /// </summary>
        private const string TestTicketIdent = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
        /// <summary>
        /// Customer id paired with TestDongleSerialNumber in the dongle-filtered tests, which
        /// expect an empty ticket list. It is also used in the wrong-URL GetCustomerTickets test,
        /// where only the URL decides the expected NotFound.
        /// </summary>
        private const string TestCustomerId = "10000";
        /// <summary>
        /// Ticket identifier sent by the negative GetTicketInformation test, which expects HTTP 409
        /// Conflict for it.
        /// </summary>
        private const string WrongTestTicketIdent = "imawrongticket";
        /// <summary>
        /// Dongle serial passed as the fourth GetCustomerTicketsParameters argument; every test
        /// that uses it expects zero tickets back, whatever the details variant.
        /// </summary>
        private const string TestDongleSerialNumber = "2-1892948";

        /// <summary>
        /// Runs once before any test in this class, so every gateway call below is made after Call
        /// has received these proxy credentials.
        /// </summary>
        [ClassInitialize]
        public static void Initialize(TestContext context)
        {
            // user for acessing the proxy of the comapny at the outside network
            Call.SetProxyNetworkCredentials(new System.Net.NetworkCredential("testuser", "xxxxx") );
        }

        #region NestedTestCode
        /// <summary>
        /// Shared check for successful ticket lookups: the result, its ReturnMessage and its Result
        /// must all be non-null and ReturnCode must be 0. The HTTP status is not checked here.
        /// </summary>
        private static void ValidateGetTicketInformationTestResult(GetTicketInformationResult actual)
        {
            Assert.IsNotNull(actual);
            Assert.IsNotNull(actual.ReturnMessage);
            Assert.IsNotNull(actual.Result);
            Assert.AreEqual(0, actual.ReturnMessage.ReturnCode);
        }

        /// <summary>
        /// Check for a rejected ticket lookup. It still requires ReturnCode 0 and a non-null
        /// Result, so the rejection is detected only through RequestResult.Status being 409
        /// Conflict, not through the return code.
        /// </summary>
        private static void ValidateGetTicketInformationTestResultError(GetTicketInformationResult actual)
        {
            Assert.IsNotNull(actual);
            Assert.IsNotNull(actual.ReturnMessage);
            Assert.IsNotNull(actual.Result);
            Assert.IsTrue(actual.ReturnMessage.ReturnCode == 0);
            Assert.IsNotNull(actual.RequestResult);
            Assert.AreEqual(HttpStatusCode.Conflict, actual.RequestResult.Status);
        }
        #endregion NestedTestCode

        #endregion Additional test attributes

        /// <summary>
        /// MSTest sets this for each test; no test in this class reads it.
        /// </summary>
        public TestContext TestContext
        {
            get;
            set;
        }

        #region PositiveTests

        /// <summary>
        /// A positive test for GetTicketInformation variant medium
        /// </summary>
        [TestMethod]
        public void PositiveGetMediumTicketInformationTest()
        {
            #region arrange
            // Medium, Small and Large differ only in this details enum. All three are validated
            // the same way, so the amount of returned data is never compared between them.
            var target = new GetTicketInformationParameters(GatewayUrl, TestTicketIdent,
                GetTicketInformationParameters.GetTicketInformationDetails.Medium);
            #endregion arrange

            //Act
            GetTicketInformationResult actual = Call.GetTicketInformation(target);

            // Passes on the ReturnCode and the non-null objects alone; a non-OK HTTP status would
            // go unnoticed as long as those hold.
            ValidateGetTicketInformationTestResult(actual);
        }

        /// <summary>
        /// A positive test for GetTicketInformation variant small
        /// </summary>
        [TestMethod]
        public void PositiveGetSmallTicketInformationTest()
        {
            #region arrange
            var target = new GetTicketInformationParameters(GatewayUrl, TestTicketIdent,
                GetTicketInformationParameters.GetTicketInformationDetails.Small);
            #endregion arrange

            //Act
            GetTicketInformationResult actual = Call.GetTicketInformation(target);

            ValidateGetTicketInformationTestResult(actual);
        }

        /// <summary>
        /// A positive test for GetTicketInformation variant large
        /// </summary>
        [TestMethod]
        public void PositiveGetLargeTicketInformationTest()
        {
            #region arrange
            var target = new GetTicketInformationParameters(GatewayUrl, TestTicketIdent,
                GetTicketInformationParameters.GetTicketInformationDetails.Large);
            #endregion arrange

            //Act
            GetTicketInformationResult actual = Call.GetTicketInformation(target);

            ValidateGetTicketInformationTestResult(actual);
        }

        /// <summary>
        ///A positive test for ReadContextData 
        ///</summary>
        [TestMethod()]
        public void PositiveReadContextDataTest()
        {
            #region arrange
            // The embedded resource bytes are decoded as UTF-8 into the context string sent to the
            // gateway. The expected entries below depend on that resource's content, so replacing
            // it means updating every assertion.
            string testContextData = System.Text.Encoding.UTF8.GetString(Properties.Resources._2_2696318);
            var target = new ReadContextDataParameters(GatewayUrl, testContextData);
            #endregion arrange

            //Act
            ReadContextDataResult actual = Call.ReadContextData(target);

            // Unlike the ticket tests, this one checks the HTTP status directly and requires 200
            // OK before it looks at the content.
            Assert.IsNotNull(actual);
            Assert.IsNotNull(actual.RequestResult);
            Assert.AreEqual(HttpStatusCode.OK, actual.RequestResult.Status);
            Assert.IsNotNull(actual.Result);
            // Count() comes from LINQ. The three entries are then checked by index, so their order
            // in the response matters: entry 0 has an empty Coli and product code 1000, and all
            // three share the serial the resource is named after.
            Assert.AreEqual(3, actual.Result.Count());
            Assert.AreEqual("", actual.Result[0].Coli);
            Assert.AreEqual(1000u, actual.Result[0].ProductCode);
            Assert.AreEqual("2-2696318", actual.Result[0].CmBoxSerial);
            Assert.AreEqual("1TG7110.M", actual.Result[1].Coli);
            Assert.AreEqual(103u, actual.Result[1].ProductCode);
            Assert.AreEqual("2-2696318", actual.Result[1].CmBoxSerial);
            Assert.AreEqual("1TG10X0.1", actual.Result[2].Coli);
            Assert.AreEqual(149u, actual.Result[2].ProductCode);
            Assert.AreEqual("2-2696318", actual.Result[2].CmBoxSerial);
        }


        /// <summary>
        /// A positive test for GetCustomerTickets variant
        /// </summary>
        [TestMethod()]
        public void PositiveGetAllCustomerTicketsTest()
        {
            // Two stopwatches run for each customer. stopwatch spans the ticket-list request and
            // every ticket lookup. adtionalStopwatch first times only the ticket-list call and is
            // then recreated for each ticket.
            foreach (string customer in _testCustomerIdArray)
            {
                #region StopWatch
                // StopWatch GetAllCustomerTickets
                var stopwatch = new Stopwatch();
                stopwatch.Start();
                // StopWatch GetCustomerTickets
                var adtionalStopwatch = new Stopwatch();
                adtionalStopwatch.Start();
                #endregion StopWatch

                // The All variant without a dongle serial. TicketList must be non-null even when
                // it holds no tickets, because the loop below iterates it directly.
                GetCustomerTicketsResult customerTicketsResult =
                    Call.GetCustomerTickets(new GetCustomerTicketsParameters(GatewayUrl, customer,
                        GetCustomerTicketsParameters.GetCustomerTicketsDetails.All));
                Assert.IsNotNull(customerTicketsResult);
                Assert.IsNotNull(customerTicketsResult.Result.TicketList);

                #region StopWatch
                // Stopped right after the ticket-list call, before the per-ticket loop reuses the
                // variable for a new Stopwatch.
                adtionalStopwatch.Stop();
                Trace.WriteLine(string.Format("\nGetCustomerTickets - User: {0} - Time: {1} ms", customer,
                    adtionalStopwatch.ElapsedMilliseconds));
                #endregion StopWatch

                //Act
                foreach (string ticketId in customerTicketsResult.Result.TicketList)
                {
                    #region StopWatch
                    // StopWatch GetTicketInformationResults
                    adtionalStopwatch = new Stopwatch();
                    // A fresh Stopwatch is made for each ticket, so each logged time covers only
                    // that ticket's GetTicketInformation call.
                    adtionalStopwatch.Start();
                    #endregion StopWatch

                    #region act
                    // Each listed ticket is fetched with Medium detail. Only a non-null Result is
                    // required here, not ReturnCode 0 as in
                    // ValidateGetTicketInformationTestResult.
                    GetTicketInformationResult ticketInformationResult =
                        Call.GetTicketInformation(new GetTicketInformationParameters(GatewayUrl,
                            ticketId, GetTicketInformationParameters.GetTicketInformationDetails.Medium));
                    Assert.IsNotNull(ticketInformationResult);
                    Assert.IsNotNull(ticketInformationResult.Result);
                    #endregion act

                    #region StopWatch
                    adtionalStopwatch.Stop();
                    Trace.WriteLine(
                        string.Format("\nGetTicketInformationParameters - Ticket: {0} - Time: {1} ms", ticketId,
                            adtionalStopwatch.ElapsedMilliseconds));
                    #endregion StopWatch
                }

                #region StopWatch
                // stop GetAllCustomerTickets watch
                stopwatch.Stop();
                // Logged after the inner loop, so this time includes the ticket-list request plus
                // every per-ticket request for the customer.
                Trace.WriteLine(string.Format("\nGetAllCustomerTickets - User: {0} - Time: {1} ms", customer,
                    stopwatch.ElapsedMilliseconds));
                #endregion StopWatch
            }
        }

        /// <summary>
        /// A positive test for GetCustomerTickets variant wait
        /// </summary>
        [TestMethod()]
        public void PositiveGetLockedCustomerTicketsTest()
        {
            // Same pattern as the other per-customer tests, here for the Locked variant. Only a
            // non-null TicketList is asserted, and the logged time covers a single
            // GetCustomerTickets call.
            foreach (string customer in _testCustomerIdArray)
            {
                // StopWatch
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                GetCustomerTicketsResult customerTicketsResult =
                    Call.GetCustomerTickets(new GetCustomerTicketsParameters(GatewayUrl, customer,
                        GetCustomerTicketsParameters.GetCustomerTicketsDetails.Locked));
                Assert.IsNotNull(customerTicketsResult);
                Assert.IsNotNull(customerTicketsResult.Result.TicketList);

                // StopWatch
                stopwatch.Stop();
                Trace.WriteLine(string.Format("User: {0} - Time: {1} ms", customer, stopwatch.ElapsedMilliseconds));
            }
        }

        /// <summary>
        /// A positive test for GetCustomerTickets variant activated
        /// </summary>
        [TestMethod()]
        public void PositiveGetActivatedCustomerTicketsTest()
        {
            // Activated variant; it passes for any number of tickets as long as TicketList is
            // non-null.
            foreach (string customer in _testCustomerIdArray)
            {
                // StopWatch
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                GetCustomerTicketsResult customerTicketsResult =
                    Call.GetCustomerTickets(new GetCustomerTicketsParameters(GatewayUrl, customer,
                        GetCustomerTicketsParameters.GetCustomerTicketsDetails.Activated));
                Assert.IsNotNull(customerTicketsResult);
                Assert.IsNotNull(customerTicketsResult.Result.TicketList);

                // StopWatch
                stopwatch.Stop();
                Trace.WriteLine(string.Format("User: {0} - Time: {1} ms", customer, stopwatch.ElapsedMilliseconds));
            }
        }

        /// <summary>
        /// A positive test for GetCustomerTickets variant not activated
        /// </summary>
        [TestMethod()]
        public void PositiveGetNotactivatedCustomerTicketsTest()
        {
            // Notactivated variant, checked the same way as Locked and Activated.
            foreach (string customer in _testCustomerIdArray)
            {
                // StopWatch
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                GetCustomerTicketsResult customerTicketsResult =
                    Call.GetCustomerTickets(new GetCustomerTicketsParameters(GatewayUrl, customer,
                        GetCustomerTicketsParameters.GetCustomerTicketsDetails.Notactivated));
                Assert.IsNotNull(customerTicketsResult);
                Assert.IsNotNull(customerTicketsResult.Result.TicketList);

                // StopWatch
                stopwatch.Stop();
                Trace.WriteLine(string.Format("User: {0} - Time: {1} ms", customer, stopwatch.ElapsedMilliseconds));
            }
        }

        /// <summary>
        /// A positive test for GetCustomerTickets variant with dongle filter
        /// </summary>
        [TestMethod()]
        public void PositiveGetAllCustomerTickets4DongleTest()
        {
            // The fourth constructor argument filters by dongle serial. The test expects Length 0,
            // so it fails if the gateway ever lists tickets for this customer and dongle pair.
            GetCustomerTicketsResult customerTicketsResult =
                    Call.GetCustomerTickets(new GetCustomerTicketsParameters(GatewayUrl, TestCustomerId,
                        GetCustomerTicketsParameters.GetCustomerTicketsDetails.All, TestDongleSerialNumber));
            Assert.IsNotNull(customerTicketsResult);
            Assert.IsNotNull(customerTicketsResult.Result.TicketList);
            // Length shows that TicketList is an array. The same zero expectation is repeated
            // below for the Locked, Activated and Notactivated variants.
            Assert.AreEqual(0, customerTicketsResult.Result.TicketList.Length);
        }

        /// <summary>
        /// A positive test for GetCustomerTickets variant with dongle filter
        /// </summary>
        [TestMethod()]
        public void PositiveGetLockedCustomerTickets4DongleTest()
        {
            // Locked variant with the same customer and dongle filter, also expecting an empty
            // array.
            GetCustomerTicketsResult customerTicketsResult =
                    Call.GetCustomerTickets(new GetCustomerTicketsParameters(GatewayUrl, TestCustomerId,
                        GetCustomerTicketsParameters.GetCustomerTicketsDetails.Locked, TestDongleSerialNumber));
            Assert.IsNotNull(customerTicketsResult);
            Assert.IsNotNull(customerTicketsResult.Result.TicketList);
            Assert.AreEqual(0, customerTicketsResult.Result.TicketList.Length);
        }

        /// <summary>
        /// A positive test for GetCustomerTickets variant with dongle filter
        /// </summary>
        [TestMethod()]
        public void PositiveGetActivatedCustomerTickets4DongleTest()
        {
            // Activated variant with the dongle filter, also expecting an empty array.
            GetCustomerTicketsResult customerTicketsResult =
                    Call.GetCustomerTickets(new GetCustomerTicketsParameters(GatewayUrl, TestCustomerId,
                        GetCustomerTicketsParameters.GetCustomerTicketsDetails.Activated, TestDongleSerialNumber));
            Assert.IsNotNull(customerTicketsResult);
            Assert.IsNotNull(customerTicketsResult.Result.TicketList);
            Assert.AreEqual(0, customerTicketsResult.Result.TicketList.Length);
        }

        /// <summary>
        /// A positive test for GetCustomerTickets variant with dongle filter
        /// </summary>
        [TestMethod()]
        public void PositiveGetNotactivatedCustomerTickets4DongleTest()
        {
            // Notactivated variant with the dongle filter, also expecting an empty array.
            GetCustomerTicketsResult customerTicketsResult =
                    Call.GetCustomerTickets(new GetCustomerTicketsParameters(GatewayUrl, TestCustomerId,
                        GetCustomerTicketsParameters.GetCustomerTicketsDetails.Notactivated, TestDongleSerialNumber));
            Assert.IsNotNull(customerTicketsResult);
            Assert.IsNotNull(customerTicketsResult.Result.TicketList);
            Assert.AreEqual(0, customerTicketsResult.Result.TicketList.Length);
        }
        #endregion PositiveTests

        #region HelperMethods
        /// <summary>
        /// Looks up every ticket in the given list with Medium detail, asserts that each result and
        /// its Result are non-null, and returns them in list order. Each lookup and the whole pass
        /// are timed to Trace. If customerTicketsResult.Result is null, reading TicketList throws
        /// before any lookup is made.
        /// </summary>
        private List<GetTicketInformationResult> GetTicketInformationResults(
            GetCustomerTicketsResult customerTicketsResult)
        {
            // stop watch
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            var customerTicketInformationResults = new List<GetTicketInformationResult>();
            foreach (string ticketId in customerTicketsResult.Result.TicketList)
            {
                // stop watch
                var adtionalStopwatch = new Stopwatch();
                adtionalStopwatch.Start();

                GetTicketInformationResult ticketInformationResult =
                    Call.GetTicketInformation(new GetTicketInformationParameters(GatewayUrl,
                        ticketId, GetTicketInformationParameters.GetTicketInformationDetails.Medium));
                Assert.IsNotNull(ticketInformationResult);
                Assert.IsNotNull(ticketInformationResult.Result);
                customerTicketInformationResults.Add(ticketInformationResult);

                // stop watch
                adtionalStopwatch.Stop();
                Trace.WriteLine(string.Format("GetTicketInformationParameters - Ticket: {0} - Time: {1} ms", ticketId,
                                              adtionalStopwatch.ElapsedMilliseconds));
            }
            // stop watch
            stopwatch.Stop();
            // The empty lines around the total separate it from the per-ticket lines in the trace
            // output.
            Trace.WriteLine(string.Empty);
            Trace.WriteLine(string.Format("GetTicketInformationParameters - Complete Time: {0} ms", stopwatch.ElapsedMilliseconds));
            Trace.WriteLine(string.Empty);
            // return
            return customerTicketInformationResults;
        }

        /// <summary>
        /// Helper method to get all tickets of a customer
        /// </summary>
        /// <param name="customerName"></param>
        /// <returns></returns>
        private GetCustomerTicketsResult GetCustomerTickets(string customerName)
        {
            // stop watch
            var stopwatch = new Stopwatch();
            // Fetches the All ticket list for one customer, asserts that it and its TicketList are
            // non-null, and returns it after logging the elapsed time.
            stopwatch.Start();

            GetCustomerTicketsResult result =
                    Call.GetCustomerTickets(new GetCustomerTicketsParameters(GatewayUrl, customerName,
                        GetCustomerTicketsParameters.GetCustomerTicketsDetails.All));
            Assert.IsNotNull(result);
            Assert.IsNotNull(result.Result.TicketList);

            // stop watch
            stopwatch.Stop();
            Trace.WriteLine(string.Format("GetCustomerTickets - User: {0} - Time: {1} ms", customerName, stopwatch.ElapsedMilliseconds));
            Trace.WriteLine(string.Empty);
            return result;
        }

        /// <summary>
        /// Helper method to setup Customer name
        /// </summary>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        private string GetCustomerName(string user, string password)
        {
            // StopWatch
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            // Resolves user and password through GetCustomerId, then asserts ReturnCode 0 and that
            // the returned CustomerName equals user. When the method returns, the name it returns
            // is therefore always equal to the user argument.
            GetCustomerIdResult customerIdResult = Call.GetCustomerId(
                new GetCustomerIdParameters(GatewayUrl, user, password));
            Assert.AreEqual(0, customerIdResult.ReturnMessage.ReturnCode);
            Assert.AreEqual(user, customerIdResult.Result.CustomerName);

            // StopWatch
            stopwatch.Stop();
            Trace.WriteLine(string.Format("GetCustomerName: {0} - Time: {1} ms", user, stopwatch.ElapsedMilliseconds ));

            return customerIdResult.Result.CustomerName;
        }
        #endregion HelperMethods

        #region NegativTests

        /// <summary>
        /// A negative test for GetTicketInformation variant medium
        /// </summary>
        [TestMethod()]
        public void NegativeGetMediumTicketInformationTest()
        {
            //Arrange
            var target = new GetTicketInformationParameters(GatewayUrl, WrongTestTicketIdent,
            GetTicketInformationParameters.GetTicketInformationDetails.Medium);

            //Act
            GetTicketInformationResult actual = Call.GetTicketInformation(target);

            // Passes only if the wrong ticket yields ReturnCode 0, a non-null Result and HTTP 409
            // Conflict together.
            ValidateGetTicketInformationTestResultError(actual);
        }

        /// <summary>
        ///A negative test for GetCustomerTickets Variant
        ///</summary>
        [TestMethod()]
        public void NegativeGetAllCustomerTicketsTest()
        {
            // Appending WrongUrl to the base address targets a path the gateway does not serve.
            // The test expects Call to still return a result with a non-null, empty TicketList and
            // NotFound in RequestResult.Status, rather than throw.
            var getCustomerTicketsParameter = new GetCustomerTicketsParameters(GatewayUrl + "WrongUrl", TestCustomerId,
                GetCustomerTicketsParameters.GetCustomerTicketsDetails.All);

            GetCustomerTicketsResult actual = Call.GetCustomerTickets(getCustomerTicketsParameter);

            Assert.IsNotNull(actual);
            Assert.IsNotNull(actual.Result);
            Assert.IsNotNull(actual.Result.TicketList);
            Assert.AreEqual(0, actual.Result.TicketList.Length);
            Assert.AreEqual(HttpStatusCode.NotFound, actual.RequestResult.Status);
        }

        /// <summary>
        ///A negative test for ActivateMultipleLicenses
        ///</summary>
        [TestMethod()]
        public void NegativeActivateMultipleLicensesTest()
        {
            // Only the URL is made wrong; the other arguments are fixed values. The test checks
            // just the NotFound status, not any content.
            var multipleLicensesParameters = new MultipleLicensesParameters(
                MultipleLicensesParameters.MultipleLicensesOperation.Activate, GatewayUrl + "WrongUrl", 123456, null, "TestContext");

            MultipleLicensesResult actual = Call.ActivateMultipleLicenses(multipleLicensesParameters);
            
            Assert.IsNotNull(actual);
            Assert.AreEqual(HttpStatusCode.NotFound, actual.RequestResult.Status);
        }

        /// <summary>
        ///A negative test for ReturnMultipleLicenses
        ///</summary>
        [TestMethod()]
        public void NegativeReturnMultipleLicensesTest()
        {
            // Mirrors the activate case, using the Return operation through
            // ReturnMultipleLicenses.
            var multipleLicensesParameters = new MultipleLicensesParameters(
                MultipleLicensesParameters.MultipleLicensesOperation.Return, GatewayUrl + "WrongUrl", 123456, null, "TestContext");

            MultipleLicensesResult actual = Call.ReturnMultipleLicenses(multipleLicensesParameters);

            Assert.IsNotNull(actual);
            Assert.AreEqual(HttpStatusCode.NotFound, actual.RequestResult.Status);
        }

        /// <summary>
        /// A negative test for GetCustomerId 
        /// </summary>
        [TestMethod()]
        public void NegativGetCustomerIdTest()
        {
            // Credentials the gateway does not know. The expected outcome is 409 Conflict in
            // RequestResult.Status; ReturnMessage is not examined.
            GetCustomerIdResult actual = Call.GetCustomerId(new GetCustomerIdParameters(GatewayUrl,
                                                                             "UserBla", "PasswordBlabla"));
            Assert.AreEqual(HttpStatusCode.Conflict, actual.RequestResult.Status);
        }


        /// <summary>
        ///A negative test for Test gateway availability
        ///</summary>
        [TestMethod()]
        public void TestGatewayAvailability()
        {
            // Each request below goes straight through HttpWrapper.DoRequest, with an empty query,
            // to one endpoint path under GatewayUrl. The test expects 409 Conflict from each, in
            // contrast to the 404 NotFound the WrongUrl tests expect.
            string empty = string.Empty;

            #region MultipleLicensesResult

            var parameters = new BaseParameters
                                 {
                                     Url = GatewayUrl + "/activateMultipleLicenses_LB.php",
                                     Query = empty
                                 };
            var actural = HttpWrapper.DoRequest(parameters);
            // This first assertion gives no message, so a failure here does not name the endpoint
            // the way the later assertions do.
            Assert.AreEqual(HttpStatusCode.Conflict, actural.Status);

            #endregion MultipleLicensesResult

            #region GetCustomerIdResult

            var parameters2 = new BaseParameters
                                  {
                                      Url = GatewayUrl + "/getCustomerId.php",
                                      Query = empty
                                  };
            var actural2 = HttpWrapper.DoRequest(parameters2);
            // The assertions run in order, so the first failing endpoint stops the test and the
            // endpoints after it go unchecked.
            Assert.AreEqual(HttpStatusCode.Conflict, actural2.Status, "getCustomerId.php");

            #endregion GetCustomerIdResult

            #region GetCustomerTicketsResult

            var parameters3 = new BaseParameters
                                  {
                                      Url = GatewayUrl + "/getCustomerTickets.php",
                                      Query = empty
                                  };
            var actural3 = HttpWrapper.DoRequest(parameters3);
            Assert.AreEqual(HttpStatusCode.Conflict, actural3.Status, "getCustomerTickets.php");

            #endregion GetCustomerTicketsResult

            #region GetTicketInformationResult

            var parameters4 = new BaseParameters
                                  {
                                      Url = GatewayUrl + "/getTicketInformation.php",
                                      Query = empty
                                  };
            var actural4 = HttpWrapper.DoRequest(parameters4);
            Assert.AreEqual(HttpStatusCode.Conflict, actural4.Status, "getTicketInformation.php");

            #endregion GetTicketInformationResult

            #region ReadContextDataResult

            var parameters5 = new BaseParameters
                                  {
                                      Url = GatewayUrl + "/ReadContextData.php",
                                      Query = empty
                                  };
            var actural5 = HttpWrapper.DoRequest(parameters5);
            Assert.AreEqual(HttpStatusCode.Conflict, actural5.Status, "ReadContextData.php");

            #endregion ReadContextDataResult

            #region ReturnMultipleLicensesResult

            var parameters6 = new BaseParameters
                                  {
                                      Url = GatewayUrl + "/returnMultipleLicenses_LB.php",
                                      Query = empty
                                  };
            var actural6 = HttpWrapper.DoRequest(parameters6);
            Assert.AreEqual(HttpStatusCode.Conflict, actural6.Status, "returnMultipleLicenses_LB.php");

            #endregion ReturnMultipleLicensesResult

            #region SendReceiptMultipleTicketsResult

            var parameters7 = new BaseParameters
                                  {
                                      Url = GatewayUrl + "/sendReceiptMultipleTickets_LB.php",
                                      Query = empty
                                  };
            var actural7 = HttpWrapper.DoRequest(parameters7);
            Assert.AreEqual(HttpStatusCode.Conflict, actural7.Status, "sendReceiptMultipleTickets_LB.php");

            #endregion SendReceiptMultipleTicketsResult
        }

        /// <summary>
        ///A negative test for Test gateway availability
        ///</summary>
        [TestMethod()]
        public void TestGatewayAvailability1()
        {
            // Despite its name, this holds a non-empty form-style query of three key=value pairs
            // joined by &.
            string empty = @"COMPANY=ExampleCompany&MACADDR=123456789ABC&PCNAME=TESTPC0001";

            #region MultipleLicensesResult

            // This request goes to a fixed host instead of GatewayUrl.
            var parameters = new BaseParameters
                                 {
                                     Url = "https://contents.example/blacklist/test.php",
                                     Query = empty
                                 };
            // The response is discarded, so the test fails only if DoRequest throws.
            HttpWrapper.DoRequest(parameters);

            #endregion MultipleLicensesResult
        }
    }
}
#endregion NegativTests
