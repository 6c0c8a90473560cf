/*
 * Kinds of text-system failure. HandleErrors produces every kind except TextSystemInitError.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet
{
	public enum TextSystemExceptionType
	{
		GeneralTextError = 0,
		LanguageDoesNotExist = 1,
		NoEntryFoundWithGivenFullQualifiedName = 2,
		TextSystemInitError = 3,
		NameSpaceDoesNotExist = 4
	}
}
