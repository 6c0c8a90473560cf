/*
 * Command wrapper with no members of its own; its finalizer calls Dispose(false), which forwards
 * to CommandWrapper so the base cleanup also runs on garbage collection.
 */
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    /// <summary>represents a command of the CPU installer</summary>
    unsafe public class AddPIPConfigEntryWrapper : CommandWrapper
    {
        ~AddPIPConfigEntryWrapper()
        {
            Dispose(false);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
