using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json.Linq;

namespace MELVANOR.Hardware.RaySource.Comet.Tests
{
    /// <summary>
    /// Starts the host on the simulated controller and talks to it over its two pipes, as its clients do.
    /// </summary>
    [TestClass]
    public class PipeTests
    {
        private Process host;
        private StreamWriter commands;
        private StreamReader responses;
        private readonly List<JObject> pushes = new List<JObject>();

        [TestInitialize]
        public void StartHost()
        {
            string exe = Path.GetFullPath("MELVANOR.Hardware.RaySource.Comet.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\"" : "") { UseShellExecute = false, RedirectStandardError = true };
            start.EnvironmentVariables["PVI_SIMULATION"] = Path.GetFullPath("comet-simulation.txt");
            host = Process.Start(start);
            host.ErrorDataReceived += (s, e) => { };
            host.BeginErrorReadLine();
            var cmd = new NamedPipeClientStream(".", "XP.Hardware.RaySource.Comet.Cmd", PipeDirection.Out);
            var rsp = new NamedPipeClientStream(".", "XP.Hardware.RaySource.Comet.Rsp", PipeDirection.In);
            cmd.Connect(30000);
            rsp.Connect(30000);
            commands = new StreamWriter(cmd, new UTF8Encoding(false)) { AutoFlush = true };
            responses = new StreamReader(rsp, Encoding.UTF8);
        }

        [TestCleanup]
        public void StopHost()
        {
            if (!host.HasExited) host.Kill();
        }

        /// <summary>Sends one command line and returns the response line; the pushes before it are kept.</summary>
        private JObject Send(string line)
        {
            commands.WriteLine(line);
            while (true)
            {
                var response = JObject.Parse(responses.ReadLine());
                if (!(bool)response["IsPush"]) return response;
                pushes.Add(response);
            }
        }

        [TestMethod]
        public void CommandsAreAnsweredOverThePipes()
        {
            var initialized = Send("{\"CommandType\":\"Initialize\",\"IpAddress\":\"127.0.0.1\",\"Port\":11160,\"CpuName\":\"cpu\",\"SourcePort\":0,\"StationNumber\":1}");
            Assert.IsTrue((bool)initialized["Success"], (string)initialized["ErrorMessage"]);
            Assert.IsTrue(pushes.Any(p => (string)p["PushType"] == "ConnectionStateChanged" && (string)p["Data"] == "ServiceConnected"));
            Assert.IsTrue(pushes.Any(p => (string)p["PushType"] == "Log"));

            Assert.IsTrue((bool)Send("{\"CommandType\":\"ConnectVariables\"}")["Success"]);
            Assert.IsTrue((bool)Send("{\"CommandType\":\"SetVoltage\",\"Voltage\":90.5}")["Success"]);
            System.Threading.Thread.Sleep(1000);
            // The simulated reading steps to its last value, 60; the written set value is read back.
            Assert.AreEqual(60f, (float)Send("{\"CommandType\":\"ReadVoltage\"}")["Data"]);
            var status = Send("{\"CommandType\":\"ReadSystemStatus\"}");
            Assert.AreEqual(90.5f, (float)status["SetVoltage"]);
            Assert.AreEqual("40", (string)status["VacuumStatus"]);
            Assert.IsTrue((bool)status["IsInterlockActive"]);
            Assert.IsTrue(pushes.Any(p => (string)p["PushType"] == "StatusChanged" && (float)p["SetVoltage"] == 90.5f), "a status push follows the change");

            var unknown = Send("{\"CommandType\":\"Fly\"}");
            Assert.IsFalse((bool)unknown["Success"]);
            StringAssert.Contains((string)unknown["ErrorMessage"], "Fly");
            var malformed = Send("not json");
            Assert.IsFalse((bool)malformed["Success"]);
            Assert.AreEqual("命令反序列化失败", (string)malformed["ErrorMessage"]);

            Assert.IsTrue((bool)Send("{\"CommandType\":\"Disconnect\"}")["Success"]);
            Assert.IsTrue(pushes.Any(p => (string)p["PushType"] == "ConnectionStateChanged" && (string)p["Data"] == "Disconnected"));
        }
    }
}
