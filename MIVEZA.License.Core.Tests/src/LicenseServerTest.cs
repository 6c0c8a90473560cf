using System;
using System.Linq;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.HelpClasses;
using MIVEZA.License.Core.Results;
using MIVEZA.License.Core.Tests.Properties;
using VALVINOR.TechnologyGuarding.Interfaces.Results;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.License.Core.Tests
{
    /// <summary>
    ///This is a test class for LicenseServerTest and is intended
    ///to contain all LicenseServerTest Unit Tests
    ///</summary>
    [TestClass]
    public class LicenseServerTest
    {
        private string _customerID = "sampleuser_10";
        #region Setup + cleanup
        /// <summary>
        /// Static yet reset before and after every test, so each test starts from the same server
        /// settings.
        /// </summary>
        private static LicenseServer _validLicenseServer;

        /// <summary>
        ///Gets or sets the test context which provides
        ///information about and functionality for the current test run.
        ///</summary>
        public TestContext TestContext { get; set; }

        #region Additional test attributes
        /// <summary>
        /// Routine to Pre-Initialize your testcases,
        /// code to be run before each test.
        /// </summary>
        [TestInitialize]
        public void MyTestInitialize()
        {
            // Rebuilt before each test because some tests replace this field with a server holding
            // other credentials.
            _validLicenseServer = new LicenseServer("http://license-gateway.example/gatewaysExt", "sampleuser5", "", "UnitTest Call", 40);
        }
        /// <summary>
        ///A test for Test cleanup
        ///</summary>
        [TestCleanup()]
        public void MyTestCleanup()
        {
            _validLicenseServer = null;
        }

        #endregion

        #endregion


        #region GetLicenses Test

        /// <summary>
        ///A test for GetLicenses
        ///</summary>
        [TestMethod]
        public void GetLicensesTestWrongUserName()
        {
            // Keeps the URL from setup but swaps in an unknown user, so the failure comes from the
            // credentials and not the address.
            _validLicenseServer = new LicenseServer(_validLicenseServer.Url, "imawronguser", "", "UnitTest Call", 40);

            // normal call with all licenses
            GetLicensesResult actual = _validLicenseServer.GetLicenses(true, null, false);

            // no parameter output
            Assert.IsNotNull(actual);

            // licenses should be empty due to error!
            Assert.IsNotNull(actual.Licenses);
            // A failed query still returns an empty list rather than null, so callers can count
            // without a null check.
            Assert.AreEqual(0, actual.Licenses.Count);

            // error check
            Assert.IsTrue(actual.HasError);
            Assert.IsNotNull(actual.StatusMessages);
            // The error must be reported as at least one Failure status message, not only through
            // HasError.
            Assert.IsTrue(actual.StatusMessages.Any(entry => entry.MessageType == StatusMessageType.Failure));
        }

        /// <summary>
        ///A test for GetLicenses without any credentials
        ///</summary>
        [TestMethod]
        public void GetLicensesTestNoUserData()
        {
            // Both user name and password are null here, so the server must cope with missing
            // credentials and report a failure instead of throwing.
            _validLicenseServer = new LicenseServer(_validLicenseServer.Url, null, null, "UnitTest Call", 40);

            // normal call with all licenses
            GetLicensesResult actual = _validLicenseServer.GetLicenses(true, null, false);

            // no parameter output
            Assert.IsNotNull(actual);

            // licenses should be empty due to error!
            Assert.IsNotNull(actual.Licenses);
            Assert.AreEqual(0, actual.Licenses.Count);

            // error check
            Assert.IsTrue(actual.HasError);
            Assert.IsNotNull(actual.StatusMessages);
            Assert.IsTrue(actual.StatusMessages.Any(entry => entry.MessageType == StatusMessageType.Failure));
        }
        #endregion

        #region LicenseServer Constructor Test + Properties Test

        /// <summary>
        /// A test for LicenseServer Constructor
        ///</summary>
        [TestMethod]
        public void LicenseServerConstructorTest()
        {
            // The constructor and the property tests share one helper, because every property is
            // only set through the constructor.
            ServerInitializationAndPropertiesTest();
        }

        /// <summary>
        /// A test for Password
        ///</summary>
        [TestMethod]
        public void PasswordTest()
        {
            ServerInitializationAndPropertiesTest();
        }

        /// <summary>
        /// A test for TimeOut
        ///</summary>
        [TestMethod]
        public void TimeOutTest()
        {
            ServerInitializationAndPropertiesTest();
        }

        /// <summary>
        /// A test for UserName
        ///</summary>
        [TestMethod]
        public void UserNameTest()
        {
            ServerInitializationAndPropertiesTest();
        }

        /// <summary>
        /// Each property must return exactly the value passed to the constructor, unchanged.
        /// </summary>
        private static void ServerInitializationAndPropertiesTest()
        {
            string url = "http://TestUrl.test";
            string userName = "Testuser";
            string password = "password";
            string name = "Testserver";
            int timeOut = 10;
            LicenseServer target = new LicenseServer(url, userName, password, name, timeOut);

            string actualUrl = target.Url;
            Assert.AreEqual(url, actualUrl);

            string actualUserName = target.UserName;
            Assert.AreEqual(userName, actualUserName);

            string actualPassword = target.Password;
            Assert.AreEqual(password, actualPassword);

            string actualName = target.Name;
            Assert.AreEqual(name, actualName);

            int actualTimeOut = target.TimeOut;
            Assert.AreEqual(timeOut, actualTimeOut);
        }

        /// <summary>
        /// A test for ToString
        ///</summary>
        [TestMethod]
        public void ToStringTest()
        {
            const string url = "http://TestUrl.test";
            const string userName = "Testuser";
            const string userPass = "password";
            const string name = "Testserver";
            const int timeOut = 10;
            string expected = string.Format("{0} ({1})", name, url).Trim();
            var t1 = new LicenseServer(url, userName, userPass, name, timeOut);
            string actual = t1.ToString();
            Assert.AreEqual(expected, actual);

            //without server name
            expected = url;
            // With an empty name only the URL is shown, without brackets.
            var t2 = new LicenseServer(url, userName, userPass, "", timeOut);
            actual = t2.ToString();
            Assert.AreEqual(expected, actual);
        }
        #endregion

        #region GetLicensesForTicket

        [TestMethod]
        public void GetLicensesForTicket()
        {
            // Invalid user login
            new LicenseServer(_validLicenseServer.Url, "imawronguser", "", "UnitTest Call", 40);

            // The query names a single ticket; the license count asserted below depends on what
            // the server holds for that ticket.
            var getLicenseParameters = new GetServerLicenseParameters(true, new[] { "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX" },
                                                                        false, false);
            // This query goes to the server from setup, not to the object created just above,
            // which is never stored.
            GetLicensesResult result = _validLicenseServer.GetLicenses(getLicenseParameters);

            Assert.IsNotNull(result);
            Assert.IsFalse(result.HasError);
            // Expects exactly six licenses, so this test depends on live server data for that
            // ticket.
            Assert.AreEqual(6, result.Licenses.Count);

        }

        #endregion
    }
}
