using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.AN.PviServices;
using VALVINOR.TechnologyGuarding.Utility.Enums;
using VALVINOR.TechnologyGuarding.Utility.Interop;
using VALVINOR.TechnologyGuarding.Utility.ListView;
using VALVINOR.TechnologyGuarding.Utility.OnlineCommunication;
using Online = VALVINOR.TechnologyGuarding.Utility.OnlineCommunication.OnlineCommunication;

namespace VALVINOR.TechnologyGuarding.Utility.Tests
{
    [TestClass]
    public class UtilityTests
    {
        private static string folder;

        /// <summary>
        /// The simulated controller: it does not answer ANSL, and SNMP finds it at 127.0.0.1 in boot state ReadyRun.
        /// </summary>
        [ClassInitialize]
        public static void Simulate(TestContext context)
        {
            folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "utility-" + Guid.NewGuid().ToString("N"))).FullName;
            string simulation = Path.Combine(folder, "simulation.txt");
            File.WriteAllLines(simulation, new[]
            {
                "@ANSL 0",
                "@RuntimeVersion A4.90",
                "@snmp 00-60-65-00-00-01 ipAddress=127.0.0.1 hostName=plc1 inaNodeNumber=1 targetTypeDescription=X20CP1586 arVersion=A4.90 arBootPhase=40 arState=4"
            });
            Environment.SetEnvironmentVariable("PVI_SIMULATION", simulation);
        }

        [TestMethod]
        public void SortManagerSortsAColumn()
        {
            OnUi(SortOnUi);
        }

        private static void SortOnUi()
        {
            var form = new Form();
            var listView = new System.Windows.Forms.ListView { View = View.Details, Parent = form };
            form.Show();
            listView.Columns.Add("Name");
            foreach (var name in new[] { "b", "c", "a" }) listView.Items.Add(name);
            var manager = new ListViewSortManager(listView);
            manager.Sort(0);
            Assert.AreEqual("a,b,c", string.Join(",", listView.Items.Cast<ListViewItem>().Select(i => i.Text)));
            manager.Sort(0);
            Assert.AreEqual(SortOrder.Descending, manager.SortOrder);
            Assert.AreEqual("c,b,a", string.Join(",", listView.Items.Cast<ListViewItem>().Select(i => i.Text)));
            form.Close();
        }

        [TestMethod]
        public void IniValuesAndDefaults()
        {
            string ini = Path.Combine(folder, "pg.ini");
            File.WriteAllLines(ini, new[] { "; settings", "[Communication]", "Snmp = 0", "Name=\"plc 1\"", "[Diagnostics]", "OutputLocation=3" });
            Assert.AreEqual(0u, IniFile.GetIntValue(ini, "communication", "SNMP", 1));
            Assert.AreEqual(0u, IniFile.GetIntValue(folder + "\\pg.ini", "Communication", "Snmp", 1), "a Windows path");
            Assert.AreEqual(7u, IniFile.GetIntValue(ini, "Communication", "Missing", 7));
            Assert.AreEqual("plc 1", IniFile.GetValue(ini, "Communication", "Name"));
            Assert.AreEqual("none", IniFile.GetValue(ini, "Other", "Name", "none"));
            CollectionAssert.AreEqual(new[] { "Communication", "Diagnostics" }, IniFile.GetSections(ini));
            CollectionAssert.AreEqual(new[] { "Snmp", "Name" }, IniFile.GetKeys(ini, "Communication"));
        }

        [TestMethod]
        public void VersionsCompareAndGiveTheRuntimeFeatures()
        {
            Assert.IsTrue(Statics.CompareModuleVersions("1.02.3", "1.10.0") > 0, "the second version is the newer");
            Assert.AreEqual(0, Statics.CompareModuleVersions(null, "0.00.0"));
            Assert.ThrowsException<ArgumentException>(() => Statics.CompareModuleVersions("1.2", "1.00.0"));
            Assert.AreEqual(Statics.AutomationRuntimeFeatures.ProfilerVersion4000, Statics.GetARVersionFeatures("2.85.1", TargetType.SG4));
            Assert.AreEqual(Statics.AutomationRuntimeFeatures.ProfilerVersion4002, Statics.GetARVersionFeatures("A4.08.2", TargetType.SG4));
            Assert.AreEqual(Statics.AutomationRuntimeFeatures.ProfilerVersion2000, Statics.GetARVersionFeatures("2.80.4", TargetType.SG4));
            Assert.AreEqual(Statics.AutomationRuntimeFeatures.None, Statics.GetARVersionFeatures("x", TargetType.SG4));
            Assert.AreEqual(0x78563412, Statics.SwapInt(0x12345678));
            Assert.AreEqual("AB", Statics.ConvertByteArrayToString(Statics.ConvertStringToByteArray("AB"), 2));
        }

        /// <summary>
        /// The online communication lives on a UI thread, as in a program: the controller's events come on that thread.
        /// </summary>
        private static readonly Lazy<SynchronizationContext> Ui = new Lazy<SynchronizationContext>(() =>
        {
            SynchronizationContext context = null;
            var started = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                started.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            started.WaitOne();
            return context;
        });

        private static void OnUi(System.Action action)
        {
            Ui.Value.Send(state => action(), null);
        }

        private static readonly Lazy<Online> Connected = new Lazy<Online>(() =>
        {
            Online online = null;
            var ready = new ManualResetEvent(false);
            OnUi(() =>
            {
                online = Online.GetOnlineCommunication();
                online.ConnectionReady += (s, e) => { if (e.ErrorCode == 0) ready.Set(); };
                online.ConnectCpu("Device", "/IF=TcpIp", "/IP=127.0.0.1 /PT=11169");
            });
            Assert.IsTrue(ready.WaitOne(10000), "connected");
            return online;
        });

        /// <summary>
        /// Run as a program: its window connects the online communication and closes once it is ready; the program
        /// ends without disposing it, so that its finalizer disconnects while the program ends.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Simulate(null);
            var form = new Form();
            form.Shown += (sender, e) =>
            {
                var online = Online.GetOnlineCommunication();
                online.ConnectionReady += (s, ready) => { Console.WriteLine(ready.ErrorCode); form.Close(); };
                online.ConnectCpu("Device", "/IF=TcpIp", "/IP=127.0.0.1 /PT=11169");
            };
            Application.Run(form);
        }

        [TestMethod]
        public void ProgramEndsAtOnceWithoutDisposingTheConnection()
        {
            // Several runs: a program's end fails now and then, not every time.
            for (int run = 0; run < 5; run++)
            {
                var start = new ProcessStartInfo("mono", "\"" + typeof(UtilityTests).Assembly.Location + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                using (var program = Process.Start(start))
                {
                    Assert.AreEqual("0", program.StandardOutput.ReadLine(), "connected");
                    Assert.IsTrue(program.WaitForExit(10000), "the program ends at once");
                    Assert.AreEqual(0, program.ExitCode);
                }
            }
        }

        [TestMethod]
        public void ConnectionFallsBackFromAnslToIna()
        {
            var bootStates = new List<BootState>();
            var readyRun = new ManualResetEvent(false);
            OnUi(() => Online.GetOnlineCommunication().SNMP_BootModeChanged += (s, e) => { bootStates.Add(e.BootState); if (e.BootState == BootState.ReadyRun) readyRun.Set(); });
            var online = Connected.Value;
            Cpu cpu = online.GetCentralCpu();
            Assert.IsTrue(cpu.IsConnected);
            Assert.AreEqual(DeviceType.INA, cpu.Connection.DeviceType, "the controller does not answer ANSL");
            Assert.IsFalse(online.IsCpuConnectedOverAnsl);
            Assert.AreEqual(PviLine.INA, online.conParams.line);
            Assert.IsTrue(readyRun.WaitOne(10000), "SNMP finds the CPU's boot state: " + string.Join(",", bootStates));
        }

        [TestMethod]
        public void ModuleDownloadReportsProgressAndCanBeCancelled()
        {
            var online = Connected.Value;
            string file = Path.Combine(folder, "module.br");
            File.WriteAllBytes(file, new byte[100]);
            var progress = new List<int>();
            var ready = new ManualResetEvent(false);
            int error = -1;
            OnUi(() =>
            {
                online.ModuleDownloadProgress += (s, e) => progress.Add(e.Percentage);
                online.ModuleDownloadReady += (s, e) => { error = e.ErrorCode; ready.Set(); };
                online.DownloadModule("module", file, MemoryType.TransferModuleMemory, InstallMode.Consistent);
            });
            Assert.IsTrue(ready.WaitOne(10000));
            Assert.AreEqual(0, error);
            CollectionAssert.AreEqual(new[] { 0, 20, 40, 60, 80, 100 }, progress);

            progress.Clear();
            ready.Reset();
            var cancelled = new ManualResetEvent(false);
            OnUi(() =>
            {
                online.GetCentralCpu().Modules["module"].Cancelled += (s, e) => cancelled.Set();
                online.DownloadModule("module", file, MemoryType.TransferModuleMemory, InstallMode.Consistent);
                online.CancelDownload("module");
            });
            Assert.IsTrue(cancelled.WaitOne(10000));
            Assert.IsFalse(ready.WaitOne(300), "a cancelled download does not finish");
            Assert.IsTrue(progress.Count < 6);
        }
    }
}
