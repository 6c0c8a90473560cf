namespace VALVINOR.TechnologyGuarding.Utility.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// A named logger. Entries of the types in Levels go to the outputs in Outputs: the trace listeners
    /// (VisualStudioOutputWindow), a file "name.log" in the temporary folder (FlatFile), the system log (EventLog).
    /// </summary>
    public class Logger
    {
        private const string DefaultName = "VALVINOR.TechnologyGuarding";
        private static readonly Dictionary<string, Logger> Loggers = new Dictionary<string, Logger>();

        private Logger(string name)
        {
            Name = name;
            Levels = LoggingLevels.Information | LoggingLevels.Warning | LoggingLevels.Error | LoggingLevels.Debug;
            Outputs = LoggingOutputs.VisualStudioOutputWindow;
        }

        public string Name { get; private set; }

        public LoggingLevels Levels { get; set; }

        public LoggingOutputs Outputs { get; set; }

        public static Logger GetLogger()
        {
            return GetLogger(DefaultName);
        }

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

        public void Write(string text, LoggingType type)
        {
            Write(string.Empty, text, type);
        }

        public void Write(string caller, string text, LoggingType type)
        {
            // Trace entries are written with the Debug level.
            LoggingLevels level = type == LoggingType.Trace ? LoggingLevels.Debug : (LoggingLevels)(1 << (int)type);
            if ((Levels & level) == 0)
                return;
            string entry = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}{4}", DateTime.Now, Name, type,
                string.IsNullOrEmpty(caller) ? "" : caller + " ", text);
            if ((Outputs & LoggingOutputs.VisualStudioOutputWindow) != 0)
                Trace.WriteLine(entry);
            if ((Outputs & LoggingOutputs.FlatFile) != 0)
                lock (this) File.AppendAllText(Path.Combine(Path.GetTempPath(), Name + ".log"), entry + Environment.NewLine);
            if ((Outputs & LoggingOutputs.EventLog) != 0)
                EventLog.WriteEntry(Name, entry, type == LoggingType.Error ? EventLogEntryType.Error : type == LoggingType.Warning ? EventLogEntryType.Warning : EventLogEntryType.Information);
        }

        /// <summary>Writes an entry of the source to the system's application event log.</summary>
        public static void CreateWindowsEventLogEntry(string message, EventLogEntryType type, string source)
        {
            EventLog.WriteEntry(source, message, type);
        }
    }
}
