/*
 * Public text provider that picks its backend by process bitness and forwards every call
 * unchanged. A 32-bit process uses the TextProviderEls-based provider, and a 64-bit process uses
 * the helper-process provider.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64 {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provides texts by calling the Event System 4 Function Library Native.
    /// </summary>
    public class TextProvider : ITextProviderEls {
        private readonly ITextProviderEls textProvider;
        public TextProvider() {
            if (Environment.Is64BitProcess) {
                // This constructor goes through ClientCommunicator.Instance, so it starts the
                // helper if none is running and asks it to initialise its text provider.
                this.textProvider = new TextProvider64();
            } else {
                this.textProvider = new TextProvider32();
            }
        }
        public void Dispose() {
            this.textProvider.Dispose();
        }

        public void AddBrFile(string textModulePath) {
            this.textProvider.AddBrFile(textModulePath);
        }

        public string GetText(string namespaceId, string textId, string languageId) {
            return this.textProvider.GetText(namespaceId, textId, languageId);
        }

        public IEnumerable<string> GetLanguages() {
            return this.textProvider.GetLanguages();
        }
    }
}
