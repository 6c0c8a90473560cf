/*
 * Holds what an automatic initial installation command needs: a redundant target system, a
 * transfer preparer wrapper and a project information wrapper, plus native pointers for a
 * connection and an observable command. The constructor stores the three managed arguments and
 * sets the connection pointer to null. Disposal runs Cleanup first and then the base class
 * Dispose.
 */
using MIVEZA.ANSLServices;
using MIVEZA.ANSLServices.Tools;
using MIVEZA.ANSLServices.VirtualDisk;
using MIVEZA.Base;
using static MIVEZA.Base.ExceptionMacro;
using System;

namespace MIVEZA.CPUInstaller
{
    // AutomaticInitialInstallationWrapper //
    public partial class AutomaticInitialInstallationWrapper : OnlineCommunicationCommandWrapper
    {
        protected unsafe RedundantCommunicationAdapter* connection;
        protected RedundantSystem connectionToTarget;
        protected TransferPreparerWrapper preparer;
        protected ProjectInformationWrapper project;
        protected unsafe ObservableCommand* command_;

        /// <summary>Constructor</summary>
        public unsafe AutomaticInitialInstallationWrapper(RedundantSystem connectionToTarget, TransferPreparerWrapper preparer, ProjectInformationWrapper project)
        {
            connection = null;
            this.connectionToTarget = connectionToTarget;
            this.preparer = preparer;
            this.project = project;
        }
       
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(System.Boolean disposing)
        {
            if(disposing)
            {
                // The finally block makes base.Dispose run even if Cleanup throws. The two
                // branches differ only in the flag passed to the base.
                try
                {
                    {
this.Cleanup();
}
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
                    {
this.Cleanup();
}
}
                finally
{
base.Dispose(false);
}
            }
        }
    }
}
