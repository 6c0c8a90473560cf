/*
 * Wraps an initial transfer to one of three destinations, chosen by which constructor runs: a
 * local work folder, removable media, or an online target. Each constructor records the matching
 * InitialTransferType and only the fields that destination uses, and leaves storage null. Disposal
 * runs deleteImpl and then the base disposal with the same flag.
 */
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
    public unsafe partial class InitialTransferWrapper : OnlineCommunicationCommandWrapper
    {
        protected IApplicationStorage* storage;
        protected ObservableCommand* command_;

        /// <summary>
        /// The values are fixed at 0, 1 and 2. The transferType each constructor sets tells which
        /// of the destination fields below were filled.
        /// </summary>
        protected enum InitialTransferType
        {
            ONLINE_TARGET = 0,
            REMOVABLE_STORAGE = 1,
            LOCAL_FOLDER = 2
        }

        protected InitialTransferType transferType;

        // common
        protected TransferPreparerWrapper transferPreparer;
        protected ProjectInformationWrapper project;
        // specific to InitialTransferType
        protected SystemBase connectionToTarget;
        /// <summary>
        /// This is filled only by the local-folder constructor, together with isSimulation. The
        /// other two constructors leave it null and isSimulation false.
        /// </summary>
        protected string localTargetPath;
        protected bool isSimulation;

        /**
         * for transfer to a local work directory
         */
        public InitialTransferWrapper(
            TransferPreparerWrapper transferPreparer,
            ProjectInformationWrapper project,
            string localTargetPath,
            [MarshalAs(UnmanagedType.U1)] bool isSimulation
            )
        {
            this.storage = null;
            this.transferType = InitialTransferType.LOCAL_FOLDER;

            this.transferPreparer = transferPreparer;
            this.project = project;
            this.localTargetPath = localTargetPath;

            this.isSimulation = isSimulation;
        }

        /**
         * for transfer to a removable media
         */
        public InitialTransferWrapper(
            TransferPreparerWrapper transferPreparer,
            ProjectInformationWrapper project,
            PhysicalDeviceWrapper currentDeviceInfo
            ) : base(currentDeviceInfo)
        {
            // Only this constructor passes device info to the base class. The other two use the
            // base default constructor.
            this.storage = null;
            this.transferType = InitialTransferType.REMOVABLE_STORAGE;

            this.transferPreparer = transferPreparer;
            this.project = project;
        }

        /**
         * for direct transfer (online)
         */
        public InitialTransferWrapper(
            SystemBase connectionToTarget,
            TransferPreparerWrapper transferPreparer,
            ProjectInformationWrapper project
            )
        {
            // connectionToTarget is set only here, while localTargetPath stays null and
            // isSimulation false.
            this.storage = null;
            this.transferType = InitialTransferType.ONLINE_TARGET;

            this.connectionToTarget = connectionToTarget;
            this.transferPreparer = transferPreparer;
            this.project = project;
        }

        private void destroyImpl()
        {
            this.deleteImpl();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches free through deleteImpl, and finally makes the base disposal run with
            // the same flag even if that throws.
            if (disposing)
            {
                try
                {
                    this.deleteImpl();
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
                    this.deleteImpl();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
