/*
 * Adds a second native command pointer to CommandWrapper and runs ReleasePipConfigurator before
 * the base class disposes the worker and factory.
 */
using System.Runtime.ExceptionServices;
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    public unsafe partial class CreatePipForArProjectInstallationWrapper : CommandWrapper
    {
        private ObservableCommand* pipConfigurator;

        private void DestructPipConfigurator()
        {
            ReleasePipConfigurator();
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // Both branches call base.Dispose in finally, so the worker and factory are released
            // even if ReleasePipConfigurator throws; only the flag passed on differs.
            if (disposing)
            {
                try
                {
                    ReleasePipConfigurator();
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
                    ReleasePipConfigurator();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
