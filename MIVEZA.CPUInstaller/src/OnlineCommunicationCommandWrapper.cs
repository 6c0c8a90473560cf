using VALVINOR.AN.PviServices;
using MIVEZA.ANSLServices.Transfer;
using MIVEZA.Base;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
    /// <summary>
    /// This class wrappes commands to be executed on a CPU
    /// </summary>
    public class OnlineCommunicationCommandWrapper : CommandWrapper
    {

        #region Members



        /// <summary>
        /// Contains information about the device to access.
        /// </summary>
        protected PhysicalDeviceWrapper deviceInfo;
        #endregion Members

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineCommunicationCommandWrapper" /> class.
        /// </summary>
        protected OnlineCommunicationCommandWrapper()
        {
        }

        #region Internal Methods

        /// <summary>
        /// Releases resources used by <see cref="CommandWrapper" />.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            // The non-disposing path returns early, so it never falls through into the managed
            // cleanup below.
            if (!disposing)
            {
                try
                {

                }
                finally
                {
                    // The finally block guarantees that base cleanup runs with the same flag even
                    // if the cleanup in the try block throws.
                    base.Dispose(false);
                }

                return;
            }
            try
            {

            }
            finally
            {
                // The base class is always disposed last, after this class's own cleanup.
                base.Dispose(true);
            }

        }
        #endregion Internal Methods
    }
}
