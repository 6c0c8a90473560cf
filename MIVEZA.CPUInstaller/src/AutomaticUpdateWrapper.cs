/*
 * Stores a redundant target system, a transfer preparer and project information for a command
 * built on OnlineCommunicationCommandWrapper, and keeps native pointers for a connection and an
 * observable command. Disposal runs Cleanup, then the base Dispose.
 */
using MIVEZA.ANSLServices;
using MIVEZA.Base;
using System;

namespace MIVEZA.CPUInstaller
{
    // AutomaticUpdateWrapper //
    public partial class AutomaticUpdateWrapper : OnlineCommunicationCommandWrapper
    {
        protected unsafe RedundantCommunicationAdapter* connection;
        protected RedundantSystem connectionToTarget;
        protected TransferPreparerWrapper transferPreparer;
        protected ProjectInformationWrapper project;
        protected unsafe ObservableCommand* command_;

        /// <summary>Constructor</summary>
        public AutomaticUpdateWrapper(RedundantSystem connectionToTarget, TransferPreparerWrapper transferPreparer, ProjectInformationWrapper project)
        {
            this.connectionToTarget = connectionToTarget;
            this.transferPreparer = transferPreparer;
            this.project = project;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(System.Boolean disposing)
        {
            // Cleanup runs before base.Dispose, and the finally block still runs the base even if
            // Cleanup throws. The disposing flag is passed through unchanged.
            try
            {
                this.Cleanup();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
