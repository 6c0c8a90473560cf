// STAND-IN: the controller communication SDK (a device). An in-process simulated controller: no network is
// used and no address that a caller names is ever contacted. Events are raised asynchronously, one after the
// other, on the stand-in's own event thread, as the real SDK raises them from its callbacks.
// Variable values come from the text file named by the environment variable PVI_SIMULATION:
//   # comment
//   <variable name> <value read 1> <value read 2> ...     (the last value repeats; a written value is kept)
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

        private static readonly BlockingCollection<System.Action> Events = new BlockingCollection<System.Action>();
        private static readonly Dictionary<string, Queue<object>> Values = new Dictionary<string, Queue<object>>();

        static Simulation()
        {
            string file = Environment.GetEnvironmentVariable("PVI_SIMULATION");
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (fields.Length == 0 || fields[0].StartsWith("#")) continue;
                    var values = new Queue<object>();
                    for (int i = 1; i < fields.Length; i++) values.Enqueue(Parse(fields[i]));
                    Values[fields[0]] = values;
                }
            }
            new Thread(() => { foreach (var raise in Events.GetConsumingEnumerable()) raise(); }) { IsBackground = true, Name = "PVI events" }.Start();
        }

        private static object Parse(string text)
        {
            int integer;
            double real;
            bool flag;
            if (int.TryParse(text, out integer)) return integer;
            if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out real)) return real;
            if (bool.TryParse(text, out flag)) return flag;
            return text;
        }

        /// <summary>Raises an event later, on the event thread.</summary>
        public static void Post(System.Action raise)
        {
            Events.Add(raise);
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
