/*
 * Serves event descriptions in-process on the 32-bit path. The caller's text provider is adapted
 * to the EventDescriptionProviderNet library's interface and handed to that library's provider,
 * and both lookups delegate to it unchanged.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64 {
    internal class EventDescriptionProvider32 : IEventDescriptionProvider {
        private VALVINOR.AN.EventDescriptionProviderNet.Interfaces.ITextProviderEls textProvider32;
        private VALVINOR.AN.EventDescriptionProviderNet.EventDescriptionProviderNet eventDescriptionProvider32;

        internal EventDescriptionProvider32(ITextProviderEls textProvider) {
            // The wrapper lets the library ask the caller's provider for texts and languages.
            this.textProvider32 = new TextProviderWrapper(textProvider);
            this.eventDescriptionProvider32 = new VALVINOR.AN.EventDescriptionProviderNet.EventDescriptionProviderNet(textProvider32);
        }

        /// <summary>
        /// Releases nothing, and the caller's text provider is not disposed here.
        /// </summary>
        public void Dispose() {
        }

        public string GetFromEventId(int eventId, string languageId, byte[] data, byte type) {
            return this.eventDescriptionProvider32.GetFromEventId(eventId, languageId, data, type);
        }

        public string GetFromErrorNr(uint errorNr, string languageId) {
            return this.eventDescriptionProvider32.GetFromErrorNr(errorNr, languageId);
        }
    }
}
