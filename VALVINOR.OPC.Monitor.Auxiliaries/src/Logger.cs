using System;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;


namespace VALVINOR.OPC.Monitor.Auxiliaries
{
	/// <summary>
	/// Handles the logging of OPC messages of various log levels
	/// </summary>
	public static class Logger
	{
		/// <summary>
		/// Occurs when a log message was added
		/// </summary>
		public static event MessageAddedEventHandler MessageAdded;

		/// <summary>
		/// Logs a message at the Error level: the messages given without a level are the ones about failures.
		/// </summary>
		public static void AddMessage(System.Object sender, string Text)
		{
			AddMessage(sender, Text, LogLevel.Error);
		}

		/// <summary>
		/// Generates an OnMessageAdded event if logging for the given log level is enabled
		/// </summary>
		/// <param name="Text">Message to log</param>
		/// <param name="LogLevel">Log level of the message to log</param>
		public static void AddMessage(System.Object sender, string Text, LogLevel LogLevel)
		{
			// The log level is used directly as an index into Options.logging, so every LogLevel
			// value has to fall between 0 and 3.
			if (Options.logging[(int)LogLevel] && MessageAdded != null)
			{					
				// Nothing is raised when no handler is attached, so a message is dropped rather
				// than buffered.
				MessageAdded(sender, new MessageAddedEventArgs(Text));
			}
		}
	}	
}
