/*
 * Holds what a CPU state read is given: the online communication system, a transfer preparer and
 * project information. It also holds native pointers to transfer storage and a state reader
 * command. The constructor stores the managed references and sets both pointers to null. Dispose
 * releases members through deleteMembers and then the base class.
 */
using AsBrCpuInstSyncDllWrapper;
using MIVEZA.CPUInstaller14m7;
using System.Runtime.InteropServices;
using ExtendedStandardAlgorithms;

namespace MIVEZA.CPUInstaller
{
    public partial class CpuStateReaderWrapper : OnlineCommunicationCommandWrapper
    {
        unsafe private ITransfer* storage;
        private SystemBase onlineCommunication;
        private TransferPreparerWrapper preparer;
        private ProjectInformationWrapper projectInformations;

         unsafe CPUStateReader* stateReaderCommand;

        
        public unsafe CpuStateReaderWrapper(SystemBase onlineCommunication, TransferPreparerWrapper preparer, ProjectInformationWrapper project)
            : base()
        {
            // Both native pointers start explicitly null, so no native object exists when
            // construction ends.
            this.storage = null;
            this.onlineCommunication = onlineCommunication;
            this.preparer = preparer;
            this.projectInformations = project;
            this.stateReaderCommand = null;
        }

        /// <summary>
        /// Either flag value runs deleteMembers first. The finally block then passes the same flag
        /// on to the base Dispose, even if deleteMembers throws.
        /// </summary>
        protected override void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisposing)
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
