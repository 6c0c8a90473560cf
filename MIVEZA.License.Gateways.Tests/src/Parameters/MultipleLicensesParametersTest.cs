/*
 * Tests MultipleLicensesParameters for its three operations through one shared helper. The helper
 * builds a map of two ticket ids to license-id lists, constructs the parameters and derives the
 * expected URL with a switch. It then picks one of two expected queries and compares both values
 * while ignoring case. The helper has no [TestMethod] attribute, so it runs only through the three
 * wrappers.
 */
using MIVEZA.License.Gateways.Parameters;

using Microsoft.VisualStudio.TestTools.UnitTesting;

using System.Collections.Generic;

namespace MIVEZA.License.Gateways.Tests.Parameters
{
    /// <summary>
    ///This is a test class for MultipleLicensesParametersTest and is intended
    ///to contain all MultipleLicensesParametersTest Unit Tests
    ///</summary>
    [TestClass()]
    public class MultipleLicensesParametersTest
    {
        private const string TestUrl = "http://tickets.example/gatewaysExt";
        /// <summary>
        /// Expected as FIRMCODE=123456 in the query, but only for Activate and Return.
        /// </summary>
        private const uint TestFirmCode = 123456;
        /// <summary>
        /// Expected verbatim after CONTEXT=, spaces included, so the query is not URL-encoded.
        /// </summary>
        private const string TicketTestContext = "This is a test context.";

        /// <summary>
        ///Gets or sets the test context which provides
        ///information about and functionality for the current test run.
        ///</summary>
        public TestContext TestContext
        {
            get;
            set;
        }

        /// <summary>
        ///A test for SendReceiptMultipleLicensesParameters Constructor
        ///</summary>
        [TestMethod()]
        public void SendReceiptMultipleLicensesParametersConstructorTest()
        {
            // SendReceipt has no case of its own in the helper's switch and falls through to the
            // default branch.
            MultipleLicensesParametersConstructorTest(MultipleLicensesParameters.MultipleLicensesOperation.SendReceipt);
        }

        /// <summary>
        ///A test for ActivateMultipleLicensesParameters Constructor
        ///</summary>
        [TestMethod()]
        public void ActivateMultipleLicensesParametersConstructorTest()
        {
            MultipleLicensesParametersConstructorTest(MultipleLicensesParameters.MultipleLicensesOperation.Activate );
        }

        /// <summary>
        ///A test for ReturnMultipleLicensesParameters Constructor
        ///</summary>
        [TestMethod()]
        public void ReturnMultipleLicensesParametersConstructorTest()
        {
            MultipleLicensesParametersConstructorTest(MultipleLicensesParameters.MultipleLicensesOperation.Return);
        }

        /// <summary>
        ///A test for MultipleLicensesParameters Constructor
        ///</summary>
        public void MultipleLicensesParametersConstructorTest(MultipleLicensesParameters.MultipleLicensesOperation operationType)
        {
            // Two entries give TICKET_COUNT=2, and each entry gets a 1-based index in the order
            // written. Each list's ids are joined with underscores: {1,2,3} becomes
            // LICENSEID1=1_2_3, and {4,5,6} becomes LICENSEID2=4_5_6.
            Dictionary<string, List<int>> licenseMap = new Dictionary<string,List<int>>()
            {
                { "Ticket1",new List<int>(){1,2,3} },
                { "Ticket2",new List<int>(){4,5,6} }
            };

            MultipleLicensesParameters getLicensesParameters = new MultipleLicensesParameters(operationType, TestUrl, TestFirmCode, licenseMap, TicketTestContext);

            string expectedURL;

            // Maps each operation to its server script under the same base URL. Every script name
            // ends in _LB.php, and the SendReceipt script says "Tickets" where the others say
            // "Licenses".
            switch (operationType)
            {
                case MultipleLicensesParameters.MultipleLicensesOperation.Return:
                    expectedURL = TestUrl + "/returnMultipleLicenses_LB.php";
                    break;
                case MultipleLicensesParameters.MultipleLicensesOperation.Activate:
                    expectedURL = TestUrl + "/activateMultipleLicenses_LB.php";
                    break;
                default:   //SENDRECEIPT
                    expectedURL = TestUrl + "/sendReceiptMultipleTickets_LB.php";
                    break;
            }

            // SendReceipt leaves out FIRMCODE even though the constructor received the firm code.
            // The other two operations put FIRMCODE right after TICKET_COUNT. Unlike the other
            // parameter types, neither form ends with lang=en.
            string expectedQuery = operationType == MultipleLicensesParameters.MultipleLicensesOperation.SendReceipt ?
                "TICKET_COUNT=2&TICKET1=Ticket1&LICENSEID1=1_2_3&TICKET2=Ticket2&LICENSEID2=4_5_6&CONTEXT=This is a test context." :
                "TICKET_COUNT=2&FIRMCODE=123456&TICKET1=Ticket1&LICENSEID1=1_2_3&TICKET2=Ticket2&LICENSEID2=4_5_6&CONTEXT=This is a test context.";

            // The final true makes the URL comparison ignore case.
            Assert.AreEqual(expectedURL, getLicensesParameters.Url, true);
            Assert.AreEqual(expectedQuery, getLicensesParameters.Query, true);
        }
    }
}
