using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace VALVINOR.OPC.Monitor.Controls.Tests
{
    /// <summary>
    /// The views' jobs, run by the tests' own small form (Host) that hosts the server browser, the item, alarm and
    /// history views against the simulated OPC servers of opc-simulation.txt.
    /// </summary>
    [TestClass]
    public class ViewsTests
    {
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "opc-views-tests");

        /// <summary>
        /// Runs the job; once more when Mono's windowing failed under the program: it died in the native text drawing
        /// (exit 134), which the program's wait popup, drawn on a thread of its own, now and then brings about, or it
        /// found no display for a moment.
        /// </summary>
        private static string[] Run(params string[] args)
        {
            string[] output;
            if (TryRun(args, out output) || TryRun(args, out output))
                return output;
            Assert.Fail(string.Join("\n", output));
            return output;
        }

        private static bool TryRun(string[] args, out string[] lines)
        {
            string output = Path.GetDirectoryName(typeof(ViewsTests).Assembly.Location);
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(output, "ViewsHost.exe") + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["OPC_SIMULATION"] = Path.Combine(output, "opc-simulation.txt");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Folder, ".config");
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEndAsync();
                string text = process.StandardOutput.ReadToEnd();
                Assert.IsTrue(process.WaitForExit(60000));
                lines = text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
                if (process.ExitCode == 134 || error.Result.Contains("Could not open display"))
                    return false;
                Assert.AreEqual(0, process.ExitCode, text);
                return true;
            }
        }

        [TestInitialize]
        public void EmptyFolder()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            Directory.CreateDirectory(Folder);
        }

        [TestMethod]
        public void ProjectSavedIsLoadedAndSavedAgainUnchanged()
        {
            string[] output = Run("project", Folder);
            CollectionAssert.IsSubsetOf(new[] { "saved: first.omp", "loaded: Item view folder", "same: True" }, output);
            StringAssert.Contains(File.ReadAllText(Path.Combine(Folder, "first.omp")), "<ElementParameter Name=\"ElementName\" Value=\"Plant.Line1.Speed\" />");
        }

        [TestMethod]
        public void ItemAddedToTheFolderIsRead()
        {
            string[] output = Run("read");
            CollectionAssert.Contains(output, "read: True");
            StringAssert.StartsWith(output.Single(l => l.StartsWith("items:   ")), "items:   Plant.Line1.Speed | 30 | VT_I2 | OPC://localhost/Sim.OpcServer.1 | GOOD");
        }

        [TestMethod]
        public void ValueWrittenByACellEditIsShown()
        {
            StringAssert.StartsWith(Run("write").Single(l => l.StartsWith("items:   ")), "items:   Plant.Line1.Speed | 42 |");
        }

        [TestMethod]
        public void AlarmIsAcknowledged()
        {
            string[] alarms = Run("ack").Where(l => l.StartsWith("alarms:")).ToArray();
            Assert.AreEqual(2, alarms.Length);
            StringAssert.EndsWith(alarms[0], "| ", "no one has acknowledged it yet");
            StringAssert.EndsWith(alarms[1], "| ViewsHost", "acknowledged by the program");
        }

        [TestMethod]
        public void HistoryIsExportedAsCsv()
        {
            string file = Path.Combine(Folder, "history.csv");
            CollectionAssert.Contains(Run("csv", file), "exported: True");
            string[] lines = File.ReadAllLines(file);
            Assert.AreEqual("source\tserver\tstate\tcondition\tsubcondition\tseverity\tmessage\ttimestamp\tactorid", lines[0]);
            StringAssert.StartsWith(lines[1], "Plant.Line1.Motor\tOPC://localhost/Sim.AlarmServer.1\tActive\tHighTemperature\tHighTemperature\t700\tMotor temperature too high\t");
        }
    }
}
