using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using static VALVINOR.OPC.Monitor.Auxiliaries.Enums;

namespace VALVINOR.OPC.Monitor.Auxiliaries.Tests
{
    [TestClass]
    public class AuxiliariesTests
    {
        /// <summary>The settings file goes to a folder of the test's own, not to the user's application data.</summary>
        [ClassInitialize]
        public static void OwnApplicationData(TestContext context)
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "aux-tests-" + Guid.NewGuid().ToString("N")));
        }

        private static ViewPropertyCollection Format(string name, object format)
        {
            var properties = new ViewPropertyCollection();
            properties.Add(new ViewProperty(true, false, name, format, name, true, true));
            return properties;
        }

        [TestMethod]
        public void NumbersAndBooleansAreFormattedInEachFormat()
        {
            var int16 = new DataType(typeof(short));
            Assert.IsTrue(int16.IsNumeric && int16.IsSigned);
            string[] numbers = Enum.GetValues(typeof(NumericFormat)).Cast<NumericFormat>()
                .Select(f => Common.FormatValue((short)0x4142, int16, Format("NumericFormat", f))).ToArray();
            CollectionAssert.AreEqual(new[] { "16706", "16#4142", "8#40502", "2#0100_0001_0100_0010", "'AB'" }, numbers);
            Assert.AreEqual("8#377", Common.NumericToFormat((sbyte)-1, NumericFormat.Octal), "negatives print their two's complement");
            var boolean = new DataType(typeof(bool));
            CollectionAssert.AreEqual(new[] { "TRUE", "1", "'$01'" }, Enum.GetValues(typeof(BooleanFormat)).Cast<BooleanFormat>()
                .Select(f => Common.FormatValue(true, boolean, Format("BooleanFormat", f))).ToArray());
            Assert.AreEqual("0...2   {16#01, 16#02, 16#03}", Common.FormatValue(new byte[] { 1, 2, 3 }, new DataType(typeof(byte[])), Format("NumericFormat", NumericFormat.Hexadecimal)));
            Assert.AreEqual("", Common.FormatValue(null, int16, new ViewPropertyCollection()));
        }

        [TestMethod]
        public void IecNumberTextIsParsedByWidthAndSign()
        {
            // What the formatting writes is read back; lengths are in bytes.
            Assert.AreEqual((short)0x1122, Common.CheckHexadecimalInputString("16#1122", 2, true));
            Assert.AreEqual((byte)5, Common.CheckBinaryInputString(Common.NumericToFormat((byte)5, NumericFormat.Binary), 1, false));
            Assert.AreEqual((sbyte)-1, Common.CheckOctalInputString("8#377", 1, true));
            Assert.AreEqual((ushort)0, Common.CheckOctalInputString(Common.NumericToFormat((ushort)0, NumericFormat.Octal), 2, false));
            Assert.IsNull(Common.CheckOctalInputString("8#18", 2, false), "8 is no octal digit");
            Assert.AreEqual(-7, Common.CheckDecimalInputString("-7", 4, true));
            Assert.IsNull(Common.CheckDecimalInputString("12a", 2, true), "not a decimal number");
            Assert.ThrowsException<Exception>(() => Common.CheckHexadecimalInputString("16#1122_3344", 2, false), "too wide for the type");
            Assert.ThrowsException<Exception>(() => Common.CheckDecimalInputString("-1", 1, false), "a negative for an unsigned type");
        }

        [TestMethod]
        public void LogMessagesArePassedOnForEnabledLevelsOnly()
        {
            var seen = new List<string>();
            MessageAddedEventHandler handler = (s, e) => seen.Add(e.Message);
            Logger.MessageAdded += handler;
            bool debug = Options.LogDebug;
            try
            {
                Options.LogDebug = false;
                Logger.AddMessage(this, "connected", LogLevel.Info);
                Logger.AddMessage(this, "browse step", LogLevel.Debug);
                CollectionAssert.AreEqual(new[] { "connected" }, seen);
            }
            finally
            {
                Options.LogDebug = debug;
                Logger.MessageAdded -= handler;
            }
        }

        [TestMethod]
        public void OptionsAreValidatedSavedAsXmlAndAnnounced()
        {
            string file = Path.Combine(CustomSettingsProvider.SettingsDirectory, "VALVINOR.OPC.Monitor.Auxiliaries.config");
            var changed = new List<string>();
            EventHandler events = (s, e) => changed.Add("events");
            GlobalEvents.EventEntriesChanged += events;
            using (var dialog = new OptionsDialog())
            {
                string warning = null;
                // Each step runs after the timer's tick has returned (the dialog's message boxes are modal).
                Action click = () => dialog.BeginInvoke((Action)(() => Find<Button>(dialog, "btnOk").PerformClick()));
                var timer = new Timer { Interval = 200 };
                var steps = new Queue<Action>(new Action[]
                {
                    () => { Find<TextBox>(dialog, "tbEventsEntries").Text = "5"; click(); },
                    () =>
                    {
                        var box = Application.OpenForms.Cast<Form>().First(f => f != dialog && f.Visible);
                        warning = string.Join("|", box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)
                            .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)));
                        box.DialogResult = DialogResult.OK;
                    },
                    () => { Find<TextBox>(dialog, "tbEventsEntries").Text = "250"; Find<ComboBox>(dialog, "cmbFolderRefreshMode").SelectedIndex = 2; click(); },
                });
                timer.Tick += (s, e) => { if (steps.Count > 0) steps.Dequeue()(); else timer.Stop(); };
                timer.Start();
                Assert.AreEqual(DialogResult.OK, dialog.ShowDialog());
                timer.Stop();
                StringAssert.Contains(warning, "(10...10000)");
            }
            GlobalEvents.EventEntriesChanged -= events;
            CollectionAssert.AreEqual(new[] { "events" }, changed);
            Assert.AreEqual(250, Settings.EventsNumberEntries);
            Assert.AreEqual(FolderRefreshMode.AlwaysIdle, Settings.DefaultFolderRefreshMode);
            StringAssert.Contains(File.ReadAllText(file), "AlwaysIdle");
        }

        [TestMethod]
        public void WaitMessageHiddenRightAfterShowingIsClosed()
        {
            WaitMessageForm.ShowWaitMessage("Saving", null);
            WaitMessageForm.HideWaitMessage();
            System.Threading.Thread.Sleep(500);
            Assert.IsFalse(Application.OpenForms.OfType<WaitMessageForm>().Any());
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
