namespace MIVEZA.License.Gateways.Tests.Results
{
    #region using...

    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using MIVEZA.License.Gateways.Results;

    #endregion

    /// <summary>
    ///This is a test class for ReadContextDataResultTest and is intended
    ///to contain all ReadContextDataResultTest Unit Tests
    ///</summary>
    [TestClass()]
    public class ReadContextDataResultTest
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
            Assert.IsNotNull(new ReadContextDataResult().Result);
        }
    }
}
