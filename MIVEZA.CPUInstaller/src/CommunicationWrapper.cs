/*
 * Holds a pointer to a native single communication adapter and frees it through ReleaseAdapter,
 * whether the wrapper is disposed explicitly or finalized.
 */
using VALVINOR.AN.PviServices;
using System;

namespace MIVEZA.CPUInstaller
{
    unsafe public partial class CommunicationWrapper : IDisposable
    {
        private SingleCommunicationAdapter* _singleAdapter;

        public CommunicationWrapper()
        {
        }

        ~CommunicationWrapper()
        {
            Dispose(false);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Runs for both values of disposing, because the adapter is native and must be
            // released on either path.
            ReleaseAdapter();
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from calling ReleaseAdapter a second time after explicit
            // disposal.
            GC.SuppressFinalize(this);
        }
    }
}
