/*
 * Bridges managed PVI service events to a native CommunicationAdapterUtils object held by raw
 * pointer. Each of the seven handlers forwards its sender and arguments to the matching adapter
 * method, but only while the pointer is non-null. UnregisterAdapter sets the pointer to null,
 * which turns every handler into a no-op. Unexpected events, disconnects and restarts are also
 * written to the "ProjectInstallation" logger, at error, information and warning level
 * respectively.
 */
using VALVINOR.AN.PviServices;
using System;
using System.Runtime.CompilerServices;
using MIVEZA.ANSLServices.Transfer;
using MIVEZA.Base;

namespace MIVEZA.CPUInstaller
{
    unsafe class PVIServicesEventCatcher : IDisposable
    {
        /// <summary>
        /// The catcher only stores this pointer and never releases the adapter. The pointer must
        /// stay valid until UnregisterAdapter or Dispose is called.
        /// </summary>
        public PVIServicesEventCatcher(CommunicationAdapterUtils* adapterToInform)
        {
            adapter = adapterToInform;
        }

        public void UnregisterAdapter()
        {
            adapter = null;
        }

        public void OnUnexpectedPVIEvent(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            // Logging happens only while an adapter is registered, so events that arrive after
            // unregistering leave no log entry.
            if (adapter != null)
            {
                ILogger log = MIVEZA.Base.Logger.GetLogger("ProjectInstallation");
                log.Write(AssemblyInfo.Name, " OnUnexpectedPVIEvent", LoggingType.Error);
                // Records the managed stack trace of the thread that is delivering the event.
                log.Write(AssemblyInfo.Name, " Stacktrace: " + System.Environment.StackTrace.ToString(), LoggingType.Error);

                adapter->OnUnexpectedPVIEvent(sender, args);
            }
            // Keeps the catcher reachable to the end of the handler, so its finalizer cannot clear
            // the adapter while this call still uses it.
            GC.KeepAlive(this);
        }

        public void OnDisconnected(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            if (adapter != null)
            {
                ILogger log = MIVEZA.Base.Logger.GetLogger("ProjectInstallation");
                log.Write(AssemblyInfo.Name, " OnDisconnected", LoggingType.Information);

                adapter->OnDisconnected(sender, args);
            }
            GC.KeepAlive(this);
        }

        public void OnConnected(System.Object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            if (adapter != null)
                adapter->OnConnected(sender, args);
            GC.KeepAlive(this);
        }

        public void OnDownloadProgress(System.Object sender, VALVINOR.AN.PviServices.ModuleEventArgs args)
        {
            if (adapter != null)
                adapter->OnDownloadProgress(sender, args);
            GC.KeepAlive(this);
        }

        public void OnTocReadReady(System.Object sender, VALVINOR.AN.PviServices.PviEventArgsXML args)
        {
            if (adapter != null)
                adapter->OnTocReadReady(sender, args);
            GC.KeepAlive(this);
        }

        public void OnRestarted(System.Object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        { 
            if (adapter != null)
            {
                ILogger log = MIVEZA.Base.Logger.GetLogger("ProjectInstallation");
                log.Write(AssemblyInfo.Name, " Target restarted", LoggingType.Warning);
            
                adapter->OnRestarted(sender, args);
            }
            GC.KeepAlive(this);
        }

        public void OnDownloadReportReceived(System.Object sender, ErrorReportArgs args)
        {
            if (adapter != null)
                adapter->OnDownloadReportReceived(sender, args);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Both an explicit Dispose and the finalizer unregister, so no handler forwards to the
        /// adapter afterwards.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(System.Boolean disposing)
        {
            this.UnregisterAdapter();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        ~PVIServicesEventCatcher()
        {
            Dispose(false);
        }

        /// <summary>
        /// A raw native pointer that is null once unregistered. Every handler tests it before
        /// dereferencing.
        /// </summary>
        protected CommunicationAdapterUtils* adapter;

    }
}
