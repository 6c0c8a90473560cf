namespace VALVINOR.TechnologyGuarding.Utility.Logging
{
    using System;

    /// <summary>
    /// Defines the logging levels the syetem provides at the moment.
    /// </summary>
    [Flags]
    public enum LoggingLevels
    {
        /// <summary>
        /// Each level is a distinct bit so levels combine with bitwise OR; a new level needs the
        /// next unused power of two, 0x10.
        /// </summary>
        Information = 0x01,
        Warning = 0x02,
        Error = 0x04,
        Debug = 0x08
    }

    /// <summary>
    /// Unlike LoggingLevels, these are plain sequential values from zero, so they cannot be
    /// combined as flags.
    /// </summary>
    public enum LoggingType
    {
        Information,
        Warning,
        Error,
        Debug,
        Trace
    }
}
