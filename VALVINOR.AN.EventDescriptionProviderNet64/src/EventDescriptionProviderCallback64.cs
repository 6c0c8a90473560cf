/*
 * Launches the 64-bit helper executable and holds the duplex named-pipe connections to it as a
 * lazily created singleton. Creating Instance starts the helper, retries the event-service connect
 * until the helper listens, then connects the text service whose callbacks let the helper fetch
 * texts from this process. Dispose ends the helper and clears the singleton, so the next access
 * starts over.
 */
namespace VALVINOR.AN.EventDescriptionProviderNet64 {
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;
    using VALVINOR.AN.EventDescriptionProviderNet64.Interfaces;

    /// <summary>
    /// Callbacks are dispatched on pool threads and may run concurrently, instead of being queued
    /// on the caller's synchronization context.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class EventDescriptionProvider64Callback : IEventDescriptionProvider64CallbackService {
        /// <summary>
        /// Messages from the helper are accepted and ignored.
        /// </summary>
        public void SendCallbackMessage(string message) {
        }
    }

    internal class ClientCommunicator {

        private static ClientCommunicator instance;

        internal IEventDescriptionProvider64Service EventDescriptionProvider64Service;

        private Process helperProcess;

        /// <summary>
        /// Created on first access, and Dispose resets it to null so that the next access builds a
        /// new instance.
        /// </summary>
        internal static ClientCommunicator Instance => instance ?? (instance = new ClientCommunicator());

        internal ClientCommunicator() {
            // The helper is launched on a pool thread; the constructor waits for the launch and
            // retries the connect until the helper listens or has exited.
            Task.Factory.StartNew(new Action(StartPrxy)).Wait();
            var eventDescriptionProviderCallback64 = new EventDescriptionProvider64Callback();
            var instanceContext = new InstanceContext(eventDescriptionProviderCallback64);
            // Both factories use default named-pipe bindings, so these addresses must match the
            // ones the helper listens on.
            var client = new DuplexChannelFactory<IEventDescriptionProvider64Service>(instanceContext, new NetNamedPipeBinding(), new EndpointAddress("net.pipe://localhost/EventDescriptionProvider64"));
            while (true) {
                // A fresh channel is created on each attempt because an aborted channel cannot be
                // reused.
                this.EventDescriptionProvider64Service = client.CreateChannel();
                try {
                    this.EventDescriptionProvider64Service.Connect();
                    break;
                } catch (EndpointNotFoundException) {
                    ((ICommunicationObject)this.EventDescriptionProvider64Service).Abort();
                    // An exited helper will never listen, so the not-found error is rethrown
                    // instead of looping forever.
                    if (this.helperProcess.HasExited) {
                        throw;
                    }
                    // Retries at once after yielding, with no delay or attempt limit while the
                    // helper is running.
                    Thread.Yield();
                }
            }

            // This callback service answers the helper's text requests from
            // TextProvider64.textProvider.
            var instanceContext2 = new InstanceContext(new TextProvider64CallBackService());
            var client2 = new DuplexChannelFactory<ITextProvider64Service>(instanceContext2, new NetNamedPipeBinding(), new EndpointAddress("net.pipe://localhost/Textprovider64"));
            var TextProvider64Service = client2.CreateChannel();
            TextProvider64Service.Connect();
        }

        /// <summary>
        /// Announces shutdown to the helper, then disconnects the event pipe and waits until the
        /// helper has ended, so the next use of Instance starts and connects to a new helper.
        /// </summary>
        internal void Dispose() {
            this.EventDescriptionProvider64Service.SendMessage("Ending..");
            this.EventDescriptionProvider64Service.DisConnect();
            // Blocks with no timeout, so Dispose does not return until the helper has ended.
            this.helperProcess.WaitForExit();
            instance = null;
        }

        private void StartPrxy() {
            Process cmd = new Process();
            var assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            cmd.StartInfo.WorkingDirectory = assemblyDirectory;
            // The helper must sit next to this assembly. It is started hidden, with its working
            // directory set to that folder and its output not redirected.
            cmd.StartInfo.FileName = Path.Combine(assemblyDirectory, "VALVINOR.AN.EventDescriptionProviderNet64Wrapper.exe");
            cmd.StartInfo.CreateNoWindow = true;
            cmd.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            cmd.StartInfo.UseShellExecute = false;
            cmd.StartInfo.RedirectStandardError = false;
            cmd.StartInfo.RedirectStandardOutput = false;
            cmd.Start();
            // Set only after Start succeeds, and the constructor waits on this task, so the
            // connect loop can read HasExited.
            this.helperProcess = cmd;
        }
    }
}
