using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using VALVINOR.AN.EventDescriptionProviderNet;

namespace VALVINOR.AN.EventDescriptionProviderNet64Wrapper.Tests
{
    [TestClass]
    public class EventDescriptionTests
    {
        private static readonly string Module = Path.GetFullPath("texts.txt");

        [TestMethod]
        public void TextsAndDescriptionsInTwoLanguages()
        {
            var texts = new TextProviderEls();
            texts.AddBrFile(Module);
            Assert.AreEqual("Steuerung gestartet", texts.GetText("EventDescriptions", "1000", "de"));
            CollectionAssert.AreEquivalent(new[] { "en", "de" }, texts.GetLanguages().ToArray());

            var provider = new EventDescriptionProviderNet.EventDescriptionProviderNet(texts);
            Assert.AreEqual("Controller started", provider.GetFromEventId(1000, "en", null, 0));
            Assert.AreEqual("Speicher voll, Daten: 0A FF", provider.GetFromEventId(1001, "de", new byte[] { 0x0A, 0xFF }, 1));
            Assert.AreEqual("Die Verbindung wird schon verwendet", provider.GetFromErrorNr(4804, "de"));
            provider.Dispose();
        }

        [TestMethod]
        public void UnknownIdsLanguagesAndNamespacesAreErrors()
        {
            var texts = new TextProviderEls();
            texts.AddBrFile(Module);
            var provider = new EventDescriptionProviderNet.EventDescriptionProviderNet(texts);
            var unknown = Assert.ThrowsException<TextSystemException>(() => provider.GetFromEventId(999, "en", null, 0));
            Assert.AreEqual(TextSystemExceptionType.NoEntryFoundWithGivenFullQualifiedName, unknown.ExceptionType);
            Assert.AreEqual(TextSystemExceptionType.LanguageDoesNotExist,
                Assert.ThrowsException<TextSystemException>(() => texts.GetText("EventDescriptions", "1000", "fr")).ExceptionType);
            Assert.AreEqual(TextSystemExceptionType.NameSpaceDoesNotExist,
                Assert.ThrowsException<TextSystemException>(() => texts.GetText("Other", "1000", "en")).ExceptionType);
            Assert.AreEqual(TextSystemExceptionType.TextSystemInitError,
                Assert.ThrowsException<TextSystemException>(() => texts.AddBrFile(Module + ".missing")).ExceptionType);
        }

        [TestMethod]
        public void WrapperServiceAnswersThroughTheProvider()
        {
            var service = new EventDescriptionProvider64Service();
            service.InitTextProvider();
            service.AddBrFile(Module);
            service.InitEventDescriptionProviderNet();
            Assert.AreEqual("Controller started", service.GetFromEventId(1000, "en", new byte[0], 0));
            Assert.AreEqual("The connection is already in use", service.GetFromErrorNr(4804, "en"));
            Assert.AreEqual("Steuerung gestartet", service.GetText("EventDescriptions", "1000", "de"));
            Assert.AreEqual(string.Empty, service.GetText("EventDescriptions", "1", "de"), "a missing text is empty");
            CollectionAssert.AreEquivalent(new[] { "en", "de" }, service.GetLanguages().ToArray());
        }

        [TestMethod]
        public void WrapperProgramStartsItsServicesAndIsStopped()
        {
            string exe = Path.GetFullPath("VALVINOR.AN.EventDescriptionProviderNet64Wrapper.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\"" : "") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var wrapper = Process.Start(start))
            {
                string line;
                while ((line = wrapper.StandardOutput.ReadLine()) != null && line != "I am Running") { }
                Assert.AreEqual("I am Running", line, "the service hosts are open");
                wrapper.Kill();
                Assert.IsTrue(wrapper.WaitForExit(10000));
            }
        }
    }
}
