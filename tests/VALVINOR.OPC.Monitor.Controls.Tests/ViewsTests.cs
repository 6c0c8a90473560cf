using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.OPC.Tests;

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

        private static string[] Run(params string[] args)
        {
            return OpcProgram.Run("ViewsHost.exe", Path.Combine(Folder, ".config"), args);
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
