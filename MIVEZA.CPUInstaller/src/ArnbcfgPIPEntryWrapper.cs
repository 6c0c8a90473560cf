/*
 * Holds a raw pointer to a native ArnbcfgPIPEntry and hands it out through
 * GetNativePIPEntryConfiguration. Both Dispose paths end in ReleaseNative, the explicit one by way
 * of Destroy, and the public Dispose then suppresses finalization.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
	public partial class ArnbcfgPIPEntryWrapper: IDisposable
	{
		protected unsafe ArnbcfgPIPEntry* nativePIPEntryConfiguration;
		
		private void Destroy()
		{
			ReleaseNative();
		}
		
		public unsafe ArnbcfgPIPEntry* GetNativePIPEntryConfiguration()
		{
			return nativePIPEntryConfiguration;
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Destroy();
			}
			else
			{
				ReleaseNative();
			}
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize((object)this);
			// Keeps this wrapper reachable until the release above has finished.
			GC.KeepAlive(this);
		}
	}
}
