using System;
using System.IO;
using System.Threading;
using MIVEZA.CPUInstaller;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller.Tests
{
    /// <summary>The installer's jobs against the simulated controller: a redundant pair at 10.0.0.1 (active) and 10.0.0.2.</summary>
    [TestClass]
    public class InstallerTests
    {
        private static Service _service;

        [ClassInitialize]
        public static void SimulateController(TestContext context)
        {
            string simulation = Path.Combine(Path.GetTempPath(), "cpu-installer-simulation.txt");
            File.WriteAllText(simulation, "@RuntimeVersion A4.90\n@ConfigurationId CFG-1\n@Redundancy 10.0.0.1 10.0.0.2\n@Storage 4194304 512\n");
            Environment.SetEnvironmentVariable("PVI_SIMULATION", simulation);
            _service = new Service("installer");
            var connected = new ManualResetEvent(false);
            _service.Connected += (sender, e) => connected.Set();
            _service.Connect();
            Assert.IsTrue(connected.WaitOne(5000));
        }

        private static InstallationTarget Target(string name, string address)
        {
            var cpu = new Cpu(_service, name);
            cpu.Connection.DeviceType = DeviceType.ANSLTcp;
            cpu.Connection.ANSLTcp.DestinationIpAddress = address;
            var connected = new ManualResetEvent(false);
            cpu.Connected += (sender, e) => connected.Set();
            cpu.Connect();
            Assert.IsTrue(connected.WaitOne(5000));
            return new InstallationTarget(cpu);
        }

        [TestMethod]
        public void ModuleDownloadsToASingleCpuWithItsResult()
        {
            using (var system = new SingleCPUSystem(Target("single", "10.0.0.1")))
            {
                OnlineTarget transferCpu = system.GetTransferCpu();
                string module = Path.Combine(Path.GetTempPath(), "Installer.br");
                File.WriteAllText(module, "module");

                system.StartDownloadModule(new FileInfo(module), InstallOption.Consistent);
                Assert.AreEqual(MODULEDOWNLOADRESULT.mdrRETRY, system.WaitForDownloadFinished());
                StringAssert.Contains(transferCpu.GetToc(), "Name=\"Installer\"");

                int reported = 0;
                transferCpu.DownloadFinishedEvent += (sender, e) => reported++;
                transferCpu.DownloadErrorEvent += (sender, e) => reported++;
                system.StartDownloadModule(new FileInfo(Path.Combine(Path.GetTempPath(), "missing.br")), InstallOption.Consistent);
                Assert.AreEqual(MODULEDOWNLOADRESULT.mdrERROR, system.WaitForDownloadFinished());
                Assert.IsFalse(transferCpu.GetToc().Contains("Name=\"missing\""), "a failed download is not on the CPU");
                Assert.AreEqual(1, reported, "the second download reports its end once");
            }
        }

        [TestMethod]
        public void ApplicationAndDeviceInformationAreRead()
        {
            InstallationTarget target = Target("info", "10.0.0.1");
            using (var system = new SingleCPUSystem(target))
            {
                Assert.AreEqual("CFG-1", system.GetApplicationInformationFromCPU(target).ConfigurationId);
                Assert.AreEqual("A4.90", system.GetTransferCpu().GetTargetArVersion());
                Assert.AreEqual(2147483648UL, target.GetDeviceInfo().SizeInBytes);
                Assert.ThrowsException<InvalidOperationException>(() => target.Format());
            }
        }

        [TestMethod]
        public void RedundantPairSwitchesItsActiveCpu()
        {
            InstallationTarget partner = Target("partner", "10.0.0.2");
            using (var system = new RedundantSystem(Target("central", "10.0.0.1")))
            {
                system.PartnerCpuRequired += (sender, e) => e.partnerCpu = partner;
                Assert.IsTrue(system.HasPartnerCPU());
                Assert.IsTrue(system.CheckForEqualConfigurationId());
                Assert.AreEqual("10.0.0.1", system.GetActiveCPU().GetIp());
                Assert.IsFalse(system.GetActiveRCPU().TriggerApplicationSynchronization(true), "the active CPU does not synchronise from itself");

                Assert.IsTrue(system.SwitchActiveCPU(false));
                Assert.IsTrue(system.WaitForActiveCpuChanged());
                system.UpdateRedundancyInfos();
                Assert.AreEqual("10.0.0.2", system.GetActiveCPU().GetIp());
                Assert.AreEqual("10.0.0.1", system.GetInactiveCPU().GetIp());
                Assert.IsTrue(system.TriggerApplicationSynchronization(true));
            }
        }

        [TestMethod]
        public void MessageTextsComeFromTheirResources()
        {
            Assert.AreEqual("The CPU load is too high.", new CanceledEventArgs(CanceledEventTypeWrapper.CPU_LOAD_TO_HIGH).GetMessage().GetFormattedMessage());
            Assert.AreEqual("Building transfer module.", InstallerResources.GetString(ResourceType.CommandEvent, "BUILD_TRANSFERMODULE"));
            StringAssert.StartsWith(new MessageEventArgs(MessageEventTypeWrapper.MODULETRANSFER_STARTED, new[] { "Installer.br" }).GetMessage().GetFormattedMessage(), "Moduletransfer started.");
        }
    }
}
