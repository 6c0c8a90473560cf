/*
 * Keeps a redundant-system target and native pointers for a connection adapter and an observable
 * command. Disposal runs deleteMembers and then the base Dispose on either path. The target is
 * fixed at construction, and both pointers start out null.
 */
using System.Runtime.InteropServices;
using MIVEZA.CPUInstaller14m7;
using AsBrCpuInstSyncDllWrapper;
using ExtendedStandardAlgorithms;

namespace MIVEZA.CPUInstaller
{
    public partial class ApplicationSynchronizationWrapper : OnlineCommunicationCommandWrapper
    {
        protected unsafe RedundantCommunicationAdapter* connection = null;
        protected RedundantSystem connectionToTarget;
        unsafe private ObservableCommand* synchCommand;
        public ApplicationSynchronizationWrapper(RedundantSystem connectionToTarget)
            : base()
        {
            this.connectionToTarget = connectionToTarget;
        }

        /// <summary>
        /// Both flag values run deleteMembers first. The finally block then passes that same flag
        /// to the base Dispose, so base cleanup is not skipped even if deleteMembers throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
            if (bDisposing)
            {
                try
                {
                    deleteMembers();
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
                    deleteMembers();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
