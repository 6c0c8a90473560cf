/*
 * Holds input and output file paths; Replace takes keys and values as single strings.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	[Guid("1F9BF655-FD2A-430d-B562-E5611301A78C")]
	public interface ITemplate
	{
		string InputFile{get; set;}
		string OutputFile{get; set;}
		void Replace(string pKeys, string pValues);
	}
}
