using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.HelpClasses;
using MIVEZA.License.Core.Results;
using MIVEZA.License.Core.Tests.Properties;
using Microsoft.VisualStudio.TestTools.UnitTesting;

using VALVINOR.TechnologyGuarding.Interfaces.Results;

namespace MIVEZA.License.Core.Tests
{
    /// <summary>
    ///This is a test class for ProgrammingTest and is intended
    ///to contain all ProgrammingTest Unit Tests
    ///</summary>
    [TestClass()]
    public class ProgrammingTest
    {
        /// <summary>
        ///Gets or sets the test context which provides
        ///information about and functionality for the current test run.
        ///</summary>
        public TestContext TestContext { get; set; }


        /// <summary>
        /// Routine to Pre-Initialize your testcases,
        /// code to be run before each test.
        /// </summary>
        [TestInitialize()]
        public void MyTestInitialize()
        {

        }
        /// <summary>
        ///A test for Test cleanup
        ///</summary>
        [TestCleanup()]
        public void MyTestCleanup()
        {

        }



        /// <summary>
        ///A test for ActivateContainerBlink
        ///</summary>
        [TestMethod]
        public void ActivateContainerBlinkTestRed()
        {
            // Stops the test at once, so the blinking calls below only run if this line is
            // removed.
            Assert.Inconclusive("Not a regular test to prevent broken dongles!");
            Programming target = Programming.Instance;
            Assert.IsNotNull(target);

            var actual = target.GetLicenseContainers(LicenseContainerType.Stick);

            Assert.IsNotNull(actual);
            Assert.IsNotNull(actual.LicenseContainers);

            // get the license container here
            LicenseContainer container = actual.LicenseContainers.Last();
            Assert.IsNotNull(container);

            target.ActivateContainerBlink(container);
        }

        /// <summary>
        ///A test for ActivateContainerBlinkSync
        ///</summary>
        [TestMethod]
        public void ActivateContainerBlinkTestGreen()
        {
            // Held back like the red blink test, so nothing below runs by default.
            Assert.Inconclusive("Not a regular test to prevent broken dongles!");
            Programming target = Programming.Instance;
            Assert.IsNotNull(target);

            var actual = target.GetLicenseContainers(LicenseContainerType.Stick);

            Assert.IsNotNull(actual);
            Assert.IsNotNull(actual.LicenseContainers);

            // get the license container here
            LicenseContainer container = actual.LicenseContainers.Last();
            Assert.IsNotNull(container);
            // Asks for a green blink, with 10 and 500 passed as the two numeric blink arguments.
            target.ActivateContainerBlinkSync(container, LicenseContainerBlinkColor.Green, 10, 500);
        }



        /// <summary>
        ///A test for CreateContextFileFromContainer
        ///</summary>
        [TestMethod]
        public void CreateContextFileFromContainerTest()
        {
            Programming target = Programming.Instance;
            Assert.IsNotNull(target);

            var result = target.GetLicenseContainers(LicenseContainerType.Stick);

            Assert.IsNotNull(result);
            Assert.IsNotNull(result.LicenseContainers);

            // get the license container here
            LicenseContainer source = result.LicenseContainers.Last();
            Assert.IsNotNull(source);

            // create context file
            var file = new FileInfo(Path.Combine(TestContext.DeploymentDirectory, "ContextFile" + MIVEZA.License.Core.Properties.Resources.FileExtension_ContextFile));

            // check for directory and create it (this first normal creation test is always run)
            if (file.Directory != null)
                                          file.Directory.Create();

            // create the context file
            target.CreateContextFileFromContainer(source, file, 101652u);

            // validate that context file exists
            Assert.IsTrue(file.Exists);
        }

