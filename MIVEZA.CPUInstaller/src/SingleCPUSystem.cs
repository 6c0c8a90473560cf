/*
 * Drives installation on one CPU through a single OnlineTarget that is built lazily from the
 * connected CPU. InitializeConnections creates that target under instance_lock, hooks its events
 * and reads application info from the CPU. The getters and the restart call run
 * InitializeConnections first. The download start and wait calls hand the same target to the base
 * class. Cancel forwards to the target when one exists and signals cancelationPendingEvent, and
 * explicit disposal unhooks the target and disposes it.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;

using VALVINOR.AN.PviServices;
using MIVEZA.Base;

using Logger = MIVEZA.Base.Logger;
namespace MIVEZA.CPUInstaller
{
    public class SingleCPUSystem : SystemBase
    {
        private OnlineTarget centralOnlineTarget;

        public SingleCPUSystem(IInstallationTarget pviCpu) :
            base(pviCpu)
        {
            // If any step in the try throws, flag stays false and the finally calls
            // base.Dispose(true) before the exception leaves the constructor.
            bool flag = false;
            try
            {
                this.centralOnlineTarget = null;
                this.instance_lock = new object();
                this.cancelationPendingEvent = new AutoResetEvent(false);
                // Leaves both accept flags false; DisableUnexpectedEventMonitor is the call that
                // sets them to true.
                this.EnableUnexpectedEventMonitor();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        public override void Cancel()
        {
            // The field is read once into a local, so the null check and the Cancel call use the
            // same reference even if InitializeConnections or disposal replaces the field
            // meanwhile.
            OnlineTarget onlineTarget = this.centralOnlineTarget;
            if (onlineTarget != null)
            {
                onlineTarget.Cancel();
            }
            this.cancelationPendingEvent.Set();
            // Keeps this instance reachable until after Set, so a finalizer cannot run while the
            // method is still using its fields.
            GC.KeepAlive(this);
        }

        public override IInstallationTarget GetPVIServicesCPU()
        {
            if (!this.InitializeConnections())
            {
                return null;
            }
            OnlineTarget onlineTarget = this.centralOnlineTarget;
            if (onlineTarget == null)
            {
                return null;
            }
            IInstallationTarget installationTarget = onlineTarget.GetCpu();
            GC.KeepAlive(this);
            return installationTarget;
        }

        public virtual OnlineTarget GetTransferCpu()
        {
            if (!this.InitializeConnections())
            {
                return null;
            }
            return this.centralOnlineTarget;
        }

        public override void RestartTransferCpu(bool tryToBootInRunMode)
        {
            if (this.InitializeConnections())
            {
                this.centralOnlineTarget.Restart(tryToBootInRunMode);
                GC.KeepAlive(this);
            }
        }

        public override void StartDownloadModule(FileInfo moduleFileInfo, InstallOption transferOptions)
        {
            // Unlike the getters, this passes the field without running InitializeConnections, so
            // it uses whatever target the last initialization built.
            base.StartDownloadModule(this.centralOnlineTarget, moduleFileInfo, transferOptions);
        }

        public override MODULEDOWNLOADRESULT WaitForDownloadFinished()
        {
            return base.WaitForDownloadFinished(this.centralOnlineTarget);
        }

        public override void EnableUnexpectedEventMonitor()
        {
            this.acceptDisconnectEvent = false;
            this.acceptConnectEvent = false;
        }

        public override void DisableUnexpectedEventMonitor()
        {
            this.acceptDisconnectEvent = true;
            this.acceptConnectEvent = true;
        }

        protected override bool InitializeConnections()
        {
            object obj;
            // isInitialized is read and written only while instance_lock is held, so concurrent
            // callers build the target once.
            Monitor.Enter(obj = this.instance_lock);
            try
            {
                if (!this.isInitialized)
                {
                    ILogger logger = Logger.GetLogger("ProjectInstallation");
                    string name1 = AssemblyInfo.Name;
                    LoggingType type1 = LoggingType.Debug;
                    logger.Write(name1, "InitializeConnections", type1);
                    OnlineTarget centralOnlineTarget = this.centralOnlineTarget;
                    // A target from an earlier, unfinished attempt is unhooked from its events
                    // before the field is overwritten.
                    if (centralOnlineTarget != null)
                    {
                        this.DisconnectFromCPUEvents(centralOnlineTarget);
                    }
                    OnlineTarget target = new OnlineTarget(connectedCpu);
                    this.centralOnlineTarget = target;
                    this.ConnectToCPUEvents(target);
                    this.centralOnlineTarget.ReadApplicationInfoFromCPU();
                    // The flag is set only after ReadApplicationInfoFromCPU returns. If an earlier
                    // step throws, the flag stays false and the next call tries again, first
                    // unhooking the target already stored at the assignment above.
                    this.isInitialized = true;
                }
                // Returns true whether the target was built now or earlier; failure shows up as an
                // exception, never as false.
                return true;
            }
            finally
            {
                Monitor.Exit(obj);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The explicit path releases the target, while the finalizer path calls the empty
            // ReleaseUnmanagedResources; either way the finally still reaches the base Dispose.
            if (disposing)
            {
                try
                {
                    this.ReleaseManagedResources();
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
                    this.ReleaseUnmanagedResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        private void ReleaseManagedResources()
        {
            OnlineTarget centralOnlineTarget1 = this.centralOnlineTarget;
            if (centralOnlineTarget1 != null)
            {
                // Events are unhooked before the target is disposed, and the field is then cleared
                // so Cancel sees null.
                this.DisconnectFromCPUEvents(centralOnlineTarget1);
            }
            OnlineTarget centralOnlineTarget2 = this.centralOnlineTarget;
            if (centralOnlineTarget2 != null)
            {
                centralOnlineTarget2.Dispose();
            }
            this.centralOnlineTarget = null;
        }

        private void ReleaseUnmanagedResources()
        {
        }
    }
}
