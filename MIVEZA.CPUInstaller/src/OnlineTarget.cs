namespace MIVEZA.CPUInstaller
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using VALVINOR.AN.PviServices;
    using MIVEZA.Base;

    using Logger = MIVEZA.Base.Logger;
    /// <summary>
    /// Class representing a online target
    /// </summary>
    public partial class OnlineTarget : IDisposable
    {
        /// <summary>
        /// Occurs when [disconnected event].
        /// </summary>
        public event PviEventHandler DisconnectedEvent;

        /// <summary>
        /// Occurs when [connected event].
        /// </summary>
        public event PviEventHandler ConnectedEvent;

        /// <summary>
        /// Occurs when [restarted event].
        /// </summary>
        public event PviEventHandler RestartedEvent;

        /// <summary>
        /// Occurs when [download progress event].
        /// </summary>
        public event ModuleEventHandler DownloadProgressEvent;

        /// <summary>
        /// Occurs when [download finished event].
        /// </summary>
        public event PviEventHandler DownloadFinishedEvent;

        /// <summary>
        /// Occurs when [reboot required event].
        /// </summary>
        public event PviEventHandler RebootRequiredEvent;

        /// <summary>
        /// Occurs when [download canceled event].
        /// </summary>
        public event PviEventHandler DownloadCanceledEvent;

        /// <summary>
        /// Occurs when [download error event].
        /// </summary>
        public event PviEventHandler DownloadErrorEvent;

        /// <summary>
        /// The CPU
        /// </summary>
        protected IInstallationTarget cpu = null;

        /// <summary>
        /// The report received
        /// </summary>
        protected int ReportReceived;

        /// <summary>
        /// The cpu information updated
        /// </summary>
        protected AutoResetEvent cpuInfoUpdated;

        /// <summary>
        /// The application information ready event
        /// </summary>
        protected AutoResetEvent AppInfoReadyEvent;

        /// <summary>
        /// The toc received event
        /// </summary>
        protected AutoResetEvent TocReceivedEvent;

        /// <summary>
        /// The cancelation pending event
        /// </summary>
        protected AutoResetEvent cancelationPendingEvent;

        /// <summary>
        /// The connected event
        /// </summary>
        protected AutoResetEvent connectedEvent;

        /// <summary>
        /// The modules uploaded event
        /// </summary>
        protected AutoResetEvent modulesUploadedEvent;

        /// <summary>
        /// The transfer module connected event
        /// </summary>
        protected AutoResetEvent transferModuleConnectedEvent;

        /// <summary>
        /// The transfer module deleted event
        /// </summary>
        protected AutoResetEvent transferModuleDeletedEvent;

        /// <summary>
        /// The online target initialized
        /// </summary>
        protected bool onlineTargetInitialized = false;

        /// <summary>
        /// The toc content
        /// </summary>
        protected string tocContent = null;

        /// <summary>
        /// The current application information
        /// </summary>
        protected AppInfo currentAppInfo = null;

        /// <summary>
        /// The cancelation lock object
        /// </summary>
        private object cancelationLockObject = null;

        /// <summary>
        /// The transfer module name
        /// </summary>
        private string transferModuleName;

        /// <summary>
        /// The boot mode before transfer
        /// </summary>
        private BootMode bootModeBeforeTransfer;

        /// <summary>
        /// The state before transfer
        /// </summary>
        private CpuState cpuStateBeforeTransfer;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineTarget" /> class without a target.
        /// </summary>
        private OnlineTarget()
        {
            this.cpu = null;
            this.onlineTargetInitialized = false;
            this.currentAppInfo = null;
            this.cancelationLockObject = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineTarget" /> class.
        /// </summary>
        /// <param name="cpu">The cpu.</param>
        public OnlineTarget(IInstallationTarget cpu)
        {
            this.cpu = cpu;
            this.onlineTargetInitialized = false;
            this.currentAppInfo = null;
            this.cancelationLockObject = new object();

            this.cpu.Disconnected += this.OnDisconnected;

            this.cpu.Connected += this.OnConnected;

            this.cpu.Restarted += this.OnRestarted;

            this.cancelationPendingEvent = new AutoResetEvent(false);
            this.connectedEvent = new AutoResetEvent(false);
            this.modulesUploadedEvent = new AutoResetEvent(false);
            this.transferModuleConnectedEvent = new AutoResetEvent(false);
            this.transferModuleDeletedEvent = new AutoResetEvent(false);
            // Empty until StartDownloadModule runs. Cancel uses this to skip the module lookup.
            this.transferModuleName = "";
        }

        /// <summary>
        /// Releases the managed resources and detaches from the target's events.
        /// </summary>
        private void Dispose_()
        {
            // Detaching stops the target from calling into this object after disposal and from
            // keeping it reachable through its handlers.
            this.cpu.Disconnected -= this.OnDisconnected;
            this.cpu.Connected -= this.OnConnected;
            this.cpu.Restarted -= this.OnRestarted;
            this.currentAppInfo = null;
        }

        /// <summary>
        /// Releases the unmanaged resources; this class owns none.
        /// </summary>
        private void Finalize_()
        {
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources as well.</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // True releases the event subscriptions. False runs Finalize_, which has nothing to
            // release.
            if (disposing)
            {
                // free code: Dispose your managed resources here, this resources are OWNED by this object

                this.Dispose_();
            }
            else
            {
                // free code: Dispose your unmanaged resources here, this resources are OWNED by this object

                this.Finalize_();
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Everything has already been released, so finalisation is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        public virtual void Cancel()
        {
            // The lock serialises concurrent Cancel calls, so the target cancel, the module cancel
            // and the signal run as one step.
            lock (this.cancelationLockObject)
            {
                this.cpu.Cancel();
                // An empty name means no transfer module download has been started, so there is no
                // module to cancel.
                if (this.transferModuleName != "")
                {
                    // Checked first, so that a module not present on the target is not looked up
                    // by the indexer.
                    if (this.cpu.Modules.Contains(this.transferModuleName))
                    {
                        this.cpu.Modules[this.transferModuleName].Cancel();
                    }
                }

                // The cancellation event is an AutoResetEvent, so one Set releases a single waiter
                // in GetToc or UploadModuleList and then resets itself.
                this.cancelationPendingEvent.Set();
            }
        }

        /// <summary>
        /// Gets the CPU.
        /// </summary>
        /// <returns></returns>
        public virtual IInstallationTarget GetCpu()
        {
            return this.cpu;
        }

        /// <summary>
        /// Gets the toc.
        /// </summary>
        /// <returns></returns>
        public virtual string GetToc()
        {
            // A fresh event for each call, so a signal left over from an earlier read cannot
            // complete this wait.
            this.TocReceivedEvent = new AutoResetEvent(false);

            // Reset before starting the read, so a cancellation signalled during an earlier
            // operation does not end this wait at once.
            this.cancelationPendingEvent.Reset();
            this.cpu.TOCRead += this.OnTocReadReady;

            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Start Read TOC", LoggingType.Debug);
            int result = this.cpu.ReadTOC();
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Start Read TOC finished with: " + result, LoggingType.Debug);

            AutoResetEvent[] waitHandles = new AutoResetEvent[2];
            waitHandles[0] = this.TocReceivedEvent;
            waitHandles[1] = this.cancelationPendingEvent;
            // There is no timeout. The call blocks until the TOC arrives (index 0) or Cancel
            // signals (index 1). On cancellation, null is returned instead of the TOC.
            if (WaitHandle.WaitAny(waitHandles) != 0)
            {
                return null;
            }

            // Detached after a successful read, so later TOC reads do not overwrite tocContent
            // through this handler.
            this.cpu.TOCRead -= this.OnTocReadReady;

            return this.tocContent;
        }

        /// <summary>
        /// Gets the configuration id.
        /// </summary>
        /// <returns></returns>
        public virtual string GetConfigurationId()
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "GetConfigurationId from: " + this.GetCpu().GetIp(), LoggingType.Info);
            this.InitAppInfo();
            return this.currentAppInfo.ConfigurationId;
        }

        /// <summary>
        /// Gets the target ar version.
        /// </summary>
        /// <returns></returns>
        public virtual string GetTargetArVersion()
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "GetTargetArVersion from: " + this.GetCpu().GetIp(), LoggingType.Info);
            this.InitAppInfo();
            return this.currentAppInfo.OsVersion;
        }

        /// <summary>
        /// Gets the cpu load measured in 1/10000
        /// </summary>
        /// <returns></returns>
        public virtual int GetCpuLoad()
        {
            this.cpuInfoUpdated = new AutoResetEvent(false);
            this.cpu.CpuInfoUpdated += new PviEventHandler(this.OnCpuInfoUpdated);
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Executing UpdateCpuInfo", LoggingType.Debug);
            int res = this.cpu.UpdateCpuInfo();
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Executing UpdateCpuInfo finished with: " + res, LoggingType.Debug);

            this.cpu.UpdateCpuInfo();
            // Waits without a timeout and without the cancellation event, so this returns only
            // after CpuInfoUpdated fires.
            this.cpuInfoUpdated.WaitOne();
            // A new delegate instance still removes the earlier subscription, because delegate
            // equality compares target and method.
            this.cpu.CpuInfoUpdated -= new PviEventHandler(this.OnCpuInfoUpdated);
            // Read after the update event, so the value comes from the refreshed CPU information.
            return this.cpu.CurrentCyclicSystemUsage;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public virtual void Reset()
        {
            // performing a cold reset gives the fastest results
            this.cpu.Restart(BootMode.ColdReset);
        }

        /// <summary>
        /// Restarts the specified try to boot in run mode.
        /// </summary>
        /// <param name="tryToBootInRunMode">if set to <c>true</c> [try to boot in run mode].</param>
        public virtual void Restart([MarshalAs(UnmanagedType.U1)] bool tryToBootInRunMode)
        {
            // Service mode is chosen only when the caller does not ask for run mode and the
            // controller was booted with SwRestore or was stopped before the transfer. In every
            // other case, including a run-mode request, it restarts with a cold reset. The two
            // values tested are the ones captured in StartDownloadModule.
            if ((!tryToBootInRunMode && ((this.bootModeBeforeTransfer == BootMode.SwRestore) || (this.cpuStateBeforeTransfer == CpuState.Stopped))) == true)
            {
                this.cpu.Restart(BootMode.Service);
            }
            else
            {
                this.cpu.Restart(BootMode.ColdReset);
            }
        }

        /// <summary>
        /// Starts the transfer module download.
        /// </summary>
        /// <param name="moduleFileInfo">The module file information.</param>
        /// <param name="transferOptions">The transfer options.</param>
        public virtual void StartDownloadModule(FileInfo moduleFileInfo, InstallOption transferOptions)
        {
            // Storing the name without its extension (for example "abc.br" becomes "abc") lets
            // Cancel find the module in the module list.
            this.transferModuleName = Path.GetFileNameWithoutExtension(moduleFileInfo.Name);
            // The module list is refreshed before the download, so the list Cancel searches
            // reflects the target. This blocks until the upload completes or Cancel is called.
            this.UploadModuleList();
            // Boot mode and state are captured before the download changes them, because Restart
            // decides the boot mode from these values.
            this.bootModeBeforeTransfer = this.cpu.BootMode;
            this.cpuStateBeforeTransfer = this.cpu.State;
            // Handlers are attached before the download starts, so progress or completion reported
            // early is not missed.
            this.DetachDownloadHandlers();
            this.cpu.DownloadProgress += new ModuleEventHandler(this.OnDownloadProgress);
            this.cpu.Downloaded += new PviEventHandler(this.OnDownloadReady);
            this.cpu.Canceled += new PviEventHandler(this.OnDownloadCanceled);
            this.cpu.Error += new PviEventHandler(this.OnDownloadError);
            this.cpu.DownloadTransferModule(moduleFileInfo, transferOptions);
        }

        /// <summary>
        /// Detaches the download handlers, so each download has a single subscription.
        /// </summary>
        private void DetachDownloadHandlers()
        {
            this.cpu.DownloadProgress -= new ModuleEventHandler(this.OnDownloadProgress);
            this.cpu.Downloaded -= new PviEventHandler(this.OnDownloadReady);
            this.cpu.Canceled -= new PviEventHandler(this.OnDownloadCanceled);
            this.cpu.Error -= new PviEventHandler(this.OnDownloadError);
        }

        /// <summary>
        /// Starts the download os update module.
        /// </summary>
        /// <param name="moduleFileInfo">The module file information.</param>
        /// <param name="isAr65">if set to <c>true</c> [is ar65].</param>
        public virtual void StartDownloadOsUpdateModule(FileInfo moduleFileInfo, [MarshalAs(UnmanagedType.U1)] bool isAr65)
        {
            // Handlers are attached before the download starts, so progress or completion reported
            // early is not missed.
            this.DetachDownloadHandlers();
            this.cpu.DownloadProgress += new ModuleEventHandler(this.OnDownloadProgress);
            this.cpu.Downloaded += new PviEventHandler(this.OnDownloadReady);
            this.cpu.Canceled += new PviEventHandler(this.OnDownloadCanceled);
            this.cpu.Error += new PviEventHandler(this.OnDownloadError);
            this.cpu.DownloadOsUpdateModule(moduleFileInfo, isAr65);
        }

        /// <summary>
        /// Called when [modules uploaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PviEventArgs" /> instance containing the event data.</param>
        public virtual void OnModulesUploaded(object sender, PviEventArgs args)
        {
            this.modulesUploadedEvent.Set();
        }

        /// <summary>
        /// Called when [transfer module deleted].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PviEventArgs" /> instance containing the event data.</param>
        public virtual void OnTransferModuleDeleted(object sender, PviEventArgs args)
        {
            // A failed deletion is handled like a cancellation: waiters on the cancellation event
            // are released, and the failure is reported to listeners as a download error.
            if (args.ErrorCode != 0)
            {
                this.cancelationPendingEvent.Set();
                this.OnDownloadError(sender, args);
            }
            else
            {
                this.transferModuleDeletedEvent.Set();
            }
        }

        /// <summary>
        /// Called when [transfer module connected].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PviEventArgs" /> instance containing the event data.</param>
        public virtual void OnTransferModuleConnected(object sender, PviEventArgs args)
        {
            this.transferModuleConnectedEvent.Set();
        }

        /// <summary>
        /// Called when [restarted].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PviEventArgs" /> instance containing the event data.</param>
        public virtual void OnRestarted(object sender, PviEventArgs args)
        {
            // The delegate is copied to a local variable, so a listener unsubscribing between the
            // null check and the call cannot cause a null invocation.
            PviEventHandler handler = this.RestartedEvent;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// Sets the appinfo ready.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="redConfArgs">The red configuration arguments.</param>
        protected virtual void SetAppInfoReady(object sender, PviEventArgsXMLApplicationInfo redConfArgs)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Event ApplicationInfoRead received from " + this.GetCpu().GetIp(), LoggingType.Debug);
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "ApplicationInfo: " + redConfArgs.ApplicationInfo, LoggingType.Debug);
            // Assigned before the event is set, so the waiting thread reads the new information.
            this.currentAppInfo = redConfArgs.ApplicationInfo;
            this.AppInfoReadyEvent.Set();
        }

        /// <summary>
        /// Called when [disconnected].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected virtual void OnDisconnected(object sender, PviEventArgs args)
        {
            PviEventHandler handler = this.DisconnectedEvent;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// Called when [connected].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected virtual void OnConnected(object sender, PviEventArgs args)
        {
            // The wait handle is set before listeners run, so waiters are released even if a
            // listener throws.
            this.connectedEvent.Set();
            PviEventHandler handler = this.ConnectedEvent;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// Called when [download progress].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected virtual void OnDownloadProgress(object sender, ModuleEventArgs args)
        {
            ModuleEventHandler handler = this.DownloadProgressEvent;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// Called when [download ready].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected virtual void OnDownloadReady(object sender, PviEventArgs args)
        {
            // Every completion reaches listeners as exactly one outcome. Code 0 is finished, 11163
            // raises RebootRequiredEvent instead of an error, and any other code is a download
            // error.
            if (args.ErrorCode == 0)
            {
                PviEventHandler handler = this.DownloadFinishedEvent;
                if (handler != null)
                {
                    handler(sender, args);
                }
            }
            else if (args.ErrorCode == 11163)
            {
                // Reboot required
                PviEventHandler handler = this.RebootRequiredEvent;
                if (handler != null)
                {
                    handler(sender, args);
                }
            }
            else
            {
                this.OnDownloadError(sender, args);
            }
        }

        /// <summary>
        /// Called when [download canceled].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected virtual void OnDownloadCanceled(object sender, PviEventArgs args)
        {
            PviEventHandler handler = this.DownloadCanceledEvent;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// Called when [download error].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected virtual void OnDownloadError(object sender, PviEventArgs args)
        {
            PviEventHandler handler = this.DownloadErrorEvent;
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// Called when [toc read ready].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PviEventArgsXML" /> instance containing the event data.</param>
        protected virtual void OnTocReadReady(object sender, PviEventArgsXML args)
        {
            // Stored before the event is set, so GetToc returns the content of this read.
            this.tocContent = args.XMLData;
            this.TocReceivedEvent.Set();
        }

        /// <summary>
        /// Called when [cpu information updated].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="PviEventArgs" /> instance containing the event data.</param>
        protected virtual void OnCpuInfoUpdated(object sender, PviEventArgs args)
        {
            this.cpuInfoUpdated.Set();
        }

        /// <summary>
        /// Uploads the module list.
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual bool UploadModuleList()
        {
            // Without a target or a module list, this returns false at once without waiting.
            if ((this.cpu != null) && (this.cpu.Modules != null))
            {
                this.cpu.Modules.Uploaded += new PviEventHandler(this.OnModulesUploaded);
                // Both events are reset before Upload is called. A stale signal from an earlier
                // upload or cancellation would otherwise end the wait before this upload
                // completes.
                this.cancelationPendingEvent.Reset();
                this.modulesUploadedEvent.Reset();
                this.cpu.Modules.Upload();
                AutoResetEvent[] waitHandles = new AutoResetEvent[2];
                waitHandles[0] = this.modulesUploadedEvent;
                waitHandles[1] = this.cancelationPendingEvent;
                int res = WaitHandle.WaitAny(waitHandles);
                // Detached on both outcomes, so a later upload does not signal this event through
                // this subscription.
                this.cpu.Modules.Uploaded -= new PviEventHandler(this.OnModulesUploaded);

                // False means the wait ended through cancellation rather than a completed upload.
                if (res != 0)
                {
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
