/*
 * Wraps a pointer to a native PIP entry configuration and hands it to native API calls. The
 * pointer is released through ReleaseNativeConfiguration on explicit Dispose or on finalization.
 */
using System;

namespace MIVEZA.CPUInstaller
{
    unsafe public partial class PIPEntryConfigurationWrapper : IDisposable
    {
        protected PIPEntryConfiguration* nativePIPEntryConfiguration;

        ~PIPEntryConfigurationWrapper() {
            Dispose(false);
        }

        private void DisposeManaged()
        {
            ReleaseNativeConfiguration();
        }

        /// <summary>gets the native PIPEntryConfiguration object for using this object in the native API</summary>
        public PIPEntryConfiguration* GetNativePIPEntryConfiguration()
        {
            // Returns the stored pointer itself, not a copy; the wrapper keeps it and later passes
            // it to ReleaseNativeConfiguration.
            return nativePIPEntryConfiguration;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Both branches end in ReleaseNativeConfiguration; only the explicit path goes through
            // DisposeManaged.
            if (disposing)
            {
                DisposeManaged();
            }
            else 
            {
                ReleaseNativeConfiguration();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from releasing the configuration a second time.
            GC.SuppressFinalize(this);
        }
    }
}
