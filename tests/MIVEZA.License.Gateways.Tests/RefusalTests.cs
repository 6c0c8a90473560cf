using System;
using System.Collections.Generic;
using System.Net;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MIVEZA.License.Gateways.Parameters;

namespace MIVEZA.License.Gateways.Tests
{
    /// <summary>
    /// Runs against the licence portal that LICENSE_PORTAL_URL names (the stand-in, which refuses every request).
    /// </summary>
    [TestClass]
    public class RefusalTests
    {
        private static string PortalUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("LICENSE_PORTAL_URL");
                if (string.IsNullOrEmpty(url)) Assert.Inconclusive("LICENSE_PORTAL_URL is not set");
                return url;
            }
        }

        [TestMethod]
        public void RefusedActivationCarriesThePortalsErrorText()
        {
            var tickets = new Dictionary<string, List<int>> { { "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE", new List<int> { 1 } } };
            var result = Call.ActivateMultipleLicenses(new MultipleLicensesParameters(
                MultipleLicensesParameters.MultipleLicensesOperation.Activate, PortalUrl, 123456, tickets, "context"));
            Assert.AreNotEqual(0, result.ReturnMessage.ReturnCode);
            Assert.AreEqual("The licence portal refuses this request (activateMultipleLicenses_LB.php).", result.ReturnMessage.ErrorText);
        }

        [TestMethod]
        public void RefusedTicketQueryIsAConflictWithTheErrorText()
        {
            var result = Call.GetCustomerTickets(new GetCustomerTicketsParameters(PortalUrl, "10000"));
            Assert.AreEqual(HttpStatusCode.Conflict, result.RequestResult.Status);
            StringAssert.Contains(result.ReturnMessage.ErrorText, "refuses");
        }
    }
}
