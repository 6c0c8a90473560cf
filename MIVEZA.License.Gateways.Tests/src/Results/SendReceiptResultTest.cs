using MIVEZA.License.Gateways.Results;

using Microsoft.VisualStudio.TestTools.UnitTesting;


namespace MIVEZA.License.Gateways.Tests.Results
{
    /// <summary>
    ///This is a test class for SendReceiptResultTest and is intended
    ///to contain all SendReceiptResultTest Unit Tests
    ///</summary>
    [TestClass()]
    public class SendReceiptResultTest
    {
        #region Properties

        /// <summary>
        ///Gets or sets the test context which provides
        ///information about and functionality for the current test run.
        ///</summary>
        public TestContext TestContext
        {
            get;
            set;
        }
        #endregion
        /// <summary>
        /// Test to ensure that the correct result is returned
        /// </summary>
        [TestMethod()]
        public void ResultTest()
        {
            // A freshly constructed result with no arguments must already expose a non-null
            // Result, so callers can read it before any response fills it.
            SendReceiptResult sendReceiptResult = new SendReceiptResult();

            // Only null is checked here; the content of the default Result is not fixed by this
            // test.
            Assert.IsNotNull(sendReceiptResult.Result);
        }
    }
}
