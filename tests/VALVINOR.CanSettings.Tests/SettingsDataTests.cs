using System.Collections;
using System.Linq;
using System.Resources;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Microsoft.Win32;

namespace VALVINOR.CanSettings.Tests
{
    [TestClass]
    public class SettingsDataTests
    {
        private const string Parameters = @"SYSTEM\CurrentControlSet\services\BrCanDrv\Parameters";

        [TestCleanup]
        public void RemoveKey()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Parameters, false);
        }

        [TestMethod]
        public void MainWindowIsAtTheRootWhereTheStartLooksForIt()
        {
            // App.xaml starts "MainWindow.xaml", which WPF looks up at the root of the assembly's resources.
            using (var reader = new ResourceReader(typeof(SettingsData).Assembly.GetManifestResourceStream("VALVINOR.CanSettings.g.resources")))
                CollectionAssert.Contains(reader.Cast<DictionaryEntry>().Select(entry => entry.Key).ToList(), "mainwindow.baml");
        }

        [TestMethod]
        public void ReadsDefaultsThenWritesAndReadsBackChangedValues()
        {
            RemoveKey();
            var settings = new SettingsData();
            Assert.AreEqual(250000u, settings.Baudrate);
            Assert.IsFalse(settings.UseExtFrames);
            Assert.IsTrue(settings.RestartBusoff);
            Assert.IsTrue(settings.UseFrameLimitations);
            Assert.AreEqual(15u, settings.FrameCnt);
            Assert.AreEqual(20u, settings.CycleTime);
            Assert.IsFalse(settings.UseDelayTime);
            Assert.IsTrue(settings.Changed, "missing values mark the settings changed");

            settings.Baudrate = 500000;
            settings.UseExtFrames = true;
            settings.RestartBusoff = false;
            settings.FrameCnt = 8;
            settings.CycleTime = 10;
            settings.UseDelayTime = true;
            settings.DelayTime = 3;
            settings.WriteValuesToRegistry();

            var read = new SettingsData();
            Assert.IsFalse(read.Changed);
            Assert.AreEqual(500000u, read.Baudrate);
            Assert.IsTrue(read.UseExtFrames);
            Assert.IsFalse(read.RestartBusoff);
            Assert.AreEqual(8u, read.FrameCnt);
            Assert.AreEqual(10u, read.CycleTime);
            Assert.IsTrue(read.UseDelayTime);
            Assert.AreEqual(3u, read.DelayTime);

            read.Baudrate = 500000;
            Assert.IsFalse(read.Changed, "an unchanged value leaves Changed alone");
            read.UseFrameLimitations = false;
            read.UseDelayTime = false;
            Assert.IsTrue(read.Changed);
            read.WriteValuesToRegistry();

            var off = new SettingsData();
            Assert.IsFalse(off.UseFrameLimitations);
            Assert.IsFalse(off.UseDelayTime);
            Assert.AreEqual(15u, off.FrameCnt);
        }
    }
}
