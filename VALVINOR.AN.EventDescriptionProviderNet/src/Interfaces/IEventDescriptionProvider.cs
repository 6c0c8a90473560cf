/*
 * Turns event ids or error numbers into text for a requested language.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet.Interfaces
{
	public interface IEventDescriptionProvider
	{
		string GetFromEventId(int eventId, string languageId, byte[] data, byte blobType);

		string GetFromErrorNr(uint errorNr, string languageId);
	}
}
