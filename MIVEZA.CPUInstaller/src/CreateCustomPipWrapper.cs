/*
 * Wraps a native CreateCustomPip pointer in a CommandWrapper subclass. Both disposal paths run pcu
 * first, and the base Dispose sits in a finally block, so it still runs if pcu throws.
 */
using System.Runtime.ExceptionServices;

using VALVINOR.AN.PviServices;
using vc.cppcli.util;

namespace MIVEZA.CPUInstaller
{
    public partial class CreateCustomPipWrapper : CommandWrapper
    {
        /// <summary>
        /// Raw native pointer that the garbage collector does not track; reading it needs an unsafe
        /// context.
        /// </summary>
        private unsafe CreateCustomPip* pip_configurator_;

        private void ReleaseResources()
        {
            this.pcu();
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.pcu();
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
                    this.pcu();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
