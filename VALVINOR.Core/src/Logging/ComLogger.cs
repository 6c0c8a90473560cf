/*
 * Lets COM clients log information-level messages through a logger found by its unique name.
 */
using System.Runtime.InteropServices;

namespace VALVINOR.Core.Logging
{
	/// <summary>
	/// The Guid is this class's COM identity, so changing it breaks existing registrations.
	/// </summary>
	[ComVisible( true ),Guid( "AA36BFF1-6187-43f9-8EDB-23ED6D7CF7B4" )]
	public class ComLogger : IComLogger
	{
		public ComLogger()
			: base()
		{
		}

		#region IComLogger Members
		public void Write( string uniqueLoggerName, string caller, string text )
		{
			Logger logger = Logger.GetLogger( uniqueLoggerName );
			logger.Write( caller, text, LoggingType.Information );
		}
		#endregion
	}
}
