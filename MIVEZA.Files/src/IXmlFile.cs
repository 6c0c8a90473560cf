/*
 * Writes an XML string to a path with a version, returning a bool.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	[Guid("ADEF70B3-0BF5-4137-A06D-23D449C7C1CE")]
	public interface IXmlFile
	{
		bool WriteStringToFile(string pPath, string pVersion, string pXmlString);
	}
}
