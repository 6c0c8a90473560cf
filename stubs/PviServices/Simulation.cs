// STAND-IN: the controller communication SDK (a device). An in-process simulated controller: no network is
// used and no address that a caller names is ever contacted. Events are raised asynchronously, one after the
// other, as the real SDK raises them from its callbacks: on the thread of the synchronization context (e.g. the
// UI thread) that was current when their Service was made, else on the stand-in's own event thread.
// The simulation file, named by the environment variable PVI_SIMULATION, has one entry a line:
//   # comment
//   <variable name> <value read 1> <value read 2> ...     (the last value repeats; a written value is kept)
//   @RuntimeVersion <version>                              (the controller's runtime version, e.g. A4.90)
//   @BootMode <Run|Service|Diagnose|...>                   (the controller's boot mode; Run when not given)
//   @ANSL 0                                                 (the controller does not answer ANSL connections)
//   @snmp <MAC address> <name>=<value> ...                  (a network adapter that an SNMP search finds)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace VALVINOR.AN.PviServices
{
    internal static class Simulation
    {
        /// <summary>The error code of a connection to an object that the simulation does not hold.</summary>
        public const int ObjectNotFound = 11020;

        /// <summary>The error code of an ANSL connection to a controller that does not answer ANSL.</summary>
        public const int NoAnslResponse = 11030;

        /// <summary>The error code of a change to the connection that is already in use.</summary>
        public const int SameConnection = 4804;

        /// <summary>The error code of a module download whose file does not exist.</summary>
        public const int FileNotFound = 11040;

        /// <summary>The error code of every licensing call: the simulated controller holds no licence container.</summary>
        public const int NoLicenseContainer = 11050;

        /// <summary>The error code of redundancy information asked of a CPU that is not one of a redundant pair.</summary>
        public const int NoRedundancy = 11060;

        /// <summary>The error code of a switch or synchronisation that the pair cannot do now.</summary>
        public const int SwitchImpossible = 11070;

        /// <summary>The error code of a TT service request that the CPU does not serve.</summary>
        public const int NoService = 11080;

        /// <summary>The text of an error code of the simulation.</summary>
        public static string ErrorText(int errorCode)
        {
            switch (errorCode)
            {
                case 0: return "";
                case ObjectNotFound: return "Error 11020: the object does not exist in the simulated controller";
                case NoAnslResponse: return "Error 11030: the controller does not answer ANSL connections";
                case SameConnection: return "Error 4804: the connection is already in use";
                case FileNotFound: return "Error 11040: the module file does not exist";
                case NoLicenseContainer: return "Error 11050: the simulated controller holds no licence container";
                case NoRedundancy: return "Error 11060: the CPU is not one of a redundant pair";
                case SwitchImpossible: return "Error 11070: the redundant pair cannot switch or synchronise now";
                case NoService: return "Error 11080: the CPU does not serve this TT request";
                default: return "Error " + errorCode;
            }
        }

        private static readonly BlockingCollection<System.Action> Events = new BlockingCollection<System.Action>();
        private static readonly Dictionary<string, Queue<object>> Values = new Dictionary<string, Queue<object>>();
        private static readonly Dictionary<string, string> Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The network adapters that an SNMP search finds: MAC address, then variable name and value.</summary>
        public static readonly Dictionary<string, Dictionary<string, object>> Adapters = new Dictionary<string, Dictionary<string, object>>();

        static Simulation()
        {
            string file = Environment.GetEnvironmentVariable("PVI_SIMULATION");
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (fields.Length == 0 || fields[0].StartsWith("#")) continue;
                    if (fields[0].Equals("@snmp", StringComparison.OrdinalIgnoreCase) && fields.Length > 1)
                    {
                        var variables = new Dictionary<string, object>();
                        for (int i = 2; i < fields.Length; i++)
                        {
                            int equals = fields[i].IndexOf('=');
                            if (equals > 0) variables[fields[i].Substring(0, equals)] = Parse(fields[i].Substring(equals + 1));
                        }
                        Adapters[fields[1]] = variables;
                    }
                    else if (fields[0].StartsWith("@"))
                    {
                        Settings[fields[0].Substring(1)] = string.Join(" ", fields, 1, fields.Length - 1);
                    }
                    else
                    {
                        var values = new Queue<object>();
                        for (int i = 1; i < fields.Length; i++) values.Enqueue(Parse(fields[i]));
                        Values[fields[0]] = values;
                    }
                }
            }
            new Thread(() => { foreach (var raise in Events.GetConsumingEnumerable()) raise(); }) { IsBackground = true, Name = "PVI events" }.Start();
        }

        internal static object Parse(string text)
        {
            int integer;
            double real;
            bool flag;
            if (int.TryParse(text, out integer)) return integer;
            if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out real)) return real;
            if (bool.TryParse(text, out flag)) return flag;
            return text;
        }

        /// <summary>A setting of the simulated controller (an @ line), or the default.</summary>
        public static string Setting(string name, string defaultValue)
        {
            string value;
            return Settings.TryGetValue(name, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Raises an event later, in the service's synchronization context or on the event thread; there, after the given
        /// latency, as an answer over a network takes a moment (the events keep their order). While the program ends
        /// (a finalizer disconnecting) nothing is raised any more: the threads that would raise it are stopping, and
        /// waiting on them would hold the end up.
        /// </summary>
        public static void Post(Service service, System.Action raise, int latency = 0)
        {
            if (Environment.HasShutdownStarted)
                return;
            var context = service == null ? null : service.Context;
            if (context != null && TryPost(context, raise))
                return;
            if (latency > 0)
                Events.Add(() => { Thread.Sleep(latency); raise(); });
            else
                Events.Add(raise);
        }

        /// <summary>
        /// Posts to the Service's thread; false when that thread can no longer take posts (its window system connection
        /// is gone, as when a finalizer disconnects while the program ends), so the event goes to the own thread.
        /// </summary>
        private static bool TryPost(SynchronizationContext context, System.Action raise)
        {
            try
            {
                context.Post(state => raise(), null);
                return true;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>Raises an event after the given time.</summary>
        public static void PostAfter(Service service, int milliseconds, System.Action raise)
        {
            Timer timer = null;
            timer = new Timer(state => { timer.Dispose(); Post(service, raise); }, null, milliseconds, Timeout.Infinite);
        }

        public static bool Exists(string variable)
        {
            lock (Values) return Values.ContainsKey(variable);
        }

        /// <summary>The next value that the file lists for the variable; the last one repeats.</summary>
        public static object Read(string variable)
        {
            lock (Values)
            {
                Queue<object> values;
                if (!Values.TryGetValue(variable, out values) || values.Count == 0) return null;
                return values.Count > 1 ? values.Dequeue() : values.Peek();
            }
        }

        public static void Write(string variable, object value)
        {
            lock (Values)
            {
                var values = new Queue<object>();
                values.Enqueue(value);
                Values[variable] = values;
            }
        }
    }
}
