using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace MIVEZA.Forms
{
    /// <summary>
    /// Contains the path of the directory which is in the process of being validated and whether to cancel that process.
    /// </summary>
    [ComVisible(false)]
    public class ValidationEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Readonly so handlers can see the path being validated but cannot replace it; they signal
        /// rejection through the inherited Cancel flag instead.
        /// </summary>
        private readonly string _directoryPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationEventArgs"/> class.
        /// </summary>
        /// <param name="directoryPath">The directory path.</param>
        /// <exception cref="System.ArgumentNullException">directoryPath parameter</exception>
        public ValidationEventArgs(string directoryPath)
        {
            // Only null is rejected; an empty path is accepted and passed on to the validation
            // handlers as is.
            if (directoryPath == null)
            {
                throw new ArgumentNullException("directoryPath");
            }

            _directoryPath = directoryPath;
        }

        /// <summary>
        /// Gets the directory path that is being validated.
        /// </summary>
        /// <value>
        /// The directory path.
        /// </value>
        public string DirectoryPath
        {
            get { return _directoryPath; }
        }
    }
}
