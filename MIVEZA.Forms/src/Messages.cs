namespace MIVEZA.Forms
{
	using System;
	using System.Drawing;
	using System.Resources;
	using System.Windows.Forms;
	using System.IO;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Displaying of different messages to user.
	/// </summary>
    [Guid("2434798C-20AA-480c-84FE-EA551BD35ECA")]
    [ClassInterface(ClassInterfaceType.None)]
	public class Messages : IMessages
	{
		/// <summary>
		/// Caption for every dialog this instance shows. It is fixed when the instance is
		/// constructed.
		/// </summary>
		private readonly string title;
		
		/// <summary>
		/// Shows a message box through the Windows API.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "MessageBox", CharSet = CharSet.Ansi)]
		public static extern int MessageBox(IntPtr ownerHandle, string text, string caption, uint type);
		
		/// <summary>
		/// Creates a new instance of Message class and initializes title property
		/// </summary>
		public Messages()
		{
			// Only NT-based systems with major version 5 or higher get the ApplicationTM caption.
			// Any other platform or older version gets Application.
			if ((System.Environment.OSVersion.Platform == PlatformID.Win32NT) && (System.Environment.OSVersion.Version.Major >= 5))
			{
				// Windows 2000 or later
				this.title = Forms.Strings.ApplicationTM;
			}
			else
			{
				// Windows 95/98/NT
				this.title = Forms.Strings.Application;		
			}
		}
		
		/// <summary>
		/// Prints an informative message to the user.
		/// </summary>
		/// <param name="text">Message to print.</param>		
		public void Info(string text)
		{
			// Show blocks until the user closes the dialog.
			System.Windows.Forms.MessageBox.Show(text, this.title, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		
		/// <summary>
		/// Prints a message.
		/// </summary>
		/// <param name="text">Message to print.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowInfo"]/*'/>
		public static void ShowInfo(string text)
		{
			// Each static Show method creates a new instance, so the caption is recomputed on
			// every call.
			Messages message = new Messages();
			message.Info(text);
		}
		
		/// <summary>
		/// Prints an error message to the user.
		/// </summary>
		/// <param name="text">Message to print.</param>		
		public void Error(string text)
		{
			System.Windows.Forms.MessageBox.Show(text, this.title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Prints an error message to the user.
		/// </summary>
		/// <param name="text">Message to print.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowError"]/*'/>
		public static void ShowError(string text)
		{
			Messages message = new Messages();
			message.Error(text);
		}
		
		/// <summary>
		/// Prints an error message to the user using Windows.
		/// </summary>
		/// <param name="text">Message to print.</param>
		/// <param name="ownerHandle">Handle to the requesting window.</param>
		public void ErrorUser32(string text, IntPtr ownerHandle)
		{
			// Type 16 is the Win32 MessageBox error icon with the default single OK button. Text
			// and caption are marshalled as ANSI, so characters outside the system code page may
			// not display. IntPtr.Zero as ownerHandle gives an unowned box.
			Messages.MessageBox(ownerHandle, text, this.title, 16);
		}
		
		/// <summary>
		/// Prints an error message to the user using Windows.
		/// </summary>
		/// <param name="text">Message to print.</param>
		/// <param name="ownerHandle">Handle to the requesting window.</param>
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowErrorUser32"]/*'/>
		public static void ShowErrorUser32(string text, IntPtr ownerHandle)
		{
			Messages message = new Messages();
			message.ErrorUser32(text, ownerHandle);
		}
		
		/// <summary>
		/// Prints a warning to user.
		/// </summary>
		/// <param name="text">Message to print.</param>
		/// <returns>True if user clicked <c>OK</c>, otherwise false.</returns>
		/// <remarks>Contains always <c>OK</c> and <c>Cancel</c> buttons.</remarks>
		public bool Warning(string text)
		{
			DialogResult result = System.Windows.Forms.MessageBox.Show(text, this.title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
			// Escape and the close box return Cancel, so anything other than OK yields false.
			return result == DialogResult.OK;
		}
		
		/// <summary>
		/// Prints a warning to user.
		/// </summary>
		/// <param name="text">Message to print.</param>
		/// <returns>True if user clicked <c>OK</c>, otherwise false.</returns>
		/// <remarks>Contains always <c>OK</c> and <c>Cancel</c> buttons.</remarks>
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowWarning_1"]/*'/>
		public static bool ShowWarning(string text)
		{
			Messages message = new Messages();
			return message.Warning(text);
		}
		
		/// <summary>
		/// Prints a warning to user.
		/// </summary>
		/// <param name="text">Message to print.</param>
		/// <param name="cancelButton">Show cancel button, if true; otherwise not.</param>
		/// <returns>True if user clicked <c>OK</c>, otherwise false.</returns>
		/// <remarks>Contains always <c>OK</c> and, if <paramref name="cancelButton"/> is true, <c>Cancel</c> buttons.</remarks>
		public bool Warning(string text, bool cancelButton)
		{
			MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
			
			if (!cancelButton)
			{
				// In a box with only an OK button, Escape and the close box also return OK. This
				// overload therefore returns true whenever cancelButton is false.
				buttons = MessageBoxButtons.OK;
			}
			
			DialogResult result = System.Windows.Forms.MessageBox.Show(text, this.title, buttons, MessageBoxIcon.Warning);
			return result == DialogResult.OK;
		}
		
		/// <summary>
		/// Prints a warning to user.
		/// </summary>
		/// <param name="text">Message to print.</param>
		/// <param name="cancelButton">Show cancel button, if true; otherwise not.</param>
		/// <returns>True if user clicked <c>OK</c>, otherwise false.</returns>
		/// <remarks>Contains always <c>OK</c> and, if <paramref name="cancelButton"/> is true, <c>Cancel</c> buttons.</remarks>
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowWarning_2"]/*'/>
		public static bool ShowWarning(string text, bool cancelButton)
		{
			Messages message = new Messages();
			return message.Warning(text, cancelButton);
		}
		
		/// <summary>
		/// Prints a question to user.
		/// </summary>
		/// <param name="text">Message to print.</param>
		/// <returns>True if user clicked <c>Yes</c>, otherwise false.</returns>
		/// <remarks>Contains always <c>Yes</c> and <c>No</c> buttons.</remarks>
		public bool Question(string text)
		{
			DialogResult result = System.Windows.Forms.MessageBox.Show(text, this.title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			// A Yes/No box offers no Cancel, so the user must choose. No yields false.
			return result == DialogResult.Yes;
		}
		
		/// <summary>
		/// Prints a question to user.
		/// </summary>
		/// <param name="text">Message to print.</param>
		/// <returns>True if user clicked <c>Yes</c>, otherwise false.</returns>
		/// <remarks>Contains always <c>Yes</c> and <c>No</c> buttons.</remarks>
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowQuestion"]/*'/>
		public static bool ShowQuestion(string text)
		{
			Messages message = new Messages();
			return message.Question(text);
		}
		
		/// <summary>
		/// Prints an error message about file save errors.
		/// </summary>
		/// <param name="path">Path to the file that couldn't be saved.</param>
		public void FileSaveError(string path)
		{
			// The resource text supplies the wording, and the path fills placeholder {0}.
			this.Error(string.Format(Forms.Strings.FileSaveError, path));
		}
		
		/// <summary>
		/// Prints an error message about file save errors.
		/// </summary>
		/// <param name="path">Path to the file that couldn't be saved.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowFileSaveError"]/*'/>
		public static void ShowFileSaveError(string path)
		{
			Messages message = new Messages();
			message.FileSaveError(path);
		}
		
		/// <summary>
		/// Prints an error message about files, which couldn't be deleted.
		/// </summary>
		/// <param name="path">Path to file that couldn't be deleted.</param>
		public void FileDeleteError(string path)
		{
			// Delegates to the file variant, so isDirectory keeps its default of false.
			ShowDeleteError(path);
		}
		
		/// <summary>
		/// Prints an error message that a file or directory couldn't be deleted.
		/// </summary>
		/// <param name="path">Path to file that couldn't be deleted.</param>
		/// <param name="isDirectory">if set to <c>true</c>, the path represents a directory.</param>
		public void ShowDeleteError(string path, bool isDirectory = false)
		{
			// isDirectory picks the directory or the file resource text. Both take the path as
			// {0}.
			this.Error((isDirectory) ? string.Format(Forms.Strings.DirectoryDeleteError, path) : string.Format(Forms.Strings.FileDeleteError, path));
		}
		
		/// <summary>
		/// Prints an error message about files which couldn't be deleted.
		/// </summary>
		/// <param name="path">Path to file that couldn't be deleted.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowFileDeleteError"]/*'/>
		public static void ShowFileDeleteError(string path)
		{
			Messages message = new Messages();
			message.ShowDeleteError(path);
		}

		/// <summary>
		/// Prints an error message about directories which couldn't be deleted.
		/// </summary>
		/// <param name="path">Path to file that couldn't be deleted.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowDirectoryDeleteError"]/*'/>
		public static void ShowDirectoryDeleteError(string path)
		{
			Messages message = new Messages();
			message.ShowDeleteError(path, true);
		}
		
		/// <summary>
		/// Prints an error message about files which couldn't be renamed.
		/// </summary>
		/// <param name="path">Path to the file that couldn't be renamed.</param>
		public void FileRenameError(string path)
		{
			this.Error(string.Format(Forms.Strings.FileRenameError, path));
		}
		
		/// <summary>
		/// Prints an error message about files which couldn't be renamed.
		/// </summary>
		/// <param name="path">Path to the file that couldn't be renamed.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowFileRenameError"]/*'/>
		public static void ShowFileRenameError(string path)
		{
			Messages message = new Messages();
			message.FileRenameError(path);
		}
		
		/// <summary>
		/// Prints an error message that an object couldn't be instantiated through CoCreateInstance().
		/// </summary>
		/// <param name="className">Class name.</param>
		/// <param name="uuid">Universal unique identifier in string representation.</param>
		public void CreateInstanceError(string className, string uuid)
		{
			// The newline character is passed as {2}, so the resource text can place a line break
			// without containing one.
			this.Error(string.Format(Forms.Strings.CreateInstanceError, className, uuid, '\n'));
		}
		
		/// <summary>
		/// Prints an error message that an object couldn't be instantiated through CoCreateInstance().
		/// </summary>
		/// <param name="className">Class name.</param>
		/// <param name="uuid">Universal unique identifier in string representation.</param>
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowInstallError"]/*'/>
		public static void ShowCreateInstanceError(string className, string uuid)
		{
			Messages message = new Messages();
			message.CreateInstanceError(className, uuid);
		}

		/// <summary>
		/// Prints an error message that a file couldn't be installed in Automation Runtime.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		public void InstallError(string filePath)
		{
			this.Error(string.Format(Forms.Strings.InstallError, filePath));
		}
		
		/// <summary>
		/// Prints an error message that a file couldn't be installed in Automation Runtime.
		/// </summary>
		/// <param name="filePath">The file path.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowInstallError"]/*'/>
		public static void ShowInstallError(string filePath)
		{
			Messages message = new Messages();
			message.InstallError(filePath);
		}
		
		/// <summary>
		/// Prints an error message about a denied permission. 
		/// </summary>
		/// <param name="permission">The permission as string value.</param>
		public void PermissionDeniedError(string permission)
		{
			// A new ResourceManager is built on each call to look up a key composed at run time:
			// permission "X" looks up "PermissionX". GetString returns null for an unknown key,
			// and string.Format renders that as empty text.
			ResourceManager resManager = new ResourceManager("MIVEZA.Forms.Strings", typeof(Messages).Module.Assembly);
			string permissionText = resManager.GetString("Permission" + permission);
			// {0} is the Windows user name of the current process and {1} the permission text.
			this.Error(string.Format(Forms.Strings.PermissionDeniedError, Environment.UserName, permissionText));
		}

		/// <summary>
		/// Prints an error message about a denied permission. 
		/// </summary>
		public void PermissionDeniedError(Permission permission)
		{
			// The enum member name becomes part of the resource key. Renaming a Permission member
			// therefore needs a matching resource entry.
			this.PermissionDeniedError(permission.ToString());
		}
		
		/// <summary>
		/// Prints an error message about a denied permission. 
		/// </summary>
		/// <param name="permission">The permission as string value.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowPermissionDeniedError"]/*'/>
		public static void ShowPermissionDeniedError(string permission)
		{
			Messages message = new Messages();
			message.PermissionDeniedError(permission);
		}
		
		/// <summary>
		/// Prints an error message about a reserved name.
		/// </summary>
		/// <param name="name">The reserved name.</param>
		public void ReservedNameError(string name)
		{
			this.Error(string.Format(Forms.Strings.ReservedNameError, name));
		}
		
		/// <summary>
		/// Prints an error message about a reserved name.
		/// </summary>
		/// <param name="name">The reserved name.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowReservedNameError"]/*'/>
		public static void ShowReservedNameError(string name)
		{
			Messages message = new Messages();
			message.ReservedNameError(name);
		}
		
		/// <summary>
		/// Prints an error message about a reserved system name.
		/// </summary>
		/// <param name="name">The reserved name.</param>
		public void SystemReservedNameError(string name)
		{
			this.Error(string.Format(Forms.Strings.SystemReservedNameError, name));
		}

		/// <summary>
		/// Prints an error message about a reserved system name.
		/// </summary>
		/// <param name="name">The reserved name.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowSystemReservedNameError"]/*'/>
		public static void ShowSystemReservedNameError(string name)
		{
			Messages message = new Messages();
			message.SystemReservedNameError(name);
		}
		
		/// <summary>
		/// Prints an error message about an invalid name.
		/// </summary>
		/// <param name="invalidChars">The invalid characters.</param>
		public void InvalidName(string invalidChars)
		{
			this.Error(string.Format(Forms.Strings.InvalidName, invalidChars));
		}

		/// <summary>
		/// Prints an error message about an invalid name.
		/// </summary>
		/// <param name="invalidChars">The invalid characters.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowInvalidName"]/*'/>
		public static void ShowInvalidName(string invalidChars)
		{
			Messages message = new Messages();
			message.InvalidName(invalidChars);
		}
		
		/// <summary>
		/// Prints an error message about an empty name.
		/// </summary>
		public void EmptyNameError()
		{
			this.Error(Forms.Strings.EmptyNameError);
		}
				
		/// <summary>
		/// Prints an error message about an empty name.
		/// </summary>
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowEmptyNameError"]/*'/>
		public static void ShowEmptyNameError()
		{
			Messages message = new Messages();
			message.EmptyNameError();
		}
		
		/// <summary>
		/// Prints an error messages about an existing object.
		/// </summary>
		/// <param name="filePath">The object file path.</param>
		public void FileExists(string filePath)
		{
			this.Error(string.Format(Forms.Strings.FileExistsError, filePath));
		}

		/// <summary>
		/// Prints an error messages about an existing object.
		/// </summary>
		/// <param name="filePath">The object file path.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowFileExists"]/*'/>
		public static void ShowFileExists(string filePath)
		{
			Messages message = new Messages();
			message.FileExists(filePath);
		}
		
		/// <summary>
		/// Prints an error message about a long path or file name.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		public void FilePathTooLong(string filePath)
		{
			this.Error(string.Format(Forms.Strings.ShowFilePathTooLong, filePath));
		}

		/// <summary>
		/// Prints an error message about a long path or file name.
		/// </summary>
		/// <param name="filePath">The file path.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowFilePathTooLong"]/*'/>
		public static void ShowFilePathTooLong(string filePath)
		{
			Messages message = new Messages();
			message.FilePathTooLong(filePath);
		}
		
		/// <summary>
		/// Prints an error messages about an existing source file.
		/// </summary>
		public void SourceFileExists()
		{
			this.Error(Forms.Strings.SourceFileExistsError);
		}
				
		/// <summary>
		/// Prints an error messages about an existing source file.
		/// </summary>
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowSourceFileExists"]/*'/>
		public static void ShowSourceFileExists()
		{
			Messages message = new Messages();
			message.SourceFileExists();
		}
		
		/// <summary>
		/// Prints an error messages about an existing configuration file.
		/// </summary>
		public void ConfigFileExists()
		{
			this.Error(Forms.Strings.ConfigFileExistsError);
		}

		/// <summary>
		/// Prints an error messages about an existing configuration file.
		/// </summary>
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowConfigFileExists"]/*'/>		
		public static void ShowConfigFileExists()
		{
			Messages message = new Messages();
			message.ConfigFileExists();
		}

		/// <summary>
		/// Prints an error messages about an existing object.
		/// </summary>
		/// <param name="objectPath">The object file path.</param>
		public void ObjectExists(string objectPath)
		{
			// If the path has an extension it is cut back to its folder, and then the last segment
			// is shown. For example, "C:\P\Obj\Obj.pkg" becomes "C:\P\Obj" and then "Obj", and
			// "C:\P\Obj" also gives "Obj". A last segment containing a dot counts as having an
			// extension, so its parent's name is shown instead.
			if (Path.HasExtension(objectPath))
			{
				// strip filename.ext
				objectPath = Path.GetDirectoryName(objectPath);
			}
			
			// get filename
			objectPath = Path.GetFileName(objectPath);
			
			this.Error(string.Format(Forms.Strings.ObjectExistsError, objectPath));
		}
		
		/// <summary>
		/// Prints an error messages about an existing object.
		/// </summary>
		/// <param name="objectPath">The object file path.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowObjectExists"]/*'/>
		public static void ShowObjectExists(string objectPath)
		{
			Messages message = new Messages();
			message.ObjectExists(objectPath);
		}
		
		/// <summary>
		/// Prints an error messages about an existing library unit.
		/// </summary>
		/// <param name="libraryPath">The library file path.</param>
		public void LibraryExists(string libraryPath)
		{
			// Same reduction as ObjectExists: the name of the folder holding the file is shown,
			// not the file name.
			if (Path.HasExtension(libraryPath))
			{
				// strip filename.ext
				libraryPath = Path.GetDirectoryName(libraryPath);
			}
			
			// get filename
			libraryPath = Path.GetFileName(libraryPath);

			this.Error(string.Format(Forms.Strings.LibraryExistsError, libraryPath));
		}

		/// <summary>
		/// Prints an error messages about an existing library unit.
		/// </summary>
		/// <param name="libraryPath">The library file path.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowLibraryExists"]/*'/>
		public static void ShowLibraryExists(string libraryPath)
		{
			Messages message = new Messages();
			message.LibraryExists(libraryPath);
		}
		
		/// <summary>
		/// Prints an error message about an existing configuration data object.
		/// </summary>
		/// <param name="path">Path to the configuration data object.</param>
		public void ConfigurationDataObjectExists(string path)
		{
			// Same reduction as ObjectExists: the name of the folder holding the file is shown.
			if (Path.HasExtension(path))
			{
				// strip filename.ext
				path = Path.GetDirectoryName(path);
			}
			
			// get filename
			path = Path.GetFileName(path);
			
			this.Error(string.Format(Forms.Strings.ConfigurationDataObjectExistsError, path));
		}

		/// <summary>
		/// Prints an error message about an existing configuration data object.
		/// </summary>
		/// <param name="path">Path to the configuration data object.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowConfigurationDataObjectExists"]/*'/>
		public static void ShowConfigurationDataObjectExists(string path)
		{
			Messages message = new Messages();
			message.ConfigurationDataObjectExists(path);
		}
		
		/// <summary>
		/// Prints an error message about a damaged MPInsert file.
		/// </summary>
		/// <param name="filePath">Path to the damaged file.</param>
		public void DamagedXmlFile(string filePath)
		{
			this.Error(string.Format(Forms.Strings.DamagedXmlFile, filePath));
		}

		/// <summary>
		/// Prints an error message about a damaged MPInsert file.
		/// </summary>
		/// <param name="filePath">Path to the damaged file.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowDamagedXmlFile"]/*'/>
		public static void ShowDamagedXmlFile(string filePath)
		{
			Messages message = new Messages();
			message.DamagedXmlFile(filePath);
		}
		
		/// <summary>
		/// Gets the invalid object name message.
		/// </summary>
		/// <param name="invalidCharacters">The invalid characters as concadenated string.</param>
		/// <param name="maxLength">The max length of an object name. If negative, the messages don't contain any length information.</param>
		/// <returns>Complete message about invalid names.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="invalidCharacters"/> is <c>null</c> or <see cref="String.Empty">empty</see>.</exception>
		public static string GetInvalidObjectNameMessage(string invalidCharacters, int maxLength = -1)
		{
			// An empty string is rejected too and reported as ArgumentNullException.
			if (string.IsNullOrEmpty(invalidCharacters))
			{
				throw new ArgumentNullException("invalidCharacters");
			}
			
			// contains maximum object name length
			string invalidObjectName = (maxLength < 0) ? Forms.Strings.InvalidObjectName : Forms.Strings.InvalidObjectNameLength;
            
			// contains only invalid characters when maxLength is negative, otherwise maximum length and invalid characters
			string text = (maxLength < 0) ? string.Format(invalidObjectName, invalidCharacters) : string.Format(invalidObjectName, maxLength, invalidCharacters);
						
			// The two resource texts use different placeholders. Without a length, {0} is the
			// characters. With a length, {0} is maxLength and {1} the characters, so ("<>", 32)
			// fills in 32 and "<>". Zero is not negative and is printed as a length.
			return text;
		}
		
		/// <summary>
		/// Prints an error message with invalid characters one name can't contain.
		/// </summary>
		/// <param name="invalidCharacters">The invalid characters as concadenated string.</param>
		/// <param name="maxLength">The max length of an object name.</param>
		public void InvalidObjectName(string invalidCharacters, int maxLength)
		{
			// maxLength is passed through unchanged, so a negative value drops the length from the
			// text.
			this.Error(Messages.GetInvalidObjectNameMessage(invalidCharacters, maxLength));
		}

		/// <summary>
		/// Prints an error message with invalid characters one name can't contain.
		/// </summary>
		/// <param name="invalidCharacters">The invalid characters as concadenated string.</param>
		/// <param name="maxLength">The max length of an object name.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowInvalidObjectName"]/*'/>
		public static void ShowInvalidObjectName(string invalidCharacters, int maxLength)
		{
			Messages message = new Messages();
			message.InvalidObjectName(invalidCharacters, maxLength);
		}
		
		/// <summary>
		/// Prints an error message with invalid characters one name can't contain.
		/// </summary>
		/// <param name="invalidChars">The invalid characters as concadenated string.</param>
		public static void ShowInvalidObjectName(string invalidChars)
		{
			Messages message = new Messages();
			// -1 selects the message variant without a length.
			message.InvalidObjectName(invalidChars, -1);
		}

		/// <summary>
		/// Prints an error message with invalid characters one file name can't contain.
		/// </summary>
		/// <param name="invalidChars">The invalid characters as concadenated string.</param>
		/// <param name="asFile">As file name parameter changes the messages text.</param>
		/// <param name="configFile">If <c>true</c>, the message contains the valid config file name extension</param>
		public void InvalidFileName(string invalidChars, bool asFile, bool configFile)
		{
			string text = (asFile) ? Forms.Strings.InvalidAsFileName : Forms.Strings.InvalidFileName;
			// configFile takes precedence over asFile.
			text = (configFile) ? string.Format(Forms.Strings.InvalidConfigFileName, invalidChars) : text;
			this.Error(text);
		}
		
		/// <summary>
		/// Prints an error message with invalid characters one file name can't contain.
		/// </summary>
		/// <param name="invalidChars">The invalid characters as concadenated string.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowInvalidFileName"]/*'/>
		public static void ShowInvalidFileName(string invalidChars)
		{
			Messages message = new Messages();
			message.InvalidFileName(invalidChars, false, false);
		}
		
		/// <summary>
		/// Prints an error message with invalid characters one file name can't contain.
		/// </summary>
		/// <param name="invalidChars">The invalid characters as concadenated string.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowInvalidAsFileName"]/*'/>
		public static void ShowInvalidAsFileName(string invalidChars)
		{
			Messages message = new Messages();
			message.InvalidFileName(invalidChars, true, false);
		}

		/// <summary>
		/// Prints an error message with invalid characters one file name can't contain.
		/// </summary>
		/// <param name="invalidChars">The invalid characters as concadenated string.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowInvalidConfigFileName"]/*'/>
		public static void ShowInvalidConfigFileName(string invalidChars)
		{
			Messages message = new Messages();
			message.InvalidFileName(invalidChars, false, true);
		}
		
		/// <summary>
		/// Prints an error message about an invalid version format.
		/// </summary>
		/// <param name="version">The version string.</param>
		public void VersionFormatError(string version)
		{
			this.Error(string.Format(Forms.Strings.InvalidVersionFormat, version));
		}

		/// <summary>
		/// Prints an error message about an invalid version format.
		/// </summary>
		/// <param name="version">The version string.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowVersionFormatError"]/*'/>
		public static void ShowVersionFormatError(string version)
		{
			Messages message = new Messages();
			message.VersionFormatError(version);
		}
		
		/// <summary>
		/// Prints an error message about a failed debug action.
		/// </summary>
		/// <param name="moduleName">The module name.</param>
		/// <param name="action">The action.</param>
		public void DebugActionError(string moduleName, DebugAction action)
		{
			// Any action other than these three shows no message.
			switch (action)
			{
				case DebugAction.SetBreakpoint:
					this.Error(string.Format(Forms.Strings.DebugActionSetBreakpoint, moduleName));
					break;
				
				case DebugAction.LineCoverage:
					this.Error(string.Format(Forms.Strings.DebugActionLineCoverage, moduleName));
					break;
				
				case DebugAction.Powerflow:
					this.Error(string.Format(Forms.Strings.DebugActionPowerflow, moduleName));
					break;
			}
		}
		
		/// <summary>
		/// Prints an error message about an value out of range.
		/// </summary>
		/// <param name="lowerLimit">Lower limit value.</param>
		/// <param name="upperLimit">Upper limit value.</param>
		public void ValueOutOfRangeError(int lowerLimit, int upperLimit)
		{
			// ToString uses the current culture, so the limits follow the user's number
			// formatting.
			this.Error(string.Format(Forms.Strings.ValueOutOfRange, lowerLimit.ToString(), upperLimit.ToString()));
		}
		
		/// <summary>
		/// Prints an error message about an value out of range.
		/// </summary>
		/// <param name="lowerLimit">Lower limit value.</param>
		/// <param name="upperLimit">Upper limit value.</param>		
		/// <include file='../../Documentation/MIVEZA.Forms.xml' path='messages/static[@name="ShowValueOutOfRangeError"]/*'/>
		public static void ShowValueOutOfRangeError(int lowerLimit, int upperLimit)
		{
			Messages message = new Messages();
			message.ValueOutOfRangeError(lowerLimit, upperLimit);
		}
		
		/// <summary>
		/// Prints an error message about the failed connection of application events.
		/// </summary>
		public void ConnectApplicationEventsError()
		{
			string message = Forms.Strings.ConnectApplicationEvents;
			SessionDialog dlg = new SessionDialog(message, "ConnectApplicationEvents", MessageBoxIcon.Error, false);
			dlg.ShowDialog();
		}
		
		/// <summary>
		/// Prints an info message about a successful warm restart and its resulting values.
		/// </summary>
		/// <param name="additionalInfo">The additional info - contain like the name of the hardware configuration the restart was performed on.</param>
		public void WarmRestartResultingInfo(string additionalInfo)
		{
			string message = Forms.Strings.WarmRestartResultingInfo;
            
			// Null or empty info leaves the base text unchanged. Otherwise the info is appended
			// after one space.
			if (!string.IsNullOrEmpty(additionalInfo))
			{
				message += " " + additionalInfo;
			}

			// The icon is resolved from the parent of the startup folder. For example, startup
			// "C:\Tool\Bin" gives "C:\Tool\AS\Images\CiR_Active.ico". The Icon constructor throws
			// if the file is missing.
			string path = Path.GetDirectoryName(System.Windows.Forms.Application.StartupPath) + @"\AS\Images\CiR_Active.ico";
			ExtendedMessageBox messageBox = new ExtendedMessageBox(message, this.title);
			messageBox.AddButton(StandardMessageBoxButton.Ok);
			// Icon(Icon, width, height) takes the image in the file closest to the requested 64 by
			// 32 size.
			messageBox.CustomIcon = new Icon(new Icon(path), 64, 32); // splitted icon does not work and is not necessary
			messageBox.Show();
		}
		
		/// <summary>
		/// Prints an info message about a successful warm restart and its resulting values.
		/// </summary>
		/// <param name="additionalInfo">The additional info - contain like the name of the hardware configuration the restart was performed on.</param>		
		/// <include file="../../Documentation/MIVEZA.Forms.xml" path='messages/static[@name="ShowWarmRestartResultingInfo"]/*'/>
		public static void ShowWarmRestartResultingInfo(string additionalInfo)
		{
			Messages message = new Messages();
			message.WarmRestartResultingInfo(additionalInfo);
		}
	}
}
