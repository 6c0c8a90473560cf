using System;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MIVEZA.Files
{
	#region Enums
	/// <summary>
	/// The different kinds of categories
	/// </summary>
	public enum Category
	{
		/// <summary>
		/// Members take implicit values from 0 in this order. Inserting or reordering members
		/// changes the numbers behind every value already stored or passed across the COM-visible
		/// interfaces.
		/// </summary>
		Package,
		Program,
		Library,
		DataObject,
		Object,
		ConfigFile,
		ASFile,
		File,
		Folder,
		/// <summary>
		/// Last member, meaning no category applies. Keep it last so the values of the members
		/// above stay the same.
		/// </summary>
		None
	}

	/// <summary>
	/// Specifies the comparison mode to use by the methods
	/// </summary>
	public enum CompareMode
	{
		/// <summary>
		/// Values are numbered implicitly from 0. Reordering changes what callers holding the
		/// numeric value get.
		/// </summary>
		Text,         // case sensitive comparison
		Ordinal,      // case insensitive comparison
		Number,       // compares two numbers (as string)
		/// <summary>
		/// The IP address mode compares strings that hold addresses, not parsed address objects.
		/// </summary>
		IPAddress,    // compares two IP addresses (as string)
		Exact = Text,
		CaseInsensitive = Ordinal,
		Numeric = Number,
		MultipleNumbers = IPAddress
	}

	/// <summary>
	/// Specifies the search mode to use by the methods
	/// </summary>
	public enum FindMode
	{
		/// <summary>
		/// Default mode, since it is member 0 and so the value of an uninitialised field.
		/// </summary>
		Standard,
		WildCard,
		/// <summary>
		/// Adding a mode after this member keeps the existing numeric values unchanged.
		/// </summary>
		RegularExpression
	}
	#endregion

	#region Interfaces

	/// <summary>
	/// Gets and sets the check box value.
	/// </summary>
	[GuidAttribute("AD2D049D-601B-4191-B42C-4C3F0543AEF4")]
	public interface ICheckBoxState
	{
		/// <summary>
		/// Gets or sets the value indicating whether the checked box is checked.
		/// </summary>
		/// <returns>
		/// True if the control value is checked.   
		/// </returns>
		bool Checked { get; set; }
	}

	/// <summary>
	/// Access to a combo box.
	/// </summary>
	[GuidAttribute("01656A5B-2907-4cc2-9C04-F1F6D186C0E2")]
	public interface IComboBoxState
	{
        /// <summary>
        /// Gets or sets selected item text.
        /// </summary>
        /// <returns>The text of the currently selected item in a combo box.</returns>
        String Text { get; set; }
		/// <summary>
        /// Gets and sets the index of the currently selected item in a combo box. The first item has index 0.
		/// </summary>
        /// <returns>
		/// Returns -1, if nothing is selected.
		/// </returns>
		int Selection { get; set; }
		/// <summary>
		/// Gets the number of items in a combo box.
		/// </summary>
		/// <returns>
		/// Number of item in the combo box.
		/// </returns>
		int ItemCount { get; }

		/// <summary>
		/// Gets the item of a combo box at the given index. The first item has index 0.
		/// </summary>
		/// <param name="pIndex">Index to be returned.</param>
		/// <returns>
		/// Text of the item. Empty string if the index is out of range.
		/// </returns>
		String GetItem(int pIndex);
		/// <summary>
		/// Adds the passed new item to the end of a combo box.
		/// </summary>
		/// <param name="pItem">Item to be appended to the combo box.</param>
		void AddItem(String pItem);
	}

	/// <summary>
	/// Functions to work with the file system.
	/// </summary>
	[GuidAttribute("9D842E8D-497A-4a91-820F-E4D32D67B802")]
	public interface IDirectory
	{
		/// <summary>
		/// Converts the data object location into a relative path related to the passed base folder,
		/// if both folders start with the same valid AS3.0 installation folder (i.e. "AS\Data_objects"),
		/// otherwise the absolute path is returned unchanged.
		/// </summary>
		/// <param name="pBaseFolder">Folder to be related to.</param>
		/// <param name="pPath">Path to be converted.</param>
		/// <returns>
		/// Resulting path.
		/// </returns> 
		/// <example>
		/// <![CDATA[
		/// string relativePath;
		/// Directory_Class directory = new Directory_Class(); 
		/// relativePath = directory.ConvertPathIf(@"C:\Install\PV_Sys\AS\Project\Package\Program", @"C:\Install\PV_Sys\AS\Data_objects\obj1.binlibrary");
		/// // relativePath is @"..\..\Data_objects\obj1.binlibrary"
		/// ]]>
		/// </example> 
		string ConvertPathIf(string pBaseFolder, string pPath); 
		/// <summary>
		/// Deletes a file or folder. If the folder is not empty and if <i>recursive</i> is set to <c>false</c>, then no deletion is done.
		/// </summary>
		/// <param name="pPath">File or folder to be deleted.</param>
		/// <param name="pRecursive">If set to <c>true</c>, then the whole folder content is deleted also.
		/// Otherwise, a non empty folder will not be deleted.</param>
		void Delete(string pPath, bool pRecursive);
		/// <summary>
		/// Gets all characters that are not valid for folders or filenames a a single string.
		/// </summary>
		/// <returns>
		/// String of characters and ranges that contains all invalid characters.
		/// </returns>
		String GetInvalidFileChars();
		/// <summary>
		/// Gets all characters that are not valid for folders or filenames a a single string.
		/// </summary>
		/// <returns>
		/// String of characters that contains all invalid characters.
		/// </returns>
		String GetInvalidFolderChars();
		/// <summary>
		/// Gets all characters that are not valid for object names of filenames as a single string.
		/// </summary>
		/// <returns>
		/// String of characters that contains all invalid characters.
		/// </returns>
		String GetInvalidObjectChars();
		/// <summary>
		/// Gets all characters that are not allowed for filenames as a single string without the path separators.
		/// </summary>
		/// <returns>
		/// String of characters that contains all invalid characters excluding the path separators ("\" and "/").
		/// </returns>
		String GetNonSeperatedInvalidFileChars();
		/// <summary>
		/// Checks if the string passed does contain a valid name (e.g. for filenames or objects.
		/// </summary>
		/// <param name="objectType">Category or type name of the object to check.</param>
		/// <param name="name">String that represents the name to be checked.</param>
		/// <param name="maxLength">Max. number of characters possible.</param>
		/// <param name="checkAsReservedNames">If set to <c>true</c>, the passed name string is checked against a list of reserved words.</param>
		/// <returns>
		/// <c>true</c> if the string follow all syntax rules as defined.
		/// </returns>
		Boolean IsNameValidIf(Category objectType, String name, Int32 maxLength, Boolean checkAsReservedNames);
		/// <summary>
		/// Checks if the passed folder path does contain an usable path.
		/// </summary>
		/// <param name="objectType">Category of the object to check.</param>
		/// <param name="path">String that represents the path to be checked.</param>
		/// <returns>
		/// <c>true</c> if the string follows all syntax rules as defined.
		/// </returns>
		Boolean IsPathValid(Category objectType, String path);
	}
	#endregion
}
