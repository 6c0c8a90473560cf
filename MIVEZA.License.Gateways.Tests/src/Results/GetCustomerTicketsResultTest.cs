namespace MIVEZA.License.Gateways.Tests.Results
{
    #region using...

    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using MIVEZA.License.Gateways.Results;

    #endregion
    
    
    /// <summary>
    ///This is a test class for GetCustomerTicketsResultTest and is intended
    ///to contain all GetCustomerTicketsResultTest Unit Tests
    ///</summary>
    [TestClass()]
    public class GetCustomerTicketsResultTest
    {


        public TestContext TestContext
        {
            get;
            set;
        }

        /// <summary>
        ///A test for Result
        ///</summary>
        [TestMethod()]
        public void ResultTest()
        {
            // A freshly constructed result must already expose a non-null Result, so callers can
            // read it without a null check.
            Assert.IsNotNull(new GetCustomerTicketsResult().Result);
        }
    }
}
