using Utility = VALVINOR.TechnologyGuarding.Utility.Logging;

namespace MIVEZA.Base
{
    /// <summary>The kinds of log entries; Info is Information.</summary>
    public enum LoggingType
    {
        Information,
        Warning,
        Error,
        Debug,
        Verbose,
        Info = Information
    }

    public interface ILogger
    {
        void Write(string text, LoggingType type);

        void Write(string caller, string text, LoggingType type = LoggingType.Information);
    }

    /// <summary>A named logger, written through the technology guarding utility's logger of that name.</summary>
    public class Logger : ILogger
    {
        private readonly Utility.Logger _logger;

        private Logger(Utility.Logger logger)
        {
            _logger = logger;
        }

        public static ILogger GetLogger(string name)
        {
            return new Logger(Utility.Logger.GetLogger(name));
        }

        /// <summary>The logger of the diagnostics report of that name.</summary>
        public static ILogger GetDiagnosticsReportLogger(string name)
        {
            return GetLogger(name + ".DiagnosticsReport");
        }

        public void Write(string text, LoggingType type)
        {
            Write(string.Empty, text, type);
        }

        public void Write(string caller, string text, LoggingType type = LoggingType.Information)
        {
            _logger.Write(caller, text, type == LoggingType.Verbose ? Utility.LoggingType.Trace : (Utility.LoggingType)type);
        }
    }

    public static class AssemblyInfo
    {
        /// <summary>The name of this assembly, which its log entries give as their caller.</summary>
        public static string Name
        {
            get { return typeof(AssemblyInfo).Assembly.GetName().Name; }
        }
    }
}
