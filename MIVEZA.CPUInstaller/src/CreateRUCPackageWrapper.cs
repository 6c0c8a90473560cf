/*
 * Disposes a CommandWrapper-based command that keeps a native observable command pointer. Cleanup
 * runs first, then the base Dispose.
 */
using VALVINOR.AN.PviServices;
using MIVEZA.ANSLServices;
using MIVEZA.ANSLServices.VirtualDisk;
using MIVEZA.Base;
using MIVEZA.VdLoader;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;


namespace MIVEZA.CPUInstaller
{
    public partial class CreateRUCPackageWrapper : CommandWrapper
    {        
        /// <summary>
        /// The disposing flag is marshalled as one byte. The finally blocks still run the base
        /// Dispose if Cleanup throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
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

        private unsafe ObservableCommand* createPackageCommand;
    }
}
