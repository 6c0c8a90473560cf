/*
 * Holds caret line and column, first visible line, and bookmarks read by index and added by line
 * number.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	[Guid("07B230F2-D89F-4137-8F0B-596D5FA2025E")]
	public interface ITextEditState
	{
		int CaretLine{get; set;}
		int CaretColumn{get; set;}
		int FirstVisibleLine{get; set;}
		int BookmarkCount{get;}
		int GetBookmark(int pIndex);
		void AddBookmark(int pLine);
	}
}
