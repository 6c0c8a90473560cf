/*
 * Contract for a text source: texts by namespace, text ID and language, available languages,
 * adding a file, release.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64 {
    using System.Collections.Generic;

    public interface ITextProviderEls {
        string GetText(string namespaceId, string textId, string languageId);

        IEnumerable<string> GetLanguages();

        void AddBrFile(string textModulePath);

        void Dispose();
    }
}
