using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MIVEZA.Files;
using MIVEZA.Files.Options;
using MIVEZA.Files.Zip;
using Directory = MIVEZA.Files.Directory;

namespace MIVEZA.Files.Tests
{
    [TestClass]
    public class FilesTests
    {
        private static string NewFolder()
        {
            return System.IO.Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "files-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        [TestMethod]
        public void NamesAreCheckedByCategory()
        {
            var options = new CheckNameOptions { Name = "a<b>c", Category = Category.Object, Mode = Directory.CheckNameMode.Standard, MaxLength = -1 };
            Assert.AreEqual(Directory.CheckNameResult.InvalidChars, Directory.CheckName(options));
            CollectionAssert.AreEqual(new[] { 1, 3 }, options.InvalidCharacterIndicies.Distinct().ToArray());
            Assert.AreEqual(Directory.CheckNameResult.InvalidChars, Directory.CheckName("1lib", Category.Library, -1, Directory.CheckNameMode.Standard));
            Assert.AreEqual(Directory.CheckNameResult.NameTooLong, Directory.CheckName("program", Category.Program, 4, Directory.CheckNameMode.Standard));
            Assert.AreEqual(Directory.CheckNameResult.SystemReservedName, Directory.CheckName("con.st", Category.File, -1, Directory.CheckNameMode.SystemReservedNames));
            Assert.AreEqual(Directory.CheckNameResult.Valid, Directory.CheckName("Motor_1", Category.Program, 10, Directory.CheckNameMode.AllReservedNames));
            Assert.AreEqual(Directory.CheckNameResult.Exception, Directory.CheckName(new CheckNameOptions { Category = Category.Object }));

            Assert.IsTrue(Directory.IsNameValid(Category.Program, "Motor", 10, false));
            Assert.IsFalse(Directory.IsNameValid(Category.Program, "Mo$tor", 10, false));
            Assert.IsFalse(Directory.IsNameValid(Category.File, "nul.txt", -1, false));
            Assert.IsTrue(Directory.IsPathValid(Category.Folder, @"C:\Projects\Plant"));
            Assert.IsFalse(Directory.IsPathValid(Category.Folder, @"C:\Projects\Pl|ant"));
        }

        [TestMethod]
        public void KeywordsComeFromReservedNamesTxt()
        {
            // The list that the build copies beside the program (..\As\ReservedNames.txt).
            string file = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(Directory).Assembly.Location)), "As", "ReservedNames.txt");
            Directory.reservedNames = new StringCollection();
            Directory.reservedNames.AddRange(File.ReadAllLines(file));
            Assert.IsTrue(Directory.IsKeyWord("for.st"));
            Assert.IsTrue(Directory.IsKeyWord("END_IF"), "END_* is a prefix entry");
            Assert.IsFalse(Directory.IsKeyWord("Motor"));
            Assert.IsTrue(Directory.IsSystemReservedName("COM1"));
            Assert.AreEqual(Directory.CheckNameResult.ReservedName, Directory.CheckName("while", Category.Program, -1, Directory.CheckNameMode.ReservedNames));

