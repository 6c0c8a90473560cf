/*
 * An exception that carries a TextSystemExceptionType naming which text-system failure occurred.
 * Its Dispose pattern has nothing to release.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VALVINOR.AN.EventDescriptionProviderNet
{
	public class TextSystemException : SystemException, IDisposable
	{
		public TextSystemExceptionType ExceptionType;

		/// <summary>
		/// The message is the base class default, so ExceptionType holds the only detail.
		/// </summary>
		public TextSystemException(TextSystemExceptionType exceptionType)
		{
			ExceptionType = exceptionType;
		}

		private void ReleaseResources()
		{
		}

		[MethodImpl(MethodImplOptions.NoOptimization)]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
