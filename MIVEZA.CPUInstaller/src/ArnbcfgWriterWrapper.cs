/*
 * Extends CommandWrapper with a native ObservableCommand pointer. On either Dispose path it runs
 * ReleaseNative first, and the finally block still lets the base class dispose with the same flag
 * even if the native release throws.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
	public partial class ArnbcfgWriterWrapper : CommandWrapper
	{
		private unsafe ObservableCommand* install_command_;
		
		private void Destroy()
		{
			ReleaseNative();
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseNative();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					ReleaseNative();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
}
