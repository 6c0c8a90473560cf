/*
 * Wraps a native TransferActionsPreparer pointer together with a binaries folder path. On disposal
 * it calls Clean before base.Dispose.
 */
using System.Runtime.ExceptionServices;

namespace MIVEZA.CPUInstaller
{
    public unsafe partial class TransferActionsPreparerWrapper : CommandWrapper
    {
        private TransferActionsPreparer* preparer_;
        private string binaries_folder_;

        private void Destroy()
        {
            this.Clean();
        }

        /// <summary>
        /// Clean runs on both the explicit and the non-disposing path. The finally blocks make sure
        /// the base cleanup still happens if Clean fails.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Clean();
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
                    this.Clean();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
