/*
 * Serves event descriptions on the 64-bit path through a separate helper process. Construction
 * publishes the caller's text provider in a static field, opens the shared connection and asks the
 * helper to initialise, and each lookup is then forwarded over the pipe.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64 {
    internal class EventDescriptionProvider64 : IEventDescriptionProvider {
        internal EventDescriptionProvider64(ITextProviderEls textProvider) {
            // The object is discarded, since its constructor only stores the provider in
            // TextProvider64.textProvider for the callback service.
            new TextProvider64(textProvider);
            ClientCommunicator.Instance.EventDescriptionProvider64Service.InitEventDescriptionProviderNet();
        }

        public void Dispose() {
            ClientCommunicator.Instance.Dispose();
            // Cleared after the helper is shut down, so a later construction must publish its
            // provider again.
            TextProvider64.textProvider = null;
        }

        public string GetFromEventId(int eventId, string languageId, byte[] data, byte type) {
            return ClientCommunicator.Instance.EventDescriptionProvider64Service.GetFromEventId(eventId, languageId, data, type);
        }

        public string GetFromErrorNr(uint errorNr, string languageId) {
            return ClientCommunicator.Instance.EventDescriptionProvider64Service.GetFromErrorNr(errorNr, languageId);
        }
    }
}
