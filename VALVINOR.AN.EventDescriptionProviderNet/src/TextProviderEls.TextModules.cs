using System;
using System.Runtime.InteropServices;

namespace VALVINOR.AN.EventDescriptionProviderNet
{
	public partial class TextProviderEls
	{
		/// <summary>
		/// Adds the texts of a text module to the text database, which the first module opens.
		/// </summary>
		public virtual unsafe void AddBrFile(string textModulePath)
		{
			if (_db == null)
			{
				_db = (void**)NativeMethods.AllocateBuffer((uint)sizeof(int));
				NativeMethods.mtxtSysOpenDb(_db);
			}
			Marshal.FreeHGlobal(new IntPtr(_sqlFilePath));
			_sqlFilePath = (sbyte*)Marshal.StringToHGlobalAnsi(textModulePath);
			if (NativeMethods.mtxtSysAddDbFile(*(int*)_db, _sqlFilePath) != 0)
				throw new TextSystemException(TextSystemExceptionType.TextSystemInitError);
		}

		/// <summary>
		/// The text of the key in the namespace and language; throws TextSystemException for what is missing.
		/// </summary>
		public virtual unsafe string GetText(string namespaceId, string textId, string languageId)
		{
			if (_db == null)
				HandleErrors(NativeMethods.NamespaceNotFound);
			TextCallbackDelegate callback = TextCallback;
			IntPtr ns = Marshal.StringToHGlobalAnsi(namespaceId), key = Marshal.StringToHGlobalAnsi(textId), lang = Marshal.StringToHGlobalAnsi(languageId);
			try
			{
				_resultText = null;
				int error = NativeMethods.mtxtSysGetText(*(int*)_db, (sbyte*)ns, (sbyte*)lang, (sbyte*)key, Marshal.GetFunctionPointerForDelegate(callback), null);
				if (error != 0)
					HandleErrors(error);
				return _resultText;
			}
			finally
			{
				Marshal.FreeHGlobal(ns);
				Marshal.FreeHGlobal(key);
				Marshal.FreeHGlobal(lang);
				GC.KeepAlive(callback);
			}
		}

		private unsafe void LoadLanguages()
		{
			if (_db == null)
				return;
			LanguageCallbackDelegate callback = LanguageCallback;
			NativeMethods.mtxtSysGetLanguages(*(int*)_db, Marshal.GetFunctionPointerForDelegate(callback), null);
			GC.KeepAlive(callback);
		}
	}
}
