/*
 * Command wrapper that adds only a finalizer, so its cleanup is whatever CommandWrapper's
 * Dispose(bool) does.
 */
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    unsafe public class CreateRemoteInstallStructureWrapper : CommandWrapper
    {
        ~CreateRemoteInstallStructureWrapper()
        {
            // Passes false because this call comes from the finalizer, as the dispose pattern
            // expects.
            Dispose(false);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
