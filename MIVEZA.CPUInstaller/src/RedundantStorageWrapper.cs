/*
 * Holds the online system, the transfer preparer and the project information for a redundant
 * storage command. The native transfer and state-reader pointers start null. Disposal calls Clean
 * first, then the base class.
 */
using System.Runtime.ExceptionServices;

namespace MIVEZA.CPUInstaller
{
    public unsafe partial class RedundantStorageWrapper : OnlineCommunicationCommandWrapper
    {
        protected SystemBase onlineCommunication;
        protected TransferPreparerWrapper preparer;
        protected ProjectInformationWrapper project;
        private ITransfer* storage;
        private ProjectInformationWrapper projectInformations;
        private RedundancyStateReader* stateReaderCommand;

        /// <summary>
        /// The project argument goes into both project and projectInformations, so the two fields
        /// point to the same object. Replacing one does not update the other.
        /// </summary>
        public RedundantStorageWrapper(SystemBase onlineCommunication, TransferPreparerWrapper preparer, ProjectInformationWrapper project)
        {
            this.onlineCommunication = onlineCommunication;
            this.preparer = preparer;
            this.project = project;
            this.storage = null;
            this.projectInformations = project;
            this.stateReaderCommand = null;
        }

        private void Destroy()
        {
            this.Clean();
        }

        /// <summary>
        /// The finally blocks make sure base.Dispose still runs with the caller's disposing flag
        /// when Clean throws.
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
