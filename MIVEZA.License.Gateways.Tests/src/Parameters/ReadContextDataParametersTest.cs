using MIVEZA.License.Gateways.Parameters;

using Microsoft.VisualStudio.TestTools.UnitTesting;


namespace MIVEZA.License.Gateways.Tests.Parameters
{
    /// <summary>
    ///This is a test class for ReadContextDataParametersTest and is intended
    ///to contain all ReadContextDataParametersTest Unit Tests
    ///</summary>
    [TestClass()]
    public class ReadContextDataParametersTest
    {
        private const string TestUrl = "http://tickets.example/gatewaysExt";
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
        ///A test for ReadContextDataParameters Constructor
        ///</summary>
        [TestMethod()]
        public void ReadContextDataParametersConstructorTest()
        {
            ReadContextDataParameters readContextParameters = new ReadContextDataParameters(TestUrl, TicketTestContext);

            // The context is sent as is, with its spaces left unencoded, and no lang parameter is
            // added to this query.
            Assert.AreEqual("CONTEXT=This is a test context.", readContextParameters.Query, true);
            // Comparison ignores case, so only the spelling of readContextData.php is pinned down.
            Assert.AreEqual("http://tickets.example/gatewaysExt/readContextData.php", readContextParameters.Url, true);
        }
    }
}
