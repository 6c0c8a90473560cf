namespace VALVINOR.AN.EventDescriptionProviderNet64.Interfaces {
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// The service of the 64-bit wrapper process: the event description provider and its text provider, run there
    /// on the 32-bit engine.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IEventDescriptionProvider64CallbackService))]
    public interface IEventDescriptionProvider64Service {
        [OperationContract]
        void Connect();

        [OperationContract]
        void DisConnect();

        [OperationContract]
        void SendMessage(string message);

        [OperationContract]
        void InitTextProvider();

        [OperationContract]
        void AddBrFile(string textModulePath);

        [OperationContract]
        string GetText(string namespaceId, string textId, string languageId);

        [OperationContract]
        IEnumerable<string> GetLanguages();

        [OperationContract]
        void InitEventDescriptionProviderNet();

        [OperationContract]
        string GetFromEventId(int id, string languageId, byte[] blob, byte type);

        [OperationContract]
        string GetFromErrorNr(uint errorNr, string languageId);
    }

    public interface IEventDescriptionProvider64CallbackService {
        [OperationContract(IsOneWay = true)]
        void SendCallbackMessage(string message);
    }

    /// <summary>
    /// The caller's text provider, which the wrapper process asks through the callback.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(ITextProvider64CallBackService))]
    public interface ITextProvider64Service {
        [OperationContract]
        void Connect();

        [OperationContract]
        void DisConnect();
    }

    public interface ITextProvider64CallBackService {
        [OperationContract]
        string GetText(string namespaceId, string textId, string languageId);

        [OperationContract]
        IEnumerable<string> GetLanguages();
    }
}
