using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.OPC.Monitor.Remoting;

namespace VALVINOR.OPC.Monitor.Tests
{
    /// <summary>
    /// The monitor's main window, run by the tests' own host behind the start's licence check (which refuses here),
    /// driven as another program does: through its remoting interface on TCP port 8080 of this computer.
    /// </summary>
    [TestClass]
    public class MonitorTests
    {
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "opc-monitor-tests");
        private static Process host;
        private static ControlInterface monitor;

        [ClassInitialize]
        public static void StartMonitor(TestContext context)
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            Directory.CreateDirectory(Folder);
            string output = Path.GetDirectoryName(typeof(MonitorTests).Assembly.Location);
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(output, "MonitorHost.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["OPC_SIMULATION"] = Path.Combine(output, "opc-simulation.txt");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Folder, ".config");
            host = Process.Start(start);
            Assert.AreEqual("ready", host.StandardOutput.ReadLine());
            ChannelServices.RegisterChannel(new TcpChannel(), false);
            monitor = (ControlInterface)Activator.GetObject(typeof(ControlInterface), "tcp://localhost:8080/VALVINOR.OPC.Monitor.Remoting");
        }

        [ClassCleanup]
        public static void StopMonitor()
        {
            if (host != null && !host.HasExited) host.Kill();
        }

        /// <summary>Gives the host a command and returns what it prints until it is done.</summary>
        private static List<string> Command(string line)
        {
            host.StandardInput.WriteLine(line);
            var lines = new List<string>();
            for (string read; (read = host.StandardOutput.ReadLine()) != "done";)
                lines.Add(read ?? throw new InvalidOperationException("the monitor ended: " + string.Join("\n", lines)));
            return lines;
        }

        private static void Wait()
        {
            System.Threading.Thread.Sleep(1500);
        }

        [TestMethod]
        public void MonitorStartsWithAnEmptyProject()
        {
            monitor.NewProject();
            CollectionAssert.AreEqual(new[] { "item: Item view folder |  | ", "title: OPC Monitor - " }, Command("print"));
        }

        [TestMethod]
        public void ItemIsAddedReadAndWrittenThroughRemoting()
        {
            monitor.NewProject();
            monitor.ConnectServer("Sim.OpcServer.1", "localhost");
            Wait();
            Assert.IsTrue(monitor.AddItem("Sim.OpcServer.1", "localhost", "Plant.Line1.Speed"));
            Wait();
            Assert.IsTrue(monitor.SelectNode("Item view folder\\Plant.Line1.Speed", false));
            Assert.IsTrue(monitor.ReadItems());
            Assert.IsTrue(monitor.WriteItems("16#002A"));
            Wait();
            CollectionAssert.Contains(Command("print"), "item:   Plant.Line1.Speed | 42 | VT_I2");
            Assert.IsFalse(monitor.AddItem("Sim.Unknown.1", "localhost", "Plant.Line1.Speed"), "a server that is not connected");

            // With the selection cleared the item operations have nothing to act on.
            Assert.IsTrue(monitor.SelectNode("Item view folder", false));
            monitor.ClearSelection();
            Assert.IsFalse(monitor.ReadItems());
            Assert.IsFalse(monitor.WriteItems("12.5"));
            Assert.IsFalse(monitor.DeleteItems());
            CollectionAssert.Contains(Command("print"), "item:   Plant.Line1.Speed | 42 | VT_I2");
        }

        [TestMethod]
        public void ProjectIsSavedAndOpenedAgain()
        {
            monitor.NewProject();
            monitor.ConnectServer("Sim.OpcServer.1", "localhost");
            Wait();
            monitor.CreateFolder("Line", 500);
            CollectionAssert.IsSubsetOf(new[] { "property: Name | Line", "property: Update rate | 500" }, Command("print"));
            Assert.IsTrue(monitor.AddItem("Sim.OpcServer.1", "localhost", "Plant.Line1.Recipe"));
            Wait();
            Assert.IsTrue(monitor.SelectNode("Line", false));
            Assert.IsTrue(monitor.SetUpdateRate(250));
            CollectionAssert.Contains(Command("print"), "property: Update rate | 250");
            string file = Path.Combine(Folder, "Project.omp");
            CollectionAssert.Contains(Command("save " + Folder), "saved: True " + file);
            StringAssert.Contains(File.ReadAllText(file), "Name=\"UpdateRate\" Value=\"250\"");
            string chosen = Path.Combine(Folder, "Chosen.omp");
            CollectionAssert.Contains(Command("saveas " + chosen), "saved: True " + chosen);
            monitor.NewProject();
            CollectionAssert.Contains(Command("open " + chosen), "opened: True");
            Wait();
            List<string> items = Command("print");
            CollectionAssert.Contains(items, "item:   Plant.Line1.Recipe | Standard | VT_BSTR");
            CollectionAssert.Contains(items, "title: OPC Monitor - " + chosen);
        }
    }
}
