/*
 * Adds a native TransferPreparer pointer to CommandWrapper, exposes it directly and asks
 * Module1.WasTransferPreparerExecuted whether it has run. On disposal it releases the pointer
 * ahead of the base class.
 */
using System;
using MIVEZA.Base;
using VALVINOR.AN.PviServices;
using System.Runtime.ExceptionServices;

namespace MIVEZA.CPUInstaller
{
    public unsafe partial class TransferPreparerWrapper : CommandWrapper
    {
        #region Other Members
        /// <summary>
        /// Returns the raw pointer itself, and the wrapper still releases it during disposal.
        /// </summary>
        public TransferPreparer* GetNativeTransferPreparer()
        {
            return nativeTransferPreparer;
        }

        public bool WasExecuted()
        {
            var ret = Module1.WasTransferPreparerExecuted(nativeTransferPreparer);
            // Keeps the wrapper reachable until the native query on its pointer has returned.
            GC.KeepAlive(this);
            return ret;
        }
        #endregion Other Members

        #region Private and Protected Methods
        private void DestructTransferPreparer()
        {
            ReleaseTransferPreparer();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The preparer is released first, and base.Dispose runs in finally so the base cleanup
            // happens even if that release throws; the two branches differ only in the flag passed
            // on.
            if (disposing != false)
            {
                try
                {
                    DestructTransferPreparer();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    ReleaseTransferPreparer();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
        #endregion Private and Protected Methods

        #region Members
        protected TransferPreparer* nativeTransferPreparer;
        #endregion Members
    }
}
