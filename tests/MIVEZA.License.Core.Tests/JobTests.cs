using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MIVEZA.License.Core.Communication;
using MIVEZA.License.Core.Data;
using MIVEZA.License.Core.Properties;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.TechnologyGuarding.Interfaces;

namespace MIVEZA.License.Core.Tests
{
    /// <summary>
    /// The jobs of the licence library that 010's own tests leave to a real container or portal, run to the refusal of
    /// the licence runtime, controller and portal stand-ins.
    /// </summary>
    [TestClass]
    public class JobTests
    {
        private static readonly string PortalUrl = Environment.GetEnvironmentVariable("LICENSE_PORTAL_URL") ?? "http://127.0.0.1:18080/gatewaysExt";

        public TestContext TestContext { get; set; }

        [TestMethod]
        public void ContainerListingFindsNoneWhereTheRuntimeHasNone()
        {
            var result = Programming.Instance.GetLicenseContainers(searchInLan: true);

            Assert.IsFalse(result.HasError);
            Assert.AreEqual(0, result.LicenseContainers.Count);
        }

        [TestMethod]
        public void ControllerConnectionIsReportedAndItsDongleListRefused()
        {
            var programming = Programming.Instance;
            var initialized = new ManualResetEvent(false);
            programming.ConnectionInitialized += (sender, args) => { if (args.Initialized) initialized.Set(); };

            programming.InitializeConnection(new OnlineConnection("/IF=tcpip /SA=1", "/DA=127.0.0.1 /RP=11160"));
            try
            {
                Assert.IsTrue(initialized.WaitOne(10000));
                var result = programming.GetLicenseContainers();
                Assert.IsTrue(result.StatusMessages.Any(message => message.Message == "PVI error: 11050"));
                Assert.AreEqual(0, result.LicenseContainers.Count);
            }
            finally
            {
                programming.DeInitializeConnection();
            }
        }

        [TestMethod]
        public void FileContainerRefusesBlinkRequestUpdateAndSettingLicenses()
        {
            var file = new FileInfo(Path.Combine(TestContext.TestRunDirectory ?? Path.GetTempPath(), "box.WibuCmRaC"));
            Directory.CreateDirectory(file.DirectoryName);
            File.WriteAllText(file.FullName, "context");
            var container = new LicenseContainer(file);

            Assert.AreEqual(Resources.FileBasedContainer_BlinkNotPossible, container.IdentifyAsync().StatusMessages.Single().Message);
            var request = container.SaveContextFile(Path.Combine(file.DirectoryName, "request.WibuCmRaC"));
            Assert.IsTrue(request.HasError);
            Assert.IsTrue(request.StatusMessages.Any(message => message.Message == Resources.FileBasedContainer_NoContextFilePossible));
            var update = container.LoadUpdateFile(file.FullName);
            Assert.IsTrue(update.StatusMessages.Any(message => message.Message == Resources.FileBasedContainer_NoUpdatePossible));
            var set = container.SetLicenses(new System.Collections.Generic.List<LicenseData>(), null);
            Assert.AreEqual(Resources.FileBasedContainer_SetLicenseNotPossible, set.StatusMessages.Single().Message);
            Assert.ThrowsException<ArgumentException>(() => new LicenseContainer(new FileInfo(Path.ChangeExtension(file.FullName, ".txt"))));
            container.Type = LicenseContainerType.Stick;
            string listed = container.ToString();
            StringAssert.EndsWith(listed, "Stick.box");
            Assert.IsFalse(listed.Contains("SoftwareLicenseContainer"), "a dongle is listed under the type's own names: " + listed);
        }

        [TestMethod]
        public void PortalQueriesAndTicketActivationAreRefused()
        {
            var server = new LicenseServer(PortalUrl, "user", "password", "JobTests", 10);
            var licenses = server.GetLicenses();
            Assert.IsTrue(licenses.HasError);
            Assert.AreEqual(0, licenses.Licenses.Count);

            var tickets = new[] { "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY" };
            var information = Programming.Instance.GetLicenseInformationFromTickets(tickets, PortalUrl);
            Assert.IsTrue(information.HasError);
            Assert.IsTrue(Programming.Instance.GetLicenseFromTicket(tickets, PortalUrl, true).HasError);
        }

        [TestMethod]
        public void LicenseInformationFileRegistrationIsRefusedByTheRuntime()
        {
            var result = Programming.Instance.RegisterLicenseInformationFile(new byte[] { 1, 2, 3 });

            Assert.IsTrue(result.HasError);
        }

        [TestMethod]
        public void AccessorReachesTheManagersSingletonAndErrors()
        {
            Assert.AreSame(LicenseManager.Instance, LicenseManager_Accessor.Singleton);
            Assert.IsFalse(LicenseManager.Instance.SaveLicenseFile(-1, "x.lic"));
            Assert.AreEqual(LicenseManager.Instance.GetLastError(), LicenseManager_Accessor.AttachShadow(LicenseManager.Instance)._errorList.Last().Message);
        }

        [TestMethod]
        public void LicenseDialogClosedByTheUserReportsCancel()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (sender, args) => { foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Close(); };
            timer.Start();

            var result = ((ILicenseManager)LicenseManager.Instance).ShowLicenseDialog();
            timer.Stop();

            Assert.AreEqual(LicenseDialogResult.Cancel, result.DialogResult);
        }
    }
}
