/*
 * Wraps an online initial transfer with activation. The constructor keeps the target connection,
 * preparer and project, then builds a Windows command factory in a 12-byte native block and stores
 * it as the installer factory. Disposal in either mode runs deleteImpl, then the base disposal.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
    public unsafe partial class InitialTransferAndActivateWrapper : OnlineCommunicationCommandWrapper
    {
        // common
        protected RedundantCommunicationAdapter* connection;
        protected RedundantSystem connectionToTarget;
        protected TransferPreparerWrapper transferPreparer;
        protected ProjectInformationWrapper project;

        // specific
        private ICPUInstallerFactory* factory_;
        private ObservableCommand* command_;

        /**
         * for direct transfer (online)
         */
        public InitialTransferAndActivateWrapper(
            RedundantSystem connectionToTarget,
            TransferPreparerWrapper transferPreparer,
            ProjectInformationWrapper project
            )
        {
            this.connectionToTarget = connectionToTarget;
            this.transferPreparer = transferPreparer;
            this.project = project;

            bool constructed = false;
            try
            {
                // This is a raw 12-byte allocation that the factory is constructed into next. If
                // it returns null, factory stays null and factory_ ends up null without an error.
                WindowsCommandFactory* memory = (WindowsCommandFactory*)global::Module1.@new(12u);
                WindowsCommandFactory* factory = null;
                bool initialized = false;
                try
                {
                    if (memory != null)
                    {
                        factory = global::Module1.ConstructWindowsCommandFactory(memory);
                    }
                    initialized = true;
                }
                finally
                {
                    // This is false only when ConstructWindowsCommandFactory throws. The raw block
                    // is then freed with the same 12-byte size before the exception propagates.
                    if (!initialized)
                    {
                        global::Module1.delete((void*)memory, 12u);
                    }
                }

                this.factory_ = (ICPUInstallerFactory*)factory;
                // Keeps this instance reachable until the native pointer is stored, so the
                // finalizer cannot run while the constructor is still working.
                GC.KeepAlive(this);
                constructed = true;
            }
            finally
            {
                // Any exception after the base constructor, including a failed allocation,
                // disposes the partly built wrapper before it propagates.
                if (!constructed)
                {
                    base.Dispose(true);
                }
            }
        }

        private void destroyImpl()
        {
            this.deleteImpl();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The finally blocks make the base disposal run even if deleteImpl throws, and the
            // flag is passed through unchanged.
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
