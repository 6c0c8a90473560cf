/*
 * Bridges a native event-description provider to managed callers through a text provider and
 * native handles. Native code returns results through Cdecl callbacks such as FormatterCallback,
 * which store the text in a field that the caller reads once the call returns. Dispose frees the
 * pinned handle, the native provider and the text provider, in that order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using VALVINOR.AN.EventDescriptionProviderNet.Interfaces;

namespace VALVINOR.AN.EventDescriptionProviderNet
{
	public partial class EventDescriptionProviderNet : IEventDescriptionProvider, IDisposable
	{
		/// <summary>
		/// Cdecl lets native code invoke it, and the delegate instance must stay referenced for as
		/// long as native code holds its pointer.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private unsafe delegate int FormatterCallbackDelegate(void* opt, sbyte* lang, sbyte* description);

		private unsafe sbyte* _unformatedText;

		private string _formattedText;

		private unsafe EVENT_DESCRIPTION_PROVIDER* _EventDescriptionProviderHandleText;

		private GCHandle _gchText;

		private ITextProviderEls _textProvider;

		private TextCallbackDelegate _fpText;

		private static int BUFFER_SIZE = 1024;

		public EventDescriptionProviderNet(ITextProviderEls textProvider)
		{
			_textProvider = textProvider;
			Init();
		}

		private unsafe void ReleaseResources()
		{
			GC.Collect();

			if (_gchText.IsAllocated)
			{
				_gchText.Free();
			}

			if (_fpText != null)
			{
				_fpText = null;
			}

			// This runs after the GCHandle is freed and before the text provider is disposed.
			NativeMethods.evdescDeInitializeProvider(_EventDescriptionProviderHandleText);
			if (_textProvider != null)
			{
				if (_textProvider is IDisposable)
				{
					((IDisposable)(object)_textProvider).Dispose();
				}
			}
			_textProvider = null;

			GC.Collect();
			GC.KeepAlive(this);
		}

		private unsafe int FormatterCallback(void* opt, sbyte* lang, sbyte* description)
		{
			// strlen stops at the first zero byte, so description must be null-terminated UTF-8.
			// Each call overwrites the previous result.
			int length = (int)NativeMethods.strlen(description);
			_formattedText = new string(description, 0, length, Encoding.UTF8);

			GC.KeepAlive(this);
			return 0;
		}

		private unsafe byte* ByteToChar(byte[] bytes, uint count)
		{
			// Copies exactly count bytes, so count must not exceed bytes.Length. Each value keeps
			// its bit pattern, so 200 becomes -56.
			sbyte* ptr = (sbyte*)NativeMethods.AllocateBuffer(count);
			for (uint num = 0u; num < count; num++)
			{
				ptr[num] = (sbyte)bytes[num];
			}

			GC.KeepAlive(this);
			return (byte*)ptr;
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
