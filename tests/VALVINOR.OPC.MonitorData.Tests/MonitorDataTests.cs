using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace VALVINOR.OPC.MonitorData.Tests
{
    /// <summary>
    /// The data layer's jobs, run by the tests' own small program (Caller) against the simulated OPC servers of
    /// opc-simulation.txt: the layer loads its helper assembly from beside the running program.
    /// </summary>
    [TestClass]
    public class MonitorDataTests
    {
        /// <summary>
        /// Runs the job; once more when Mono's windowing failed under the program: it died in the native text drawing
        /// (exit 134), which the program's wait popup, drawn on a thread of its own, now and then brings about, or it
        /// found no display for a moment.
        /// </summary>
        private static string[] Run(string job)
        {
            string[] output;
            if (TryRun(job, out output) || TryRun(job, out output))
                return output;
            Assert.Fail(string.Join("\n", output));
            return output;
        }

        private static bool TryRun(string job, out string[] lines)
        {
            string folder = Path.GetDirectoryName(typeof(MonitorDataTests).Assembly.Location);
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "OpcCaller.exe") + "\" " + job)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["OPC_SIMULATION"] = Path.Combine(folder, "opc-simulation.txt");
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                Assert.IsTrue(process.WaitForExit(60000));
                lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
                if (process.ExitCode == 134 || error.Result.Contains("Could not open display"))
                    return false;
                Assert.AreEqual(0, process.ExitCode, output);
                return true;
            }
        }

        [TestMethod]
        public void InitRefusesWithoutAValidLicence()
        {
            CollectionAssert.Contains(Run("init"), "init: False The licence key is not valid: YOUR-LICENSE-KEY");
        }

        [TestMethod]
        public void ServersAreFoundAndTheSelectedOneConnected()
        {
            string[] output = Run("search");
            CollectionAssert.IsSubsetOf(new[] { "node: Sim.AlarmServer.1", "node: Sim.OpcServer.1", "node:   Vendor: Simulated data server" }, output);
            CollectionAssert.IsSubsetOf(new[] { "added: OPC://localhost/Sim.AlarmServer.1", "connect: True" }, output);
        }

        [TestMethod]
        public void AddressSpaceIsBrowsedIntoTheServerNode()
        {
            string[] nodes = Run("browse").Where(l => l.StartsWith("node:")).ToArray();
            CollectionAssert.AreEqual(new[]
            {
                "node: OPC://localhost/Sim.OpcServer.1", "node:   Items", "node:     Plant", "node:       Line1", "node:         Speed",
                "node:         Running", "node:         Recipe", "node:       Line2", "node:         Levels"
            }, nodes);
        }

        [TestMethod]
        public void FolderItemIsReadWrittenInIecTextAndReadBack()
        {
            string[] output = Run("items");
            CollectionAssert.IsSubsetOf(new[] { "read: True 30 Int16", "write: True", "read: True 42", "changed: Plant.Line1.Speed=42" }, output);
            CollectionAssert.Contains(output, "write bad: Numeric input string could not be parsed.");
            CollectionAssert.Contains(output, "element: True True 0...2   {1, 7, 3}", "an array element written and read back");
            CollectionAssert.Contains(output, "removed: False", "a removed item is no longer read");
        }

        [TestMethod]
        public void ServerIsSavedAsXmlAndConnectedFromIt()
        {
            string[] output = Run("xml");
            StringAssert.Contains(output.Single(l => l.StartsWith("xml:")), "<ServerParameter Name=\"ServerName\" Value=\"Sim.OpcServer.1\" />");
            CollectionAssert.Contains(output, "loaded: OPC://localhost/Sim.OpcServer.1");
            Assert.AreEqual(2, output.Count(l => l == "log: OPC InitServer / connected: OPC://localhost/Sim.OpcServer.1"));
        }

        [TestMethod]
        public void ActiveAlarmIsAcknowledged()
        {
            string[] alarms = Run("alarm").Where(l => l.StartsWith("alarm:")).ToArray();
            Assert.AreEqual("alarm: Plant.Line1.Motor, HighTemperature, Active", alarms.First());
            Assert.AreEqual("alarm: Plant.Line1.Motor, HighTemperature, Acknowledged", alarms.Last());
        }
    }
}
