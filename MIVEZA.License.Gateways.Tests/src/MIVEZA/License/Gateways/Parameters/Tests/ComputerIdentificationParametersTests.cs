/*
 * Checks that a ComputerIdentificationParameters built with its default constructor exposes a
 * non-null computer name, company name and MAC address, and produces a non-null query string.
 */
namespace MIVEZA.License.Gateways.Parameters.Tests
{
    #region using...

    using Microsoft.VisualStudio.TestTools.UnitTesting;

    #endregion using...
    [TestClass()]
    public class ComputerIdentificationParametersTests
    {
        /// <summary>
        /// A test for GetQueryString
        /// </summary>
        [TestMethod()]
        public void ComputerIdentificationParametersTest()
        {
            //Arrange
            var target = new ComputerIdentificationParameters();

            //Act

            //Assert
            Assert.IsNotNull(target.ComputerName);
            Assert.IsNotNull(target.CompanyName);
            Assert.IsNotNull(target.MacAddress);
            Assert.IsNotNull(target.GetQueryString());
        }
    }
}
