using System;
using VALVINOR.AN.PviServices;
using MIVEZA.ANSLServices.Transfer;
using MIVEZA.Base;
using Logger = MIVEZA.Base.Logger;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.CodeDom;
using System.Diagnostics.CodeAnalysis;

namespace MIVEZA.CPUInstaller
{
    /// <summary>
    /// Abstract base class to provide interface for <see cref="Controller" /> to communicate with a CPU. 
    /// Implement this class to provide a mock-up for initializing a hardware controller into the 
    /// controller class to get a hardware-independent behaviour.
    /// </summary>
    public abstract partial class SystemBase : IDisposable
    {

        #region Public Events

        /// <summary>
        /// Called on individual transfer system defined "Unexpected" events, e.g. session lost event
        /// and unexpected events like failed reboot or connect
        /// </summary>
        public event PviEventHandler UnexpectedPVIEvent;

        /// <summary>
        /// Called when a restart was successfully executed and a reconnect event has been received
        /// </summary>
        public event PviEventHandler RestartedEvent;

        /// <summary>
        /// Called when the CPU disconnected event is received
        /// </summary>
        public event PviEventHandler DisconnectedEvent;

        /// <summary>
        /// Called when the CPU connected event is received
        /// </summary>
        public event PviEventHandler ConnectedEvent;

        /// <summary>
        /// Called when a module download order is in progress, the current status is reported in the 
        /// percentage member of the module event handler
        /// </summary>
        public event ModuleEventHandler DownloadProgressEvent;

        /// <summary>
        /// Called when the PviServices libraries report a an error report to the calling process. 
        /// </summary>
        public event EventHandler<ErrorReportArgs> ReportReceived;

        /// <summary>
        /// Called when a cancel is no longer possible, e.g. during installation
        /// </summary>
        public event EventHandler CancelImpossible;

        /// <summary>
        /// Called when a cancel is possible and might be executed.
        /// </summary>
        public event EventHandler CancelPossible;

        #endregion Public Events

        #region Abstract Communication Methods

        /// <summary>
        /// Cancels the download progress in whatever state the process is.
        /// </summary>
        public abstract void Cancel();

        /// <summary>
        /// Gets the PVIServices CPU from the <see cref="Controller" />. Implement version of this class will behave different.
        /// </summary>
        public abstract IInstallationTarget GetPVIServicesCPU();

        /// <summary>
        /// Restarts the target CPU within transfer mode and waits for re-establishing a connection
        /// </summary>
        public abstract void RestartTransferCpu(bool tryToBootInRunMode);

        /// <summary>
        /// Initiate the download of a single module to the target CPU.
        /// </summary>
        /// <param name="moduleFileInfo">File info for the module to download</param>
        /// <param name="transferOptions">The installation options to be used for download.</param>
        public abstract void StartDownloadModule(
          FileInfo moduleFileInfo,
          InstallOption transferOptions);

        /// <summary>
        /// Wait until the download has finished.
        /// </summary>
        /// <returns>Result of the download</returns>
        public abstract MODULEDOWNLOADRESULT WaitForDownloadFinished();

        /// <summary>
        /// Subscribes to the PVIServices event of executional errors and all unplanned events, such as connect, 
        /// disconnect and reboots initiated by the PLC.
        /// </summary>
        public abstract void EnableUnexpectedEventMonitor();

        /// <summary>
        /// Unsubscribe to the PVIServices event of executional errors and all unplanned events, such as connect, 
        /// disconnect and reboots initiated by the PLC.
        /// </summary>
        public abstract void DisableUnexpectedEventMonitor();


        #endregion Abstract Communication Methods

        #region Members

        /// <summary>
        /// Event handler to wait for the acknowlegding of the APPINFO request
        /// </summary>
        protected AutoResetEvent appInfoReady;

        /// <summary>
        /// The local pvi CPU object to reference. This may differ based on the implementation of the child class. 
        /// Always use GetPviCPU on this class when accessing the CPU for remote access.
        /// </summary>
        protected IInstallationTarget connectedCpu;

        /// <summary>
        /// wait handle to determine if a module download has been completed successfully
        /// </summary>
        protected AutoResetEvent downloadFinished;

