/*
 * Gathers what a transfer-and-activate command on a redundant system needs: the target connection,
 * a transfer preparer and the project. On disposal it releases its native state first and then
 * lets the base command wrapper clean up.
 */
using System.Runtime.InteropServices;
using VALVINOR.AN.PviServices;
using MIVEZA.ANSLServices.Transfer;

namespace MIVEZA.CPUInstaller
{
    public partial class UpdateTransferAndActivateWrapper : OnlineCommunicationCommandWrapper
    {
        protected unsafe RedundantCommunicationAdapter* connection;

        protected RedundantSystem connectionToTarget;
        protected TransferPreparerWrapper preparer;

        protected ProjectInformationWrapper project;

        private unsafe ObservableCommand* command_;

        //constructor
        public unsafe UpdateTransferAndActivateWrapper(RedundantSystem connectionToTarget, TransferPreparerWrapper preparer, ProjectInformationWrapper project)
        {
            // The native adapter pointer starts null, and only the managed inputs are stored at
            // construction.
            connection = null;
            this.connectionToTarget = connectionToTarget;
            this.preparer = preparer;
            this.project = project;
        }

        private unsafe void Destroy()
        {
            ReleaseNativeResources();
        }

        /// <summary>
        /// Lets this method's exception handling see corrupted-state exceptions that native code
        /// can raise while resources are released.
        /// </summary>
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
                    // Placed in finally so the base wrapper is disposed even when releasing native
                    // resources throws; the disposing flag is passed on unchanged.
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
