using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace VALVINOR.Core.Extensions
{
    /// <summary>
    ///   Provides static helper methods for File instances.
    /// </summary>
    public static class FileInfoExtensions
    {
        /// <summary>
        /// Gets the file size of this instance as format string. e.g. 1.27 GB
        /// </summary>
        /// <param name="instance">An instance of type <see cref="FileInfo" />.</param>
        /// <returns>Formatted file size.</returns>
        [Obsolete]
        public static String GetFormattedLength(this FileInfo instance)
        {
            // Delegates to FormatFileSize; for example, 1,363,148,800 bytes gives "1.27 GB".
            return FormatFileSize(instance.Length);
        }

        /// <summary>
        /// Gets the relative path relative to the source directory.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="FileInfo"/>.</param>
        /// <param name="relativePathSource">The relative path source as directory info.</param>
        /// <param name="canStartWithDotSlash">if set to <c>true</c> the relative path string will be prefixed with .\.</param>
        /// <returns>A string with the relative path.</returns>
        /// <example>How to use this method.<code language="cs">
        /// var instance = new System.IO.FileInfo(@"c:\temp\release\app\test.txt");
        /// var relativePathSource = new DirectoryInfo(@"c:\temp\project);
        /// var relativePath = instance.GetRelativePath(relativePathSource);
        /// </code> <code language="vbnet">
        /// Dim instance As New System.IO.FileInfo("c:\temp\release\app\test.txt");
        /// Dim relativePathSource As New DirectoryInfo("c:\temp\project);
        /// Dim relativePath As String = instance.GetRelativePath(relativePathSource);
        /// </code> The call of this method would result with the string "..\..\release\app\test.txt".</example>
        public static String GetRelativePath(this FileInfo instance, DirectoryInfo relativePathSource, Boolean canStartWithDotSlash = false)
        {
            // The prefix is used only when the file ends up below the source directory; ".." paths
            // never get it.
            var prefix = canStartWithDotSlash ? ".\\" : String.Empty;
            // If the directories of the source directory and the file directory
            // are equal.
            if (instance.DirectoryName.Equals(relativePathSource.FullName))
            {
                // This comparison is ordinal and case-sensitive, unlike the segment comparison
                // below. A difference only in case falls through to the general path, which gives
                // the same result.
                return $"{prefix}{instance.Name}";
            }

            // Split file directory name
            var fileTrimmed = instance.DirectoryName.TrimEnd('\\');
            // Splitting on backslash only means forward-slash paths are treated as a single
            // segment.
            var filePathArray = fileTrimmed.Split('\\');
            // Split source directory
            var sourceTrimmed = relativePathSource.FullName.TrimEnd('\\');
            var sourcePathArray = sourceTrimmed.Split('\\');

            // Determine common characters
            var same = "";
            // Only as many segments as the shorter path has are compared.
            var j = filePathArray.Length;
            if (sourcePathArray.Length < j)
            {
                j = sourcePathArray.Length;
            }
            var i = 0;
            for (i = 0; i < j; i++)
            {
                // Stops at the first segment that differs, ignoring case. "c:\temp\release" and
                // "c:\temp\project" share "c:\temp".
                if (!String.Equals(filePathArray[i], sourcePathArray[i], StringComparison.OrdinalIgnoreCase)) break;
                same += $"{filePathArray[i]}\\";
            }

            // Build relative path
            var relativePath = "";
            // An empty common part means, for example, different drives, and the result is then an
            // empty string.
            if (same.Length > 0)
            {
                // Remove common parts
                same = same.TrimEnd('\\');
                // The common part is cut off by length, which assumes the file path uses the same
                // separators as the compared segments.
                var file = instance.FullName.Substring(same.Length);
                file = file.TrimStart('\\');
                var source = relativePathSource.FullName.Substring(same.Length);
                source = source.TrimStart('\\');
                sourcePathArray = source.Split('\\');

                // Get ..'s for the steps in the directory path
                for (var k = 0; k < sourcePathArray.Length; k++)
                {
                    // Empty segments are skipped, so a trailing backslash does not add an extra
                    // "..".
                    if (sourcePathArray[k].Length > 0)
                    {
                        // One ".." per remaining source segment. For "project" that is "..\",
                        // which gives "..\release\app\test.txt".
                        relativePath += "..\\";
                    }
                }

                // If the source path is equal with the common path, there are no ..s
                if (same.Equals(relativePathSource.FullName, StringComparison.OrdinalIgnoreCase))
                {
                    // The source lies on the common path, so the file is below it and the ".."s
                    // are replaced by the optional prefix.
                    relativePath = prefix;
                }
                relativePath += file;
            }
            return relativePath;
        }

        /// <summary>
        /// Gets the name of the file without extension from the <see cref="FileInfo"/> instance.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="FileInfo" />.</param>
        /// <returns>A string with filename and without its extension.</returns>
        /// <example>How to use this method.
        /// <code language="cs">
        /// var fileInfo = new FileInfo(@"C:\temp\test.exe");
        /// var withoutExtension = fileInfo.GetNameWithoutExtension();
        /// </code>
        /// <code language="vbnet">
        /// Dim instance As New FileInfo(@"C:\temp\test.exe");
        /// Dim withoutExtension As String = instance.GetNameWithoutExtension();
        /// </code></example>
        [Obsolete]
        public static String GetNameWithoutExtension(this FileInfo instance)
        {
            // Extension includes the dot, so "test.exe" becomes "test". For a name without an
            // extension the whole name is returned.
            return instance.Name.Substring(0, instance.Name.Length - instance.Extension.Length);
        }

        /// <summary>
        /// Deletes the given file.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="FileInfo"/>.</param>
        /// <param name="ignoreFileAttributes">if set to <c>true</c> Deletion would ignore file attributes.</param>
        public static void Delete(this FileInfo instance, Boolean ignoreFileAttributes)
        {
            // Resetting to Normal clears ReadOnly, which would otherwise make Delete throw.
            if (ignoreFileAttributes)
            {
                // Remove all attributes from dir and subdir
                instance.Attributes = FileAttributes.Normal;
            }
            instance.Delete();
        }

        /// <summary>
        /// Renames this file using the given new file name.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="FileInfo"/>.</param>
        /// <param name="newFileName">The new file name.</param>
        /// <param name="overwriteExistingFile">if set to <c>true</c> will overwrites existing files with given name.</param>
        public static void Rename(this FileInfo instance, String newFileName, Boolean overwriteExistingFile)
        {
            if (newFileName.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(newFileName));
            }
            // Path.Combine returns newFileName as it stands if that name is rooted, so the file
            // may be moved out of its folder.
            var newPath = System.IO.Path.Combine(instance.DirectoryName, newFileName);
            if (File.Exists(newPath))
            {
                if (overwriteExistingFile)
                {
                    // The existing file is deleted before the move, because MoveTo fails on an
                    // existing target. If the move then fails, the deleted file is lost.
                    if (!String.Equals(System.IO.Path.GetFullPath(newPath), instance.FullName, StringComparison.Ordinal))
                    {
                        File.Delete(newPath);
                    }
                }
                else
                {
                    throw new InvalidOperationException("A file with the given name already exists");
                }
            }
            instance.MoveTo(newPath);
        }

        /// <summary>
        /// Reads the Files content and returns a memory buffer stream.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="FileInfo" />.</param>
        /// <returns>A <see cref="MemoryStream"/>.</returns>
        public static MemoryStream GetMemoryStream(this FileInfo instance)
        {
            // A missing file gives null rather than an exception, so callers must check the
            // result.
            if (!instance.Exists)
            {
                return null;
            }
            // FileShare.ReadWrite lets the read go ahead while other processes hold the file open
            // for writing.
            using (var fileStream = instance.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var buffer = new Byte[fileStream.Length];
                // A single Read call is relied on to fill the whole buffer. Its return value is
                // ignored.
                fileStream.Read(buffer, 0, buffer.Length);
                return new MemoryStream(buffer);
            }
        }

        /// <summary>
        /// Gets the memory streams.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="FileInfo" />.</param>
        /// <returns>
        /// A list of <see cref="MemoryStream" /> and <see cref="FileInfo" />.
        /// </returns>
        public static Dictionary<FileInfo, MemoryStream> GetMemoryStreams(this FileInfo[] instance)
        {
            // Returns an empty dictionary, never null, for a null or empty array.
            var memoryStreamList = new Dictionary<FileInfo, MemoryStream>();
            if (instance.IsNullOrEmpty())
            {
                return memoryStreamList;
            }
            Object lockObj = new object();

            // Files are read in parallel. A file that does not exist stores a null value.
            instance.AsParallel().ForAll(fileInfo =>
            {
                var memoryStream = fileInfo.GetMemoryStream();
                lock (lockObj)
                {
                    // Dictionary is not thread-safe, so writes go through the lock. A FileInfo
                    // repeated in the array makes Add throw.
                    memoryStreamList.Add(fileInfo, memoryStream);
                }
            });

            return memoryStreamList;
        }

        /// <summary>
        /// Formats the file size in a human readable format.
        /// </summary>
        /// <param name="size">The file size.</param>
        /// <returns>A human readable format about the given file size.</returns>
        public static String FormatFileSize(Int64 size)
        {
            // The list stops at EB; Int64.MaxValue is about 8 EB, so count never runs past the
            // end.
            String[] sizes = {"bytes", "KB", "MB", "GB", "TB", "PB", "EB" };
            var currentSize = (Decimal)size;
            var count = 0;
            for (; count < sizes.Length; count++)
            {
                if (currentSize < (Decimal)1024)
                {
                    break;
                }
                // 1536 bytes become 1.5, so the result is "1.5 KB". The loop stops as soon as the
                // value drops below 1024.
                currentSize = Decimal.Divide(currentSize, (Decimal)1024);
            }
            // "0.##" keeps at most two decimals and drops trailing zeros.
            return $"{currentSize:0.##} {sizes[count]}";
        }

        /// <summary>
        /// Determines whether the specified <see cref="FileInfo"/> is locked.
        /// </summary>
        /// <param name="instance">An instance of <see cref="FileInfo" />.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="FileInfo" /> is locked; otherwise, <c>false</c>.
        /// </returns>
        public static Boolean IsLocked(this FileInfo instance)
        {
            // These are Win32 error codes, compared against the low 16 bits of the HRESULT.
            Int32 HR_SHARING_VIOLATION = 0x20;
            Int32 HR_LOCK_VIOLATION = 0x21;

            try
            {
                // Try to fail to open the file with no sharing (FileShare.None)
                using (instance.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                { }
            }
            catch (Exception exception)
            {
                // The mask keeps only the low word of the HRESULT, which holds the Win32 code.
                int hr = Marshal.GetHRForException(exception) & ((1 << 16) - 1);
                // Any other failure, such as a missing file or access denied, is reported as not
                // locked.
                return hr == HR_SHARING_VIOLATION || hr == HR_LOCK_VIOLATION;
            }
            return false;
        }

        /// <summary>
        /// Removes the file attribute.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="fileAttribute">The file attribute.</param>
        public static void RemoveFileAttribute(this FileInfo instance, FileAttributes fileAttribute)
        {
            // A null or missing file is ignored without any error.
            if (instance == null || !instance.Exists)
            {
                return;
            }
            try
            {
                var attributes = instance.Attributes;  
                // XOR only clears the bit because this check has confirmed it is set; without the
                // check it would set the bit.
                if ((attributes & fileAttribute) == fileAttribute)
                {
                    // Remove the flag, by using XOr.
                    attributes = attributes ^ fileAttribute;
                    instance.Attributes = attributes;
                }
            }
            catch
            {
            }
        }
    }
}
