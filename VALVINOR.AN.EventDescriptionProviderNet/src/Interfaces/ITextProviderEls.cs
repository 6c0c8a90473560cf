/*
 * Looks up texts by namespace, id and language, and lists the languages.
 */
using System.Collections.Generic;

namespace VALVINOR.AN.EventDescriptionProviderNet.Interfaces
{
	public interface ITextProviderEls
	{
		string GetText(string namespaceId, string textId, string languageId);

		IEnumerable<string> GetLanguages();
	}
}
