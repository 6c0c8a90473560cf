using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.HelpClasses;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.License.Core.Tests
{
    /// <summary>
    ///This is a test class for LicenseManagerFactoryTest and is intended
    ///to contain all LicenseManagerFactoryTest Unit Tests
    ///</summary>
    [TestClass]
    public class LicenseManagerFactoryTest
    {
        /// <summary>
        ///Gets or sets the test context which provides
        ///information about and functionality for the current test run.
        ///</summary>
        public TestContext TestContext { get; set; }

        /// <summary>
        ///A test for LicenseManagerFactory Constructor
        ///</summary>
        [TestMethod]
        public void LicenseManagerFactoryConstructorTest()
        {
            // Only checks that construction does not throw and yields an object.
            LicenseManagerFactory target = new LicenseManagerFactory();
            Assert.IsNotNull(target);
        }

        /// <summary>
        ///A test for GetInstance
        ///</summary>
        [TestMethod]
        public void GetInstanceTest()
        {
            LicenseManagerFactory target = new LicenseManagerFactory();
            Assert.IsNotNull(target);

            // The factory is newly built here, so this checks that GetInstance needs no other
            // setup to return a manager.
            var actual = target.GetInstance();
            Assert.IsNotNull(actual);
        }
    }
}
