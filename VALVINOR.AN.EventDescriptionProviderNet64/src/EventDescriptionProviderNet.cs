/*
 * Public entry point that picks an implementation by process bitness. A 64-bit process goes
 * through the helper-process provider and a 32-bit one uses the in-process library, and every call
 * is passed straight through.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64 {
    using System;

    public class EventDescriptionProviderNet : IEventDescriptionProvider {
        private readonly IEventDescriptionProvider eventDescriptionProvider;
        public EventDescriptionProviderNet(ITextProviderEls textProvider) {
            // Checked once at construction, and the choice holds for the object's lifetime.
            if (Environment.Is64BitProcess) {
                this.eventDescriptionProvider = new EventDescriptionProvider64(textProvider);
            } else {
                this.eventDescriptionProvider = new EventDescriptionProvider32(textProvider);
            }
        }

        public void Dispose() {
            this.eventDescriptionProvider.Dispose();
        }

        public string GetFromEventId(int id, string languageId, byte[] blob, byte type) {
            return this.eventDescriptionProvider.GetFromEventId(id, languageId, blob, type);
        }

        public string GetFromErrorNr(uint errorNr, string languageId) {
            return this.eventDescriptionProvider.GetFromErrorNr(errorNr, languageId);
        }
    }
}
