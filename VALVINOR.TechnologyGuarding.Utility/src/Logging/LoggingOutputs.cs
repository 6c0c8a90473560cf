namespace VALVINOR.TechnologyGuarding.Utility.Logging
{
    using System;

    /// <summary>
    /// Defines the logging outputs the syetem provides at the moment.
    /// </summary>
    [Flags]
    public enum LoggingOutputs
    {
        /// <summary>
        /// Distinct bits let several outputs be enabled at once, e.g. 0x03 is FlatFile plus
        /// EventLog.
        /// </summary>
        FlatFile = 0x01,
        EventLog = 0x02,
        VisualStudioOutputWindow = 0x04
    }
}
