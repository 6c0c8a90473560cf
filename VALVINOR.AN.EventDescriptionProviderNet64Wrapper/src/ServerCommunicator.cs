/*
 * Hosts two WCF services over named pipes, the event description service and the text provider
 * service, and opens both in the constructor. The text provider service's Connect stores the
 * client's callback channel, which the event description service uses whenever no native text
 * provider was created; either DisConnect ends the worker loop.
 */
using System;
using System.ServiceModel;

namespace VALVINOR.AN.EventDescriptionProviderNet64Wrapper
{
    /// <summary>
    /// Encapsulates server side callback logic for event text provider service
    /// </summary>
    internal class ServerCommunicator
    {
        internal ServerCommunicator()
        {
            Type type = typeof(EventDescriptionProvider64Service);

            ServiceHost serviceHost = new ServiceHost(type, new Uri("net.pipe://localhost"));
            serviceHost.AddServiceEndpoint(typeof(VALVINOR.AN.EventDescriptionProviderNet64.Interfaces.IEventDescriptionProvider64Service), new System.ServiceModel.NetNamedPipeBinding(), "EventDescriptionProvider64");

            serviceHost.Open();

            Type textLogServiceHostType = typeof(TextProvider64Service);

            ServiceHost textLogServiceHost = new ServiceHost(textLogServiceHostType, new Uri("net.pipe://localhost"));
            textLogServiceHost.AddServiceEndpoint(typeof(VALVINOR.AN.EventDescriptionProviderNet64.Interfaces.ITextProvider64Service), new NetNamedPipeBinding(), "Textprovider64");

            textLogServiceHost.Open();
        }

    }

    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    internal class TextProvider64Service: VALVINOR.AN.EventDescriptionProviderNet64.Interfaces.ITextProvider64Service
    {
        /// <summary>
        /// Connect native text provider (callback client)
        /// </summary>
        public void Connect()
        {
            Console.WriteLine("Connected Service 2");
            // Program.Callback is static, so the most recent session to connect supplies the
            // channel for every session.
            Program.Callback = OperationContext.Current.GetCallbackChannel<VALVINOR.AN.EventDescriptionProviderNet64.Interfaces.ITextProvider64CallBackService>();
        }

        /// <summary>
        /// Disconnect native text provider (callback client)
        /// </summary>
        public void DisConnect()
        {
            // Ending the worker loop lets Main's Join return and the process exit.
            Program.iAmRunning = false;
        }
    }
}
