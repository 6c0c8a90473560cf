/*
 * Keeps the settings for a redundancy switch: the target RedundantSystem, the forceIfNotSynchron
 * flag and a native adapter pointer. Clean releases these on disposal.
 */
using System.Runtime.ExceptionServices;

namespace MIVEZA.CPUInstaller
{
    public unsafe partial class RedundancySwitchWrapper : OnlineCommunicationCommandWrapper
    {
        protected RedundantCommunicationAdapter* connection;
        protected RedundantSystem connectionToTarget;
        protected bool forceIfNotSynchron;
        protected ObservableCommand* command_;

        /// <summary>
        /// Stores the arguments only. The connection starts null, so no native adapter exists after
        /// construction.
        /// </summary>
        public RedundancySwitchWrapper(RedundantSystem connectionToTarget, bool forceIfNotSynchron)
        {
            this.connection = null;
            this.connectionToTarget = connectionToTarget;
            this.forceIfNotSynchron = forceIfNotSynchron;
        }

        private void Destroy()
        {
            this.Clean();
        }

        /// <summary>
        /// In both branches the finally block still calls base.Dispose with the same flag if Clean
        /// throws. The attribute lets corrupted-state exceptions reach this handler.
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
