/*
 * Checks how license containers and license data behave on software containers versus hardware
 * ones, using whatever containers the local machine reports. The validity tests fetch containers
 * through the Programming singleton and pass the result through
 * ValidateGetLicenseContainersResult. They then pick a container by IsSoftwareLicenseContainer and
 * call the IsValidOnContainer or AreValidOnContainer extensions. Data whose FirmCode is
 * Constants.SoftwareLicenseFirmItemCode is expected to be valid only on a software container, and
 * data without it only on a hardware one. The registration tests feed a resource, an empty byte
 * array and a missing path to RegisterLicenseInformationFile and look for specific status
 * messages. The LicenseManager tests only time their calls and trace the milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Dialogs;
using MIVEZA.License.Core.Extensions;
using MIVEZA.License.Core.Results;
using MIVEZA.License.Core.Tests.Properties;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.License.Core.Tests
{
    [TestClass]
    public class SoftwareLicenseRelatedTests
    {

        /// <summary>
        /// Runs before every test; because Assert.Inconclusive throws, no test body runs when
        /// BUILD_ENV equals "AS" under an ordinal, case-sensitive comparison.
        /// </summary>
        [TestInitialize]
        public void TestInit()
        {
            //since we have currently no server with AS installed, test has to be skipped
            if (string.Equals(Environment.GetEnvironmentVariable("BUILD_ENV"), "AS"))
            {
                Assert.Inconclusive("Test not run because execution on build system not possible!");
            }
        }

        [TestMethod]
        public void GetLicenseContainersWithSoftwareLicenseContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            // Asking for All is expected to include at least one software container; if no
            // container at all is found, the helper ends the test as inconclusive before this
            // assert is reached.
            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);
            Assert.IsTrue(result.LicenseContainers.Any(c => c.IsSoftwareLicenseContainer()));
        }

        [TestMethod]
        public void GetLicenseContainersWithOutSoftwareLicenseContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            // Restricting the query to Stick is expected to leave out every software container; an
            // empty result again ends the test as inconclusive rather than letting it pass.
            var result = programming.GetLicenseContainers(LicenseContainerType.Stick);
            ValidateGetLicenseContainersResult(result);
            Assert.IsFalse(result.LicenseContainers.Any(c => c.IsSoftwareLicenseContainer()));
        }

        /// <summary>
        /// Shared check for GetLicenseContainers results: it fails on HasError or a null list, and
        /// by default turns an empty list into an inconclusive outcome so that machines without
        /// dongles do not report failures. Passing false lets an empty list through, as the
        /// registration test does.
        /// </summary>
        private void ValidateGetLicenseContainersResult(GetLicenseContainersResult getLicenseContainersResult, bool abortWhenNodonglesPresent = true)
        {
            Assert.IsFalse(getLicenseContainersResult.HasError);
            Assert.IsNotNull(getLicenseContainersResult);
            Assert.IsNotNull(getLicenseContainersResult.LicenseContainers);

            if (abortWhenNodonglesPresent && getLicenseContainersResult.LicenseContainers.Count == 0)
            {
                Assert.Inconclusive("No hard or software dongles available. Aborting test");
            }
        }

        [TestMethod]
        public void SoftwareLicenseIsValidOnSoftwareContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);

            // FirstOrDefault returns null when no software container exists, so on a machine with
            // only hardware containers the IsNotNull assert below fails the test instead of
            // marking it inconclusive.
            var container = result.LicenseContainers.FirstOrDefault(c => c.IsSoftwareLicenseContainer());

            Assert.IsNotNull(container);
            // Only FirmCode is set; the software firm code is what these tests expect to make data
            // valid on a software container.
            var softwareLicenseData = new LicenseData
            {
                FirmCode = Constants.SoftwareLicenseFirmItemCode
            };

            Assert.IsTrue(softwareLicenseData.IsValidOnContainer(container));
        }

        [TestMethod]
        public void SoftwareLicenseIsInvalidOnHardwareContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);

            // The negated predicate selects the first hardware container; a machine with only
            // software containers fails at the next assert.
            var container = result.LicenseContainers.FirstOrDefault(c => !c.IsSoftwareLicenseContainer());

            Assert.IsNotNull(container);
            var softwareLicenseData = new LicenseData
            {
                FirmCode = Constants.SoftwareLicenseFirmItemCode
            };

            Assert.IsFalse(softwareLicenseData.IsValidOnContainer(container));
        }

        [TestMethod]
        public void LicenseIsValidOnHardwareContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);

            var container = result.LicenseContainers.FirstOrDefault(c => !c.IsSoftwareLicenseContainer());

            Assert.IsNotNull(container);
            // A LicenseData with nothing set stands for ordinary license data: it is expected to
            // be valid on a hardware container here and invalid on a software one in the next
            // test.
            var licenseData = new LicenseData();

            Assert.IsTrue(licenseData.IsValidOnContainer(container));
        }

        [TestMethod]
        public void LicenseIsInvalidOnSoftwareContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);

            var container = result.LicenseContainers.FirstOrDefault(c => c.IsSoftwareLicenseContainer());

            Assert.IsNotNull(container);
            var licenseData = new LicenseData();

            Assert.IsFalse(licenseData.IsValidOnContainer(container));
        }

        [TestMethod]
        public void SoftwareLicensesAreValidOnSoftwareContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);

            var container = result.LicenseContainers.FirstOrDefault(c => c.IsSoftwareLicenseContainer());

            Assert.IsNotNull(container);
            // Both entries carry the software firm code, so the collection check on a software
            // container is expected to return true, the collection form of
            // SoftwareLicenseIsValidOnSoftwareContainer.
            var softwareLicenses = new List<LicenseData>
            {
                new LicenseData
                {
                    Name = "LicenseOne",
                    FirmCode = Constants.SoftwareLicenseFirmItemCode
                },
                new LicenseData
                {
                    Name = "LicenseTwo",
                    FirmCode = Constants.SoftwareLicenseFirmItemCode
                }
            };

            Assert.IsTrue(softwareLicenses.AreValidOnContainer(container));
        }

        [TestMethod]
        public void LicensesAreInvalidOnSoftwareContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);

            var container = result.LicenseContainers.FirstOrDefault(c => c.IsSoftwareLicenseContainer());

            Assert.IsNotNull(container);
            // Neither entry has the software firm code, so AreValidOnContainer is expected to
            // return false on a software container, matching the single-item case in
            // LicenseIsInvalidOnSoftwareContainer.
            var softwareLicenses = new List<LicenseData>
            {
                new LicenseData
                {
                    Name = "LicenseOne"
                },
                new LicenseData
                {
                    Name = "LicenseTwo"
                }
            };

            Assert.IsFalse(softwareLicenses.AreValidOnContainer(container));
        }

        [TestMethod]
        public void SoftwareLicensesAreInvalidOnHardwareContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);

            var container = result.LicenseContainers.FirstOrDefault(c => !c.IsSoftwareLicenseContainer());

            Assert.IsNotNull(container);
            // Same list as in SoftwareLicensesAreValidOnSoftwareContainer, but placed on a
            // hardware container, where the software firm code is expected to make the check
            // return false.
            var softwareLicenses = new List<LicenseData>
            {
                new LicenseData
                {
                    Name = "LicenseOne",
                    FirmCode = Constants.SoftwareLicenseFirmItemCode
                },
                new LicenseData
                {
                    Name = "LicenseTwo",
                    FirmCode = Constants.SoftwareLicenseFirmItemCode
                }
            };

            Assert.IsFalse(softwareLicenses.AreValidOnContainer(container));
        }

        [TestMethod]
        public void LicensesAreValidOnHardwareContainer()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);

            var container = result.LicenseContainers.FirstOrDefault(c => !c.IsSoftwareLicenseContainer());

            Assert.IsNotNull(container);
            // Entries without the software firm code are expected to pass on a hardware container,
            // the collection form of LicenseIsValidOnHardwareContainer.
            var softwareLicenses = new List<LicenseData>
            {
                new LicenseData
                {
                    Name = "LicenseOne"
                },
                new LicenseData
                {
                    Name = "LicenseTwo"
                }
            };

            Assert.IsTrue(softwareLicenses.AreValidOnContainer(container));
        }

        [TestMethod]
        public void RegisterLicenseInformationFileWithValidData()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            // Passing false keeps an empty container list from ending the test, because
            // registration is checked even when no container is attached.
            ValidateGetLicenseContainersResult(result, false);

            // Registers the test file from the project resources; the container list fetched above
            // decides which outcome is expected.
            var registerResult = programming.RegisterLicenseInformationFile(Resources.LicenseInformationTestFile);

            // The expected outcome depends on the machine: with any software container present,
            // registration must fail with a status message containing "Error 266", otherwise it
            // must succeed.
            if (result.LicenseContainers.Any(c => c.IsSoftwareLicenseContainer()))
            {
                Assert.IsTrue(registerResult.HasError);
                Assert.IsTrue(registerResult.StatusMessages.Any(m => m.Message.Contains("Error 266")));
            }
            else
            {
                Assert.IsFalse(registerResult.HasError);
            }
        }

        [TestMethod]
        public void RegisterLicenseInformationFileWithInvalidData()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            // An empty byte array is the invalid input; registration must report an error whose
            // status messages include one containing "Error 105".
            var testData = new byte[]{};

            var registerResult = programming.RegisterLicenseInformationFile(testData);

            Assert.IsTrue(registerResult.HasError);
            Assert.IsTrue(registerResult.StatusMessages.Any(m => m.Message.Contains("Error 105")));
        }

        [TestMethod]
        public void RegisterLicenseInformationFileWithNonExistingFile()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            // A path whose directory is not expected to exist; the failure must come back as the
            // exception of the first status message rather than escaping the call.
            const string FILENAME = @"C:\TempX\NonExisting.wbb";

            var registerResult = programming.RegisterLicenseInformationFile(FILENAME);

            Assert.IsTrue(registerResult.HasError);
            // First throws if StatusMessages is empty, so the test also requires at least one
            // message to be present.
            Assert.IsTrue(registerResult.StatusMessages.First().Exception is System.IO.DirectoryNotFoundException); 
        }

        [TestMethod]
        public void ContainerCanBlinkTest()
        {
            var programming = Programming.Instance;
            Assert.IsNotNull(programming);

            var result = programming.GetLicenseContainers(LicenseContainerType.All);
            ValidateGetLicenseContainersResult(result);

            foreach (var container in result.LicenseContainers)
            {
                // For each container, blinking must be possible exactly when it is not a software
                // container; the two asserts state this rule from each side.
                Assert.AreEqual(container.IsSoftwareLicenseContainer(), !container.CanBlink());
                Assert.AreEqual(!container.IsSoftwareLicenseContainer(), container.CanBlink());
            }
        }

        [TestMethod]
        public void GetAvailableLicensesTest()
        {
            var licenseManager = LicenseManager.Instance;
            Assert.IsNotNull(licenseManager);
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // The trace line records the time of the whole query plus the loop below.
            var result = licenseManager.GetAvailableLicenses();
            Assert.IsNotNull(result);
            foreach (var license in result.Licenses)
            {
                // Reads IsValid of every license inside the timed span, so its cost is part of the
                // traced time; the value itself is not asserted.
                var valid = license.IsValid;
            }
            stopWatch.Stop();
            Trace.WriteLine(stopWatch.ElapsedMilliseconds + @" ms");
        }

        [TestMethod]
        public void GetLicenseFromTicketTest()
        {
            var licenseManager = LicenseManager.Instance;
            Assert.IsNotNull(licenseManager);
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // Nothing is asserted on the outcome; the test passes as long as no exception escapes
            // the call, and only the elapsed time is traced.
            licenseManager.GetLicenseFromTicket(new [] { "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX" });
            stopWatch.Stop();
            Trace.WriteLine(stopWatch.ElapsedMilliseconds + @" ms");
        }

        [TestMethod]
        public void GetLicenseInformationFromTicketTest()
        {
            var licenseManager = LicenseManager.Instance;
            Assert.IsNotNull(licenseManager);
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // Same pattern as GetLicenseFromTicketTest, applied to the information query for the
            // given ticket array.
            licenseManager.GetLicenseInformationFromTickets(new[] { "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX" });
            stopWatch.Stop();
            Trace.WriteLine(stopWatch.ElapsedMilliseconds + @" ms");
        }

        [TestMethod]
        public void FormTest()
        {
            // Throws at once so that the modal dialog below never opens in a normal run;
            // ShowDialog would block the test until the form is closed.
            Assert.Inconclusive("Just as debugging help. do not activate for real world use.");
            var form = new ProductLicenseForm();
            form.ShowDialog();
        }
    }
}
