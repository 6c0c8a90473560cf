/*
 * Provides file-system helpers for validating names, converting project-relative paths, and
 * copying, deleting, listing and sizing files and folders, exposed both as static methods and to
 * COM through IDirectory. Name validation has two paths: CheckName collects every problem as
 * CheckNameResult flags plus the offending positions, while IsNameValid stops at the first problem
 * and returns a bool. Both paths draw on the shared static character sets, the InvalidNames list
 * and the lazily loaded reservedNames cache. Static wrappers such as Copy, GetFiles and
 * SizeOfDirectory create a throwaway instance and call recursive instance methods that walk
 * GetFileSystemEntries, most of which skip System-attributed entries. Exists and GetUniqueFileName
 * also treat files whose extensions are in Extensions2Check as clashing when only their base names
 * match.
 */
namespace MIVEZA.Files
{
    using MIVEZA.Files.Extensions;
    using MIVEZA.Files.Options;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through the IDirectory
    /// interface it implements, under the GUID given here.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("2A0BA490-15E0-4e98-9951-6925708DDA1D")]
    public class Directory : IDirectory
    {
        #region Fields

        /// <summary>
        /// This is the parent of the application's startup folder. It is computed once when the
        /// type is initialised and is passed to the native TrCheckModulName check.
        /// </summary>
        public static string AsInstallDirectory = Path.GetDirectoryName(Application.StartupPath);

        #region Private

        /// <summary>
        /// These extensions share one namespace for base names. In Exists and GetUniqueFileName,
        /// "main.st" clashes with an existing "main.ab" because both extensions are listed, while a
        /// ".txt" file with the same base name does not.
        /// </summary>
        static readonly List<string> Extensions2Check = new List<string>()
            {".ab", ".il", ".st", ".ld", ".sfc", ".cfc", ".fbd", ".c", ".rtc", ".iom", ".tpu"};

        #endregion //Private

        #region Public

        /// <summary>
        /// This cache of entries from ReservedNames.txt is filled by IsKeyWord on its first call
        /// and reused afterwards. Setting it from outside replaces the list that IsKeyWord matches
        /// against.
        /// </summary>
        public static StringCollection reservedNames;

        /// <summary>
        /// This is the character set rejected in Object, Library, DataObject and Program names,
        /// both by CheckName and by IsNameValid. It includes the space and the dot, so object names
        /// can carry neither an extension nor blanks.
        /// </summary>
        public static string InvalidObjectChars = @"\/:*?$<>|!&#§%' ""()+;=@[]^°{}~,`´´.ê²³üöäÜÖÄ€µß-";

        /// <summary>
        /// Package names use exactly the object character set.
        /// </summary>
        public static string InvalidPackageChars = InvalidObjectChars;

        /// <summary>
        /// This version of the file character set is separated by spaces, so it is meant to be read
        /// as text. It is only returned through IDirectory.GetInvalidFileChars and is never used
        /// for matching.
        /// </summary>
        public static string InvalidFileChars = "\\ / : * ? \" < > | $ € µ ß % § = ; # -";

        /// <summary>
        /// This set is checked against Folder names, together with Path.GetInvalidPathChars.
        /// </summary>
        public static string InvalidFolderChars = "\\/:*?\"<>;|$²³&§#üöäÜÖÄ€µß";

        /// <summary>
        /// This is the matching version of the file character set, used with IndexOfAny and
        /// IndexOfAnyArray. Adding a space here would make every name that contains a blank invalid
        /// for Object and file categories.
        /// </summary>
        public static string NonSeperatedInvalidFileChars = "\\/:*?\"<>|$€µß%§=;#"; //no space in this row!

        /// <summary>
        /// IsSystemReservedName compares these names against the whole name after lowercasing it,
        /// so "CON" matches but "con.txt" does not unless the caller strips the extension first.
        /// </summary>
        public static string[] InvalidNames = new string[]
                                                   {
                                                       "con",
                                                       "prn",
                                                       "aux",
                                                       "clock$",
                                                       "nul",
                                                       "lpt1",
                                                       "lpt2",
                                                       "com1",
                                                       "com2",
                                                       "com3",
                                                       "com4"
                                                   };

        /// <summary>
        /// The Category.None entry applies to every category. CheckName appends the entry for the
        /// checked category to it, so a Library name may not start with a space, "$" or a digit,
        /// and a Package name may not start with a space, "$" or "-".
        /// </summary>
        public static Dictionary<Category, string> InvalidFirstPositionCharacters = new Dictionary
                                                                                        <Category, string>()
                                                                                        {
                                                                                            {
                                                                                                Category.Library,
                                                                                                "0123456789"
                                                                                            },
                                                                                            {
                                                                                                Category.Package,
                                                                                                "-"
                                                                                            },
                                                                                            {
                                                                                                Category.None,
                                                                                                " $"
                                                                                            }
                                                                                        };

        #endregion //Public

        /// <summary>
        /// This is a flag set that selects which reserved-name checks CheckName runs. Standard (0)
        /// runs none, and AllReservedNames is the two single bits combined.
        /// </summary>
        [FlagsAttribute]
        public enum CheckNameMode : int
        {
            Standard = 0,
            ReservedNames = 1 << 0,
            SystemReservedNames = 1 << 1,
            AllReservedNames = 1 << 0 | 1 << 1
        }

        /// <summary>
        /// CheckName ORs these bits together, so one result can report several problems at once.
        /// Exception is returned alone whenever the check throws.
        /// </summary>
        [FlagsAttribute]
        public enum CheckNameResult : int
        {
            Valid = 0,
            InvalidChars = 1 << 0,
            NameTooLong = 1 << 1,
            ReservedName = 1 << 2,
            SystemReservedName = 1 << 3,
            Exception = 1 << 4,
            InvalidFirstPositionChars = 1 << 5,
        }

        /// <summary>
        /// The buffers are passed as raw pointers so the managed wrapper GetShortPathName(String)
        /// can allocate and free the ANSI memory itself.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern int GetShortPathName(IntPtr longPath, IntPtr shortPath, int bufferSize);

