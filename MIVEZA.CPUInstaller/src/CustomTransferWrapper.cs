/*
 * Stores the online communication system and project for a command built on
 * OnlineCommunicationCommandWrapper, and keeps private native pointers for a transfer interface
 * and an observable command. Disposal runs Cleanup, then the base Dispose with the same flag.
 */
using MIVEZA.ANSLServices;
using MIVEZA.Base;
using System;

namespace MIVEZA.CPUInstaller
{
    // CustomTransferWrapper //
    public partial class CustomTransferWrapper : OnlineCommunicationCommandWrapper
    {
        protected SystemBase onlineCommunication;
        protected ProjectInformationWrapper project;
        private unsafe ITransfer* storage;
        private unsafe ObservableCommand* command_;

        /// <summary>Constructor</summary>
        public CustomTransferWrapper(SystemBase onlineCommunication, ProjectInformationWrapper project)
        {
            this.onlineCommunication = onlineCommunication;
            this.project = project;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(System.Boolean disposing)
        {
            // The finally block keeps base disposal running even if Cleanup throws.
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