        /// <summary>
        ///A test for CreateContextBufferFromContainer
        ///</summary>
        [TestMethod]
        public void CreateContextBufferFromContainerTest()
        {
            Programming target = Programming.Instance;
            Assert.IsNotNull(target);
            var result = target.GetLicenseContainers(LicenseContainerType.Stick);

            Assert.IsNotNull(result);
            Assert.IsNotNull(result.LicenseContainers);

            // get the license container here
            LicenseContainer source = result.LicenseContainers.Last();
            Assert.IsNotNull(source);
            // Act
            var actual = target.GetContextFileBufferFromContainer(source, new uint[] { 101652u });

            //validate  buffer
            Assert.IsTrue(actual.ContextFileBuffer.Length > 0);
        }
        /// <summary>
        ///A test for Dispose
        ///</summary>
        [TestMethod]
        public void DisposeTest()
        {
            Programming target = Programming.Instance;
            Assert.IsNotNull(target);
            // nothing to do
            target.Dispose();
        }

        /// <summary>
        ///A test for GetLastError
        ///</summary>
        [TestMethod]
        public void GetLastErrorTest()
        {
            // Expects no error to be pending on the shared instance when this test runs.
            Assert.IsNull(Programming.Instance.GetLastError());
        }

        /// <summary>
        ///A test for GetLicenseContainers
        ///</summary>
        [TestMethod]
        public void GetLicenseContainersTest()
        {
            var target = Programming.Instance;
            Assert.IsNotNull(target);
            var actual = target.GetLicenseContainers(LicenseContainerType.Stick);

            // npo error expected
            Assert.IsFalse(actual.HasError);

            // test configuration needed!
            Assert.IsNotNull(actual);
            Assert.IsNotNull(actual.LicenseContainers);

            // at least one container must be in
            Assert.IsTrue(actual.LicenseContainers.Count > 0);
        }

        /// <summary>
        /// A test for GetLicensesFromContainer
        ///</summary>
        [TestMethod]
        public void GetLicensesFromContainerTest()
        {
            var target = Programming.Instance;
            Assert.IsNotNull(target);

            var actual = target.GetLicenseContainers(LicenseContainerType.Stick);

            Assert.IsNotNull(actual.LicenseContainers);
            Assert.IsNotNull(actual);

            // loop over all license containers
            foreach (var source in actual.LicenseContainers)
            {
                // get licenses
                var result = source.GetLicenses();

                // test results
                Assert.IsNotNull(result);
                Assert.IsFalse(result.HasError);
            }
        }
        /// <summary>
        /// A test for GetLicensesFromContainer
        ///</summary>
        [TestMethod]
        public void GetLicensesFromFileContainerTest()
        {
            var target = Programming.Instance;
            Assert.IsNotNull(target);

            // Get cmact files
            var file = new FileInfo(Path.Combine(TestContext.DeploymentDirectory, "2-2696318.WibuCmRaC"));

            // Writes the embedded resource to disk, because the container is opened from a file
            // path.
            using (FileStream fs = file.Create())
            {
                fs.Write(Resources._2_2696318, 0, Resources._2_2696318.Length);
                fs.Flush();
                fs.Close();
            }



            // Act
            var source = new LicenseContainer(file);
            var result = source.GetLicenses();

            Assert.IsNotNull(result);
            // Without a server a file container cannot list licenses, and the first status message
            // must state that.
            Assert.IsTrue(result.HasError);
            Assert.AreEqual("The requested operation is not possible without a valid license server.", result.StatusMessages.First().Message);

            // With a server and the number 101652 the same file must list exactly two licenses.
            var getLicenseParameters = new GetLicenseParameters(new LicenseServer("http://license-gateway.example/gatewaysExt", "", "",
                                                        null, 300), 101652u,
                                                        true, false);
            result = source.GetLicenses(getLicenseParameters);

            Assert.IsNotNull(result);
            Assert.IsFalse(result.HasError);
            Assert.AreEqual(2, result.Licenses.Count);
        }


      