        /// <summary>
        /// Only a return value of 3 is acted on, in IsNameValid, where it rejects the name when the
        /// caller asks for reserved-name checks.
        /// </summary>
        [DllImport(@"MIVEZA.Traverse.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TrCheckModulName(string name, string ASInstallDirectory, bool CaseSensitive);

        #endregion //Fields

        #region Interfaces

        /// <summary>
        /// This explicit interface member only forwards to the static ConvertPath, so COM callers
        /// get the same behaviour.
        /// </summary>
        string IDirectory.ConvertPathIf(string projectDir, string path)
        {
            return ConvertPath(projectDir, path);
        }

        /// <summary>
        /// The attributes must be reset first because System.IO.Directory.Delete refuses read-only
        /// entries. Entries marked System are skipped by SetAttributesRecursiv, together with
        /// everything beneath them, so they keep their attributes.
        /// </summary>
        public void Delete(string path, bool recursive)
        {
            this.SetAttributesRecursiv(path, FileAttributes.Normal);
            System.IO.Directory.Delete(path, recursive);
        }

        string IDirectory.GetInvalidFileChars()
        {
            return InvalidFileChars;
        }

        string IDirectory.GetInvalidFolderChars()
        {
            return InvalidFolderChars;
        }

        string IDirectory.GetInvalidObjectChars()
        {
            return InvalidObjectChars;
        }

        string IDirectory.GetNonSeperatedInvalidFileChars()
        {
            return NonSeperatedInvalidFileChars;
        }

        /// <summary>
        /// This forwards to the four-argument IsNameValid, which does not check the system device
        /// names on their own unless the name itself matches one.
        /// </summary>
        bool IDirectory.IsNameValidIf(Category objectType, string name, int maxLength, bool checkAsReservedNames)
        {
            return IsNameValid(objectType, name, maxLength, checkAsReservedNames);
        }

        bool IDirectory.IsPathValid(Category objectType, string path)
        {
            // A rooted path that contains a separator, such as "C:\A\f.st", is validated segment
            // by segment. Anything else, such as "f.st" or the drive-relative "C:f", is treated as
            // a single name.
            if (Path.IsPathRooted(path) && path.IndexOfAny(new[] {'\\', '/'}) != -1)
            {
                return IsPathValid(objectType, path);
            }
            else
            {
                // A maxLength of -1 turns off the length limit, and both reserved-name checks are
                // switched on here.
                return IsNameValid(objectType, path, -1, true, true);
            }
        }

        #endregion //Interfaces

        #region Events

        #endregion //Events

        #region Methods

        #region static

        #region Public

        /// <summary>
        /// This method returns every detected problem as combined flags and records each offending
        /// position in the options object. Only the first-character test returns early. A null
        /// Name, or an empty Name in the Library category, throws inside the try block and yields
        /// CheckNameResult.Exception alone.
        /// </summary>
        public static CheckNameResult CheckName(CheckNameOptions checkNameOptions)
        {
            // The two collections are replaced on every call and filled in parallel, so index k of
            // one matches index k of the other. The same position can be recorded more than once
            // when several character sets contain its character.
            checkNameOptions.InvalidCharacterIndicies = new Collection<int>();
            checkNameOptions.InvalidCharacters = new Collection<char>();
            var result = CheckNameResult.Valid;
            try
            {
                // This starts from the Category.None characters and copies them into a new list,
                // so adding the category's own characters never changes the shared dictionary.
                var invalidFirstPositionCharacters = InvalidFirstPositionCharacters[Category.None].ToList();
                if (InvalidFirstPositionCharacters.ContainsKey(checkNameOptions.Category))
                {
                    invalidFirstPositionCharacters.AddRange(InvalidFirstPositionCharacters[checkNameOptions.Category]);
                }

                // A bad first character ends the check immediately with InvalidChars only. Length,
                // reserved-name and other character checks are not run, and position 0 is recorded
                // with a space as its character.
                if (invalidFirstPositionCharacters.Any(invalidStartChar => checkNameOptions.Name.StartsWith(invalidStartChar.ToString(CultureInfo.InvariantCulture))))
                {
                    checkNameOptions.InvalidCharacterIndicies.Add(0);
                    checkNameOptions.InvalidCharacters.Add(' ');
                    return CheckNameResult.InvalidChars;
                }

                // Characters below the space, which are control characters such as tab or newline,
                // are flagged at every position where they occur.
                var chars = checkNameOptions.Name.ToCharArray();
                for (int i = 0; i < chars.Length; i++)
                {
                    if (checkNameOptions.Name[i] < ' ')
                    {
                        checkNameOptions.InvalidCharacterIndicies.Add(i);
                        checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[i]);
                        result |= CheckNameResult.InvalidChars;
                    }
                }

                // Despite the variable's name, this also covers Category.File. For these three
                // categories, length and reserved-name checks apply to the name without its
                // extension.
                var isConfigOrASFile = checkNameOptions.Category == Category.ConfigFile || checkNameOptions.Category == Category.ASFile || checkNameOptions.Category == Category.File;

                #region MaxLength
                // A MaxLength of -1 means no limit. For file categories, "Program.st" with
                // MaxLength 7 passes because only "Program" is counted.
                if (checkNameOptions.MaxLength != -1)
                {
                    if ((isConfigOrASFile && Path.GetFileNameWithoutExtension(checkNameOptions.Name).Length > checkNameOptions.MaxLength)
                        || 
                        (!isConfigOrASFile && checkNameOptions.Name.Length > checkNameOptions.MaxLength))
                    {
                        result |= CheckNameResult.NameTooLong;
                    }
                }
                #endregion

                #region InvalidFileNameChars
                // Non-file names must contain no invalid path characters and no extension at all.
                // A name such as "a.b" is flagged InvalidChars without any position being
                // recorded, because the dot is not one of the invalid path characters.
                if (!isConfigOrASFile)
                {
                    var fileNameInvalidChars = Path.GetInvalidPathChars();
                    var invalidCharPositions = checkNameOptions.Name.IndexOfAnyArray(fileNameInvalidChars);
                    // In this code, IndexOfAnyArray reports "nothing found" as null and otherwise
                    // yields the matching positions.
                    if (invalidCharPositions != null || Path.HasExtension(checkNameOptions.Name))
                    {
                        result |= CheckNameResult.InvalidChars;
                        if (invalidCharPositions != null)
                        {
                            foreach (var invalidCharPosition in invalidCharPositions)
                            {
                                checkNameOptions.InvalidCharacterIndicies.Add(invalidCharPosition);
                                checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[invalidCharPosition]);
                            }
                        }
                    }
                }

                #endregion

                #region ReservedNames
                // For file categories, the extension is removed before the device-name test, so
                // "nul.txt" is caught as a system-reserved name.
                if ((checkNameOptions.Mode & CheckNameMode.SystemReservedNames) == CheckNameMode.SystemReservedNames)
                {
                    if ((!isConfigOrASFile && IsSystemReservedName(checkNameOptions.Name)) || (isConfigOrASFile && IsSystemReservedName(Path.GetFileNameWithoutExtension(checkNameOptions.Name))))
                    {
                        result |= CheckNameResult.SystemReservedName;
                    }
                }

                // IsKeyWord itself removes any extension and ignores case before it compares the
                // name with the ReservedNames.txt entries.
                if ((checkNameOptions.Mode & CheckNameMode.ReservedNames) == CheckNameMode.ReservedNames)
                {
                    if (IsKeyWord(checkNameOptions.Name))
                    {
                        result |= CheckNameResult.ReservedName;

                    }
                }

                // This block runs only when both bits are set. It always checks the full Name,
                // extension included, for system names.
                if ((checkNameOptions.Mode & CheckNameMode.AllReservedNames) == CheckNameMode.AllReservedNames)
                {
                    if (IsKeyWord(checkNameOptions.Name))
                    {
                        result |= CheckNameResult.ReservedName;
                    }
                    if (IsSystemReservedName(checkNameOptions.Name))
                    {
                        result |= CheckNameResult.SystemReservedName;

                    }
                }
                #endregion

                #region LibraryName
                // This check repeats the digit rule already present in
                // InvalidFirstPositionCharacters, but here it records the actual digit at position
                // 0.
                if (checkNameOptions.Category == Category.Library && char.IsDigit(checkNameOptions.Name[0]))
                {
                    checkNameOptions.InvalidCharacterIndicies.Add(0);
                    checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[0]);
                    result |= CheckNameResult.InvalidChars;
                }
                #endregion

                // From here on, only one category branch runs. Folder, Package, the object-like
                // categories and the file categories each use their own character set.
                var invalidObjectChars = InvalidObjectChars.ToCharArray();
                var invalidFileChars = NonSeperatedInvalidFileChars.ToCharArray();
                // A folder name is checked against both the platform's invalid path characters and
                // InvalidFolderChars, and positions from both checks are recorded.
                if (checkNameOptions.Category == Category.Folder)
                {
                    var invalidCharPositions = checkNameOptions.Name.IndexOfAnyArray(Path.GetInvalidPathChars());
                    if (invalidCharPositions != null)
                    {
                        result |= CheckNameResult.InvalidChars;
                        foreach (var invalidCharPosition in invalidCharPositions)
                        {
                            checkNameOptions.InvalidCharacterIndicies.Add(invalidCharPosition);
                            checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[invalidCharPosition]);
                        }
                    }

                    invalidCharPositions = checkNameOptions.Name.IndexOfAnyArray(InvalidFolderChars.ToCharArray());
                    if (invalidCharPositions != null)
                    {
                        result |= CheckNameResult.InvalidChars;
                        foreach (var invalidCharPosition in invalidCharPositions)
                        {
                            checkNameOptions.InvalidCharacterIndicies.Add(invalidCharPosition);
                            checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[invalidCharPosition]);
                        }
                    }
                }
                else if (checkNameOptions.Category == Category.Package)
                {
                    // Package names are checked only against InvalidPackageChars. A leading "-"
                    // has already been rejected by the first-character test.
                    var invalidCharPositions = checkNameOptions.Name.IndexOfAnyArray(InvalidPackageChars.ToCharArray());
                    if (invalidCharPositions != null)
                    {
                        result |= CheckNameResult.InvalidChars;
                        foreach (var invalidCharPosition in invalidCharPositions)
                        {
                            checkNameOptions.InvalidCharacterIndicies.Add(invalidCharPosition);
                            checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[invalidCharPosition]);
                        }
                    }
                }
                else if (checkNameOptions.Category == Category.Object
                    || 
                    checkNameOptions.Category == Category.Library
                    || 
                    checkNameOptions.Category == Category.DataObject
                    ||
                    checkNameOptions.Category == Category.Program)
                {
                    #region MaxLength

                    // Object-like names count their full length, because the dot is already
                    // invalid for them.
                    if (checkNameOptions.MaxLength != -1 && checkNameOptions.Name.Length > checkNameOptions.MaxLength)
                    {
                        result |= CheckNameResult.NameTooLong;
                    }
                    #endregion

                    #region InvalidFileNameChars
                    // Both the file character set and the object character set are applied here,
                    // so characters found in both sets are recorded twice.
                    var invalidCharPositions = checkNameOptions.Name.IndexOfAnyArray(invalidFileChars);
                    if (invalidCharPositions != null)
                    {
                        result |= CheckNameResult.InvalidChars;
                        foreach (var invalidCharPosition in invalidCharPositions)
                        {
                            checkNameOptions.InvalidCharacterIndicies.Add(invalidCharPosition);
                            checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[invalidCharPosition]);
                        }
                    }

                    #endregion

                    #region InvalidObjectChars

                    invalidCharPositions = checkNameOptions.Name.IndexOfAnyArray(invalidObjectChars);
                    if (invalidCharPositions != null)
                    {
                        result |= CheckNameResult.InvalidChars;
                        foreach (var invalidCharPosition in invalidCharPositions)
                        {
                            checkNameOptions.InvalidCharacterIndicies.Add(invalidCharPosition);
                            checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[invalidCharPosition]);
                        }
                    }

                    // A name starting with "$" has already returned in the first-character test,
                    // so this step only runs when Name is empty, where Name[0] throws and the
                    // result becomes Exception.
                    if (checkNameOptions.Name.StartsWith("$"))
                    {
                        result |= CheckNameResult.InvalidChars;
                        checkNameOptions.InvalidCharacterIndicies.Add(0);
                        checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[0]);
                    }
                    #endregion
                }
                else if (isConfigOrASFile)
                {
                    #region MaxLength

                    // This is the same extension-free length rule that was applied before the
                    // category branches, and it sets the same flag again.
                    if (checkNameOptions.MaxLength != -1 && Path.GetFileNameWithoutExtension(checkNameOptions.Name).Length > checkNameOptions.MaxLength)
                    {
                        result |= CheckNameResult.NameTooLong;
                    }
                    #endregion

                    #region InvalidFileNameChars

                    // File names may not take the extensions .prg, .pkg, .lby or .dob, which are
                    // compared case-sensitively. Such names are flagged without a position.
                    var invalidCharPositions = checkNameOptions.Name.IndexOfAnyArray(invalidFileChars);
                    if (invalidCharPositions != null
                        || Path.GetExtension(checkNameOptions.Name) == ".prg"
                        || Path.GetExtension(checkNameOptions.Name) == ".pkg"
                        || Path.GetExtension(checkNameOptions.Name) == ".lby"
                        || Path.GetExtension(checkNameOptions.Name) == ".dob")
                    {
                        result |= CheckNameResult.InvalidChars;
                        if (invalidCharPositions != null)
                        {
                            foreach (var invalidCharPosition in invalidCharPositions)
                            {
                                checkNameOptions.InvalidCharacterIndicies.Add(invalidCharPosition);
                                checkNameOptions.InvalidCharacters.Add(checkNameOptions.Name[invalidCharPosition]);
                            }
                        }
                    }
                    #endregion

                    #region InvalidConfigFileChars

                    // Plain File names may contain spaces, but ASFile and ConfigFile names may
                    // not. Only the position of the first space is recorded.
                    if (checkNameOptions.Category == Category.ASFile || checkNameOptions.Category == Category.ConfigFile)
                    {
                        if (checkNameOptions.Name.IndexOf(" ", StringComparison.Ordinal) != -1)
                        {
                            result |= CheckNameResult.InvalidChars;
                            checkNameOptions.InvalidCharacterIndicies.Add(checkNameOptions.Name.IndexOf(" ", StringComparison.Ordinal));
                            checkNameOptions.InvalidCharacters.Add(' ');
                        }
                    }
                    #endregion
                }
            }
            catch (Exception)
            {
                // Any exception discards the flags already collected, and the positions recorded
                // so far are left in the options object.
                return CheckNameResult.Exception;
            }

            return result;
        }

        /// <summary>
        /// This convenience overload builds the options object and runs CheckName on it. Callers
        /// who need the offending positions must use the options overload and keep the instance.
        /// </summary>
        public static CheckNameResult CheckName(string name, Category checkType, int maxLength, CheckNameMode checkMode)
        {
            var checkNameOptions = new CheckNameOptions {Category = checkType, Mode = checkMode, Name = name, MaxLength = maxLength};
            return CheckName(checkNameOptions);
        }

        /// <summary>
        /// This method turns a path under projectDir into a project-relative form that starts with
        /// "\". It also turns such a relative form, or a "..\" form, back into an absolute path.
        /// UNC paths and other paths are returned unchanged, and an empty projectDir disables all
        /// conversion.
        /// </summary>
        public static string ConvertPath(string projectDir, string path)
        {
            if (string.IsNullOrEmpty(projectDir)) return path;
            if (projectDir == path) return path;
            string convertedPath;
            // The prefix test ignores case, but exactly projectDir.Length - 1 characters are
            // removed. With projectDir "C:\Proj\" and path "C:\Proj\Src\a.st", the 7 characters
            // "C:\Proj" go, leaving "\Src\a.st". The leading backslash survives only when
            // projectDir ends with one.
            if (path.ToLower().StartsWith(projectDir.ToLower()))
            {
                //Case path below the project directory
                convertedPath = path.Remove(0, projectDir.Length - 1);
            }
            else
            {
                // UNC paths, which start with "\\", are tested before the single-backslash case so
                // that they are not joined to projectDir.
                if (path.StartsWith(@"\\"))
                {
                    //Case UNC path
                    convertedPath = path;
                }
                else
                {
                    // This reverses the first branch. For example, "C:\Proj\" + "\Src\a.st"
                    // becomes "C:\Proj\Src\a.st", because the project directory's trailing
                    // backslash is trimmed first.
                    if (path.StartsWith(@"\"))
                    {
                        //Case \xxx\..\..\..\
                        convertedPath = projectDir.TrimEnd('\\') + path;
                    }
                    else
                    {
                        // Only paths that begin with "..\" take this branch. A path such as
                        // "Src\..\a.st" falls through to the final else branch and is returned as
                        // given.
                        if (path.StartsWith(@"..\"))
                        {
                            //Case ..\xxx\..\..\..\
                            int countBackSlash = 0;
                            int i = -1;
                            // The loop counts every "..\" anywhere in the path, not only the
                            // leading ones, by restarting the search one character after each
                            // match.
                            while ((i = path.IndexOf(@"..\", i + 1, StringComparison.Ordinal)) != -1)
                            {
                                countBackSlash++;
                            }

                            // For example, with projectDir "C:\A\B\C" and path "..\..\Lib\x.st",
                            // the count is 2, so the path climbs to "C:\A\B" and then to "C:\A".
                            convertedPath = projectDir.TrimEnd('\\');
                            for (int j = 0; j < countBackSlash; j++)
                            {
                                var parentDir = System.IO.Path.GetDirectoryName(convertedPath);
                                if (parentDir == null)
                                {
                                    break;
                                }

                                convertedPath = parentDir;
                                // The climb stops at a drive root such as "C:\". GetDirectoryName
                                // of a root returns null, which the check above handles, so extra
                                // "..\" segments cannot go above the drive.
                                if (convertedPath.Length <= 4 && convertedPath.EndsWith(@":\"))
                                {
                                    break;
                                }
                            }

                            // Everything after the last "..\" is appended. In the example, this
                            // yields "C:\A" + "\" + "Lib\x.st" = "C:\A\Lib\x.st".
                            convertedPath = convertedPath.TrimEnd('\\') + @"\" + path.Substring((path.LastIndexOf(@"..\", StringComparison.Ordinal) + 3));
                        }
                        else
                        {
                            convertedPath = path;
                        }
                    }
                }
            }
            return convertedPath;
        }

        /// <summary>
        /// This static entry point creates an instance only to reach the recursive CopyDirectory.
        /// </summary>
        public static void Copy(String source, String destination)
        {
            var test = new Directory();
            test.CopyDirectory(source, destination);
        }

        /// <summary>
        /// This copies the tree best-effort: it overwrites existing files, skips entries marked
        /// System and folders named ".svn", and silently ignores any entry that fails. A missing
        /// source still creates the destination folder and then copies nothing.
        /// </summary>
        public void CopyDirectory(String source, String destination)
        {
            // Create destination-directory if not exists...
            try
            {
                if (!System.IO.Directory.Exists(destination))
                {
                    System.IO.Directory.CreateDirectory(destination); // Try to create the directory.
                }
            }
            catch (Exception)
            {
            }

            // A missing source gives an empty list instead of an exception, so the loop simply
            // does nothing.
            var fileEntries = System.IO.Directory.Exists(source)
                                  ? System.IO.Directory.GetFileSystemEntries(source)
                                  : new string[0];
            // Copy all files and folders...
            for (var fileCount = 0; fileCount < fileEntries.Length; fileCount++)
            {
                // check if the file is a system-file...
                if (((File.GetAttributes(fileEntries[fileCount]) & FileAttributes.System) != FileAttributes.System))
                {
                    // Check if the file to copy is a folder...
                    if (((File.GetAttributes(fileEntries[fileCount]) & FileAttributes.Directory) == FileAttributes.Directory))
                    {
                        //Copy folder...
                        try
                        {
                            var fileName = Path.GetFileName(fileEntries[fileCount]);

                            // The name test is exact and case-sensitive, so only folders named
                            // exactly ".svn" at each level are left out.
                            if(fileName == ".svn")
                            { 
                                continue; 
                            }

                            // Each subfolder is copied by recursing with a matching destination
                            // path. A failure deep in the tree is swallowed at that level, and its
                            // siblings are still copied.
                            CopyDirectory(fileEntries[fileCount], destination + @"\" + fileName);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // copy a file...
                        try
                        {
                            var fileName = Path.GetFileName(fileEntries[fileCount]);
                            // Files are always overwritten in the destination, whatever attributes
                            // they already have.
                            File.Copy(fileEntries[fileCount], destination + @"\" + fileName, true);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Missing parent folders of the destination are created first. The destination therefore
        /// needs a directory part, and copy failures are passed on to the caller.
        /// </summary>
        public static void CopyFile(string sourceFile, string destinationFile, bool overwrite)
        {
            if (!System.IO.Directory.Exists(Path.GetDirectoryName(destinationFile)))
            {
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(destinationFile));
            }

            File.Copy(sourceFile, destinationFile, overwrite);
        }

        /// <summary>
        /// This method replaces every character that Path.GetInvalidFileNameChars reports in each
        /// path segment with replaceChar, leaving the separators in place. For example,
        /// "C:\a|b\c?.txt" becomes "C:\a_b\c_.txt".
        /// </summary>
        public static string CorrectFilePath(string filePath, char replaceChar = '_')
        {
            var folderNames = filePath.Split(Path.DirectorySeparatorChar);
            // A rooted first segment, such as the drive "C:", is left untouched, because its colon
            // would otherwise be replaced.
            var checkStartIndex = (Path.IsPathRooted(folderNames[0])) ? 1 : 0;
            for (int x = checkStartIndex; x < folderNames.Length; x++)
            {
                var folderName = folderNames[x];
                int startWithInvalidChar;
                // Each pass replaces only the first remaining invalid character, and the loop
                // repeats until the segment has none left.
                while ((startWithInvalidChar = folderName.IndexOfAny(Path.GetInvalidFileNameChars())) != -1)
                {
                    char[] dummy = folderName.ToCharArray();
                    dummy[startWithInvalidChar] = replaceChar;
                    folderName = new string(dummy);
                    folderNames[x] = folderName;
                }
            }

            // "C:" needs a trailing separator here, because Path.Combine("C:", "a") would
            // otherwise produce the drive-relative "C:a".
            if (folderNames[0].EndsWith(":"))
            {
                folderNames[0] += Path.DirectorySeparatorChar;
            }

            // Segments are rejoined with the platform separator. Empty segments coming from
            // doubled separators disappear, because Path.Combine skips them.
            return Path.Combine(folderNames);
        }

        /// <summary>
        /// This static entry point creates an instance so it can reach Delete, which clears
        /// attributes recursively before deleting.
        /// </summary>
        public static void DeleteDirectory(String path, Boolean recursive)
        {
            var test = new Directory();
            test.Delete(path, recursive);
        }

        /// <summary>
        /// This method returns true when filePath would clash with another entry in its folder,
        /// either by full name or, for Extensions2Check extensions, by base name alone. Comparisons
        /// are lowercased, and an entry equal to oldFilePath is ignored so that an object can keep
        /// its own name.
        /// </summary>
        public static Boolean Exists(string filePath, string oldFilePath)
        {
            var fileName = Path.GetFileName(filePath);
            var fileNameWithoutExt = Path.GetFileNameWithoutExtension(filePath);
            var extension = Path.GetExtension(fileName).ToLower();
            var directory = Path.GetDirectoryName(filePath);
            // The target's extension is read once here, before the loop below reuses the same
            // variable for each entry's extension.
            var extensionHasExceptional = Extensions2Check.Contains(extension);

            // A folder that does not exist holds nothing, so no clash is possible.
            if (!System.IO.Directory.Exists(directory)) return false;

            var fileList = new ArrayList(System.IO.Directory.GetFileSystemEntries(directory));
            var fileListWithoutExtension = new ArrayList(fileList.Count);
            // Entries are lowercased in place, and only base names of entries with listed
            // extensions enter the second list. For example, "C:\P\Main.AB" contributes "main".
            for (var i = 0; i < fileList.Count; i++)
            {
                fileList[i] = fileList[i].ToString().ToLower();
                extension = Path.GetExtension(fileList[i].ToString()).ToLower();
                var hasExceptionalExtension = Extensions2Check.Contains(extension);
                // This compares oldFilePath with the already lowercased entry, so the old entry is
                // excluded only when oldFilePath is passed in lower case.
                if (fileList[i].ToString() != oldFilePath)
                {
                    if (hasExceptionalExtension)
                    {
                        fileListWithoutExtension.Add(Path.GetFileNameWithoutExtension(fileList[i].ToString()));
                    }
                }
            }

            var path = directory + "\\" + fileName;

            // The full-name clash is ignored when filePath equals oldFilePath. The base-name clash
            // still applies, for example when "Main.st" meets an existing "main.ab".
            return ((filePath != oldFilePath && fileList.Contains(path.ToLower())) || 
                (extensionHasExceptional && fileListWithoutExtension.Contains(fileNameWithoutExt.ToLower())));
        }

        /// <summary>
        /// Force deletes a directory with all subfolders and files even if they are marked as read-only, hidden or system.
        /// </summary>
        public static void ForceDeleteDirectory(string path)
        {
            // The directories are walked with an explicit stack instead of recursion. Each
            // directory's attributes are cleared and its files are deleted, so no read-only,
            // hidden or system file is left to block the final recursive delete.
            var stack = new Stack<DirectoryInfo>();
            var root = new DirectoryInfo(path);

            stack.Push(root);

            while (stack.Count > 0)
            {
                var d = stack.Pop();

                // Only these three attribute bits are cleared, and all other bits of the directory
                // are kept.
                d.Attributes = d.Attributes & ~(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System);

                foreach (DirectoryInfo dirInfo in d.GetDirectories())
                {
                    stack.Push(dirInfo);
                }

                // Files are deleted as each directory is visited. After the loop, the tree
                // contains only empty folders.
                foreach (FileInfo fileInfo in d.GetFiles())
                {
                    fileInfo.Attributes = fileInfo.Attributes & ~(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System);
                    fileInfo.Delete();
                }
            }

            // If the first delete throws, the method waits 200 ms and tries once more. An
            // exception from the second attempt reaches the caller.
            try
            {
                root.Delete(true);
            }
            catch
            {
                Thread.Sleep(200);
                root.Delete(true);
            }
        }

        /// <summary>
        /// Each call starts a fresh collection, and the filter format is described at
        /// GetDirectoriesRecursiv.
        /// </summary>
        public static StringCollection GetDirectories(String directory, String filter)
        {
            var test = new Directory();
            var dirList = new StringCollection();
            test.GetDirectoriesRecursiv(directory, dirList, filter);
            return dirList;
        }

        public static StringCollection GetDirectories(String directory)
        {
            var test = new Directory();
            var dirList = new StringCollection();
            test.GetDirectoriesRecursiv(directory, dirList, null);
            return dirList;
        }

        /// <summary>
        /// Folders are appended to dirList depth-first, each parent before its children. Every
        /// non-System folder is descended into, even when its own name does not match the filter.
        /// </summary>
        public void GetDirectoriesRecursiv(String directory, StringCollection dirList, String filter)
        {
            foreach (var folder in System.IO.Directory.GetFileSystemEntries(directory))
            {
                // check if the file is a system-file...
                if (((File.GetAttributes(folder) & FileAttributes.System) != FileAttributes.System))
                {
                    // Check if the file is a folder...
                    if (((File.GetAttributes(folder) & FileAttributes.Directory) == FileAttributes.Directory))
                    {
                        // A null filter lists every folder, including nested ones.
                        if (filter == null)
                        {
                            dirList.Add(folder);
                        }
                        else
                        {
                            // The filter is a comma-separated list. Each part has its "*"
                            // characters and spaces trimmed and is then matched as a
                            // case-sensitive substring of the folder name, so "*src*, Test" looks
                            // for "src" or "Test".
                            var filters = filter.Split(',');
                            // A folder is added once for each matching part, so "src,sr" adds a
                            // "src" folder twice. A part that trims to empty, such as "*", matches
                            // every folder.
                            foreach (var f in filters.Where(f => !(Path.GetFileName(folder).IndexOf(f.Trim('*', ' '), StringComparison.Ordinal) == -1)))
                            {
                                dirList.Add(folder);
                            }
                        }

                        this.GetDirectoriesRecursiv(folder, dirList, filter);
                    }
                }
            }
        }

        /// <summary>
        /// The total is accumulated into directorySize instead of being returned, so callers must
        /// start it at zero, as SizeOfDirectory does. Entries marked System or Temporary are left
        /// out, including whole folders with those attributes.
        /// </summary>
        public void GetDirectorySize(string directoryPath, ref long directorySize)
        {
            var fileEntries = System.IO.Directory.GetFileSystemEntries(directoryPath);

            for (int i = 0; i < fileEntries.Length; i++)
            {
                var fl = new FileInfo(fileEntries[i]);

                // FileInfo is used for both files and folders. Its Attributes work for either, and
                // Length is read only in the file branch.
                if ((((fl.Attributes & System.IO.FileAttributes.System) != System.IO.FileAttributes.System) &&
                     ((fl.Attributes & System.IO.FileAttributes.Temporary) != System.IO.FileAttributes.Temporary)))
                {
                    // check if the file is a folder...
                    if (((System.IO.Directory.Exists(fileEntries[i]))))
                    {
                        // Folders are recognised with Directory.Exists, and each one adds its own
                        // contents to the same running total.
                        this.GetDirectorySize(fileEntries[i], ref directorySize);
                    }
                    else
                    {
                        directorySize += fl.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Each call starts a fresh collection. The filter uses the same comma-separated, trimmed
        /// substring rules as GetDirectories.
        /// </summary>
        public static StringCollection GetFiles(String directory, String filter)
        {
            var test = new Directory();
            var fileList = new StringCollection();
            test.GetFilesRecursiv(directory, fileList, filter);
            return fileList;
        }

        public static StringCollection GetFiles(String directory)
        {
            var test = new Directory();
            var fileList = new StringCollection();
            test.GetFilesRecursiv(directory, fileList, null);
            return fileList;
        }

        /// <summary>
        /// Non-System folders are descended into. Every other entry, including a folder marked
        /// System, is treated as a file and listed when it matches.
        /// </summary>
        public void GetFilesRecursiv(String directory, StringCollection fileList, String filter)
        {
            foreach (var file in System.IO.Directory.GetFileSystemEntries(directory))
            {
                // Check if the file is a folder...
                if ((((File.GetAttributes(file) & FileAttributes.Directory) == FileAttributes.Directory) && (File.GetAttributes(file) & FileAttributes.System) != FileAttributes.System))
                {
                    // Folders themselves are never added, only what they contain.
                    this.GetFilesRecursiv(file, fileList, filter);
                }
                else
                {
                    // A null filter lists every file path at every depth.
                    if (filter == null)
                    {
                        fileList.Add(file);
                    }
                    else
                    {
                        // A file is added once for each filter part that matches its name, so
                        // overlapping parts can list one file several times.
                        var filters = filter.Split(',');
                        foreach (var f in filters.Where(f => !(Path.GetFileName(file).IndexOf(f.Trim('*', ' '), StringComparison.Ordinal) == -1)))
                        {
                            fileList.Add(file);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Path with the exact case, but in a case insensitive file system.
        /// Example: Opening "AS" instead of "As"
        /// </summary>
        /// <param name="path">An absolute path to a file or directory to be fixed</param>
        /// <returns></returns>
        public static string GetPathInCorrectCase(string path)
        {
            try
            {
                // Only the last segment has its case taken from the disk. The directory part is
                // kept exactly as passed in, because GetFileSystemEntries builds its results from
                // that string.
                var directory = Path.GetDirectoryName(path);
                var objectName = Path.GetFileName(path);
                var entries = System.IO.Directory.GetFileSystemEntries(directory);
                foreach (var entry in entries)
                {
                    // The first entry whose name matches while ignoring case is returned. Any
                    // exception, such as a missing directory, or a failure to match returns the
                    // path unchanged.
                    if (string.Compare(Path.GetFileName(entry), objectName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return entry;
                    }
                }
            }
            catch (Exception)
            {
            }

            return path;
        }

        /// <summary>
        /// This method reports whether none, some or all files below the directory are read-only.
        /// An empty directory reports None, because the count is zero.
        /// </summary>
        public static ReadOnlyStatus GetReadOnlyStatus(string directory)
        {
            var files = GetFiles(directory);
            var countReadOnli = from string file in files
                                where ((File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                select file;

            // The query is evaluated again for each Count call, so attributes are read once per
            // call.
            if (countReadOnli.Count() == 0) return ReadOnlyStatus.None;
            return (countReadOnli.Count() != files.Count) ? ReadOnlyStatus.Several : ReadOnlyStatus.All;
        }

        /// <summary>
        /// Converts a long file path to it's short-path version
        /// </summary>
        /// <param name="absolutePath">The long file path</param>
        /// <returns>The short file path</returns>
        public static String GetShortPathName(String absolutePath)
        {
            // Both pointers start as zero so the finally block frees only what was actually
            // allocated.
            var IntPtrLongString = IntPtr.Zero;
            var IntPtrShortString = IntPtr.Zero;

            try
            {
                IntPtrLongString = Marshal.StringToHGlobalAnsi(absolutePath);
                // The output buffer is allocated as a copy of the input, which gives it the
                // input's length plus the ANSI terminator.
                IntPtrShortString = Marshal.StringToHGlobalAnsi(absolutePath);

                // The native return value is ignored. The result is simply whatever text the
                // output buffer holds after the call, and the size passed is the input's character
                // count.
                GetShortPathName(IntPtrLongString, IntPtrShortString, absolutePath.Length);

                return Marshal.PtrToStringAnsi(IntPtrShortString);
            }
            catch (Exception)
            {
                // A null path throws at absolutePath.Length and ends here, so the method returns
                // null.
                return null;
            }
            finally
            {
                // Each buffer is freed separately, and only when it was allocated, whether the
                // method returned normally or through the catch.
                if (IntPtrLongString != IntPtr.Zero) Marshal.FreeHGlobal(IntPtrLongString);
                if (IntPtrShortString != IntPtr.Zero) Marshal.FreeHGlobal(IntPtrShortString);
            }
        }

        /// <summary>
        /// Gets a unique file name for a file in a System.Collections.Specialized.StringCollection
        /// </summary>
        /// <param name="filePath">The original file path</param>
        /// <param name="maxLenght">The maximum length of the file</param>
        /// <param name="forbiddenNames">Filenames that are not allowed for return.</param>
        /// <returns>A string with a filename that is unique in its directory</returns>
        public static String GetUniqueFileName(String filePath, Int32 maxLenght, StringCollection forbiddenNames)
        {
            // The base name is cut to maxLenght characters before any clash test. For example,
            // "LongName.st" with maxLenght 4 starts as "Long.st".
            var fl = new FileInfo(filePath);
            var fileName = fl.Name;
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            // A maxLenght of -1 disables every length rule in this method.
            if (maxLenght != -1 && fileNameWithoutExtension.Length > maxLenght)
            {
                fileName = fileNameWithoutExtension.Substring(0, maxLenght) + Path.GetExtension(filePath);
            }

            var extension = Path.GetExtension(fileName).ToLower();
            var directory = Path.GetDirectoryName(filePath);
            var extensionHasExceptional = Extensions2Check.Contains(extension);
            var newNbr = 1;
            var fileList = new ArrayList();

            try
            {
                // An empty directory part, or a folder that cannot be read, leaves the list empty.
                // The name then only has to avoid forbiddenNames.
                if (!string.IsNullOrEmpty(directory))
                {
                    fileList.AddRange(System.IO.Directory.GetFileSystemEntries(directory));
                }
            }
            catch
            {
            }

            // Entries are reduced to lowercased file names, and base names are kept for listed
            // extensions, as in Exists.
            var fileListWithoutExtension = new ArrayList(fileList.Count);
            for (var i = 0; i < fileList.Count; i++)
            {
                fileList[i] = Path.GetFileName(fileList[i].ToString().ToLower());
                var iExt = Path.GetExtension(fileList[i].ToString()).ToLower();
                if (Extensions2Check.Contains(iExt))
                {
                    fileListWithoutExtension.Add(Path.GetFileNameWithoutExtension(fileList[i].ToString().ToLower()));
                }
            }

            // The caller's collection is lowercased in place and stays that way after the call.
            if (forbiddenNames != null)
            {
                //Make sure all forbidden names are small letter.
                for (var i = 0; i < forbiddenNames.Count; i++)
                {
                    forbiddenNames[i] = forbiddenNames[i].ToLower();
                }
            }

            // The loop repeats until the candidate clashes with no entry, no forbidden name and,
            // for listed extensions, no existing base name. newNbr rises by one on each pass.
            while (fileList.Contains(fileName.ToLower()) || (forbiddenNames != null && forbiddenNames.Contains(fileName.ToLower())) || (extensionHasExceptional && fileListWithoutExtension.Contains(Path.GetFileNameWithoutExtension(fileName).ToLower())))
            {
                // Only one counter under 10.
                var exit = true;
                // This counts the decimal digits of newNbr by dividing by 10 until the value drops
                // below 1. For example, 9 gives 1 digit and 10 gives 2.
                float value = newNbr;
                var nbrOfdigits = 1;
                while (exit)
                {
                    value = value / 10;
                    if (value >= 1)
                    {
                        nbrOfdigits++;
                    }
                    else exit = false;
                }

                string newFileName;
                // Both branches strip the extension in the same way, and the lowercased extension
                // is added back when the candidate is rebuilt.
                if (extension == ".lby" || extension == ".prg" || extension == ".pkg" || extension == ".dob")
                {
                    //Remove extension from directory names
                    newFileName = Path.GetFileNameWithoutExtension(fileName);
                }
                else
                {
                    newFileName = Path.GetFileNameWithoutExtension(fileName);
                }

                var newNbrAsString = newNbr.ToString(CultureInfo.InvariantCulture);
                // The first pass strips any trailing digits and appends 1, so "Prg0.st" becomes
                // "Prg1.st" and "Main.st" becomes "Main1.st".
                if (newNbr == 1)
                {
                    // Delete number if already existing, e.g Prg0 => Prg + 1 = Prg1
                    var isDigit = true;
                    // The loop stops at the first non-digit from the end. A name made only of
                    // digits, such as "123", ends up empty and becomes "1".
                    while (isDigit && newFileName.Length > 0)
                    {
                        if (char.IsDigit(newFileName, newFileName.Length - 1))
                        {
                            newFileName = newFileName.Remove(newFileName.Length - 1, 1);
                        }
                        else isDigit = false;
                    }

                    // When the stripped name plus the digits is still below the limit, the digits
                    // are simply appended. The explicit newNbr++ is needed because continue skips
                    // the increment at the bottom of the loop.
                    if (maxLenght != -1 && (newFileName.Length + nbrOfdigits) < maxLenght)
                    {
                        fileName = newFileName + newNbrAsString + extension;
                        newNbr++;
                        continue;
                    }

                    // At or over the limit, the name is cut so that it plus the digits equals
                    // maxLenght. With maxLenght 4, "Prog" becomes "Pro1".
                    if (maxLenght != -1 && (newFileName.Length + nbrOfdigits) >= maxLenght)
                    {
                        fileName = newFileName.Substring(0, maxLenght - (nbrOfdigits)) + newNbrAsString + extension;
                        newNbr++;
                        continue;
                    }

                    // This point is reached only when maxLenght is -1. The bottom of the loop then
                    // increments newNbr.
                    fileName = newFileName + newNbrAsString + extension;
                }
                else
                {
                    // From the second pass on, the previous number is swapped for the next one.
                    // With "Main1" and newNbr 2, one digit is removed, giving "Main2".
                    var remCount = nbrOfdigits;
                    //Determine how many digits are needed to remove from the old name.
                    if (newNbrAsString.Length > ((newNbr) - 1).ToString(CultureInfo.InvariantCulture).Length)
                    {
                        // When the number gains a digit, from 9 to 10 for example, the old name
                        // holds one digit fewer, so one fewer is removed. "Main9" becomes "Main" +
                        // "10".
                        remCount = nbrOfdigits - 1;
                    }

                    // When there is no limit, or the name is shorter than the limit, the name
                    // grows as the number gains digits.
                    if (maxLenght == -1 || (newFileName.Length) < maxLenght)
                    {
                        fileName = newFileName.Remove(newFileName.Length - remCount, remCount) + newNbrAsString + extension;
                    }
                    else
                    {
                        // At the limit, as many characters as the new number has are removed, so
                        // the length stays the same. With maxLenght 4, "Pr9" gives way to "Pr10"?
                        // No: "Prg9" loses two characters and becomes "Pr10".
                        fileName = newFileName.Remove(newFileName.Length - (nbrOfdigits), nbrOfdigits) + newNbrAsString + extension;
                    }
                }

                newNbr++;
            }

            // The returned value is a file name, not a path, and its extension is lowercased once
            // any renumbering has taken place.
            return fileName;
        }

        /// <summary>
        /// This method returns true when the name without its extension, ignoring case, equals an
        /// entry of ReservedNames.txt or starts with the part of an entry before its "*". Any
        /// exception, such as a missing file, returns false.
        /// </summary>
        public static bool IsKeyWord(string name)
        {
            try
            {
                var fileName = Path.GetFileNameWithoutExtension(name).ToLower();

                // The file is read only once, on the first call. Later calls reuse reservedNames
                // until someone replaces it.
                if (reservedNames == null)
                {
                    reservedNames = new StringCollection();
                    // The StringBuilder is cut at the last separator of the startup path, so the
                    // file is looked up in the "As" folder under the startup folder's parent,
                    // which is the same base as AsInstallDirectory.
                    var sb = new StringBuilder(Application.StartupPath);
                    sb.Length = Application.StartupPath.LastIndexOf(Path.DirectorySeparatorChar);
                    sb.Append(@"\As\ReservedNames.txt");
                    var file = new StreamReader(sb.ToString());
                    string line;
                    while ((line = file.ReadLine()) != null)
                    {
                        reservedNames.Add(line);
                    }

                    file.Close();
                }

                // The first matching entry ends the search. Entry order only matters for speed,
                // since every match returns true.
                foreach (var item in reservedNames)
                {
                    // Only the text before the first "*" is used, so an entry "Tmp*" rejects
                    // "tmpvalue.st" as well as "Tmp".
                    if (item.IndexOf("*", StringComparison.Ordinal) != -1)
                    {
                        if (fileName.StartsWith((item.Substring(0, item.IndexOf("*", StringComparison.Ordinal)).ToLower())))
                        {
                            //if item is e.g. "Loop*" the name becomes "Loop" without "*"
                            return true;
                        }
                    }
                    else
                    {
                        if (fileName == item.ToLower())
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// This overload adds the device-name check only after every other rule has passed, and
        /// only when checkSystemReservedNames is set.
        /// </summary>
        public static Boolean IsNameValid(Category objectType, string name, int maxLength, Boolean checkAsReservedNames, Boolean checkSystemReservedNames)
        {
            var isValid = IsNameValid(objectType, name, maxLength, checkAsReservedNames);

            if (isValid)
            {
                if (checkSystemReservedNames)
                {
                    isValid = !IsSystemReservedName(name);
                }
            }

            return isValid;
        }

        /// <summary>
        /// This method stops at the first rule that fails and returns a bool. Unlike CheckName, it
        /// can also consult the native TrCheckModulName. Program, DataObject and Library are
        /// checked as Object after the Library digit rule, and any exception, including one for a
        /// null name, gives false.
        /// </summary>
        public static Boolean IsNameValid(Category objectType, string name, int maxLength, Boolean checkAsReservedNames)
        {
            try
            {
                // Only a leading space and "$" in Object names are rejected as first characters
                // here. The Package "-" rule from InvalidFirstPositionCharacters does not apply in
                // this path.
                if (name.StartsWith(" ")) return false; 
                var chars = name.ToCharArray();
                if (chars.Any(c => c < ' ')) return false;

                // Device names are always rejected here. For file categories, the base name is
                // tested too, so "aux.st" is rejected even without checkSystemReservedNames.
                if (IsSystemReservedName(name) || Path.HasExtension(name) && (objectType == Category.ConfigFile || objectType == Category.ASFile || objectType == Category.File) && IsSystemReservedName(Path.GetFileNameWithoutExtension(name)))
                {
                    return false;
                }

                #region TrueTime check name

                // The native check runs only when reserved-name checking is requested, and it is
                // case-insensitive because false is passed.
                if (checkAsReservedNames && TrCheckModulName(name, AsInstallDirectory, false) == 3)
                {
                    return false;
                }
                #endregion //TrueTime check name

                // For an empty Library name, name[0] throws, and the method returns false.
                if (objectType == Category.Library && char.IsDigit(name[0]))
                {
                    return false;
                }

                // The three object-like categories are merged so that they all go through the
                // Object branch below.
                if (objectType == Category.Program || objectType == Category.DataObject || objectType == Category.Library)
                {
                    objectType = Category.Object;
                }

                // These arrays are built on every call from the shared strings, so changing the
                // public strings takes effect immediately.
                var invalidObjectChars = InvalidObjectChars.ToCharArray();
                var invalidFileChars = NonSeperatedInvalidFileChars.ToCharArray();
                // Folder names must avoid both the platform's invalid path characters and
                // InvalidFolderChars, but they have no length limit.
                if (objectType == Category.Folder)
                {
                    if (name.IndexOfAny(Path.GetInvalidPathChars()) != -1 || name.IndexOfAny(InvalidFolderChars.ToCharArray()) != -1)
                    {
                        return false;
                    }
                }
                else if (objectType == Category.Package)
                {
                    if (name.IndexOfAny(InvalidPackageChars.ToCharArray()) != -1)
                    {
                        return false;
                    }
                }
                else if (objectType == Category.Object)
                {
                    //Invalid max. character length
                    if (maxLength != -1 && name.Length > maxLength)
                    {
                        // Object-like names count their full length.
                        return false;
                    }

                    //Invalid forbidden objects
                    if (name.IndexOfAny(invalidFileChars) != -1 || name.IndexOfAny(invalidObjectChars) != -1 || name.StartsWith("$"))
                    {
                        // Both sets reject the dot, so no object name may contain an extension.
                        return false;
                    }
                }
                else if (objectType == Category.ASFile || objectType == Category.File || objectType == Category.ConfigFile)
                {
                    //Invalid max. character length
                    if (maxLength != -1 && Path.GetFileNameWithoutExtension(name).Length > maxLength)
                    {
                        // For file categories, only the base name counts toward maxLength.
                        return false;
                    }

                    //Invalid forbidden objects
                    if (name.IndexOfAny(invalidFileChars) != -1 || Path.GetExtension(name) == ".prg" || Path.GetExtension(name) == ".pkg" || Path.GetExtension(name) == ".lby" || Path.GetExtension(name) == ".dob")
                    {
                        // These four extensions are compared case-sensitively, so ".PRG" is not
                        // rejected by this test.
                        return false;
                    }

                    // Spaces anywhere in the name are rejected for ASFile and ConfigFile, but not
                    // for File.
                    if (objectType == Category.ASFile || objectType == Category.ConfigFile)
                    {
                        if (name.IndexOf(" ", StringComparison.Ordinal) != -1)
                        {
                            return false;
                        }
                    }
                }

                // Categories with no branch of their own, such as None, pass once the shared
                // checks above have passed.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// This method returns true when the trimmed text is non-empty and contains only digits and
        /// punctuation. "1.5", "1,000" and "-5" pass, while "+5" fails because '+' is a symbol
        /// rather than punctuation, and whitespace inside the text also fails.
        /// </summary>
        public static Boolean IsNumberString(string str)
        {
            if (str == null) return false;
            str = str.Trim();
            return str != string.Empty && str.All(c =>char.IsDigit(c) || char.IsPunctuation(c));
        }

        /// <summary>
        /// The limit is counted in characters. A path of exactly 255 characters is not too long.
        /// </summary>
        public static Boolean IsPathTooLong(string path)
        {
            return path.Length > 255;
        }

        /// <summary>
        /// This method checks the file name and then every inner folder of a backslash-separated
        /// path. The first segment, such as "C:" or an empty string, is skipped, and so is the last
        /// segment, which was already checked as the file name.
        /// </summary>
        public static Boolean IsPathValid(Category objectType, string path)
        {
            try
            {
                // Only the base name is tested, without length or reserved-name checks. The
                // extension rules for file categories therefore never see the extension here.
                if (!IsNameValid(objectType, Path.GetFileNameWithoutExtension(path), -1, false))
                {
                    return false;
                }

                // Only backslashes split the path. A path using "/" is treated as one long file
                // name.
                var folders = path.Split('\\');

                //Check if all folders are allowed: Start at 1 because first is a "".
                for (int i = 1; i < folders.Length - 1; i++)
                {
                    // For "C:\A\B\f.st", the segments are "C:", "A", "B" and "f.st", and only "A"
                    // and "B" are checked as folders.
                    if (!IsNameValid(Category.Folder, folders[i], -1, false))
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The whole name must match a device name exactly, ignoring case. Extensions are not
        /// removed here.
        /// </summary>
        public static Boolean IsSystemReservedName(string name)
        {
            return InvalidNames.Any(systemName => name.ToLower() == systemName);
        }

        /// <summary>
        /// This static entry point creates an instance only to reach the recursive
        /// SetAttributesRecursiv.
        /// </summary>
        public static void SetAttributes(String directoryPath, FileAttributes attribute)
        {
            var dirInfo = new Directory();
            dirInfo.SetAttributesRecursiv(directoryPath, attribute);
        }

        /// <summary>
        /// This method applies the attribute to the path and then to everything beneath it,
        /// depth-first. Entries marked System, and their whole subtree, keep their attributes.
        /// </summary>
        public void SetAttributesRecursiv(String directoryPath, FileAttributes attribute)
        {
            // The System check comes first so that a System folder is neither changed nor
            // descended into.
            if ((File.GetAttributes(directoryPath) & FileAttributes.System) == FileAttributes.System)
            {
                return;
            }

            // The given attribute replaces all of the entry's attributes, not only one bit.
            File.SetAttributes(directoryPath, attribute);

            // The folder test is made after the set. With FileAttributes.Normal, as used by
            // Delete, folders are still recognised and descended into.
            if ((File.GetAttributes(directoryPath) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                var fileEntries = System.IO.Directory.GetFileSystemEntries(directoryPath);
                foreach (var item in fileEntries)
                {
                    this.SetAttributesRecursiv(item, attribute);
                } 
            }
            
        }

        /// <summary>
        /// The total starts at zero and is filled by GetDirectorySize, so it includes every file
        /// below the path except those marked System or Temporary.
        /// </summary>
        public static Int64 SizeOfDirectory(String path)
        {
            var di = new Directory();
            Int64 size = 0;
            di.GetDirectorySize(path, ref size);
            return size;
        }

        #endregion //Public

        #endregion //static

        #endregion //Methods
    }
}
