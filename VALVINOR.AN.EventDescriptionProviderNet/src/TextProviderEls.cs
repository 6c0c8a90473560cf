/*
 * Reads texts and languages from a native database file and keeps the file's path and handle in
 * unmanaged memory. Native enumeration calls back into TextCallback and LanguageCallback, which
 * store their results in fields that the caller reads after the call returns. HandleErrors turns
 * native error codes into TextSystemException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using VALVINOR.AN.EventDescriptionProviderNet.Interfaces;

namespace VALVINOR.AN.EventDescriptionProviderNet
{
	public partial class TextProviderEls : ITextProviderEls, IDisposable
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private unsafe delegate int TextCallbackDelegate(void* opt, sbyte* ns, sbyte* lang, sbyte* key, sbyte* text);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private unsafe delegate int LanguageCallbackDelegate(void* opt, sbyte* ns, sbyte* lang);

		private unsafe sbyte* _sqlFilePath;

		private unsafe void** _db;

		private List<string> _languages;

		private string _resultText;

		public TextProviderEls()
		{
		}

		private unsafe void ReleaseResources()
		{
			// FreeHGlobal requires the path buffer to come from the HGlobal allocator.
			IntPtr ptr = new IntPtr(_sqlFilePath);
			Marshal.FreeHGlobal(ptr);
			// The first int at _db is passed as the database handle, so _db must point to valid
			// memory at this point.
			NativeMethods.mtxtSysFreeDbFile(*(int*)_db);

			GC.KeepAlive(this);
		}

		public virtual IEnumerable<string> GetLanguages()
		{
			// Each call creates a new list, so LanguageCallback has a target and no languages from
			// an earlier call are mixed in.
			_languages = new List<string>();
			LoadLanguages();
			return _languages;
		}

		private unsafe int TextCallback(void* opt, sbyte* ns, sbyte* lang, sbyte* key, sbyte* text)
		{
			int length = (int)NativeMethods.strlen(text);
			_resultText = new string(text, 0, length, Encoding.UTF8);

			GC.KeepAlive(this);
			return 0;
		}

		private unsafe int LanguageCallback(void* opt, sbyte* ns, sbyte* lang)
		{
			string text = null;
			int num = (int)NativeMethods.strlen(lang);
			text = new string(lang, 0, num, Encoding.UTF8);
			// Skips duplicates. For example, callbacks for "en", "de", "en" leave ["en", "de"].
			if (!_languages.Contains(text))
			{
				_languages.Add(text);
			}

			GC.KeepAlive(this);
			return 0;
		}

		internal static void HandleErrors(int error)
		{
			// Every call throws. Any code other than these three, including zero, becomes
			// GeneralTextError.
			if (error == -2144327656)
			{
				throw new TextSystemException(TextSystemExceptionType.NoEntryFoundWithGivenFullQualifiedName);
			}
			if (error == 1076897818)
			{
				throw new TextSystemException(TextSystemExceptionType.LanguageDoesNotExist);
			}
			if (error == -2144327652)
			{
				throw new TextSystemException(TextSystemExceptionType.NameSpaceDoesNotExist);
			}
			throw new TextSystemException(TextSystemExceptionType.GeneralTextError);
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
