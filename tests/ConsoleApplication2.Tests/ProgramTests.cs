using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace ConsoleApplication2.Tests
{
    [TestClass]
    public class ProgramTests
    {
        /// <summary>
        /// Starts the program on a simulation file and returns its lines up to the one that contains stopAt.
        /// </summary>
        private static List<string> Run(string simulation, string stopAt)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, simulation);
            string exe = Path.GetFullPath("ConsoleApplication2.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\"" : "")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            };
            start.EnvironmentVariables["PVI_SIMULATION"] = file;
            var lines = new List<string>();
            using (var process = Process.Start(start))
            {
                var timeout = Stopwatch.StartNew();
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null && timeout.Elapsed.TotalSeconds < 60)
                {
                    lines.Add(line);
                    if (line.Contains(stopAt)) break;
                }
                process.Kill();
            }
            return lines;
        }

        [TestMethod]
        public void PrintsTheChangeStatisticsAfter101Reads()
        {
            // Changes 3, 4, 5, 8, 1, then 0 while the last value repeats: max 8, min 1, running average
            // (((((0+3)/2+4)/2+5)/2+8)/2+1)/2 = 3.
            var lines = Run("Var_St2.a 3 7 12 20 21\n", "最大值");
            CollectionAssert.IsSubsetOf(new[] { "Service Connected Error=0", "Cpu Connected Error=0", "Variable Connected Error=0" }, lines);
            Assert.IsTrue(lines.Exists(l => l.StartsWith("CPU DATE: Value = ")));
            Assert.AreEqual(" 当前通信延时最大值 8；最小值为1；平均值为3 ", lines[lines.Count - 1]);
        }

        [TestMethod]
        public void VariableMissingFromTheSimulationGivesAnErrorCode()
        {
            var lines = Run("Other 1\n", "Variable Connected");
            string connected = lines[lines.Count - 1];
            StringAssert.StartsWith(connected, "Variable Connected Error=");
            Assert.AreNotEqual("0", connected.Substring("Variable Connected Error=".Length));
        }
    }
}
