using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VALVINOR.Core.Logging
{
    public enum LoggingType
    {
        Error,
        Warning,
        Information,
        Debug,
        Trace
    }

    /// <summary>
    /// A named logger; its entries go to the trace listeners as "time [name] type caller: text".
    /// </summary>
    public class Logger
    {
        private static readonly Dictionary<string, Logger> Loggers = new Dictionary<string, Logger>();

        private Logger(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The logger of that name, made on first use.</summary>
        public static Logger GetLogger(string name)
        {
            lock (Loggers)
            {
                Logger logger;
                if (!Loggers.TryGetValue(name, out logger))
                    Loggers[name] = logger = new Logger(name);
                return logger;
            }
        }

        public void Write(string caller, string text, LoggingType type)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3}: {4}", DateTime.Now, Name, type, caller, text));
        }
    }
}