        /// <summary>
        /// A Test to Activate Licenses in a container
        ///</summary>
        [TestMethod]
        public void ActivateLicensesOnContainer()
        {
            // Held back because activation changes what the dongle holds.
            Assert.Inconclusive("Not a regular test to prevent broken dongles!");
            // get all containers
            var target = Programming.Instance;
            Assert.IsNotNull(target);
            var result = target.GetLicenseContainers(LicenseContainerType.Stick);

            Assert.IsNotNull(result);
            Assert.IsNotNull(result.LicenseContainers);

            // get the license container
            LicenseContainer container = result.LicenseContainers.Last();
            Assert.IsNotNull(container);
            //create License Server
            var server = new LicenseServer("http://license-gateway.example/gatewaysExt", "UnitTest_Sample", "", null, 300);

            //Get the information of the license
            var setLicenseParameters = new SetLicenseParameters(server, null, null) { GroupLicenses = true };
            var licenseToAdd = GetLicenseFromServerForActivateOrReturn(server, setLicenseParameters, 2);

            Assert.IsNotNull(licenseToAdd);

            // get the old count
            LicenseData oldCount = container.GetLicenses().Licenses.FirstOrDefault(item => item.OrderNumber == licenseToAdd.OrderNumber);

            // build license what to add
            var license = new LicenseData(licenseToAdd) { Count = oldCount != null ? oldCount.Count + 2 : 2 };

            // build list with licenses to activate
            var licenseDataList = new List<LicenseData>() { license };

            // Act
            // activate the lincense
            var actual = container.SetLicenses(licenseDataList, setLicenseParameters);

            // Assert
            Assert.IsFalse(actual.HasError);
        }

        /// <summary>
        /// A Test to Return Licenses in a container
        ///</summary>
        [TestMethod]
        public void ReturnLicensesFromContainer()
        {
            // Held back because returning licenses changes what the dongle holds.
            Assert.Inconclusive("Not a regular test to prevent broken dongles!");
            // get all containers
            var target = Programming.Instance;
            Assert.IsNotNull(target);
            var result = target.GetLicenseContainers(LicenseContainerType.Stick);

            Assert.IsNotNull(result);
            Assert.IsNotNull(result.LicenseContainers);

            // get the license container
            LicenseContainer container = result.LicenseContainers.Last();
            Assert.IsNotNull(container);
            //create License Server
            var server = new LicenseServer("http://license-gateway.example/gatewaysExt", "UnitTest_Sample", "", null, 300);

            //Get the information of the license
            string serialNumber = container.SerialNumber;
            var setLicenseParameters = new SetLicenseParameters(server, null, null) { GroupLicenses = true };
            // Passing the container's serial number limits the server query to licenses tied to
            // that dongle.
            var licenseToAdd = GetLicenseFromServerForActivateOrReturn(server, setLicenseParameters, 2, serialNumber);
            Assert.IsNotNull(licenseToAdd);

            // get the old count
            LicenseData oldCount = container.GetLicenses().Licenses.FirstOrDefault(item => item.OrderNumber == licenseToAdd.OrderNumber);

            // build license what to return
            var license = new LicenseData(licenseToAdd) { Count = oldCount != null ? oldCount.Count - 2 : 2 };

            // build list with licenses to activate
            var licenseDataList = new List<LicenseData>() { license };

            // Act
            // activate the lincense
            var actual = container.SetLicenses(licenseDataList, setLicenseParameters);

            // Assert
            Assert.IsFalse(actual.HasError);
        }

        private static LicenseData GetLicenseFromServerForActivateOrReturn(LicenseServer server,
                                                                    SetLicenseParameters parameters,
                                                                    int licenseCountToActivateOrReturn,
                                                                    string serialNumber = null
            )
        {


            //Get the serial number of the container
            Assert.IsNotNull(server);

            // The third argument is true here, unlike the GetLicenses calls in LicenseServerTest,
            // which pass false.
            var result = server.GetLicenses(parameters.GroupLicenses, parameters.TicketIdentList, true, serialNumber);
            Assert.IsNotNull(result);
            Assert.IsNotNull(result.Licenses);
            Assert.IsTrue(result.Licenses.Count > 0);

            // Picks the first license with at least the wanted count; First throws if none has
            // enough.
            return result.Licenses.First(item => item.Count >= licenseCountToActivateOrReturn);

        }


        #region Programming Access Test
        /// <summary>
        /// Single Threaded Test Method
        ///</summary>
        [TestMethod]
        public void InstanceTest()
        {
            // Test whether everything works in single threaded environment first.
            var target = Programming.Instance;
            Assert.IsNotNull(target);

            // nothing to do
            target.Dispose();
        }
        #endregion

    }
}
