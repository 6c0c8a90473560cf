/*
 * Stores a target path, a transfer preparer and project information for a command held through a
 * native observable command pointer. It derives from CommandWrapper and takes no device, unlike
 * the wrappers built on OnlineCommunicationCommandWrapper.
 */
using System.Runtime.InteropServices;
using MIVEZA.CPUInstaller14m7;
using ExtendedStandardAlgorithms;
using VALVINOR.AN.PviServices;
using AsBrCpuInstSyncDllWrapper;
using BRInstallStickWrapper;

namespace MIVEZA.CPUInstaller
{    
    public partial class CreateInstallStickStructureWithBaseARFromZipWrapper : CommandWrapper
    {
        private TransferPreparerWrapper preparer;
        private ProjectInformationWrapper project;
        private string targetPath;

        unsafe private ObservableCommand* install_command_;

        public CreateInstallStickStructureWithBaseARFromZipWrapper(string installStickStructureTargetPath, TransferPreparerWrapper transferPreparer, ProjectInformationWrapper project)
            : base()
        {
            this.preparer = transferPreparer;
            this.project = project;
            // The path is stored as given; nothing here checks it for null or for existence.
            this.targetPath = installStickStructureTargetPath;
        }
        /// <summary>
        /// For both flag values, deleteMembers runs before the base Dispose, and the finally block
        /// still reaches the base call if it throws.
        /// </summary>
        protected override void Dispose(
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisposing)
        {
            if(bDisposing)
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
