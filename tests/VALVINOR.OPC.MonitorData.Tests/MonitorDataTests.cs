using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.OPC.Tests;

namespace VALVINOR.OPC.MonitorData.Tests
{
    /// <summary>
    /// The data layer's jobs, run by the tests' own small program (Caller) against the simulated OPC servers of
    /// opc-simulation.txt: the layer loads its helper assembly from beside the running program.
    /// </summary>
    [TestClass]
    public class MonitorDataTests
    {
        private static string[] Run(string job)
        {
            return OpcProgram.Run("OpcCaller.exe", null, job);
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
