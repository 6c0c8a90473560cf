/*
 * Answers the helper's text requests by reading the static TextProvider64.textProvider, so texts
 * come from the provider published in this process.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64 {
    using System.Collections.Generic;
    using System.ServiceModel;
    using VALVINOR.AN.EventDescriptionProviderNet64.Interfaces;

    /// <summary>
    /// Sends exception details from the published provider back to the helper in faults.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = true)]
    internal class TextProvider64CallBackService : ITextProvider64CallBackService {
        public IEnumerable<string> GetLanguages() {
            if (TextProvider64.textProvider != null) {
                return TextProvider64.textProvider.GetLanguages();
            }
            // When no provider is published, an empty list is returned and GetText below returns
            // string.Empty, instead of throwing.
            return new List<string>();
        }

        public string GetText(string namespaceId, string textId, string languageId) {
            if (TextProvider64.textProvider != null) {
                return TextProvider64.textProvider.GetText(namespaceId, textId, languageId);
            }
            return string.Empty;
        }
    }
}
