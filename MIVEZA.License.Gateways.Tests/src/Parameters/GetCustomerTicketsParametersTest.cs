/*
 * Tests that GetCustomerTicketsParameters turns a base URL, customer id, ticket status and dongle
 * serial into a query string and a full request URL. Each of the four tests passes one status
 * value and expects the same result apart from STATUS. The query keeps a fixed order: CUSTOMERID,
 * STATUS, DONGLE, then a trailing lang=en the caller never supplies. The Url is the base URL plus
 * "/getcustomerTickets.php".
 */
using MIVEZA.License.Gateways.Parameters;

using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.License.Gateways.Tests.Parameters
{
    /// <summary>
    ///This is a test class for GetCustomerTicketsParametersTest and is intended
    ///to contain all GetCustomerTicketsParametersTest Unit Tests
    ///</summary>
    [TestClass()]
    public class GetCustomerTicketsParametersTest
    {
        /// <summary>
        /// Has no trailing slash, yet the expected Url has one before the script name, so the
        /// constructor must insert the separator.
        /// </summary>
        private const string TestUrl = "http://tickets.example/gatewaysExt";
        /// <summary>
        /// Appears unchanged as DONGLE=2-123456 in the expected query, so the hyphen is not
        /// escaped.
        /// </summary>
        private const string DongleSerialNumber = "2-123456";
        private const string CustomerId = "TestCustomerID";
       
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
        ///A test for GetActivatedCustomerTicketsParameters Constructor
        ///</summary>
        [TestMethod()]
        public void GetActivatedCustomerTicketsParametersConstructorTest()
        {
            GetCustomerTicketsParameters getCustTicketsParameters = new GetCustomerTicketsParameters(TestUrl, CustomerId, GetCustomerTicketsParameters.GetCustomerTicketsDetails.Activated , DongleSerialNumber);

            // The final true makes the comparison ignore case, so neither the "activated" casing
            // nor the script name's casing is pinned by this test. Example: CustomerId
            // "TestCustomerID" yields "CUSTOMERID=TestCustomerID".
            Assert.AreEqual("CUSTOMERID=TestCustomerID&STATUS=activated&DONGLE=2-123456&lang=en", getCustTicketsParameters.Query, true);
            Assert.AreEqual("http://tickets.example/gatewaysExt/getcustomerTickets.php", getCustTicketsParameters.Url, true);
        }

        /// <summary>
        ///A test for GetNotactivatedCustomerTicketsParameters Constructor
        ///</summary>
        [TestMethod()]
        public void GetNotactivatedCustomerTicketsParametersConstructorTest()
        {
            GetCustomerTicketsParameters getCustTicketsParameters = new GetCustomerTicketsParameters(TestUrl, CustomerId, GetCustomerTicketsParameters.GetCustomerTicketsDetails.Notactivated , DongleSerialNumber);

            // The Notactivated value maps to the single word "notactivated", with no separator.
            Assert.AreEqual("CUSTOMERID=TestCustomerID&STATUS=notactivated&DONGLE=2-123456&lang=en", getCustTicketsParameters.Query, true);
            Assert.AreEqual("http://tickets.example/gatewaysExt/getcustomerTickets.php", getCustTicketsParameters.Url, true);
        }

        /// <summary>
        ///A test for GetAllCustomerTicketsParameters Constructor
        ///</summary>
        [TestMethod()]
        public void GetAllCustomerTicketsParametersConstructorTest()
        {
            GetCustomerTicketsParameters getCustTicketsParameters = new GetCustomerTicketsParameters(TestUrl, CustomerId, GetCustomerTicketsParameters.GetCustomerTicketsDetails.All , DongleSerialNumber);

            // All is still sent as an explicit STATUS=all value rather than being left out of the
            // query.
            Assert.AreEqual("CUSTOMERID=TestCustomerID&STATUS=all&DONGLE=2-123456&lang=en", getCustTicketsParameters.Query, true);
            Assert.AreEqual("http://tickets.example/gatewaysExt/getcustomerTickets.php", getCustTicketsParameters.Url, true);
        }

        /// <summary>
        ///A test for GetLockedCustomerTicketsParameters Constructor
        ///</summary>
        [TestMethod()]
        public void GetLockedCustomerTicketsParametersConstructorTest()
        {
            GetCustomerTicketsParameters getCustTicketsParameters = new GetCustomerTicketsParameters(TestUrl, CustomerId, GetCustomerTicketsParameters.GetCustomerTicketsDetails.Locked , DongleSerialNumber);

            Assert.AreEqual("CUSTOMERID=TestCustomerID&STATUS=locked&DONGLE=2-123456&lang=en", getCustTicketsParameters.Query, true);
            // The Url is identical for every status, so only the query tells the status cases
            // apart.
            Assert.AreEqual("http://tickets.example/gatewaysExt/getcustomerTickets.php", getCustTicketsParameters.Url, true);
        }
    }
}
