using System.Threading;
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    public partial class OnlineTarget
    {
        /// <summary>Reads the application information once, at the first need of it.</summary>
        protected virtual void InitAppInfo()
        {
            if (this.currentAppInfo == null)
                this.ReadApplicationInfoFromCPU();
        }

        /// <summary>
        /// Reads the application information of the CPU (configuration ID and runtime version) and waits for it; null when
        /// the CPU refuses the read or it is cancelled.
        /// </summary>
        public virtual AppInfo ReadApplicationInfoFromCPU()
        {
            this.AppInfoReadyEvent = new AutoResetEvent(false);
            this.cancelationPendingEvent.Reset();
            this.cpu.ApplicationInfoRead += this.SetAppInfoReady;
            try
            {
                if (this.cpu.ReadApplicationInfo() != 0
                    || WaitHandle.WaitAny(new WaitHandle[] { this.AppInfoReadyEvent, this.cancelationPendingEvent }) != 0)
                    return null;
                return this.currentAppInfo;
            }
            finally
            {
                this.cpu.ApplicationInfoRead -= this.SetAppInfoReady;
            }
        }
    }
}
