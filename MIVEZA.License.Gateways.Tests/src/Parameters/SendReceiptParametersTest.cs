using MIVEZA.License.Gateways.Parameters;

using Microsoft.VisualStudio.TestTools.UnitTesting;

using System.Collections.Generic;

namespace MIVEZA.License.Gateways.Tests.Parameters
{
    /// <summary>
    ///This is a test class for SendReceiptParametersTest and is intended
    ///to contain all SendReceiptParametersTest Unit Tests
    ///</summary>
    [TestClass()]
    public class SendReceiptParametersTest
    {
        private const string TestUrl = "http://tickets.example/gatewaysExt";
        private const string TestTicketId = "abcd-defg";
        private const uint TestFirmCode = 123456;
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
        ///A test for SendReceiptParameters Constructor
        ///</summary>
        [TestMethod()]
        public void SendReceiptParametersConstructorTest()
        {
            // This call ends the test as inconclusive before anything below runs, so the
            // assertions that follow never execute.
            Assert.Inconclusive("TODO");

            IEnumerable<string> ticketLicenseIds = new List<string>(){"1", "2", "3"};

            // Argument order differs from the other parameter classes: the base address comes last
            // here.
            SendReceiptParameters sendReceiptParameters = new SendReceiptParameters(TestTicketId, TestFirmCode, TicketTestContext, ticketLicenseIds, TestUrl);

            // Expected format lists license ids joined by semicolons, unlike the underscore-joined
            // ids of the multi-license query.
            Assert.AreEqual<string>("id=abcd-defg&firmcode=123456&context=This is a test context.&ticketlicenseids=1;2;3&lang=en", sendReceiptParameters.Query);
            Assert.AreEqual<string>("http://tickets.example/gatewaysExt/sendReceipt.php", sendReceiptParameters.Url);
        }
    }
}
