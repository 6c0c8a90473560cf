/*
 * Supplies texts on the 32-bit path in one of two modes fixed at construction. It is backed either
 * by a TextProviderEls instance or by a caller-supplied provider reached through an adapter.
 * TextProviderWrapper is that adapter, and it exposes this project's ITextProviderEls through the
 * EventDescriptionProviderNet library's interface.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64 {
    using System;
    using System.Collections.Generic;
    using VALVINOR.AN.EventDescriptionProviderNet;

    internal class TextProvider32 : ITextProviderEls {
        private VALVINOR.AN.EventDescriptionProviderNet.Interfaces.ITextProviderEls textProvider;
        /// <summary>
        /// Only one of the two fields is set by each constructor. A non-null textProviderNative
        /// takes precedence in every method.
        /// </summary>
        private TextProviderEls textProviderNative;

        internal TextProvider32(ITextProviderEls textProvider) {
            this.textProvider = new TextProviderWrapper(textProvider);
            this.textProviderNative = null;
        }

        internal TextProvider32() {
            textProviderNative = new TextProviderEls();
            this.textProvider = null;
        }

        public string GetText(string namespaceId, string textId, string languageId) {
            if (textProviderNative != null) {
                return textProviderNative.GetText(namespaceId, textId, languageId);
            }
            return this.textProvider.GetText(namespaceId, textId, languageId);
        }

        public IEnumerable<string> GetLanguages() {
            if (textProviderNative != null) {
                return textProviderNative.GetLanguages();
            }
            return this.textProvider.GetLanguages();
        }

        /// <summary>
        /// Only the TextProviderEls mode can add files, and the wrapped mode throws
        /// NotSupportedException.
        /// </summary>
        public void AddBrFile(string textModulePath) {
            if (textProviderNative != null) {
                textProviderNative.AddBrFile(textModulePath);
                return;
            }
            throw new NotSupportedException("AddBrFile not supported with this _textprovider");
        }

        /// <summary>
        /// Drops both references without calling Dispose on either.
        /// </summary>
        public void Dispose() {
            this.textProvider = null;
            this.textProviderNative = null;
        }
    }

    internal class TextProviderWrapper : VALVINOR.AN.EventDescriptionProviderNet.Interfaces.ITextProviderEls {
        private readonly ITextProviderEls textProvider;

        /// <summary>
        /// Holds the caller's provider. The library interface needs only texts and languages, so
        /// AddBrFile and Dispose are not exposed through it.
        /// </summary>
        internal TextProviderWrapper(ITextProviderEls textProvider) {
            this.textProvider = textProvider;
        }

        public string GetText(string namespaceId, string textId, string languageId) {
            return this.textProvider.GetText(namespaceId, textId, languageId);
        }

        public IEnumerable<string> GetLanguages() {
            return this.textProvider.GetLanguages();
        }
    }
}