        /// <summary>
        /// wait handle to determine if a module download has been canceled
        /// </summary>
        protected AutoResetEvent downloadCanceled;

        /// <summary>
        /// The event number of the error that occured during module download.
        /// </summary>
        protected string downloadErrorNumber;

        /// <summary>
        /// The error message of the download error that occured during module download.
        /// </summary>
        protected string downloadErrorText;

        /// <summary>
        /// wait handle to determine if a module download has been completed with an error.
        /// </summary>
        protected AutoResetEvent downloadError;

        /// <summary>
        /// Wait handle to wait for module download to complete and the CPU requirement for a reboot 
        /// to complete the installation process
        /// </summary>
        protected AutoResetEvent rebootRequired;

        /// <summary>
        /// Wait handle to wait for the CPU to be restarted after a reset task has finished.
        /// </summary>
        protected AutoResetEvent restarted;

        /// <summary>
        /// Wait handle to wait for the device to be processed after a cancellation has been requested
        /// </summary>
        protected AutoResetEvent cancelationPendingEvent;

        /// <summary>
        /// Locking object for multiple thread usage
        /// </summary>
        protected object instance_lock;

        /// <summary>
        /// Flag to determine if the <see cref="Controller" /> is connected to any CPU.
        /// </summary>
        protected bool isInitialized;

        /// <summary>
        /// The application info object of the connected device as returned by the app info request
        /// </summary>
        protected AppInfo currentAppInfo;

        /// <summary>
        /// Defines whether this class must intercept disconnect events or not.
        /// </summary>
        protected bool acceptDisconnectEvent;

        /// <summary>
        /// Defines whether this class must intercept connect events or not.
        /// </summary>
        protected bool acceptConnectEvent;

        #endregion Members

        #region Initial Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemBase" /> class for the given CPU.
        /// </summary>
        public SystemBase(IInstallationTarget pviCpu)
        {
            // The target passed in here is the one GetPVIServicesCPU is expected to hand out;
            // derived classes may return a different object.
            this.connectedCpu = pviCpu;
            // The instance stays unusable until InitializeConnections sets this flag to true. An
            // unaccepted connect or disconnect event clears it again.
            this.isInitialized = false;
        }

        /// <summary>
        /// Implement the logic required to initialize communication towards the CPU here and set the isInitialized
        /// flag to true as required.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        protected abstract bool InitializeConnections();

        /// <summary>
        /// Validates the intialized state of the class.
        /// 
        /// A hardware implemenation cannot make use of this class without calling initialize hardware or after using 
        /// dispose hardware.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        public virtual bool IsInitialized()
        {
            // The flag is read under instance_lock so that callers synchronising on the same lock
            // see a consistent value.
            lock (this.instance_lock)
            {
                // GC.KeepAlive keeps this instance reachable up to this point, so the finalizer
                // and Dispose(false) cannot run while the method is still using its fields. The
                // same call closes most methods below.
                GC.KeepAlive(this);
                return this.isInitialized;
            }
        }

        /// <summary>
        /// Gets the application information from CPU as is is shown int the web interface.
        /// </summary>
        /// <returns>The current application information structure of the provded CPU</returns>
        public virtual AppInfo GetApplicationInformationFromCPU(IInstallationTarget cpu)
        {
            return this.ReadApplicationInfoFromCPU(cpu);
        }

