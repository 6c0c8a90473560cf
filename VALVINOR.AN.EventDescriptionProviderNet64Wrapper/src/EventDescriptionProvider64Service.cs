using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VALVINOR.AN.EventDescriptionProviderNet64Wrapper
{
    /// <summary>
    /// The EventDescriptionProviderService represents the event description provider
    /// and can be consumed by UI side applications like Automation Studio
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class EventDescriptionProvider64Service: VALVINOR.AN.EventDescriptionProviderNet64.Interfaces.IEventDescriptionProvider64Service
    {
        private VALVINOR.AN.EventDescriptionProviderNet.TextProviderEls nativeTextprovider;
        private VALVINOR.AN.EventDescriptionProviderNet.EventDescriptionProviderNet eventDescriptionProviderNet;

        /// <summary>
        /// Connect native text provider (callback client)
        /// </summary>
        public void Connect()
        {
            Console.WriteLine("Connected Service 1");
        }

        /// <summary>
        /// Disconnect native text provider (callback client)
        /// </summary>
        public void DisConnect()
        {
            Program.iAmRunning = false;
        }

        public void SendMessage(String message)
        {}

        public void InitTextProvider()
        {
            nativeTextprovider = new VALVINOR.AN.EventDescriptionProviderNet.TextProviderEls();
        }

        /// <summary>
        /// Add text module to text provider
        /// </summary>
        /// <param name="textModulePath">full qualified text module path</param>
        public void AddBrFile(string textModulePath)
        {
            // Calls made before InitTextProvider are silently ignored.
            if(nativeTextprovider != null)
            {
                nativeTextprovider.AddBrFile(textModulePath);
            }
        }

        public string GetText(string namespaceId, string textId, string languageId)
        {
            // Without InitTextProvider, texts come from the connected client, so
            // TextProvider64Service.Connect must have run first or Callback is null.
            if(nativeTextprovider == null)
            {
                // Unlike the native branch and TextProviderWrapper, a failure here is not caught
                // and reaches the caller.
                return Program.Callback.GetText(namespaceId, textId, languageId);
            }
            else
            {
                try
                {
                    return nativeTextprovider.GetText(namespaceId, textId, languageId); ;
                }
                catch(Exception)
                {
                    return String.Empty;
                }
            }
        }

        public IEnumerable<string> GetLanguages()
        {
            if(nativeTextprovider == null)
            {
                return Program.Callback.GetLanguages();
            }
            else
            {
                return nativeTextprovider.GetLanguages();
            }
        }

        /// <summary>
        /// init provider for event descriptions
        /// </summary>
        public void InitEventDescriptionProviderNet()
        {
            // Call order matters: InitTextProvider and any AddBrFile must precede this, otherwise
            // the provider uses the client callback instead of the native modules.
            if(nativeTextprovider != null)
            {
                eventDescriptionProviderNet = new EventDescriptionProviderNet.EventDescriptionProviderNet(nativeTextprovider);
            }
            else
            {
                // The wrapper reads Program.Callback at each call, so a client may connect after
                // this point.
                eventDescriptionProviderNet = new EventDescriptionProviderNet.EventDescriptionProviderNet(new TextProviderWrapper());
            }
        }

        /// <summary>
        /// retrieve event text for event id using provided text provider
        /// </summary>
        /// <param name="id">ANStatusID or ANSysEventID (depending on used blob)</param>
        /// <param name="languageId">language id</param>
        /// <param name="blob">blob data (BLOB_EVENTID, BLOB_ARGUMENT_16, BLOB_ARGUMENT_32, BLOB_ARGUMENT_64, BLOB_ARGUMENT_STRG)</param>
        /// <param name="type">blob type (enum {NO_ARG, AT_EVENT_ARG_16, AT_EVENT_ARG_32, AT_EVENT_ARG_64, 
        ///                                    AT_EVENT_ARG_STRG}), can be null for native provider</param>
        /// <returns>text message for event</returns>
        public string GetFromEventId(int id, string languageId, byte[] blob, byte type)
        {
            // Throws if InitEventDescriptionProviderNet has not been called in this session, since
            // the field is per session.
            return eventDescriptionProviderNet.GetFromEventId(id, languageId, blob, type);
        }


        /// <summary>
        /// looks for event description using an Automation Runtime error nr 
        /// </summary>
        /// <param name="errorNr">UDINT representing an Automation runtime error number</param>
        /// <param name="languageId">the language to be used</param>
        /// <returns>translation or error nr</returns>
        public string GetFromErrorNr(uint errorNr, string languageId)
        {
            return eventDescriptionProviderNet.GetFromErrorNr(errorNr, languageId);
        }
    }

    internal class TextProviderWrapper : VALVINOR.AN.EventDescriptionProviderNet.Interfaces.ITextProviderEls
    {   
        /// <summary>
        /// Failures from the client, such as a broken channel, become an empty text rather than an
        /// exception.
        /// </summary>
        public string GetText(string namespaceId, string textId, string languageId)
        {
            try
            {
                return Program.Callback.GetText(namespaceId, textId, languageId);
            }
            catch(Exception)
            {
                return string.Empty;
            }
}
        /// <summary>
        /// Unlike GetText, errors and a missing callback are not caught here.
        /// </summary>
        public IEnumerable<string> GetLanguages()
        {
            return Program.Callback.GetLanguages();;
        }
    }
}
