/*
 * Supplies texts on the 64-bit path through the helper process. Its state is the static
 * textProvider field, which the text callback service also reads. The parameterised constructor
 * publishes a caller's provider for the helper to call back into, while the parameterless one
 * leaves it null and has the helper initialise its own text provider. Each lookup returns the
 * helper's answer from the event-service channel.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64 {
    using System;
    using System.Collections.Generic;

    internal class TextProvider64 : ITextProviderEls, IDisposable {
        /// <summary>
        /// Static, so it is shared by every instance and by TextProvider64CallBackService.
        /// </summary>
        internal static ITextProviderEls textProvider;

        internal TextProvider64(ITextProviderEls textProvider) {
            TextProvider64.textProvider = textProvider;
        }

        internal TextProvider64() {
            textProvider = null;
            ClientCommunicator.Instance.EventDescriptionProvider64Service.InitTextProvider();
        }

        public string GetText(string namespaceId, string textId, string languageId) {
            if (textProvider != null) {
                // ReSharper disable once AssignNullToNotNullAttribute
                textProvider.GetText(namespaceId, textId, languageId);
            }
            return ClientCommunicator.Instance.EventDescriptionProvider64Service.GetText(namespaceId, textId, languageId);
        }

        public IEnumerable<string> GetLanguages() {
            if (textProvider != null) {
                // ReSharper disable once AssignNullToNotNullAttribute
                textProvider.GetLanguages();
            }
            return ClientCommunicator.Instance.EventDescriptionProvider64Service.GetLanguages();
        }

        /// <summary>
        /// The file is forwarded to the helper only when no caller-supplied provider is published.
        /// </summary>
        public void AddBrFile(string textModulePath) {
            if (textProvider != null) {
                throw new NotSupportedException("AddBrFile not supported with this _textprovider");
            }
            ClientCommunicator.Instance.EventDescriptionProvider64Service.AddBrFile(textModulePath);
        }

        public void Dispose() {
            // Disconnects the shared event-service channel but neither ends the helper nor resets
            // ClientCommunicator.Instance.
            ClientCommunicator.Instance.EventDescriptionProvider64Service.DisConnect();
            // ReSharper disable once UseNullPropagation
            if (textProvider != null) {
                textProvider.Dispose();
            }
            textProvider = null;
        }
    }
}
