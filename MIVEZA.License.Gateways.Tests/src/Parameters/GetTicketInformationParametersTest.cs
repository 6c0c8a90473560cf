using MIVEZA.License.Gateways.Parameters;

using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.License.Gateways.Tests.Parameters
{
    /// <summary>
    ///This is a test class for GetTicketInformationParametersTest and is intended
    ///to contain all GetTicketInformationParametersTest Unit Tests
    ///</summary>
    [TestClass()]
    public class GetTicketInformationParametersTest
    {
        private const string TestUrl = "http://tickets.example/gatewaysExt";
        /// <summary>
        /// Used as the id value verbatim; the hyphen stays unescaped in the expected query.
        /// </summary>
        private const string TestTicketId = "abcd-defg";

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
        ///A test for GetLargeTicketInformationParameters Constructor
        ///</summary>
        [TestMethod()]
        public void GetLargeTicketInformationParametersConstructorTest()
        {
            // The detail level is the only input that varies across these tests; the Url stays the
            // same for all three sizes.
            GetTicketInformationParameters getTicketInfoParameters = new GetTicketInformationParameters(TestUrl, TestTicketId, GetTicketInformationParameters.GetTicketInformationDetails.Large);

            // Unlike the customer tests, AreEqual<string> compares with exact case, so the detail
            // level must come out lowercase and the key order id, details, lang must hold.
            Assert.AreEqual<string>("id=abcd-defg&details=large&lang=en", getTicketInfoParameters.Query);
            Assert.AreEqual<string>("http://tickets.example/gatewaysExt/getTicketInformation.php", getTicketInfoParameters.Url); ;
        }

        /// <summary>
        ///A test for GetSmallTicketInformationParameters Constructor
        ///</summary>
        [TestMethod()]
        public void GetSmallTicketInformationParametersConstructorTest()
        {
            GetTicketInformationParameters getTicketInfoParameters = new GetTicketInformationParameters(TestUrl, TestTicketId, GetTicketInformationParameters.GetTicketInformationDetails.Small);

            Assert.AreEqual<string>("id=abcd-defg&details=small&lang=en", getTicketInfoParameters.Query);
            Assert.AreEqual<string>("http://tickets.example/gatewaysExt/getTicketInformation.php", getTicketInfoParameters.Url); ;
        }

        /// <summary>
        ///A test for GetMediumTicketInformationParameters Constructor
        ///</summary>
        [TestMethod()]
        public void GetMediumTicketInformationParametersConstructorTest()
        {
            GetTicketInformationParameters getTicketInfoParameters = new GetTicketInformationParameters(TestUrl, TestTicketId, GetTicketInformationParameters.GetTicketInformationDetails.Medium);

            Assert.AreEqual<string>("id=abcd-defg&details=medium&lang=en", getTicketInfoParameters.Query);
            Assert.AreEqual<string>("http://tickets.example/gatewaysExt/getTicketInformation.php", getTicketInfoParameters.Url); ;
        }
    }
}
