/*
 * Declares a search-and-replace job with a fixed Guid for COM interop. Init reads either a file
 * path or a string buffer passed by ref, together with case, whole-word and find-mode options.
 * FindNext and FindPrevious return a bool and report positions through ref line and column
 * arguments.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	[Guid("6E6B6162-E3E1-45f9-A582-3431F8AE9F80")]
	public interface IFindJob
	{
		string FindString{get; set;}
		string LineText{get;}

		// start search position
		int CurrentColumn{get; set;}
		int CurrentLine{get; set;}

		bool MatchCase{get; set;}
		bool WholeWordOnly{get; set;}
		bool StartBottom{get; set;}

		void Init(string pFilePath, string pFindString, bool pMatchCase, bool pWholeWordOnly, FindMode pFindMode);
		void Init(ref string pBuffer, string pFindString, bool pMatchCase, bool pWholeWordOnly, FindMode pFindMode, bool pStartBottom);

		/// <summary>
		/// Line and column are passed by ref, so the caller's variables can be updated in place
		/// while the bool return carries the result.
		/// </summary>
		bool FindNext(ref int pLine, ref int pColumn);
		bool FindPrevious(ref int pLine, ref int pColumn);

		int CompareStrings(string pStrA, string pStrB, CompareMode pMode);
		/// <summary>
		/// The replacement count comes back through the ref argument, separately from the bool
		/// result.
		/// </summary>
		bool Replace(string pOldString, string pNewString, ref int pReplaceCount);
		string ModifiedBuffer{get;}
	}
}