        /// <summary>
        /// Start the download of a single module to a target CPU.
        /// </summary>
        /// <param name="downloadCpu">The target CPU</param>
        /// <param name="moduleFileInfo">The file info object to use for download</param>
        /// <param name="transferOptions">The installation options to be used for download.</param>
        protected virtual void StartDownloadModule(
          OnlineTarget downloadCpu,
          FileInfo moduleFileInfo,
          InstallOption transferOptions)
        {
            // The handlers are subscribed here and removed only in WaitForDownloadFinished. Each
            // start must therefore be followed by exactly one wait; otherwise handlers pile up and
            // every download event is handled once per extra subscription.
            downloadCpu.DownloadProgressEvent += this.OnDownloadProgress;
            downloadCpu.DownloadFinishedEvent += this.OnDownloadFinished;
            downloadCpu.DownloadCanceledEvent += this.OnDownloadCanceled;
            downloadCpu.DownloadErrorEvent += this.OnDownloadError;
            downloadCpu.RebootRequiredEvent += this.OnRebootRequired;

            // New handles are created for every download, so a signal left over from an earlier
            // download cannot end the next wait. They must exist before the target starts the
            // download, because its events set them.
            this.downloadFinished = new AutoResetEvent(false);
            this.downloadCanceled = new AutoResetEvent(false);
            this.downloadError = new AutoResetEvent(false);
            this.rebootRequired = new AutoResetEvent(false);

            this.cancelationPendingEvent = new AutoResetEvent(false);

            // Start the transfer only after the handlers and handles are in place.
            downloadCpu.StartDownloadModule(moduleFileInfo, transferOptions);

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Start the download of an operating system update module to a target CPU.
        /// </summary>
        /// <param name="downloadCpu">The target CPU</param>
        /// <param name="moduleFileInfo">The file info object to use for download</param>
        /// <param name="isAr65">Flag passed on to the target for the operating system update download.</param>
        public virtual void StartDownloadOsUpdateModule(
          OnlineTarget downloadCpu,
          FileInfo moduleFileInfo,
          [MarshalAs(UnmanagedType.I1)] bool isAr65)
        {
            // The same pairing rule applies as for module downloads: WaitForDownloadFinished
            // removes these handlers again.
            downloadCpu.DownloadProgressEvent += this.OnDownloadProgress;
            downloadCpu.DownloadFinishedEvent += this.OnDownloadFinished;
            downloadCpu.DownloadCanceledEvent += this.OnDownloadCanceled;
            downloadCpu.DownloadErrorEvent += this.OnDownloadError;
            downloadCpu.RebootRequiredEvent += this.OnRebootRequired;

            // New handles are created per download, so stale signals from a previous transfer are
            // not seen by the next wait.
            this.downloadFinished = new AutoResetEvent(false);
            this.downloadCanceled = new AutoResetEvent(false);
            this.downloadError = new AutoResetEvent(false);
            this.rebootRequired = new AutoResetEvent(false);

            this.cancelationPendingEvent = new AutoResetEvent(false);

            downloadCpu.StartDownloadOsUpdateModule(moduleFileInfo, isAr65);

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Wait until a module download on a target CPU has been completed.
        /// </summary>
        /// <param name="downloadCpu">The target CPU</param>
        /// <returns>The download result</returns>
        protected virtual MODULEDOWNLOADRESULT WaitForDownloadFinished(OnlineTarget downloadCpu)
        {
            // The array order is the priority. When several handles are signalled together,
            // WaitAny returns the lowest index, so finished outranks reboot-required, which
            // outranks cancel-pending, cancelled and error.
            AutoResetEvent[] waitHandlers = new AutoResetEvent[] {
        downloadFinished,
        rebootRequired,
        cancelationPendingEvent,
        downloadCanceled,
        downloadError };

            // There is no timeout, so this blocks until one of the five handles is set. Because
            // they are auto-reset, the winning handle is cleared by the wait.
            int waitResult = WaitHandle.WaitAny(waitHandlers);
            // Unsubscribe right after waking, so no further events of this download reach this
            // instance or set handles for the next one.
            downloadCpu.DownloadProgressEvent -= this.OnDownloadProgress;
            downloadCpu.DownloadFinishedEvent -= this.OnDownloadFinished;
            downloadCpu.DownloadCanceledEvent -= this.OnDownloadCanceled;
            downloadCpu.DownloadErrorEvent -= this.OnDownloadError;
            downloadCpu.RebootRequiredEvent -= this.OnRebootRequired;

            switch (waitResult)
            {
                case 0:
                    GC.KeepAlive(this);
                    return MODULEDOWNLOADRESULT.mdrRETRY;
                case 1:
                    GC.KeepAlive(this);
                    return MODULEDOWNLOADRESULT.mdrNEEDDOREBOOT;
                case 2:
                    GC.KeepAlive(this);
                    return MODULEDOWNLOADRESULT.mdrCANCELLATIONPENDING;
                case 3:
                    GC.KeepAlive(this);
                    return MODULEDOWNLOADRESULT.mdrCANCELED;
                case 4:
                    GC.KeepAlive(this);
                    return MODULEDOWNLOADRESULT.mdrERROR;

                // Without a timeout WaitAny only returns indices 0 to 4. Any other value is
                // treated as an error.
                default:
                    GC.KeepAlive(this);
                    return MODULEDOWNLOADRESULT.mdrERROR;
            }

        }

        /// <summary>
        /// Checks the download status of the CPU as it is returned in the web interface.
        /// </summary>
        public virtual void CheckTransferStatus()
        {
            // The CPU is accessed through GetPVIServicesCPU rather than connectedCpu, as required
            // for remote access.
            GetPVIServicesCPU().GetInstallationErrors();
            GC.KeepAlive(this);
        }

        #endregion

        #region Public Methods for Events

        /// <summary>
        /// Raises the CancelPossible event
        /// </summary>
        public virtual void RaiseCancelPossibleEvent()
        {
            // If there is no subscriber, nothing is raised.
            EventArgs args = new EventArgs();
            if (this.CancelPossible != null)
                this.CancelPossible(this, args);
        }

        /// <summary>
        /// Raises the CancelImpossible event
        /// </summary>
        public virtual void RaiseCancelImpossibleEvent()
        {
            EventArgs args = new EventArgs();
            if (this.CancelImpossible != null)
                this.CancelImpossible(this, args);
        }

        #endregion Public Methods for Events

        #region Internal Methods for Events


        /// <summary>
        /// Subscribes to the PVIServices event of executional errors and all unplanned events, such as connect, 
        /// disconnect and reboots initiated by the PLC.
        /// </summary>
        protected virtual void ConnectToCPUEvents(OnlineTarget cpu)
        {
            // The handle is created only once, so waiters and OnRestarted share the same instance
            // across repeated connect and disconnect cycles.
            if (this.restarted == null)
                this.restarted = new AutoResetEvent(false);

            // Subscribing twice without calling DisconnectFromCPUEvents in between delivers each
            // event twice.
            cpu.DisconnectedEvent += OnDisconnected;
            cpu.ConnectedEvent += OnConnected;
            cpu.RestartedEvent += OnRestarted;

            // Error reports come from the inner object returned by GetCpu. DisconnectFromCPUEvents
            // must reach the same object for the removal to take effect.
            cpu.GetCpu().ReportReceived += this.OnErrorReportReceived;

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Unsubscribe to the PVIServices event of executional errors and all unplanned events, such as connect, 
        /// disconnect and reboots initiated by the PLC.
        /// </summary>
        protected virtual void DisconnectFromCPUEvents(OnlineTarget cpu)
        {
            // This requires ConnectToCPUEvents to have run first, since restarted is reset below.
            cpu.DisconnectedEvent -= OnDisconnected;
            cpu.ConnectedEvent -= OnConnected;
            cpu.RestartedEvent -= OnRestarted;
            cpu.GetCpu().ReportReceived -= this.OnErrorReportReceived;
            // Clear any pending restart signal, so a later wait does not return on a restart from
            // an earlier connection.
            this.restarted.Reset();

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Handles the Disconnected event of the target CPU
        /// </summary>
        protected virtual void OnDisconnected(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            // Disconnects that are not expected mark the instance as uninitialised and go only to
            // UnexpectedPVIEvent. Expected ones go only to DisconnectedEvent, never to both.
            if (!this.acceptDisconnectEvent)
            {
                this.isInitialized = false;
                if (this.UnexpectedPVIEvent != null)
                    this.UnexpectedPVIEvent(sender, args);
            }
            else if (this.DisconnectedEvent != null)
            {
                this.DisconnectedEvent(sender, args);
            }

        }

        /// <summary>
        /// Handles the Connected event of the target CPU
        /// </summary>
        protected virtual void OnConnected(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            // The same routing applies to connects: an unexpected connect invalidates the
            // initialised state and is reported as unexpected.
            if (!this.acceptConnectEvent)
            {
                this.isInitialized = false;
                if (this.UnexpectedPVIEvent != null)
                    this.UnexpectedPVIEvent(sender, args);
            }
            else if (this.ConnectedEvent != null)
            {
                this.ConnectedEvent(sender, args);
            }
        }

        /// <summary>
        /// Handles the Restart event of the target CPU
        /// </summary>
        protected virtual void OnRestarted(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            // restarted is created in ConnectToCPUEvents. This handler relies on that having run
            // before the target raises restarts.
            if (this.restarted == null)
            {
                Debug.Assert(false);
            }

            // Set the handle before notifying subscribers, so a thread waiting for the restart is
            // released regardless of what the subscribers do.
            this.restarted.Set();

            if (this.RestartedEvent != null)
                this.RestartedEvent(sender, args);
        }

        /// <summary>
        /// Handles the DownloadProgress event.
        /// </summary>
        protected virtual void OnDownloadProgress(object sender, ModuleEventArgs args)
        {
            // Once the transfer reports 100 percent or more, cancelling is no longer offered. This
            // is raised on every report at or above 100, so subscribers may receive it more than
            // once.
            if (args.Percentage >= 100)
            {
                if (this.CancelImpossible != null)
                    this.CancelImpossible(this, args);
            }

            if (this.DownloadProgressEvent != null)
                this.DownloadProgressEvent(sender, args);
        }

        /// <summary>
        /// Handles the DownloadFinished event.
        /// </summary>
        protected virtual void OnDownloadFinished(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            // A finished download makes cancelling possible again, the counterpart to
            // CancelImpossible raised at 100 percent.
            if (this.CancelPossible != null)
                this.CancelPossible(this, args);

            this.downloadFinished.Set();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Handles the DownloadCanceled event
        /// </summary>
        protected virtual void OnDownloadCanceled(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            this.downloadCanceled.Set();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Handles the DownloadError event
        /// </summary>
        protected virtual void OnDownloadError(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            // The code and text are stored before the handle is set, so the thread woken in
            // WaitForDownloadFinished reads this error's values. Each error overwrites the
            // previous one.
            int eventNo = args.ErrorCode;
            this.downloadErrorNumber = eventNo.ToString();
            this.downloadErrorText = args.ErrorText;
            this.downloadError.Set();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Handles the RebootRequired event
        /// </summary>
        protected virtual void OnRebootRequired(object sender, VALVINOR.AN.PviServices.PviEventArgs args)
        {
            this.rebootRequired.Set();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Handles the report event of the communication
        /// </summary>
        protected virtual void OnErrorReportReceived(object sender, ErrorReportArgs args)
        {
            if (this.ReportReceived != null)
                this.ReportReceived(sender, args);
        }

        /// <summary>
        /// Executes the SetAppInfoReady event
        /// </summary>
        protected virtual void SetAppInfoReady(
          object sender,
          PviEventArgsXMLApplicationInfo redConfArgs)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "SetAppInfoReady for: " + this.GetPVIServicesCPU().GetIp(), LoggingType.Debug);
            // The new info is stored before signalling, so the thread waiting on appInfoReady
            // reads the updated value.
            this.currentAppInfo = redConfArgs.ApplicationInfo;
            this.appInfoReady.Set();
            GC.KeepAlive(this);
        }

        #endregion Internal Methods for Events

        #region Service Interface Methods

        /// <summary>
        /// Restarts the target CPU within transfer mode and waits for re-establishing a connection
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "All cases are covered by documentation in PVITransferWrapper.dll")]
        public virtual void RestartTransferCpu()
        {
            // tryToBootInRunMode defaults to false.
            this.RestartTransferCpu(false);
        }

        #endregion Service Interface Methods

        #region Service Implementation Methods

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="SystemBase" /> is reclaimed by garbage collection.
        /// </summary>
        ~SystemBase()
        {
            // This runs on the finalizer thread with disposing false. Overrides must not touch
            // other managed objects on that path, because those may already have been finalized.
            Dispose(false);
        }

        /// <summary>
        /// Releases resources used by <see cref="SystemBase" />.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is suppressed after the full cleanup, so Dispose(false) does not run a
            // second time.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Releases resources used by <see cref="SystemBase" />.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
        }

        #endregion Service Implementation Methods
    }
}
