/*
 * Contract for language-specific description lookups by event ID, with data and type, or by error
 * number.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64
{
    public interface IEventDescriptionProvider
    {
        string GetFromEventId(int eventId, string languageId, byte[] data, byte type);
        string GetFromErrorNr(uint errorNr, string languageId);
        void Dispose();
    }
}
