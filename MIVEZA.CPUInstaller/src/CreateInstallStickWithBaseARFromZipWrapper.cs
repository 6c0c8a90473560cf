/*
 * Holds a transfer preparer, project information and native pointers to install-stick storage and
 * an observable command. The device is passed straight to the OnlineCommunicationCommandWrapper
 * base. Disposal releases members through deleteMembers and then through the base class with the
 * same flag.
 */
using System.Runtime.InteropServices;
using MIVEZA.CPUInstaller14m7;
using ExtendedStandardAlgorithms;
using VALVINOR.AN.PviServices;
using AsBrCpuInstSyncDllWrapper;
using BRInstallStickWrapper;

namespace MIVEZA.CPUInstaller
{    
    public partial class CreateInstallStickWithBaseARFromZipWrapper : OnlineCommunicationCommandWrapper
    {

        private TransferPreparerWrapper preparer;
        private ProjectInformationWrapper project;

        unsafe private IInstallStickStorage* storage;
        unsafe private ObservableCommand* install_command_;

        /// <summary>
        /// The device goes to the base constructor before the preparer and project are stored. The
        /// storage and command pointers are left at their default null.
        /// </summary>
        public CreateInstallStickWithBaseARFromZipWrapper(PhysicalDeviceWrapper currentDeviceInfo, TransferPreparerWrapper transferPreparer, ProjectInformationWrapper project)
            : base(currentDeviceInfo)
        {
            this.preparer = transferPreparer;
            this.project = project;
        }
        /// <summary>
        /// The finally block makes the base Dispose run with the same flag even when deleteMembers
        /// throws.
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
