/*
 * Forwards redundancy-related PVI events to a native RedundantCommunicationAdapter held by raw
 * pointer. These cover active CPU change, application synchronisation start and progress,
 * redundancy info change and read, and reconnection after a switch. Every handler checks the
 * pointer first and does nothing once UnregisterAdapter has set it to null. Unlike the PVI
 * services catcher, nothing is logged here.
 */
using VALVINOR.AN.PviServices;
using System;
using System.Runtime.CompilerServices;

namespace MIVEZA.CPUInstaller
{
    unsafe class RedundantEventCatcher : IDisposable
    {
        /// <summary>
        /// Stores the pointer without taking ownership, so the adapter must stay valid until it is
        /// unregistered.
        /// </summary>
        public RedundantEventCatcher(RedundantCommunicationAdapter* adapterToInform)
        {
            adapter = adapterToInform;
        }

        /// <summary>
        /// Can be called directly as well as through Dispose, so handlers stop forwarding without
        /// the catcher being disposed.
        /// </summary>
        public void UnregisterAdapter()
        {
            adapter = null;
        }
    
        public void OnActiveCPUChanged(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            if (adapter != null)
                adapter->OnActiveCPUChanged(sender, args);
            // Keeps the catcher reachable to the end of the handler, so the finalizer cannot clear
            // the adapter mid-call.
            GC.KeepAlive(this);
        }

        public void OnApplicationSynchronizationProgress(object sender, VALVINOR.AN.PviServices.PviProgessEventArgs args)
        {
            if (adapter != null)
                adapter->OnApplicationSynchronizationProgress(sender, args);
            GC.KeepAlive(this);
        }

        public void OnApplicationSynchronizeStarted(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            if (adapter != null)
                adapter->OnApplicationSynchronizeStarted(sender, args);
            GC.KeepAlive(this);
        }

        public void OnRedundancyInfoChanged(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            if (adapter != null)
                adapter->OnRedundancyInfoChanged(sender, args);
            GC.KeepAlive(this);
        }

        public void OnConnectedAfterSwitch(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            if (adapter != null)
                adapter->OnConnectedAfterSwitch(sender, args);
            GC.KeepAlive(this);
        }

        public void OnRedundancyInfoRead(Object sender, RedundancyInfoReadArgs args)
        {
            if (adapter != null)
                adapter->OnRedundancyInfoRead(sender, args);
            GC.KeepAlive(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(System.Boolean disposing)
        {
            // Both explicit disposal and the finalizer clear the adapter, so no event reaches it
            // after Dispose().
            this.UnregisterAdapter();
        }
        public void Dispose()
        {
            Dispose(true);
            // After this the finalizer no longer runs; Dispose(true) has cleared the adapter.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        ~RedundantEventCatcher()
        {
            Dispose(false);
        }

        /// <summary>
        /// Null after UnregisterAdapter. Each handler tests it before dereferencing.
        /// </summary>
        protected RedundantCommunicationAdapter* adapter;

    }
}
