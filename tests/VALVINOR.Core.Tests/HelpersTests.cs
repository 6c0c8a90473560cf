using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.Core.Extensions;
using VALVINOR.Core.IO;
using VALVINOR.Core.Logging;

namespace VALVINOR.Core.Tests
{
    [TestClass]
    public class HelpersTests
    {
        [TestMethod]
        public void SortManagerSortsAColumnByFileSizeAndToggles()
        {
            var form = new Form();
            var listView = new ListView { View = View.Details, Parent = form };
            form.Show();
            listView.Columns.Add("Name");
            listView.Columns.Add("Size");
            foreach (var row in new[] { new[] { "a", "2 KB" }, new[] { "b", "10 Byte" }, new[] { "c", "1 MB" } })
                listView.Items.Add(new ListViewItem(row));
            var manager = new ListViewSortManager(listView);
            manager.AddColumnSorter(new ListViewTextSort());
            manager.AddColumnSorter(new ListViewItemFileSizeSorter());

            manager.Sort(1);
            Assert.AreEqual("b,a,c", Names(listView));
            Assert.AreEqual(SortOrder.Ascending, manager.SortOrder);
            manager.Sort(1);
            Assert.AreEqual("c,a,b", Names(listView));
            manager.Sort(0);
            Assert.AreEqual("a,b,c", Names(listView));
            Assert.AreEqual(-1, VersionComparer.CompareVersions("1.2.9", "1.10.0"));
            form.Close();
        }

        private static string Names(ListView listView)
        {
            var names = new List<string>();
            foreach (ListViewItem item in listView.Items) names.Add(item.Text);
            return string.Join(",", names);
        }

        private sealed class QueueContext : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                Queue.Add(() => d(state));
            }
        }

        [TestMethod]
        public void WatcherRaisesChangedOnceOnTheCreatingThread()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "watch-" + Guid.NewGuid().ToString("N"))).FullName;
            var context = new QueueContext();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            var threads = new List<int>();
            try
            {
                using (var watcher = new ExtendedFileSystemWatcher(folder, "*.txt", 1000))
                {
                    watcher.Changed += (s, e) => threads.Add(Thread.CurrentThread.ManagedThreadId);
                    watcher.EnableRaisingEvents = true;
                    string file = Path.Combine(folder, "a.txt");
                    for (int i = 0; i < 5; i++) File.AppendAllText(file, "x");
                    // The events queue up while this thread is busy; they are raised when it pumps: until the first
                    // arrives (a loaded machine may be slow), then for half a second more.
                    Thread.Sleep(500);
                    Action raise;
                    var end = DateTime.Now.AddSeconds(10);
                    while (DateTime.Now < end && threads.Count == 0)
                        if (context.Queue.TryTake(out raise, 100)) raise();
                    end = DateTime.Now.AddMilliseconds(500);
                    while (DateTime.Now < end)
                        if (context.Queue.TryTake(out raise, 100)) raise();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            // Five writes raise a Created and five Changed events; repeats within the spam time are dropped.
            Assert.IsTrue(threads.Count >= 1 && threads.Count <= 2, threads.Count + " Changed events");
            Assert.IsTrue(threads.TrueForAll(id => id == Thread.CurrentThread.ManagedThreadId));
        }

        [TestMethod]
        public void ComLoggerWritesToTheNamedLogger()
        {
            var text = new StringWriter();
            var listener = new TextWriterTraceListener(text);
            Trace.Listeners.Add(listener);
            try
            {
                new ComLogger().Write("Unit", "Caller", "hello");
                listener.Flush();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            StringAssert.Contains(text.ToString(), "[Unit] Information Caller: hello");
            Assert.AreSame(Logger.GetLogger("Unit"), Logger.GetLogger("Unit"));
        }

        private class Unserializable
        {
        }

        [Serializable]
        private class Node
        {
            public string Name;
            public Node Next;
        }

        [TestMethod]
        public void ObjectsAreClonedAndMappedByReference()
        {
            var original = new Node { Name = "a", Next = new Node { Name = "b" } };
            var copy = ObjectCopier.Clone(original);
            Assert.AreNotSame(original.Next, copy.Next);
            Assert.AreEqual("b", copy.Next.Name);
            Assert.ThrowsException<ArgumentException>(() => ObjectCopier.Clone(new Unserializable()));

            var map = new ObjectMap();
            string key1 = new string('k', 1), key2 = new string('k', 1);
            map.Add(key1, 1);
            map.Add(key2, 2);
            map.Add(key1, 3, true);
            Assert.AreEqual(2, map.Count, "equal strings that are different objects are different keys");
            Assert.AreEqual(3, map[key1]);
            Assert.IsNull(new ObjectMap().ToArray());
        }

        [Flags]
        private enum Bits { None = 0, A = 1, B = 2 }

        [TestMethod]
        public void EnumStringAndAddressExtensions()
        {
            Assert.IsTrue((Bits.A | Bits.B).IsBitSet(Bits.B));
            Assert.AreEqual(Bits.A | Bits.B, Bits.A.SetBit(Bits.B));
            Assert.AreEqual(Bits.A, (Bits.A | Bits.B).RemoveBit(Bits.B));
            Assert.AreEqual(Bits.B, (Bits.A | Bits.B).ToggleBit(Bits.A));

            Assert.AreEqual("x", "xKB".Replace("kb", "", true));
            Assert.AreEqual("xKB", "xKB".Replace("kb", "", false));
            Assert.AreEqual("a-b", new StringBuilder("aXb").Replace("x", "-", false).ToString());
            Assert.IsTrue(new StringBuilder().ContentEquals(null));

            Assert.AreEqual(0x0100007Fu, IPAddress.Parse("127.0.0.1").ToUInt32());
            Assert.AreEqual("255.255.255.0", IPAddress.Parse("255.255.255.128").ToPowerlinkSubnetMask().ToString());

            int raised = 0;
            EventHandler handler = (s, e) => raised++;
            handler.Raise(this, EventArgs.Empty);
            ((EventHandler)null).Raise(this, EventArgs.Empty);
            Assert.AreEqual(1, raised);
        }
    }
}
