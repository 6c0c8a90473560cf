/*
 * Sends the same gateway requests to two base URLs and checks that the answers match. Each test
 * builds one parameters object per URL and passes it to Call. It compares some result fields
 * directly, then hands the paired request results and return messages to the Validate helpers
 * brought in by the using static directive. The loop-based tests walk every value of a details
 * enum, so a new enum member adds comparison rounds without code changes. The only shared state is
 * the readonly fixture collections and the two URL constants.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.TechnologyGuarding.ServerResponse.Tests.Properties;
// ReSharper disable RedundantNameQualifier
using MIVEZA.License.Gateways;
using MIVEZA.License.Gateways.Parameters;
using MIVEZA.License.Gateways.Results;
using static VALVINOR.TechnologyGuarding.ServerResponse.Tests.ServerResponseTestHelpFunctions;

namespace VALVINOR.TechnologyGuarding.ServerResponse.Tests
{
    /// <summary>
    /// Every test sends each request to both URL constants. A pass therefore means the two
    /// endpoints agreed for that input, not that either answer was right.
    /// </summary>
    [TestClass]
    public class ServerResponseTests
    {
        #region Private Fields

        // old server
        private const string ServerUrl = "https://license-server.example/gatewaysExt/";

        // new server
        private const string CompareServerUrl = "https://license-server.example/version2/gatewaysExt/";

        // users for get customer id test
        private readonly Dictionary<string, string> _getCustomerIdTestUsers = new Dictionary<string, string>
        {
            {"sampleuser", "xxxx"},
            {"invalidTestUser", "invalidPassword"}
        };

        // users for get customer tickets test
         private readonly List<string> _getGetCustomerTicketsUsers = new List<string>
        {
            "BUASW_ServUpTestUser" ,
            "invalidTestUser" ,
        };

        // tickets for ticket information test
        private readonly string[] _testTicketIds =
        {
            "XXXXX-XXXXX-XXXXX-XXXXX-XXXX1",
            "XXXXX-XXXXX-XXXXX-XXXXX-XXXX2",
            "XXXXX-XXXXX-XXXXX-XXXXX-XXXX3",
            "XXXXX-XXXXX-XXXXX-XXXXX-XXXX4"
        };
        /// <summary>
        /// Only GetTicketInformation_Test reads this set. The per-ticket tests below index into
        /// _testTicketIds instead.
        /// </summary>
        private readonly string[] _testTicketIdsXXX =
        {
            "YYYYY-YYYYY-YYYYY-YYYYY-YYYY1",
            "YYYYY-YYYYY-YYYYY-YYYYY-YYYY2",
            "YYYYY-YYYYY-YYYYY-YYYYY-YYYY3",
            "YYYYY-YYYYY-YYYYY-YYYYY-YYYY4"
        };

        #endregion

        #region Public Methods

        /// <summary>
        /// Each dictionary entry gives one pair of requests, with the key as user name and the
        /// value as password. The first failing assertion ends the test, so entries enumerated
        /// after it are not checked.
        /// </summary>
        [TestMethod]
        public void GetCustomerID_Test()
        {
            foreach (KeyValuePair<string, string> user in _getCustomerIdTestUsers)
            {
                GetCustomerIdResult result = Call.GetCustomerId(new GetCustomerIdParameters(ServerUrl, user.Key, user.Value));
                GetCustomerIdResult resultTest = Call.GetCustomerId(new GetCustomerIdParameters(CompareServerUrl, user.Key, user.Value));

                // Compares three fields one by one, so the outcome does not depend on how the
                // result type implements Equals.
                Assert.AreEqual(result.Result.CustomerName, resultTest.Result.CustomerName);
                Assert.AreEqual(result.Result.CustomerId, resultTest.Result.CustomerId);
                Assert.AreEqual(result.Result.Employee, resultTest.Result.Employee);

                // The status and message checks come after the payload fields, so a payload
                // mismatch is reported first.
                ValidateBaseResults(result.RequestResult, resultTest.RequestResult);
                ValidateReturnResults(result.ReturnMessage, resultTest.ReturnMessage);
            }
        }

        [TestMethod]
        public void GetCustomerTickets_Test()
        {
            // Header line that groups the per-request timing lines written below in the test
            // output.
            Trace.WriteLine("GetCustomerTickets Tests");

            // get tickets for all test users
            foreach (string testUser in _getGetCustomerTicketsUsers)
            {
                // get tickets for all modes
                foreach (GetCustomerTicketsParameters.GetCustomerTicketsDetails mode in Enum.GetValues(typeof(GetCustomerTicketsParameters.GetCustomerTicketsDetails)).OfType<GetCustomerTicketsParameters.GetCustomerTicketsDetails>())
                {
                    // The blank line separates the output of each user and mode pair, because the
                    // loop above takes every value Enum.GetValues returns for the details enum.
                    Trace.WriteLine(string.Empty);
                    
                    // Each request gets its own stopwatch. The timing covers building the
                    // parameters and the call, and stops before Trace.WriteLine, so logging time
                    // is not counted.
                    Stopwatch serverTimer = new Stopwatch();
                    serverTimer.Start();
                    // The last argument is null for both URLs, so the two requests differ only in
                    // their base URL.
                    GetCustomerTicketsParameters parameters = new GetCustomerTicketsParameters(ServerUrl, testUser, mode, null);
                    GetCustomerTicketsResult result = Call.GetCustomerTickets(parameters);
                    serverTimer.Stop();
                    // Writes the request URL joined to its query by '?' as the message, with the
                    // elapsed time as the category. For example, a 120 ms call logs under "Server
                    // 120 ms".
                    Trace.WriteLine($"{parameters.Url}?{parameters.Query}", $"Server {serverTimer.ElapsedMilliseconds} ms");

                    // Timed separately with the same steps as the first request, so the two
                    // durations can be compared at the end.
                    Stopwatch compareServerTimer = new Stopwatch();
                    compareServerTimer.Start();
                    GetCustomerTicketsParameters parametersTest = new GetCustomerTicketsParameters(CompareServerUrl, testUser, mode, null);
                    GetCustomerTicketsResult resultTest = Call.GetCustomerTickets(parametersTest);
                    compareServerTimer.Stop();
                    Trace.WriteLine($"{parametersTest.Url}?{parametersTest.Query}", $"CompareServer {compareServerTimer.ElapsedMilliseconds} ms");

                    // CollectionAssert.AreEqual needs the same count and equal elements in the
                    // same order. Two lists holding the same tickets in a different order
                    // therefore fail.
                    Assert.AreEqual(result.Result.TicketIdentification, resultTest.Result.TicketIdentification);
                    CollectionAssert.AreEqual(result.Result.TicketList, resultTest.Result.TicketList);

                    ValidateBaseResults(result.RequestResult, resultTest.RequestResult);
                    ValidateReturnResults(result.ReturnMessage, resultTest.ReturnMessage);
                    
                    // Runs after every content assertion, so a timing failure can only show up
                    // once both responses have already matched.
                    ValidateTimeDifference(serverTimer, compareServerTimer);
                }
            }
        }
        
        [TestMethod]
        public void GetTicketInformation_Test()
        {
            // The trace header marks where this test's output starts.
            Trace.WriteLine("GetTicketInformation Tests");
            
            // test all modes for all accessible tickets
            foreach (string ticketId in _testTicketIdsXXX)
            {
                // get tickets for all modes 
                foreach (GetTicketInformationParameters.GetTicketInformationDetails mode in Enum.GetValues(typeof(GetTicketInformationParameters.GetTicketInformationDetails)).OfType<GetTicketInformationParameters.GetTicketInformationDetails>().ToList())
                {
                    Trace.WriteLine(string.Empty);
                    // The helper gets both URLs and does the request and comparison itself. With
                    // four ticket IDs and n enum modes, this loop makes 4n rounds and stops at the
                    // first failure.
                    GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
                }
            }
        }

        #region Ticket 1

        /// <summary>
        /// Fixes one ticket and one mode, so each combination shows up as its own pass or fail in
        /// the test runner, unlike the loop test above. Ticket 1 is index 0 of _testTicketIds.
        /// </summary>
        [TestMethod]
        public void GetTicketInformation_Ticket1_Small_Test()
        {
            string ticketId = _testTicketIds[0];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Small;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        [TestMethod]
        public void GetTicketInformation_Ticket1_Medium_Test()
        {
            string ticketId = _testTicketIds[0];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Medium;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        [TestMethod]
        public void GetTicketInformation_Ticket1_Large_Test()
        {
            string ticketId = _testTicketIds[0];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Large;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        #endregion

        #region Ticket 2

        /// <summary>
        /// Same pattern for the second ID, index 1, in the Small mode.
        /// </summary>
        [TestMethod]
        public void GetTicketInformation_Ticket2_Small_Test()
        {
            string ticketId = _testTicketIds[1];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Small;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        [TestMethod]
        public void GetTicketInformation_Ticket2_Medium_Test()
        {
            string ticketId = _testTicketIds[1];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Medium;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        [TestMethod]
        public void GetTicketInformation_Ticket2_Large_Test()
        {
            string ticketId = _testTicketIds[1];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Large;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        #endregion

        #region Ticket 3

        /// <summary>
        /// Same pattern for the third ID, index 2.
        /// </summary>
        [TestMethod]
        public void GetTicketInformation_Ticket3_Small_Test()
        {
            string ticketId = _testTicketIds[2];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Small;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        [TestMethod]
        public void GetTicketInformation_Ticket3_Medium_Test()
        {
            string ticketId = _testTicketIds[2];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Medium;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        [TestMethod]
        public void GetTicketInformation_Ticket3_Large_Test()
        {
            string ticketId = _testTicketIds[2];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Large;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }
  
        #endregion

        #region Ticket 4

        /// <summary>
        /// Same pattern for the fourth and last ID, index 3. Adding a fifth ID to _testTicketIds
        /// needs new methods, not just a new array entry.
        /// </summary>
        [TestMethod]
        public void GetTicketInformation_Ticket4_Small_Test()
        {
            string ticketId = _testTicketIds[3];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Small;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        [TestMethod]
        public void GetTicketInformation_Ticket4_Medium_Test()
        {
            string ticketId = _testTicketIds[3];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Medium;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        [TestMethod]
        public void GetTicketInformation_Ticket4_Large_Test()
        {
            string ticketId = _testTicketIds[3];
            GetTicketInformationParameters.GetTicketInformationDetails mode = GetTicketInformationParameters.GetTicketInformationDetails.Large;
            GetTicketInformation_TicketX_Test(ServerUrl, CompareServerUrl, ticketId, mode);
        }

        #endregion

        /// <summary>
        /// Both servers get the same request text, taken from the embedded resource.
        /// </summary>
        [TestMethod]
        public void ReadContextData_Test()
        {
            // Encoding.UTF8.GetString decodes the resource bytes. Byte sequences that are not
            // valid UTF-8 become replacement characters, and both calls see the same string either
            // way.
            ReadContextDataResult resultOld = Call.ReadContextData(new ReadContextDataParameters(ServerUrl, Encoding.UTF8.GetString(Resources._2_2696318)));
            ReadContextDataResult resultNew = Call.ReadContextData(new ReadContextDataParameters(CompareServerUrl, Encoding.UTF8.GetString(Resources._2_2696318)));

            ValidateBaseResults(resultOld.RequestResult, resultNew.RequestResult);
            ValidateReturnResults(resultOld.ReturnMessage, resultNew.ReturnMessage);
            // The payload is compared through its own helper, after the status and message checks.
            ValidateReadContextDataResult(resultOld.Result, resultNew.Result);
        }
        #endregion
    }
}
