using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;

namespace VALVINOR.Core.Extensions
{
    /// <summary>
    /// Provides static helper methods for DirectoryInfo instances.
    /// </summary>
    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// Sets the <see cref="FileAttributes"/> for this <see cref="DirectoryInfo"/>.
        /// If the "File" Attribute <see cref="FileAttributes.ReadOnly"/> will be added.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo"/>.</param>
        /// <param name="attributes">The attributes flags.</param>
        /// <param name="recursive">if set to <c>true</c> the attributes are set recursively.</param>
        /// <example>Example of using this method.
        /// <code language="cs">
        /// instance.SetAttributes(FileAttributes.ReadOnly, false); // ReadOnly
        /// instance.SetAttributes(FileAttributes.ReadOnly, false); // ReadOnly | Hidden
        /// instance.SetAttributes(FileAttributes.Normal, false);   // Normal
        /// </code>
        /// </example>
        public static void SetAttributes(this DirectoryInfo instance, FileAttributes attributes, Boolean recursive)
        {
            // System files are skipped at every depth, so a recursive call never touches them.
            var files = instance.EnumerateFiles("*.*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                                .Where(item => (item.Attributes & FileAttributes.System) != FileAttributes.System);

            // Files that already carry every requested bit are filtered out, so rerunning the
            // method leaves them untouched.
            var query = from file in files
                        where  ((file.Attributes & attributes) != attributes)
                        select file;

            // Each file's attributes are written on its own thread. No shared state is written, so
            // the order of the updates does not matter.
            Parallel.ForEach(query, (fsInfo) =>
            {
                // Add readonly to existing attributes, otherwise replace existing attributes
                if (attributes == FileAttributes.ReadOnly)
                {
                    // For ReadOnly the bit is OR-ed in, so Hidden | Archive becomes ReadOnly |
                    // Hidden | Archive.
                    fsInfo.Attributes = attributes | fsInfo.Attributes;
                }
                else
                {
                    // Any other value replaces the existing bits, so Normal on a ReadOnly | Archive
                    // file gives Normal.
                    fsInfo.Attributes = attributes;
                }
            });
        }

        /// <summary>
        /// Copies the content of this <see cref="DirectoryInfo"/> to the 
        /// destination directory.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo"/>.</param>
        /// <param name="destDirectoryName">The name to copy the directory to.</param>
        /// <param name="recursive">Determines if child directories are copied recursively.</param>
        /// <param name="overwrite">if set to <c>true</c> overwrites a file if already exists.</param>
        /// <example>How to use this method.
        /// <code language="cs">
        /// var directory = new DirectoryInfo(@"C:\Temp");
        /// directory.CopyTo(@"D:\CopyOfTemp", true, true);
        /// </code>
        /// <code language="vbnet">
        /// Dim directory As New DirectoryInfo("C:\Temp")
        /// directory.CopyTo("D:\CopyOfTemp", True, True)
        /// </code>
        /// </example>
        public static void CopyTo(this DirectoryInfo instance, String destDirectoryName, Boolean recursive, Boolean overwrite)
        {
            // Rejects both null and empty names, and reports both as ArgumentNullException.
            if (destDirectoryName.IsNullOrEmpty())
            {
                throw new ArgumentNullException("destDirectoryName");
            }
            // Only the immediate children are read here; deeper levels are reached by the
            // recursive call below.
            var items = instance.GetFileSystemInfos();
            // System entries are never copied, whether they are files or folders.
            var query = from f in items where (f.Attributes & FileAttributes.System) != FileAttributes.System select f;
            foreach (var fsItem in query)
            {
                
                // When recursive is false, subfolders match neither branch and are skipped, and
                // only the top-level files are copied.
                if (fsItem is DirectoryInfo && recursive != false)
                {
                    // Copy the Directory recursively
                    String tPath = System.IO.Path.Combine(destDirectoryName, fsItem.Name);
                    // The folder is created before the recursion, so an empty source subfolder
                    // still appears at the destination.
                    Directory.CreateDirectory(tPath);
                    // Deeper levels always recurse, because the flag has already been checked at
                    // the top.
                    CopyTo(((DirectoryInfo)fsItem), tPath, true, overwrite);
                }
                else if (fsItem is FileInfo)
                {
                    // The target directory must exists
                    Directory.CreateDirectory(destDirectoryName);
                    // Path.Combine is used here, so a rooted fsItem.Name would replace the
                    // destination; directory names from GetFileSystemInfos are never rooted.
                    var destFileName = System.IO.Path.Combine(destDirectoryName, fsItem.Name);

                    // If target exists and readonly reset attributes
                    if (overwrite && File.Exists(destFileName))
                    {
                        // This clears ReadOnly on the existing target, which would otherwise make
                        // the overwriting copy fail.
                        File.SetAttributes(destFileName, FileAttributes.Normal);
                    }
                    ((FileInfo)fsItem).CopyTo(destFileName, overwrite);
                }  
            } 
        }



        /// <summary>
        /// Behaves like the CopyTo-Method, but will merge two directories.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo"/>.</param>
        /// <param name="destDirectoryName">The destination directory.</param>
        /// <param name="mode">The mode how to merge.</param>
        /// <param name="recursive">Determines if child directories are copied recursively.</param>
        /// <example>How to use this method.
        /// <code language="cs">
        /// var directory = new DirectoryInfo(@"C:\Temp");
        /// directory.MergeTo(@"D:\CopyOfTemp", true, DirectoryMerge.DeleteFileSingles);
        /// </code>
        /// <code language="vbnet">
        /// Dim directory As New DirectoryInfo("C:\Temp")
        /// directory.MergeTo("D:\CopyOfTemp", True, DirectoryMerge.DeleteFileSingles)
        /// </code>
        /// </example>
        public static void MergeTo(this DirectoryInfo instance, String destDirectoryName, Boolean recursive, DirectoryMerge mode)
        {
            // Same argument rule as CopyTo: null and empty both throw ArgumentNullException.
            if (destDirectoryName.IsNullOrEmpty())
            {
                throw new ArgumentNullException("destDirectoryName");
            }
            var items = instance.GetFileSystemInfos();
            // System entries are excluded from the merge at every level.
            var query = from f in items where (f.Attributes & FileAttributes.System) != FileAttributes.System select f;
            foreach (var fsItem in query)
            {
                // Unlike CopyTo, no directory is created for a subfolder here. The target folder
                // only appears once a file inside it is copied, so empty source folders are not
                // reproduced.
                if (fsItem is DirectoryInfo && recursive != false)
                {
                    // Copy the Directory recursively
                    MergeTo((DirectoryInfo)fsItem, destDirectoryName + "\\" + fsItem.Name, true, mode);
                }
                else if (fsItem is FileInfo)
                {
                    // The target directory must exists
                    Directory.CreateDirectory(destDirectoryName);
                    // Paths are joined with a hard-coded backslash, so a destination that ends in
                    // a backslash produces a double separator.
                    var destFile = new FileInfo(destDirectoryName + "\\" + fsItem.Name);

                    // source time must be newer as destination
                    switch (mode)
                    {
                        // The switch decides for each file whether to skip it ("continue") or to
                        // fall through to the copy below.
                        case DirectoryMerge.Nothing:
                            if (destFile.Exists)
                            {
                                // Existing targets are never replaced in this mode, and the copy
                                // below runs with overwrite set to false.
                                continue;   
                            }
                            break;
                        case DirectoryMerge.All:
                            if (destFile.Exists)
                            {
                                // ReadOnly is cleared so the forced overwrite below can succeed.
                                destFile.Attributes = FileAttributes.Normal;
                            }
                            break;
                        case DirectoryMerge.OnlyOlder:
                            if (destFile.Exists)
                            {
                                // Copies only when the destination is strictly older. Equal
                                // timestamps are skipped.
                                if (destFile.LastWriteTime < fsItem.LastWriteTime)
                                {
                                    destFile.Attributes = FileAttributes.Normal;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            break;
                        case DirectoryMerge.OnlyNewer:
                            if (destFile.Exists)
                            {
                                // Copies only when the destination is strictly newer than the
                                // source, which puts the older source content back.
                                if (destFile.LastWriteTime > fsItem.LastWriteTime)
                                {
                                    destFile.Attributes = FileAttributes.Normal;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            break;
                        // DeleteFileSingles and DeleteDirectorySingles reach this branch. They
                        // copy with overwrite set to true and do not clear ReadOnly, so a
                        // read-only target makes CopyTo throw.
                        default:
                            break;
                    }

                    ((FileInfo)fsItem).CopyTo(destDirectoryName + "\\" + fsItem.Name, (mode != DirectoryMerge.Nothing));
                }
            }
        }

        /// <summary>
        /// Renames this directory using the given new directory name.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo"/>.</param>
        /// <param name="newDirectoryName">The new directory name.</param>
        /// <example>How to use this method.
        /// <code language="cs">
        /// var directory = new DirectoryInfo(@"C:\Temp");
        /// directory.Rename("NewTempDirectory");
        /// </code>
        /// <code language="vbnet">
        /// Dim directory As New DirectoryInfo("C:\Temp")
        /// Directory.Rename("NewTempDirectory")
        /// </code>
        /// </example>
        public static void Rename(this DirectoryInfo instance, String newDirectoryName)
        {
            // Null and empty names throw. Any other string, including one that holds separators,
            // is appended as given.
            if (newDirectoryName.IsNullOrEmpty())
            {
                throw new ArgumentNullException("newDirectoryName");
            }
            // A root directory has no parent and is left as it is, without any error.
            if (instance.Parent == null)
            {
                return;
            }
            var newDirectoryPath = instance.Parent.FullName + "\\" + newDirectoryName;
            // MoveTo also updates instance, so afterwards it refers to the renamed path.
            instance.MoveTo(newDirectoryPath);
        }

        /// <summary>
        /// Deletes an entire Directoy an its subdirectories.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo"/>.</param>
        /// <param name="recursive">Determines if child directories are deleted recursively.</param>
        /// <param name="ignoreFileAttributes">if set to <c>true</c> Deletion would ignore file attributes.</param>
        /// <example>How to use this method.
        /// <code language="cs">
        /// var directory = new DirectoryInfo(@"C:\Temp");
        /// directory.Delete(true, true);
        /// </code>
        /// <code language="vbnet">
        /// Dim directory As New DirectoryInfo("C:\Temp")
        /// directory.Delete(True, True)
        /// </code>
        /// </example>
        public static void Delete(this DirectoryInfo instance, Boolean recursive, Boolean ignoreFileAttributes)
        {
            // All files below are first reset, so that ReadOnly does not block Delete(true).
            // System files are not reset by SetAttributes.
            if (ignoreFileAttributes)
            {
                // Remove all attributes from dir and subdir
                instance.SetAttributes(FileAttributes.Normal, true);
            }
            // The delete is recursive only when the recursive parameter asks for it.
            instance.Delete(recursive);
        }

        /// <summary>
        /// Returns an array of <see cref="FileInfo"/> with the given search patterns.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo" />.</param>
        /// <param name="searchPatterns">The search patterns.</param>
        /// <param name="searchOption">The search option.</param>
        /// <returns>An array of Type <see cref="FileInfo"/>.</returns>
        /// <example>How to use this method.
        /// <code language="cs">
        /// var directory = new DirectoryInfo(@"C:\Temp");
        /// directory.GetFiles(@"*.png", @"*.c");
        /// </code>
        /// <code language="vbnet">
        /// Dim directory As New DirectoryInfo(@"C:\Temp")
        /// directory.GetFiles(@"*.png", @"*.c")
        /// </code>
        /// </example>
        public static FileInfo[] GetFiles(this DirectoryInfo instance, String[] searchPatterns, SearchOption searchOption)
        {
            // Results are appended pattern by pattern. A file that matches several patterns
            // appears once for each pattern, and the list is never deduplicated.
            var files = new List<FileInfo>();
            foreach (var searchPattern in searchPatterns)
            {
                files.AddRange(instance.GetFiles(searchPattern, searchOption));
            }
            return files.ToArray();
        }

        /// <summary>
        /// Returns an array of <see cref="FileSystemInfo"/> with the given searchpatterns.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo" />.</param>
        /// <param name="searchPatterns">The search patterns.</param>
        /// <param name="searchOption">The search option.</param>
        /// <returns>An array of Type <see cref="FileSystemInfo"/>.</returns>
        public static FileSystemInfo[] GetFileSystemInfos(this DirectoryInfo instance, String[] searchPatterns, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // As in GetFiles, overlapping patterns produce duplicate entries. An empty pattern
            // array returns an empty array.
            var infos = new List<FileSystemInfo>();
            foreach (var searchPattern in searchPatterns)
            {
                infos.AddRange(instance.GetFileSystemInfos(searchPattern, searchOption));
            }
            return infos.ToArray();
        }

        /// <summary>
        /// Deletes the <see cref="FileInfo"/>s matching the given search criteria.
        /// This extension method uses the extension method for the <see cref="FileInfo"/> instances,
        /// to delete the files. So this method just delete files and as well readonly or temporarily files.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo"/>.</param>
        /// <param name="searchPattern">The search pattern to search for.</param>
        /// <param name="searchOption">The search option.</param>
        /// <param name="ignoreFileAttributes">if set to <c>true</c> Deletion would ignore file attributes.</param>
        /// <param name="ignoreHiddenFiles">if set to <c>true</c> ignores hidden files.</param>
        /// <param name="ignoreSystemFiles">if set to <c>true</c> [ignore system files].</param>
        public static void DeleteFiles(this DirectoryInfo instance, String searchPattern = "*.*",
            SearchOption searchOption = SearchOption.AllDirectories, Boolean ignoreFileAttributes = true,
            Boolean ignoreHiddenFiles = true, Boolean ignoreSystemFiles = true)
        {
            // All matches are collected before any file is deleted, so deletions do not disturb
            // the enumeration.
            var fileInfoArray = instance.GetFiles(searchPattern, searchOption);
            foreach (var fileInfo in fileInfoArray)
            {
                if (ignoreHiddenFiles && ((fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden))
                {
                    continue;
                }
                if (ignoreSystemFiles && ((fileInfo.Attributes & FileAttributes.System) == FileAttributes.System))
                {
                    continue;
                }
                // This calls the FileInfo.Delete(Boolean) extension, which resets the attributes
                // to Normal first when the flag is true.
                fileInfo.Delete(ignoreFileAttributes);
            }
        }

        /// <summary>
        /// Returns an enumerable collection of <see cref="DirectoryInfo"/> instances
        /// that match a search pattern and search option.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo" />.</param>
        /// <param name="searchPatternArray">The search pattern array.</param>
        /// <param name="searchOption"> A <see cref="SearchOption"/> value that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories.
        ///  </param>
        /// <returns>An typed list with type <see cref="DirectoryInfo"/></returns>
        public static IEnumerable<DirectoryInfo> EnumerateDirectories(this DirectoryInfo instance,
            String[] searchPatternArray, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // Each pattern is fully enumerated into the list, so this method reads the file system
            // eagerly rather than lazily, and overlaps are duplicated.
            var directoryInfoList = new List<DirectoryInfo>();
            foreach (String pattern in searchPatternArray)
            {
                directoryInfoList.AddRange(instance.EnumerateDirectories(pattern, searchOption));
            }
            return directoryInfoList;
        }

        /// <summary>
        /// Enumerates the files of this directory of this directory with type <see cref="FileInfo"/>
        /// matching the given search patterns and search option.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo" />.</param>
        /// <param name="searchPatternArray">The search pattern array.</param>
        /// <param name="searchOption">A <see cref="SearchOption"/> value that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories.
        ///  </param>
        /// <returns>An enumerable typed list of <see cref="FileInfo"/></returns>
        /// <example>How to use this method.
        /// <code language="cs">
        /// var directory = new DirectoryInfo(@"C:\temp");
        /// directory.EnumerateFiles(new String[] { ".tiff", ".tif" },
        ///                          SearchOption.AllDirectories);
        /// </code>
        /// <code language="vbnet">
        /// Dim directory As New DirectoryInfo(@"C:\temp")
        /// directory.EnumerateFiles({".tiff", ".tif"}, _
        ///                          SearchOption.AllDirectories)
        /// </code>
        /// </example>
        public static IEnumerable<FileInfo> EnumerateFiles(this DirectoryInfo instance,
            String[] searchPatternArray, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // Eager enumeration across all patterns; a file matching two patterns is listed twice.
            var fileInfoList = new List<FileInfo>();
            foreach (String pattern in searchPatternArray)
            {
                fileInfoList.AddRange(instance.EnumerateFiles(pattern, searchOption));
            }
            return fileInfoList;
        }

        /// <summary>
        /// Returns an enumerable typed list of <see cref="FileSystemInfo"/> based on
        /// the search pattern array.
        /// </summary>
        /// <param name="instance">An instance of the type <see cref="DirectoryInfo" />.</param>
        /// <param name="searchPatternArray">An array of string as search patterns.</param>
        /// <param name="searchOption">A <see cref="SearchOption"/> value that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories.
        ///  </param>
        /// <returns>An typed list that contains entries of the type <see cref="FileSystemInfo"/></returns>
        public static IEnumerable<FileSystemInfo> EnumerateFileSystemInfos(this DirectoryInfo instance,
            String[] searchPatternArray, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            // The results are built eagerly, and entries are repeated once per matching pattern.
            var fileSystemInfoList = new List<FileSystemInfo>();
            foreach (String pattern in searchPatternArray)
            {
                fileSystemInfoList.AddRange(instance.EnumerateFileSystemInfos(pattern, searchOption));
            }
            return fileSystemInfoList;
        }

        /// <summary>
        /// Gets all <see cref="FileInfo"/>s that are currently unavailable.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="DirectoryInfo" />.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <param name="searchOption">A <see cref="SearchOption"/> value that specifies whether the search operation
        /// should include only the current directory or should include all subdirectories.
        ///  </param>
        /// <returns>A list of <see cref="FileInfo"/>s</returns>
        public static List<FileInfo> GetLockedFiles(this DirectoryInfo instance,
            String searchPattern = "*.*",
            SearchOption searchOption = SearchOption.AllDirectories)
        {
            // Every file is opened exclusively by IsLocked, so the cost grows with the number of
            // files.
            var fileInfoCollection = instance.EnumerateFiles(searchPattern, searchOption);
            // ToList forces the whole enumeration, so each file is checked exactly once at call
            // time.
            return (from f in fileInfoCollection where f.IsLocked() select f).ToList();
        }

        /// <summary>
        /// Enumeration of Directory merge options.
        /// </summary>
        public enum DirectoryMerge
        {
            /// <summary>
            /// Overwrite all top level objects.
            /// </summary>
            All,
            /// <summary>
            /// only add non existing objects.
            /// </summary>
            Nothing,
            /// <summary>
            /// Overwrite those objects in the destination directory that are older
            /// than the source objects in the source directory.
            /// </summary>
            OnlyOlder,
            /// <summary>
            /// Overwrite those objects in the destination directory that are newer
            /// than the source objects in the source directory.
            /// </summary>
            OnlyNewer,
            /// <summary>
            /// Deletes files that exist in the destination and not in the source directory.
            /// </summary>
            DeleteFileSingles,
            /// <summary>
            /// Deletes directories that exist in the destination and not in the source directory.
            /// </summary>
            DeleteDirectorySingles
        }
    }
}