            // The module name check of the installation reads the same list below its directory.
            Directory.AsInstallDirectory = Path.GetDirectoryName(Path.GetDirectoryName(file));
            Assert.IsFalse(Directory.IsNameValid(Category.Program, "REPEAT", 10, true));
            Assert.IsTrue(Directory.IsNameValid(Category.Program, "REPEAT", 10, false));
        }

        [TestMethod]
        public void FileSystemHelpers()
        {
            string folder = NewFolder();
            System.IO.Directory.CreateDirectory(Path.Combine(folder, "src", "sub"));
            File.WriteAllText(Path.Combine(folder, "src", "a.st"), "12345");
            File.WriteAllText(Path.Combine(folder, "src", "sub", "b.txt"), "123");
            string copy = Path.Combine(folder, "copy");
            Directory.Copy(Path.Combine(folder, "src"), copy);
            Assert.AreEqual("123", File.ReadAllText(Path.Combine(copy, "sub", "b.txt")));
            Directory.CopyFile(Path.Combine(copy, "a.st"), Path.Combine(folder, "single", "a.st"), false);
            Assert.IsTrue(File.Exists(Path.Combine(folder, "single", "a.st")));

            Assert.AreEqual(1, Directory.GetFiles(copy, "*.st").Count);
            Assert.AreEqual(1, Directory.GetDirectories(copy).Count);
            long size = 0;
            new Directory().GetDirectorySize(copy, ref size);
            Assert.AreEqual(8, size);

            Assert.AreEqual(ReadOnlyStatus.None, Directory.GetReadOnlyStatus(copy));
            File.SetAttributes(Path.Combine(copy, "a.st"), FileAttributes.ReadOnly);
            Assert.AreEqual(ReadOnlyStatus.Several, Directory.GetReadOnlyStatus(copy));
            Directory.ForceDeleteDirectory(copy);
            Assert.IsFalse(System.IO.Directory.Exists(copy));

            string unique = Directory.GetUniqueFileName(Path.Combine(folder, "single", "a.st"), 20, new StringCollection());
            Assert.AreNotEqual(Path.Combine(folder, "single", "a.st"), unique);
            Assert.IsFalse(File.Exists(unique));
            Assert.AreEqual(Path.Combine("dir", "a b.st"), Directory.CorrectFilePath(Path.Combine("dir", "a b.st")));
            Assert.AreEqual(Path.Combine(folder, "single", "a.st"), Directory.GetShortPathName(Path.Combine(folder, "single", "a.st")));
            Assert.AreEqual(@"\src\a.st", Directory.ConvertPath(@"C:\prj\", @"C:\prj\src\a.st"));
            Assert.AreEqual(@"C:\x", Directory.ConvertPath(@"C:\P\Q", @"..\..\x"));
        }

        [TestMethod]
        public void StateFileSavesAndLoadsEveryKindOfState()
        {
            string path = NewFolder() + @"\state\window.xml";
            var saved = new StateFile(path, null, "1.0") { Location = new Point(10, 20), Size = new Size(300, 200) };
            saved.States.Add(new CheckBoxState("check", true));
            var combo = new ComboBoxState("combo", "two", 1);
            combo.AddItem("one");
            combo.AddItem("two");
            saved.States.Add(combo);
            saved.States.Add(new TextBoxState("text", "hello"));
            saved.States.Add(new RadioButtonGroupState("radio", 2));
            var versatile = new VersatileState("any");
            versatile.SetProperty("Color", "Red");
            saved.States.Add(versatile);
            var edit = new TextEditState { ID = "edit", CaretLine = 4 };
            edit.AddBookmark(7);
            saved.States.Add(edit);
            saved.States.Add(new TreeViewState("tree", 1, 2, 0, 3, new ArrayList { 50, 60 }, new ArrayList { 0, 1 }, new ArrayList { 5 }, new ArrayList(), new ArrayList()));
            saved.Save();

            var loaded = new StateFile(path, null, "1.0");
            Assert.IsTrue(loaded.Load());
            Assert.AreEqual(new Point(10, 20), loaded.Location);
            Assert.AreEqual(7, loaded.States.Count);
            Assert.IsTrue(((CheckBoxState)loaded.FindState("check")).Checked);
            Assert.AreEqual("two", ((ComboBoxState)loaded.FindState("combo")).Text);
            Assert.AreEqual(2, ((ComboBoxState)loaded.FindState("combo")).ItemCount);
            Assert.AreEqual("hello", ((TextBoxState)loaded.FindState("text")).Text);
            Assert.AreEqual(2, ((RadioButtonGroupState)loaded.FindState("radio")).Selection);
            Assert.AreEqual("Red", ((VersatileState)loaded.FindState("any")).GetProperty("Color"));
            Assert.AreEqual(7, ((TextEditState)loaded.FindState("edit")).GetBookmark(0));
            Assert.AreEqual(60, ((TreeViewState)loaded.FindState("tree")).GetColumnWidth(1));
            Assert.IsNull(loaded.FindState("missing"));
            Assert.IsFalse(new StateFile(path + ".none", null, null).Load());
        }

        [TestMethod]
        public void TemplatesReplaceKeysBuiltInKeysAndEnvironment()
        {
            string folder = NewFolder();
            string input = Path.Combine(folder, "in.txt"), output = Path.Combine(folder, "out.txt");
            File.WriteAllText(input, "<$NAME$> by <$AS_USER_NAME$> in <$HOME$> <$UNKNOWN$>\n");
            var template = new Template { InputFile = input, OutputFile = output };
            template.Replace("NAME", "Motor");
            Assert.AreEqual("Motor by " + Environment.UserName + " in " + Environment.GetEnvironmentVariable("HOME") + " <$UNKNOWN$>\r\n", File.ReadAllText(output));
            template.Replace("NAME", "Pump");
            Assert.AreEqual("Pump by " + Environment.UserName + " in " + Environment.GetEnvironmentVariable("HOME") + " <$UNKNOWN$>\r\n", File.ReadAllText(output), "a second run replaces the output");

            template.InputBuffer = "<$A$>-<$B$>-<$AS_USER_NAME$>";
            template.ReplaceStringBuffer(new[] { "A", "B" }, new[] { "<$B$>", "2" });
            Assert.AreEqual("2-2-" + Environment.UserName, template.OutputBuffer);
            Assert.ThrowsException<ArgumentException>(() => template.ReplaceStringBuffer(new[] { "A" }, new string[0]));
        }

        [TestMethod]
        public void XmlStringIsWrittenWithItsVersion()
        {
            string path = NewFolder() + @"\xml\data.xml";
            Assert.IsTrue(new XmlFile().WriteStringToFile(path, "2.1", "<Root><A>1</A></Root>"));
            string text = File.ReadAllText(path.Replace('\\', '/'));
            StringAssert.Contains(text, "2.1");
            StringAssert.Contains(text, "<A>1</A>");
        }

        [TestMethod]
        public void ZipWithPasswordOpensAgainWithIt()
        {
            string folder = NewFolder();
            string source = Path.Combine(folder, "src");
            System.IO.Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.txt"), new string('a', 1000));
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");
            var archive = new ZipArchive();
            var messages = new Collection<string>();
            archive.ProgressChanged += (s, e) => messages.Add(((ZipProgressChangedEventArgs)e).Message);
            archive.AddEntry(source, true, "entry comment", false, source);
            string zip = Path.Combine(folder, "out.zip");
            Assert.IsTrue(archive.Compress(zip, "archive comment", 9, "secret", true));
            Assert.AreEqual("archive comment", ZipArchive.GetCommentFromFile(zip));
            Assert.IsTrue(messages.Contains("Compressing finished"));

            var entries = new Collection<ZipEntry>();
            string target = Path.Combine(folder, "out");
            Assert.IsTrue(new ZipArchive().Decompress(zip, "secret", target, entries));
            Assert.AreEqual("b", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
            Assert.AreEqual(1000, new FileInfo(Path.Combine(target, "a.txt")).Length);

            // A smaller archive written over it without overwrite leaves none of the old one behind.
            var small = new ZipArchive();
            small.AddEntry(Path.Combine(source, "sub"), true, "", false, source);
            string smallZip = Path.Combine(folder, "small.zip");
            File.Copy(zip, smallZip);
            Assert.IsTrue(small.Compress(smallZip, "small", 9, null, false));
            Assert.AreEqual("small", ZipArchive.GetCommentFromFile(smallZip));

            // A wrong password opens the password dialog; the right one typed there opens the archive.
            string asked = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<ZipPasswordDialog>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                asked = dialog.Controls.OfType<Label>().First().Text;
                dialog.Controls.OfType<TextBox>().First().Text = "secret";
                dialog.DialogResult = DialogResult.OK;
            };
            timer.Start();
            string again = Path.Combine(folder, "again");
            Assert.IsTrue(new ZipArchive().Decompress(zip, "wrong", again, new Collection<ZipEntry>()));
            Assert.AreEqual("Invalid password", asked);
            Assert.IsTrue(File.Exists(Path.Combine(again, "sub", "b.txt")));

            // Its Cancel button ends the decompression.
            bool cancelShown = false;
            timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<ZipPasswordDialog>().FirstOrDefault();
                if (dialog == null) return;
                timer.Stop();
                var cancel = dialog.Controls.OfType<Button>().FirstOrDefault(button => button == dialog.CancelButton);
                cancelShown = cancel != null;
                if (cancelShown) cancel.PerformClick(); else dialog.Close();
            };
            timer.Start();
            Assert.IsFalse(new ZipArchive().Decompress(zip, "wrong", Path.Combine(folder, "cancelled"), new Collection<ZipEntry>()));
            Assert.IsTrue(cancelShown, "the dialog shows its Cancel button");
        }

        [TestMethod]
        public void StringsCompareByMode()
        {
            var job = new FindJob();
            Assert.IsTrue(job.CompareStrings("4", "30", CompareMode.Number) < 0, "numbers by value, not by text");
            Assert.IsTrue(job.CompareStrings("30", "motor", CompareMode.Number) < 0, "a number before a text");
            Assert.IsTrue(job.CompareStrings("10.0.0.2", "10.0.0.10", CompareMode.IPAddress) < 0);
            Assert.IsTrue(job.CompareStrings("192.168.1.1", "10.0.0.10", CompareMode.IPAddress) > 0);
            Assert.AreEqual(0, job.CompareStrings("Motor", "MOTOR", CompareMode.Ordinal));
            Assert.AreNotEqual(0, job.CompareStrings("Motor", "MOTOR", CompareMode.Text));
        }
    }
}
