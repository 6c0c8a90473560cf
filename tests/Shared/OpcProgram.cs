using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace VALVINOR.OPC.Tests
{
    /// <summary>
    /// Runs a program of the tests beside the test assembly against the simulated OPC servers (opc-simulation.txt) and
    /// returns the lines it printed. The OPC data layer loads its helper assembly from beside the running program, so
    /// its jobs run in a program and not in the test host.
    /// </summary>
    internal static class OpcProgram
    {
        /// <summary>
        /// Runs the program; once more when Mono's windowing failed under it: it died in the native text drawing
        /// (exit 134), which the program's wait popup, drawn on a thread of its own, now and then brings about, or it
        /// found no display for a moment.
        /// </summary>
        public static string[] Run(string program, string configHome, params string[] args)
        {
            string[] output;
            if (TryRun(program, configHome, args, out output) || TryRun(program, configHome, args, out output))
                return output;
            Assert.Fail(string.Join("\n", output));
            return output;
        }

        private static bool TryRun(string program, string configHome, string[] args, out string[] lines)
        {
            string folder = Path.GetDirectoryName(typeof(OpcProgram).Assembly.Location);
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, program) + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["OPC_SIMULATION"] = Path.Combine(folder, "opc-simulation.txt");
            if (configHome != null)
                start.EnvironmentVariables["XDG_CONFIG_HOME"] = configHome;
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
    }
}
