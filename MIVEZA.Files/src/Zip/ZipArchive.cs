/*
 * Gathers files into a list of entries, writes them into a zip archive with SharpZipLib, and
 * extracts archives back to disk, reporting progress through ProgressChanged. AddEntry and
 * AddIgnoreEntry fill two separate lists, and the ignore list is applied only when the lists are
 * read: in UncompressedSize, in FilePaths and while Compress writes. So files can be ignored
 * before or after they are added, as long as it happens before Compress. Compress and Decompress
 * each start a fresh ErrorMessages collection, which callers read after the call. Decompress loops
 * over the archive again whenever a password error makes it prompt the user for a new password.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace MIVEZA.Files.Zip
{
    public class ZipArchive
    {
        /// <summary>
        /// Pool of worker threads used by GetAvailableThread; Compress polls it and waits until
        /// none is in the Running state.
        /// </summary>
        private readonly List<Thread> _zipThreadList = new List<Thread>();
        /// <summary>
        /// Entries in the order they were added; it stays null until the first AddEntry call, and
        /// the members below treat null as empty.
        /// </summary>
        private List<ZipEntry> _entryList;
        /// <summary>
        /// Files to be left out; they are matched against entries by full path, ignoring case.
        /// </summary>
        private List<FileInfo> _ignoreEntryList;

        public long UncompressedSize
        {
            get
            {
                // Example: three added files of 100, 200 and 50 bytes, with the 200-byte one
                // ignored, give 150. Only FileInfo entries add to the sum.
                if (_entryList == null) return 0;
                return _entryList.Where(item => _ignoreEntryList == null || !_ignoreEntryList.Any(ignoreItem => ignoreItem.FullName.Equals(item.FileSystemInfo.FullName, StringComparison.OrdinalIgnoreCase)))
                                 .Where(item => item.FileSystemInfo is FileInfo)
                                 .Select(item => ((FileInfo)item.FileSystemInfo).Length)
                                 .Sum();
            }
        }

        public Collection<string> ErrorMessages { get; internal set; }

        public event ProgressChangedEventHandler ProgressChanged;
        private void RaiseProgressChangedEvent(ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, e);
        }

        #region Add_Files

        /// <summary>
        /// Refresh is needed so that Exists reflects the disk now and not a cached state. A
        /// directory that does not exist, or any other FileSystemInfo kind, adds nothing. A single
        /// FileInfo is added even if the file is missing.
        /// </summary>
        public void AddIgnoreEntry(FileSystemInfo fsInfo, Boolean recursive)
        {
            fsInfo.Refresh();
            FileInfo[] files;
            if (fsInfo is DirectoryInfo && fsInfo.Exists)
                files = ((DirectoryInfo)fsInfo).GetFiles("*.*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            else if (fsInfo is FileInfo)
                files = new[]{fsInfo as FileInfo};
            else return;
            if (_ignoreEntryList == null)
                _ignoreEntryList = new List<FileInfo>();
            _ignoreEntryList.AddRange(files);
        }

        public void AddIgnoreEntry(string pathOrFolder, Boolean recursive)
        {
            // File.GetAttributes throws if the path does not exist, so a missing path fails here
            // instead of being added.
            Boolean isDirectory = (File.GetAttributes(pathOrFolder) & FileAttributes.Directory) == FileAttributes.Directory;
            FileSystemInfo fsInfo;
            if (isDirectory)
                fsInfo = new DirectoryInfo(pathOrFolder);
            else
                fsInfo = new FileInfo(pathOrFolder);

            FileInfo[] files;
            if (isDirectory)
                files = fsInfo.Exists ? ((DirectoryInfo)fsInfo).GetFiles("*.*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly) : new FileInfo[0];
            else
                files = new[] { fsInfo as FileInfo };
            if (_ignoreEntryList == null)
                _ignoreEntryList = new List<FileInfo>();
            _ignoreEntryList.AddRange(files);
        }

        public void AddEntry(String pathOrFolder, string rootFolder)
        {
            AddEntry(pathOrFolder, false, null, false, rootFolder);
        }

        public void AddEntry(String pathOrFolder, string rootFolder, Boolean recursive)
        {
            AddEntry(pathOrFolder, recursive, null, false, rootFolder);
        }

        /// <summary>
        /// Expands a folder into its files, either the top level only or all subfolders. Files
        /// already in the list are skipped. Entry names are made relative to rootFolder by the
        /// ZipEntry constructor.
        /// </summary>
        public void AddEntry(String pathOrFolder, Boolean recursive, String comment, Boolean commentRecursive, string rootFolder)
        {
            Boolean isDirectory = (File.GetAttributes(pathOrFolder) & FileAttributes.Directory) == FileAttributes.Directory;
            FileSystemInfo fsInfo;
            if (isDirectory)
                fsInfo = new DirectoryInfo(pathOrFolder);
            else
                fsInfo = new FileInfo(pathOrFolder);
            var rootInfo = new DirectoryInfo(rootFolder);

            FileInfo[] files;
            if (isDirectory)
                files = fsInfo.Exists ? ((DirectoryInfo)fsInfo).GetFiles("*.*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly) : new FileInfo[0];
            else
                files = new[]{fsInfo as FileInfo};
            if (_entryList == null)
                _entryList = new List<ZipEntry>();
            for (Int32 i = 0; i < files.Length; i++)
            {
                //If the entry is already in the ziplist don't add it again.
                if (!AlreadyAdded(files[i].FullName))
                {
                    // For i == 0 the comment is used when it is non-empty. For later files it is
                    // used only when commentRecursive is true. Example: three files with comment
                    // "x" and commentRecursive false give "x", null, null. Note that i indexes the
                    // files array, so the first file is treated this way even if it was skipped as
                    // a duplicate.
                    var entry = new ZipEntry(files[i], rootInfo, i == 0 && !String.IsNullOrEmpty(comment) ? comment : i > 0 && !commentRecursive.Equals(false) ? comment : null);
                    _entryList.Add(entry);
                }
            }
        }

        /// <summary>
        /// List.Remove uses ordinal, case-sensitive equality and drops only the first match, so an
        /// ignored path removes one entry whose text equals its FullName exactly.
        /// </summary>
        public ReadOnlyCollection<string> FilePaths
        {
            get
            {
                var stringList = new List<string>();
                if (_entryList == null) return stringList.AsReadOnly();
                stringList.AddRange(_entryList.Select(t => t.Path));
                if (_ignoreEntryList != null)
                    foreach (var fileInfo in _ignoreEntryList)
                    {
                        stringList.Remove(fileInfo.FullName);
                    }
            return stringList.AsReadOnly();
            }
        }

        /// <summary>
        /// The comparison ignores case, so C:\A.txt and c:\a.txt count as the same file.
        /// </summary>
        private Boolean AlreadyAdded(String pathOrFolder)
        {
            return _entryList.Any(t => t.Path.Equals(pathOrFolder, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
        #region Zip_&_Unzip_Functions

        /// <returns><c>True</c> if none error was occurred.</returns>
        public Boolean Compress(String zipFilePath, String comment, Int32 compressionLevel, String password, Boolean overwrite)
        {
            try
            {
                // An empty or never-filled entry list returns false before ErrorMessages is reset
                // or any progress is raised.
                if (_entryList == null || _entryList.Count == 0)
                    return false;

                ErrorMessages = new Collection<String>();
                RaiseProgressChangedEvent(new ZipProgressChangedEventArgs(0, ZipResources.Compressing_Start));
                // Without overwrite, Create truncates an existing file before writing.
                if (overwrite && File.Exists(zipFilePath))
                {
                    File.Delete(zipFilePath);
                }

                var stopwatch = new Stopwatch();
                stopwatch.Start();
                using (var fileStream = File.Open(zipFilePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    var zipOutPut = new ZipOutputStream(fileStream);
                    // A null password keeps the stream's current password setting, and an empty
                    // comment leaves the archive comment unset.
                    zipOutPut.Password = password ?? zipOutPut.Password;
                    if (!String.IsNullOrEmpty(comment))
                        zipOutPut.SetComment(comment);
                    zipOutPut.SetLevel(compressionLevel);
                    // Progress is reported before each entry is written, so four entries report 0,
                    // 25, 50 and 75, and the final event reports 100.
                    var progressStep = 100.0 / _entryList.Count;
                    int i = 0;
                    foreach (var entry in _entryList)
                    {
                        RaiseProgressChangedEvent(new ZipProgressChangedEventArgs((int)Math.Round(progressStep * i++, 0, MidpointRounding.AwayFromZero),
                            String.Format(CultureInfo.CurrentUICulture, ZipResources.Compressing_Entry, entry.Path)));
                        if (entry.Entry != null)
                        {
                            // Ignored files still count toward progressStep, so the progress
                            // values step over them.
                            if (_ignoreEntryList != null && _ignoreEntryList.Any(item => item.FullName.Equals(entry.FileSystemInfo.FullName, StringComparison.OrdinalIgnoreCase)))
                                continue;
                            WriteZipEntry(zipOutPut, entry);
                        }
                    }

                    // Polls every 100 ms until no thread in the pool reports Running.
                    while (_zipThreadList.Any(thread => thread.ThreadState == System.Threading.ThreadState.Running))
                    {
                        Thread.CurrentThread.Join(100);
                    }

                    //check if there is enough space on disk to finish de zip
                    var root = Path.GetPathRoot(zipFilePath);
                    var success = true;
                    try
                    {
                        var di = new DriveInfo(root);
                        // Compares the drive's free space with the bytes written to the archive so
                        // far. If the drive cannot be queried, the check is skipped and success
                        // stays true.
                        if (di.AvailableFreeSpace < fileStream.Length)
                        {
                            success = false;
                            ErrorMessages.Add(ZipResources.NotEnoughDiskSpace);
                        }
                    }
                    catch (Exception)
                    {
                        // drive doesn't exist ... do nothing
                    }

                    // When space is short, the stream is not finished here. The disk-space message
                    // in ErrorMessages makes the method return false.
                    if (success)
                    {
                        zipOutPut.Flush();
                        zipOutPut.Close();
                        zipOutPut.Finish();
                        zipOutPut.Dispose();
                    }
                    stopwatch.Stop();
                }
                RaiseProgressChangedEvent(new ZipProgressChangedEventArgs(100, ZipResources.Compressing_Finished));
            }
            catch (Exception ex)
            {
                ErrorMessages.Add(ex.Message);
                return false;
            }
            // True only when no error message was recorded during this call.
            return ErrorMessages.Count <= 0;
        }

        /// <summary>
        /// Creates 4 new threads or gets an existing thread that is not in use.
        /// </summary>
        private Thread GetAvailableThread()
        {
            // Four threads are created on the first call. The do loop then spins without sleeping
            // until one of them is not Running.
            if (_zipThreadList.Count == 0)
                for (Int32 i = 0; i < 4; i++)
                    _zipThreadList.Add(new Thread(ZipThreadWorkFunction));
            Thread thread;
            do
            {
                thread = _zipThreadList.FirstOrDefault(t => t.ThreadState != System.Threading.ThreadState.Running);
            } while (thread == null);
            // A .NET thread can be started only once, so a thread that has already run is replaced
            // by a new, unstarted one.
            if (thread.ThreadState != System.Threading.ThreadState.Unstarted)
                thread = new Thread(ZipThreadWorkFunction);
            return thread;
        }

        private void StartAvailableThread(ZipOutputStream zipOutPut, ZipEntry entry)
        {
            var thread = GetAvailableThread();
            // The stream and the entry travel as an object[] pair, which ZipThreadWorkFunction
            // takes apart in that same order.
            thread.Start(new object[] { zipOutPut, entry });
        }

        private void ZipThreadWorkFunction(object obj)
        {
            // Any argument that is not an object[] ends the thread without writing.
            var array = obj as object[];
            if (array == null)
                return;
            var zipOutPut = array[0] as ZipOutputStream;
            var entry = array[1] as ZipEntry;
            WriteZipEntry(zipOutPut, entry);
        }

        private void WriteZipEntry(ZipOutputStream zipOutPut, ZipEntry entry)
        {
            // The lock lets only one writer at a time use the shared output stream, since
            // PutNextEntry, Write and CloseEntry must run as one unbroken sequence per entry.
            lock (this)
            {
                zipOutPut.PutNextEntry(entry.Entry);
                var file = entry.FileSystemInfo as FileInfo;
                // The whole file is read into a single buffer sized to its length.
                // FileShare.ReadWrite lets files that other processes keep open for writing still
                // be read.
                var buffer = new byte[file.Length];
                using (var stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    stream.Read(buffer, 0, buffer.Length); //read the buffer one time.
                zipOutPut.Write(buffer, 0, buffer.Length);
                zipOutPut.CloseEntry();
            }
        }

        #endregion
        #region Unzip_Functions

        /// <summary>
        /// Each extracted file is appended to entries. On a password error the user is asked for a
        /// password and the whole archive is opened again with it, so files extracted before the
        /// prompt are written again and added to entries again. Cancelling the dialog returns
        /// false.
        /// </summary>
        public Boolean Decompress(String zipFilePath, String password, String targetFolder, Collection<ZipEntry> entries)
        {
            while (true)
            {
                using (var archive = new ZipFile(File.OpenRead(zipFilePath)) { Password = password })
                {
                    try
                    {
                        RaiseProgressChangedEvent(new ZipProgressChangedEventArgs(0, ZipResources.Decompressing_Start));
                        ErrorMessages = new Collection<String>();
                        int currentEntry = 0;
                        var archiveSize = archive.Count;
                        // Progress is counted after the increment, so four entries report 25, 50,
                        // 75 and 100.
                        var progressStep = 100.0 / archiveSize;
                        foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry item in archive)
                        {
                            try
                            {
                                currentEntry++;
                                RaiseProgressChangedEvent(new ZipProgressChangedEventArgs((int)Math.Round(progressStep * currentEntry, 0, MidpointRounding.AwayFromZero),
                                    String.Format(CultureInfo.CurrentUICulture, ZipResources.Decompressing_Entry, item.Name)));

                                // A trailing '/' is removed, and a drive colon before a backslash
                                // is dropped. Example: entry C:\Data\a.txt with target T becomes
                                // T\C\Data\a.txt.
                                var pathName = String.Format(@"{0}\{1}", targetFolder, item.Name.TrimEnd(new[] { '/' }).Replace(":\\", "\\"));

                                if (item.IsDirectory)
                                {
                                    EnsureInsideTargetFolder(targetFolder, pathName, item.Name);
                                    System.IO.Directory.CreateDirectory(pathName);
                                    continue; //Directory() has no contents
                                }

                                //If the file is a system file, change the path.
                                var index = item.Name.IndexOf("AS\\Upgrades", StringComparison.OrdinalIgnoreCase);
                                if (index == -1)
                                    index = item.Name.IndexOf("AS/Upgrades", StringComparison.OrdinalIgnoreCase);
                                if (Path.IsPathRooted(item.Name) && index != -1)
                                    pathName = String.Format(@"{0}\{1}", targetFolder, item.Name.Substring(index + 3));

                                // The check runs after the Upgrades remapping so that the final
                                // path is the one checked. A failure throws, which is logged for
                                // this entry, and extraction continues with the next entry.
                                EnsureInsideTargetFolder(targetFolder, pathName, item.Name);
                                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(pathName));

                                var zipStream = archive.GetInputStream(item);
                                var bufferSize = 8192;
                                var buffer = new byte[bufferSize];
                                var localStream = new FileStream(pathName, FileMode.Create, FileAccess.ReadWrite);
                                // An entry of size zero still creates or truncates the file,
                                // leaving it empty.
                                if (item.Size != 0)
                                {
                                    while (true)
                                    {
                                        bufferSize = zipStream.Read(buffer, 0, buffer.Length);
                                        if (bufferSize <= 0) break;
                                        localStream.Write(buffer, 0, bufferSize);
                                    }
                                }
                                localStream.Flush();
                                localStream.Close();
                                File.SetLastWriteTime(pathName, item.DateTime.ToLocalTime());
                                // The stored external attributes number is turned into
                                // FileAttributes by parsing its decimal text, so any integer value
                                // is accepted.
                                var attribute = (FileAttributes)Enum.Parse(typeof(FileAttributes), item.ExternalFileAttributes.ToString(CultureInfo.InvariantCulture));
                                File.SetAttributes(pathName, attribute);

                                entries.Add(new ZipEntry(pathName, item));
                            }
                            catch (Exception ex)
                            {
                                ErrorMessages.Add(ex.Message);
                                // Only these two exact library messages lead to the password
                                // prompt. Any other error is recorded, and extraction continues
                                // with the next entry.
                                if (ex.Message.Equals("No password available for encrypted stream", StringComparison.OrdinalIgnoreCase)
                                    || ex.Message.Equals("Invalid password", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The Invalid password message is shown in the dialog only
                                    // when a wrong password was given, not when the password was
                                    // missing.
                                    var zipPasswordControl = new ZipPasswordDialog(ex.Message.Equals("Invalid password", StringComparison.OrdinalIgnoreCase) ? ex.Message : null);
                                    if (zipPasswordControl.ShowDialog() != DialogResult.OK)
                                    {
                                        return false;
                                    }
                                    password = zipPasswordControl.Password;
                                    // Leaving the foreach here skips the rest of the archive. The
                                    // check below then restarts the outer loop with the new
                                    // password.
                                    break;
                                }
                            }
                        }
                        if (ErrorMessages.Count > 0)
                        {
                            // The retry depends on the first recorded error, so a password error
                            // that follows another error ends the loop without a new attempt.
                            if (ErrorMessages[0].Equals("No password available for encrypted stream", StringComparison.OrdinalIgnoreCase)
                                || ErrorMessages[0].Equals("Invalid password", StringComparison.OrdinalIgnoreCase))
                            {
                                continue;   
                            }
                        }
                        RaiseProgressChangedEvent(new ZipProgressChangedEventArgs(0, ZipResources.Decompressing_Finished));
                    }
                    catch (Exception ex)
                    {
                        ErrorMessages.Add(ex.Message);
                        return false;
                    }
                }
                break; // password is correct we can exit the loop
            }
            return true;
        }

        /// <summary>
        /// Both paths are resolved with GetFullPath, so ".." segments cannot climb out of the
        /// target. The trailing backslash on the base keeps a sibling such as T2 from matching T.
        /// The equality test still allows the target folder itself.
        /// </summary>
        private static void EnsureInsideTargetFolder(String targetFolder, String pathName, String entryName)
        {
            var baseFolder = Path.GetFullPath(String.Format(@"{0}\", targetFolder));
            var fullPath = Path.GetFullPath(pathName);
            if (!fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase)
                && !fullPath.Equals(baseFolder.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException(String.Format(CultureInfo.CurrentUICulture, "Entry '{0}' lies outside the target folder.", entryName));
        }

        /// <summary>
        /// Opens the archive with SharpZipLib and returns the archive-level comment, not any entry
        /// comment.
        /// </summary>
        public static string GetCommentFromFile(String filePath)
        {
            var zipFile = new ZipFile(filePath);
            return zipFile.ZipFileComment;
        }

        #endregion
    }

    /// <summary>
    /// Connects a file on disk to its SharpZipLib entry. The internal constructor used by AddEntry
    /// builds the entry for writing. The other constructor describes a file that Decompress has
    /// extracted.
    /// </summary>
    public class ZipEntry
    {
        internal ZipEntry(FileInfo fsInfo, DirectoryInfo fsRootInfo, String comment)
        {
            Path = fsInfo.FullName;
            Comment = comment;
            FileSystemInfo = fsInfo;
            var name = fsInfo.FullName;
            // The root prefix is removed only when the file lies under rootFolder; otherwise the
            // full path becomes the entry name. Example: root C:\Proj and file C:\Proj\src\a.cs
            // give \src\a.cs.
            if (fsInfo.FullName.StartsWith(fsRootInfo.FullName, StringComparison.OrdinalIgnoreCase))
            {
                name = name.Remove(0, fsRootInfo.FullName.Length);
            }
            Entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(name);
            Entry.Comment = comment ?? Entry.Comment;
            Entry.ExternalFileAttributes = (int)fsInfo.Attributes;
            // Times are stored as UTC and are turned back into local time on extraction.
            Entry.DateTime = fsInfo.LastWriteTime.ToUniversalTime();
            // Size is set only for non-directory files, since a directory entry has no content.
            if ((fsInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                return;
            if (FileSystemInfo is FileInfo)
            {
                Entry.Size = ((FileInfo)FileSystemInfo).Length;
            }
        }

        /// <summary>
        /// Builds the description of an extracted item. LastWriteTime and IsDirectory are set only
        /// by this constructor.
        /// </summary>
        internal ZipEntry(String path, ICSharpCode.SharpZipLib.Zip.ZipEntry entry)
        {
            Comment = entry.Comment;
            LastWriteTime = entry.DateTime.ToLocalTime();
            IsDirectory = entry.IsDirectory;
            Path = path;
            FileSystemInfo = IsDirectory ? (FileSystemInfo)new DirectoryInfo(Path) : new FileInfo(Path);
        }

        public String Path { get; private set; }

        public FileSystemInfo FileSystemInfo { get; private set; }

        public String Comment { get; private set; }

        public DateTime LastWriteTime { get; private set; }

        public Boolean IsDirectory { get; private set; }

        /// <summary>
        /// Null only if construction failed. Compress writes only entries for which this is set.
        /// </summary>
        internal ICSharpCode.SharpZipLib.Zip.ZipEntry Entry { get; private set; }
    }

    [ComVisible(false)]
    public class ZipProgressChangedEventArgs : ProgressChangedEventArgs
    {
        /// <summary>
        /// The message is passed to the base class as UserState and also kept as a typed Message
        /// property.
        /// </summary>
        public ZipProgressChangedEventArgs(int progressPercentage, String message)
            : base(progressPercentage, message)
        {
            Message = message;
        }

        public String Message { get; private set; }
    }
}
