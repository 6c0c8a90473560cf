/*
 * Keeps native pointers taken from managed wrappers (a transfer preparer, project information and
 * a PIP entry configuration) plus a local target path, for a command built on CommandWrapper.
 * Disposal runs Cleanup and then the base Dispose.
 */
using System;

namespace MIVEZA.CPUInstaller
{
    // CreatePIPandRemoteInstallStructureWrapper //
    public partial class CreatePIPandRemoteInstallStructureWrapper : CommandWrapper
    {
        /// <summary>Konstruktor</summary>        
        public unsafe CreatePIPandRemoteInstallStructureWrapper(TransferPreparerWrapper transferPreparer, ProjectInformationWrapper project, String localTargetPath, ArnbcfgPIPEntryWrapper pipEntryConfiguration)
        {
			// A getter is called directly on each wrapper argument, so a null transferPreparer,
			// project or pipEntryConfiguration throws NullReferenceException at that point.
			this.transferPreparer = transferPreparer.GetNativeTransferPreparer();
			this.project = project.GetProjectInformation();
			this.localTargetPath = localTargetPath;
			this.pip_entry_configuration_ = pipEntryConfiguration.GetNativePIPEntryConfiguration();
        }
        /// <summary>Destruktor</summary>        
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(System.Boolean disposing)
        {
            if(disposing)
            {
                // The finally block ensures base.Dispose runs even when Cleanup throws.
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
        // Variables
        protected unsafe TransferPreparer* transferPreparer;
        protected unsafe ProjectInformation* project;
        protected String localTargetPath;
        protected unsafe ArnbcfgPIPEntry* pip_entry_configuration_;
        private unsafe ObservableCommand* installCommand;
    }
}
