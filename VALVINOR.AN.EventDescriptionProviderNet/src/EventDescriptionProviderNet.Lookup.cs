using System;
using System.Runtime.InteropServices;
using System.Text;

namespace VALVINOR.AN.EventDescriptionProviderNet
{
	public partial class EventDescriptionProviderNet
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private unsafe delegate int TextCallbackDelegate(void* opt, sbyte* ns, sbyte* lang, sbyte* key, sbyte* text);

		/// <summary>
		/// Starts the engine: it asks its texts through TextCallback, which writes them into the text buffer.
		/// </summary>
		private unsafe void Init()
		{
			_gchText = GCHandle.Alloc(this);
			_fpText = TextCallback;
			_unformatedText = (sbyte*)NativeMethods.AllocateBuffer((uint)BUFFER_SIZE);
			_EventDescriptionProviderHandleText = NativeMethods.evdescInitializeProvider(
				Marshal.GetFunctionPointerForDelegate(_fpText), (void*)GCHandle.ToIntPtr(_gchText), _unformatedText, (uint)BUFFER_SIZE);
		}

		/// <summary>
		/// Answers the engine's request for a text from the text provider, as UTF-8 cut to the buffer; a missing text
		/// is answered with the error of its TextSystemException.
		/// </summary>
		private unsafe int TextCallback(void* opt, sbyte* ns, sbyte* lang, sbyte* key, sbyte* text)
		{
			try
			{
				string value = _textProvider.GetText(ToString(ns), ToString(key), ToString(lang));
				byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
				int count = Math.Min(bytes.Length, BUFFER_SIZE - 1);
				Marshal.Copy(bytes, 0, (IntPtr)text, count);
				text[count] = 0;
				return 0;
			}
			catch (TextSystemException exception)
			{
				switch (exception.ExceptionType)
				{
					case TextSystemExceptionType.NoEntryFoundWithGivenFullQualifiedName: return NativeMethods.EntryNotFound;
					case TextSystemExceptionType.LanguageDoesNotExist: return NativeMethods.LanguageNotFound;
					case TextSystemExceptionType.NameSpaceDoesNotExist: return NativeMethods.NamespaceNotFound;
					default: return -1;
				}
			}
		}

		private static unsafe string ToString(sbyte* text)
		{
			return new string(text, 0, (int)NativeMethods.strlen(text), Encoding.UTF8);
		}

		/// <summary>
		/// The description of an event in the language, with its data; throws TextSystemException when there is none.
		/// </summary>
		public unsafe string GetFromEventId(int eventId, string languageId, byte[] data, byte blobType)
		{
			FormatterCallbackDelegate formatter = FormatterCallback;
			uint length = data == null ? 0u : (uint)data.Length;
			byte* blob = length == 0 ? null : ByteToChar(data, length);
			IntPtr language = Marshal.StringToHGlobalAnsi(languageId);
			try
			{
				_formattedText = null;
				int error = NativeMethods.evdescGetFromEventId(_EventDescriptionProviderHandleText, eventId, (sbyte*)language, blob, length, blobType,
					Marshal.GetFunctionPointerForDelegate(formatter), null);
				if (error != 0)
					TextProviderEls.HandleErrors(error);
				return _formattedText;
			}
			finally
			{
				Marshal.FreeHGlobal(language);
				if (blob != null)
					Marshal.FreeHGlobal((IntPtr)blob);
				GC.KeepAlive(formatter);
			}
		}

		/// <summary>
		/// The description of an error number in the language; throws TextSystemException when there is none.
		/// </summary>
		public unsafe string GetFromErrorNr(uint errorNr, string languageId)
		{
			FormatterCallbackDelegate formatter = FormatterCallback;
			IntPtr language = Marshal.StringToHGlobalAnsi(languageId);
			try
			{
				_formattedText = null;
				int error = NativeMethods.evdescGetFromErrorNr(_EventDescriptionProviderHandleText, errorNr, (sbyte*)language,
					Marshal.GetFunctionPointerForDelegate(formatter), null);
				if (error != 0)
					TextProviderEls.HandleErrors(error);
				return _formattedText;
			}
			finally
			{
				Marshal.FreeHGlobal(language);
				GC.KeepAlive(formatter);
			}
		}
	}
}
