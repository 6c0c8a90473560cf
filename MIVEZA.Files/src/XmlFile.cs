using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;

namespace MIVEZA.Files
{
	/// <summary>
	/// Functions for reading and writing Xml files.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("9172318A-9E81-442c-87A9-9C67649BD0A7")]
	public class XmlFile : IXmlFile
	{
		///<summary>Writes an xml string to a file.</summary>
		///<param name="path">Path of file to write to.</param>
		///<param name="version">Version attribute of the AS Processing Instruction.</param>
		///<param name="xmlString">The xml string to write.</param>
		///<returns>True if succesful.</returns>
		///<exception cref="ArgumentNullException"><i>Path</i> is null.</exception>
		public bool WriteStringToFile(string path, string version, string xmlString) {
			if (path == null)
				throw(new ArgumentNullException("path"));
			// This check can never be true, so a null xmlString reaches the string concatenation
			// and is treated as empty there.
			if (xmlString == null && xmlString == "")
				throw(new ArgumentException("Parameter xmlString must be set.", "xmlString"));
			// Only backslash separators are considered. A bare file name, or a path whose only
			// separator is at position 0, creates no directory.
			int separatorIndex = path.LastIndexOf("\\", StringComparison.Ordinal);
			if (separatorIndex > 0)
				System.IO.Directory.CreateDirectory(path.Substring(0, separatorIndex));
			// Opening the writer can throw outside the try block, and that exception is not turned
			// into a false return.
			XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8);
			writer.Formatting = Formatting.Indented;
			bool retValue = true;
			try{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				writer.WriteStartDocument();
				// The processing instruction must be in the document before InnerXml is
				// reassigned, so that it leads the re-parsed text; xmlString must therefore
				// contain exactly one root element.
				doc.AppendChild(doc.CreateProcessingInstruction("AutomationStudio","Version=" + version));
				doc.InnerXml = doc.InnerXml + xmlString;
				doc.WriteTo(writer);
				writer.WriteEndDocument();
			}
			catch(Exception) {
				retValue = false;
			}
			finally {
				writer.Flush();
				writer.Close();
			}
			return retValue;
		}
	}
}
