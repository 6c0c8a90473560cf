using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace MIVEZA.Forms.Tests
{
    [TestClass]
    public class FormsTests
    {
        /// <summary>
        /// Answers the next modal dialog that opens: records its title and texts, then closes it with the result.
        /// </summary>
        private static List<string> Answer(DialogResult result)
        {
            var seen = new List<string>();
            var before = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                if (dialog == null) return;
                timer.Stop();
                seen.Add(dialog.Text);
                seen.AddRange(All(dialog).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)));
                // A message box may draw its text instead of holding it in a control: take its text fields too.
                seen.AddRange(dialog.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(dialog)));
                dialog.DialogResult = result;
            };
            timer.Start();
            return seen;
        }

        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (var grandChild in All(child)) yield return grandChild;
            }
        }

        [TestMethod]
        public void MessageBoxesShowTheirTextsAndReturnTheAnswer()
        {
            var messages = new Messages();
            var seen = Answer(DialogResult.Yes);
            Assert.IsTrue(messages.Question("Continue?"));
            CollectionAssert.Contains(seen, "MIVEZA");
            CollectionAssert.Contains(seen, "Continue?");

            Answer(DialogResult.Cancel);
            Assert.IsFalse(messages.Warning("Careful"));

            seen = Answer(DialogResult.OK);
            messages.FileExists("a.st");
            CollectionAssert.Contains(seen, "The file 'a.st' already exists.");

            seen = Answer(DialogResult.OK);
            messages.PermissionDeniedError(Permission.Transfer);
            Assert.IsTrue(seen.Any(t => t.EndsWith("has no permission to transfer.")));
            Assert.AreEqual("An object name must not be longer than 8 characters and must not contain any of these characters: <>",
                Messages.GetInvalidObjectNameMessage("<>", 8));
        }

        /// <summary>
        /// Run as a program, as the warm-restart message finds its icon by the running program's folder: shows the
        /// message, answers it and prints what it showed.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var seen = Answer(DialogResult.OK);
            Messages.ShowWarmRestartResultingInfo("Config1");
            Console.WriteLine(string.Join(Environment.NewLine, seen));
        }

        [TestMethod]
        public void WarmRestartMessageShowsWithItsIcon()
        {
            var start = new ProcessStartInfo("mono", "\"" + typeof(FormsTests).Assembly.Location + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var program = Process.Start(start))
            {
                StringAssert.Contains(program.StandardOutput.ReadToEnd(), "The warm restart was performed. Config1");
                Assert.IsTrue(program.WaitForExit(10000));
            }
        }

        [TestMethod]
        public void SessionDialogIsNotShownAgainOnceTicked()
        {
            var dialog = new SessionDialog("Something to know", "session-test", MessageBoxIcon.Information);
            var seen = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (!dialog.Visible) return;
                timer.Stop();
                seen.AddRange(All(dialog).Select(c => c.Text));
                All(dialog).OfType<CheckBox>().Single().Checked = true;
                All(dialog).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            };
            timer.Start();
            Assert.AreEqual(DialogResult.OK, dialog.ShowDialog());
            CollectionAssert.Contains(seen, "Something to know");
            Assert.AreEqual(DialogResult.OK, new SessionDialog("Something to know", "session-test").ShowDialog(), "not shown again");
        }

        [TestMethod]
        public void FileReplaceDialogReportsTheChoice()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "replace-" + Guid.NewGuid().ToString("N"))).FullName;
            string oldFile = Path.Combine(folder, "old.st"), newFile = Path.Combine(folder, "new.st");
            File.WriteAllText(oldFile, new string('x', 3000));
            File.WriteAllText(newFile, "y");
            var dialog = new FileReplaceDlg(oldFile, newFile, "Main.st");
            var seen = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (!dialog.Visible) return;
                timer.Stop();
                seen.AddRange(All(dialog).Select(c => c.Text));
                All(dialog).OfType<Button>().Single(b => b.Text == "No to all").PerformClick();
            };
            timer.Start();
            Assert.AreEqual(SkipDialogResult.NoAll, dialog.ShowDialog());
            CollectionAssert.Contains(seen, "2 KB");
            CollectionAssert.Contains(seen, "1 bytes");
            CollectionAssert.Contains(seen, "This folder already contains a file named 'Main.st'.");
            Assert.AreEqual(SkipDialogResult.NoAll, dialog.ShowDialog(true), "the multi answer is kept");
        }

        private sealed class Step : ICommand
        {
            public readonly List<string> Log;
            private readonly string name;

            public Step(List<string> log, string name) { Log = log; this.name = name; }

            public bool Undo() { Log.Add("undo " + name); return true; }

            public bool Redo() { Log.Add("redo " + name); return true; }
        }

        [TestMethod]
        public void CommandStackUndoesAndRedoes()
        {
            var log = new List<string>();
            var stack = new CommandStack(3);
            var modified = new List<bool>();
            stack.ModifiedChanged += (s, e) => modified.Add(stack.Modified);
            var multi = new MultiCommand();
            multi.Add(new Step(log, "a"));
            multi.Add(new Step(log, "b"));
            stack.Push(multi);
            stack.Push(new Step(log, "c"));
            stack.NotifySaved();
            Assert.IsTrue(stack.Undo());
            Assert.IsTrue(stack.Undo());
            Assert.IsFalse(stack.CanUndo);
            Assert.IsTrue(stack.Redo());
            Assert.IsTrue(stack.Redo());
            CollectionAssert.AreEqual(new[] { "undo c", "undo b", "undo a", "redo a", "redo b", "redo c" }, log,
                "a multi command undoes its commands in reverse order");
            CollectionAssert.AreEqual(new[] { true, false }, modified, "modified after an undo, saved again after the redo");

            stack.Push(new Step(log, "d"));
            stack.Push(new Step(log, "e"));
            Assert.AreEqual(3, stack.Count, "the capacity drops the oldest command");
            Assert.IsTrue(stack.Overflow);

            // Popping an undone command leaves the applied ones counted as applied.
            Assert.IsTrue(stack.Undo());
            stack.Pop();
            Assert.AreEqual(2, stack.Position);
            Assert.IsFalse(stack.CanRedo);
        }

        [TestMethod]
        public void ControlsParseAndHoldTheirValues()
        {
            var number = new NumericTextBox(TypeCode.Int16) { Name = "Speed", MinValue = (short)0, MaxValue = (short)10, Text = "11" };
            Assert.IsFalse(number.Parse());
            Assert.AreEqual("Speed must be between 0 and 10.", number.Message);
            number.Text = "x";
            Assert.IsFalse(number.Parse());
            number.Text = "7";
            Assert.IsTrue(number.Parse());

            var address = new IPAddressTextBox();
            Assert.IsTrue(address.SetAddress("127.0.0.1"));
            Assert.AreEqual(IPAddress.Loopback, address.GetIPAddress());
            address.SetAddress("300.1.1.1");
            Assert.AreEqual("127.1.1.1", address.GetIPAddress().ToString(), "a part out of range keeps the old one");

            var browse = new BrowseTextBox { Text = "C:\\file.st" };
            Assert.AreEqual("C:\\file.st", browse.Text);

            var images = new ImageComboBox();
            images.AddItem("first", 0);
            Assert.AreEqual(1, images.Items.Count);

            var config = new ComboBoxCfg();
            config.Items.Add(new ComboBoxItem("1", "One"));
            Assert.AreEqual("One", ((IComboBoxCfg)config)[0].Name);
        }
    }
}
