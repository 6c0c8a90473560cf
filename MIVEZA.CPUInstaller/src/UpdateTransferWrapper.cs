/*
 * Prepares a transfer command whose destination kind is fixed by the constructor that is called: a
 * local folder (optionally as a simulation), a removable storage device handed to the base
 * wrapper, or an online target connection. Each constructor clears the native storage pointer and
 * stores the project and preparer. Disposal releases native resources and then disposes the base
 * wrapper in a finally block.
 */
using System.Runtime.InteropServices;
using VALVINOR.AN.PviServices;
using MIVEZA.ANSLServices.Transfer;

namespace MIVEZA.CPUInstaller
{
    public partial class UpdateTransferWrapper : OnlineCommunicationCommandWrapper
    {
        protected unsafe IApplicationStorage* storage;

        /// <summary>
        /// False unless set through the four-argument local-folder constructor; the
        /// removable-storage and online constructors leave the field at its default.
        /// </summary>
        protected bool isSimulation;
        protected UpdateTransferWrapper.UpdateTransferType transferType;
        protected SystemBase connectionToTarget;
        protected TransferPreparerWrapper preparer;

        protected ProjectInformationWrapper project;

        protected string localTargetPath;

        private unsafe ObservableCommand* command_;

        /// <summary>
        /// Set by the constructor overload used: LOCAL_FOLDER for the path overloads,
        /// REMOVABLE_STORAGE for device info, and ONLINE_TARGET for a SystemBase connection.
        /// </summary>
        protected enum UpdateTransferType
        {
            ONLINE_TARGET,
            REMOVABLE_STORAGE,
            LOCAL_FOLDER
        }


        //constructor
        public unsafe UpdateTransferWrapper(ProjectInformationWrapper project, TransferPreparerWrapper preparer, string localTargetPath)
        {
            storage = null;
            isSimulation = false;
            transferType = UpdateTransferWrapper.UpdateTransferType.LOCAL_FOLDER;
            this.preparer = preparer;
            this.project = project;
            this.localTargetPath = localTargetPath;
        }

        /// <summary>
        /// Example: (project, preparer, path, true) yields LOCAL_FOLDER with isSimulation true,
        /// storage null and connectionToTarget left null.
        /// </summary>
        public unsafe UpdateTransferWrapper(ProjectInformationWrapper project, TransferPreparerWrapper preparer, string localTargetPath, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool isSimulationEntry)
        {
            storage = null;
            isSimulation = isSimulationEntry;
            transferType = UpdateTransferWrapper.UpdateTransferType.LOCAL_FOLDER;
            this.preparer = preparer;
            this.project = project;
            this.localTargetPath = localTargetPath;
        }

        /// <summary>
        /// This is the only overload that passes data to the base constructor; localTargetPath and
        /// connectionToTarget stay null.
        /// </summary>
        public unsafe UpdateTransferWrapper(ProjectInformationWrapper project, TransferPreparerWrapper preparer, PhysicalDeviceWrapper currentDeviceInfo)
            : base(currentDeviceInfo)
        {
            storage = null;
            transferType = UpdateTransferWrapper.UpdateTransferType.REMOVABLE_STORAGE;
            this.preparer = preparer;
            this.project = project;
        }

        /// <summary>
        /// localTargetPath stays null here, and connectionToTarget is set only by this overload.
        /// </summary>
        public unsafe UpdateTransferWrapper(SystemBase connectionToTarget, TransferPreparerWrapper preparer, ProjectInformationWrapper project)
        {
            storage = null;
            transferType = UpdateTransferWrapper.UpdateTransferType.ONLINE_TARGET;
            this.connectionToTarget = connectionToTarget;
            this.preparer = preparer;
            this.project = project;
        }

        private unsafe void Destroy()
        {
            ReleaseNativeResources();
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected unsafe override void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseNativeResources();
                }

                finally
                {
                    // Placed in finally so the base wrapper is disposed even if releasing native
                    // resources throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    ReleaseNativeResources();
                }

                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
