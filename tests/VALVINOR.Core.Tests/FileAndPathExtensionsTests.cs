using System;
using System.IO;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.Core.Extensions;
using VALVINOR.Core.Extensions.Path;

namespace VALVINOR.Core.Tests
{
    [TestClass]
    public class FileAndPathExtensionsTests
    {
        private static DirectoryInfo NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid().ToString("N")));
        }

        [TestMethod]
        public void DirectoriesAreCopiedMergedAndRenamed()
        {
            var source = NewFolder();
            File.WriteAllText(Path.Combine(source.FullName, "a.txt"), "new");
            Directory.CreateDirectory(Path.Combine(source.FullName, "sub"));
            File.WriteAllText(Path.Combine(source.FullName, "sub", "b.txt"), "b");
            var target = NewFolder();

            source.CopyTo(Path.Combine(target.FullName, "copy"), true, false);
            Assert.AreEqual("b", File.ReadAllText(Path.Combine(target.FullName, "copy", "sub", "b.txt")));

            var merged = NewFolder();
            File.WriteAllText(Path.Combine(merged.FullName, "a.txt"), "old");
            source.MergeTo(merged.FullName, true, DirectoryInfoExtensions.DirectoryMerge.Nothing);
            Assert.AreEqual("old", File.ReadAllText(Path.Combine(merged.FullName, "a.txt")), "Nothing keeps existing files");
            Assert.IsTrue(File.Exists(Path.Combine(merged.FullName, "sub", "b.txt")));
            source.MergeTo(merged.FullName, true, DirectoryInfoExtensions.DirectoryMerge.All);
            Assert.AreEqual("new", File.ReadAllText(Path.Combine(merged.FullName, "a.txt")));

            string newName = "renamed-" + Guid.NewGuid().ToString("N");
            merged.Rename(newName);
            Assert.AreEqual(newName, merged.Name);
            Assert.IsTrue(Directory.Exists(Path.Combine(merged.Parent.FullName, newName)));
            Assert.AreEqual(0, source.GetLockedFiles().Count);
        }

        [TestMethod]
        public void FileSizesAndRelativePaths()
        {
            Assert.AreEqual("1.5 KB", FileInfoExtensions.FormatFileSize(1536));
            Assert.AreEqual("1.27 GB", FileInfoExtensions.FormatFileSize(1363148800));
            Assert.AreEqual("100 bytes", FileInfoExtensions.FormatFileSize(100));

            var folder = NewFolder();
            var file = new FileInfo(Path.Combine(folder.FullName, "a.txt"));
            File.WriteAllText(file.FullName, "x");
            Assert.AreEqual(@".\a.txt", file.GetRelativePath(folder, true));
            Assert.IsFalse(file.IsLocked());

            // Renaming a file to its own name keeps it; a non-recursive delete keeps a folder's content.
            file.Rename("a.txt", true);
            Assert.AreEqual("x", File.ReadAllText(file.FullName));
            Assert.ThrowsException<IOException>(() => folder.Delete(false, false));
            Assert.IsTrue(File.Exists(file.FullName));
        }

        [TestMethod]
        public void PathStringsAreConvertedBetweenProjectAndTarget()
        {
            Assert.AreEqual(@"\src\a.st", @"C:\prj\src\a.st".ConvertPath(@"C:\prj"));
            Assert.AreEqual(@"C:\prj\src\a.st", @"\src\a.st".ConvertPath(@"C:\prj\"));
            Assert.AreEqual(@"\src\a.st", "C:/prj/src/a.st".ConvertPath(@"C:\prj"));
            Assert.AreEqual(@"D:\other\a.st", @"D:\other\a.st".ConvertPath(@"C:\prj"));
            Assert.AreEqual("same", "same".ConvertPath(null, null));
            Assert.AreEqual(@"C:\prj\x", @"\x".GetAbsolutePath(@"C:\prj"));
            Assert.IsTrue(@"..\x".IsRelativePath());
            Assert.IsFalse("x".IsRelativePath());
        }
    }
}
