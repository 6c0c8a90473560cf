using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using VALVINOR.AN.PviServices;
using MIVEZA.Base;
using Logger = MIVEZA.Base.Logger;
using MIVEZA.ANSLServices.Transfer;
using MIVEZA.CPUInstaller.Resources;
using Cpu = VALVINOR.AN.PviServices.Cpu;
using Module = VALVINOR.AN.PviServices.Module;

namespace MIVEZA.CPUInstaller
{
    /// <summary>
    /// Wraps the interaction of the installer with a physical device and services in it
    /// </summary>
    public partial class InstallationTarget : IInstallationTarget, IDisposable
    {
        /// <summary>
        /// Handles the restart of the cpu module
        /// </summary>
        public virtual event PviEventHandler Restarted;

        /// <summary>
        /// Handles the connected event of a cpu module
        /// </summary>
        public virtual event PviEventHandler Connected;

        /// <summary>
        /// Handles the disconnected event of a cpu module
        /// </summary>
        public virtual event PviEventHandler Disconnected;

        /// <summary>
        /// Handles the active cpu changed event of a cpu module
        /// </summary>
        public virtual event PviEventHandler ActiveCpuChanged;

        /// <summary>
        /// Handles the state change of the redundancy of a cpu module
        /// </summary>
        public virtual event PviEventHandler RedundancyInfoChanged;

        /// <summary>
        /// Handles the automatic syncing of a application, for example when the passive cpu is inserted
        /// </summary>
        public virtual event PviProgressHandler ApplicationSyncing;

        /// <summary>
        /// Handles the event when the syncing of an application when the passive cpu is inserted begins
        /// </summary>
        public virtual event PviEventHandler ApplicationSynchronizeStarted;

        /// <summary>
        /// Handles the reading of the table of contents of a cpu module
        /// </summary>
        public virtual event PviEventHandlerXmlData TOCRead;

        /// <summary>
        /// Handles the update of the cpu info of a cpu module
        /// </summary>
        public virtual event PviEventHandler CpuInfoUpdated;

        /// <summary>
        /// Handles the reading of the application info on a cpu module
        /// </summary>
        public virtual event PviEventHandlerXmlApplicationInfo ApplicationInfoRead;

        /// <summary>
        /// Handles the reading of the redundancy info on a cpu module
        /// </summary>
        public virtual event PviEventHandler RedundancyInfoRead;

        /// <summary>
        /// Handles to progress of a module download
        /// </summary>
        public virtual event ModuleEventHandler DownloadProgress;

        /// <summary>
        /// Handles the completion of a module download
        /// </summary>
        public virtual event PviEventHandler Downloaded;

        /// <summary>
        /// Handles to cancel of module download
        /// </summary>
        public virtual event PviEventHandler Canceled;

        /// <summary>
        /// Handles the receiving an error during installation
        /// </summary>
        public virtual event PviEventHandler Error;

        /// <summary>
        /// Handles the reception of the transfer report
        /// </summary>
        public virtual event EventHandler<ErrorReportArgs> ReportReceived;

        /// <summary>
        /// Each handler is built once and kept in a field, so every subscribe and unsubscribe below
        /// uses the same delegate instance.
        /// </summary>
        private readonly ModuleEventHandler _onDownloadProgress;
        private readonly PviEventHandler _onDownloadReady;
        private readonly PviEventHandler _onDownloadCanceled;
        private readonly PviEventHandler _onDownloadError;
        private readonly PviEventHandler _onRestarted;
        private readonly PviEventHandler _onConnected;
        private readonly PviEventHandler _onDisconnected;
        private readonly PviEventHandler _onActiveCpuChanged;
        private readonly PviEventHandler _onRedundancyInfoChanged;
        private readonly PviProgressHandler _onApplicationSyncing;
        private readonly PviEventHandler _onApplicationSyncStarted;
        private readonly EventHandler<ErrorReportArgs> _onDownloadReportReceived;
        private readonly Cpu pviCpu;
        private readonly ANSLServices.Transfer.Transfer transferGANSL;
        private PhysicalDeviceWrapper internalDeviceInfo;
        private TTCFServiceCallHandler ttServiceHandler;
        private readonly PviEventHandlerXmlApplicationInfo _onApplicationInfoRead;
        private readonly PviEventHandler _onRedundancyInfoRead;
        private readonly PviEventHandlerXmlData _onTocRead;
        private readonly PviEventHandler _onCpuInfoUpdated;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationTarget"/> class,
        /// wrapping the specified Pvi <see cref="Cpu"/> source and the <see cref="Connection"/> interfaces.
        /// </summary>
        public InstallationTarget(Cpu cpu)
        {
            // The device info is left empty here and only read from the device on the first
            // GetDeviceInfo call.
            this.pviCpu = cpu;
            this.internalDeviceInfo = null;
            // The transfer service and the service call handler are bound to the same cpu as the
            // events, so their results refer to this one device.
            this.transferGANSL = new ANSLServices.Transfer.Transfer(this.pviCpu);
            this.ttServiceHandler = new TTCFServiceCallHandler(this.pviCpu);

            this._onDownloadProgress = OnDownloadProgress;
            this._onDownloadReady = OnDownloadReady;
            this._onDownloadCanceled = OnDownloadCanceled;
            this._onDownloadError = OnDownloadError;
            this._onRestarted = OnRestarted;
            this._onConnected = OnConnected;
            this._onDisconnected = OnDisconnected;
            this._onActiveCpuChanged = OnActiveCpuChanged;
            this._onRedundancyInfoChanged = OnRedundancyInfoChanged;
            this._onApplicationSyncing = OnApplicationSyncing;
            this._onApplicationSyncStarted = OnApplicationSynchronizeStarted;
            this._onDownloadReportReceived = OnDownloadReportReceived;
            this._onApplicationInfoRead = OnApplicationInfoRead;
            this._onRedundancyInfoRead = OnRedundancyInfoRead;
            this._onTocRead = OnTOCRead;
            this._onCpuInfoUpdated = OnCpuInfoUpdated;

            // These seven subscriptions last for the whole lifetime of the wrapper and are only
            // removed again in Dispose.
            pviCpu.Restarted += _onRestarted;
            pviCpu.Connected += _onConnected;
            pviCpu.Disconnected += _onDisconnected;
            pviCpu.ActiveCpuChanged += _onActiveCpuChanged;
            pviCpu.RedundancyInfoChanged += _onRedundancyInfoChanged;
            pviCpu.ApplicationSyncing += _onApplicationSyncing;
            pviCpu.ApplicationSynchronizeStarted += _onApplicationSyncStarted;
        }

        /// <summary>
        /// Gets the <see cref="Connection"/> object of the wrapped cpu module
        /// </summary>
        public virtual Connection Connection
        {
            get { return pviCpu.Connection; }
        }

        /// <summary>
        /// Gets the <see cref="ModuleCollection"/> object of the wrapped cpu module
        /// </summary>
        public virtual ModuleCollection Modules
        {
            get { return pviCpu.Modules; }
        }

        /// <summary>
        /// Gets the full name of the wrapped cpu module
        /// </summary>
        public virtual string FullName
        {
            get { return pviCpu.FullName; }
        }

        /// <summary>
        /// Gets the runtime version of the wrapped cpu module
        /// </summary>
        public virtual string RuntimeVersion
        {
            get { return pviCpu.RuntimeVersion; }
        }

        /// <summary>
        /// Gets the current cyclic system usage of the wrapped cpu module
        /// </summary>
        public virtual int CurrentCyclicSystemUsage
        {
            get { return pviCpu.CurrentCyclicSystemUsage; }
        }

        /// <summary>
        /// Gets the boot mode of the wrapped cpu module
        /// </summary>
        public virtual BootMode BootMode
        {
            get { return pviCpu.BootMode; }
        }

        /// <summary>
        /// Gets the cpu module state of the wrapped cpu module
        /// </summary>
        public virtual CpuState State
        {
            get { return pviCpu.State; }
        }

        /// <summary>
        /// Redundancy Information of the wrapped cpu module
        /// </summary>
        public virtual RedundancyInformation RedundancyInformationStruct
        {
            get { return pviCpu.RedundancyInformationStruct; }
        }

        /// <summary>
        /// Gets a value indicating whether a connection exists to pvi installation or if ansl itself works
        /// </summary>
        public virtual bool HasPVIConnection
        {
            get { return pviCpu.HasPVIConnection; }
        }

        /// <summary>
        /// Gets if the Cpu is connected
        /// </summary>
        public virtual bool IsConnected
        {
            get { return pviCpu.IsConnected; }
        }
     
        public virtual bool IsConnectedViaAnsl
        {
            get
            {
                // This is true only for an ANSL TCP connection; any other device type gives false.
                return this.pviCpu.Connection.DeviceType == VALVINOR.AN.PviServices.DeviceType.ANSL_TCP; 
            }
        }

        #region IInstallationTarget Members

        /// <inheritdoc />
        public virtual int ReadTOC()
        {
            // The handler is attached before the read starts, so a completion raised during or
            // right after the call is still passed on. OnTOCRead removes it again, so each call
            // adds one subscription and each completion removes one.
            pviCpu.TOCRead += _onTocRead;
            return pviCpu.ReadTOC();
        }

        /// <inheritdoc />
        public virtual int UpdateCpuInfo()
        {
            // The handler is attached before the update starts and removes itself in
            // OnCpuInfoUpdated after the first completion.
            pviCpu.CpuInfoUpdated += _onCpuInfoUpdated;

            return pviCpu.UpdateCpuInfo();
        }

        /// <inheritdoc />
        public virtual void DownloadTransferModule(FileInfo moduleFileInfo, InstallOption installOption)
        {
            // The module gets new download handlers on every call, so progress, completion, cancel
            // and error of each download reach the outside events.
            var module = InitModuleForDownload(moduleFileInfo);
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"Downloading Transfer Module {moduleFileInfo.FullName} to {GetIp()} with install option {installOption}.");
            module.Download(MemoryType.TransferModuleMemory, installOption);
        }

        /// <inheritdoc />
        public virtual void DownloadOsUpdateModule(FileInfo moduleFileInfo, bool isAr65)
        {
            var module = InitModuleForDownload(moduleFileInfo);
            // The isAr65 flag alone selects the target memory; no check of the device runtime is
            // made here.
            var target = isAr65 ? MemoryType.OperatingSystemUpdateAR65 : MemoryType.OperatingSystemUpdateMemory;
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"Downloading Automation Runtime update module to target {GetIp()} to target memory {target}");
            module.Download(target);
        }

        /// <inheritdoc />
        public virtual void Restart(BootMode reset)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Restarting target: " + GetIp());
            pviCpu.Restart(reset);
        }

        /// <inheritdoc />
        public virtual int ReadApplicationInfo()
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Read application info from target: " + GetIp());
            // The handler is attached before the read and detached in OnApplicationInfoRead, so
            // only one result per request is passed on.
            pviCpu.ApplicationInfoRead += _onApplicationInfoRead;
            return pviCpu.ReadApplicationInfo();
        }

        /// <inheritdoc />
        public virtual int ReadRedundancyInfo()
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Read redundency info from target: " + GetIp());
            // The handler is attached before the read and detached in OnRedundancyInfoRead after
            // the first result.
            pviCpu.RedundancyInfoRead += _onRedundancyInfoRead;
            return pviCpu.ReadRedundancyInfo();
        }

        /// <summary>
        /// Switches the active cpu between active and standby.
        /// </summary>
        /// <param name="force">Force option for switching the active cpu without any save steps. Is used to install immediately.</param>
        public virtual int SwitchActiveCpu(bool force)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Switch active cpu sent to: " + GetIp());
            // The return value of the cpu is passed through unchanged; this wrapper does not
            // interpret it.
            return pviCpu.SwitchActiveCpu(force);
        }

        /// <inheritdoc/>
        public virtual int SynchronizeRApplication(bool isAutomatic)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Synchronize application sent to: " + GetIp());
            return pviCpu.SynchronizeRApplication(isAutomatic);
        }

        /// <inheritdoc/>
        public virtual void DisconnectChildObjects()
        {
            pviCpu.DisconnectChildObjects();
        }

        /// <inheritdoc/>
        public virtual void Disconnect()
        {
            pviCpu.Disconnect();
        }

        /// <inheritdoc />
        public virtual void GetInstallationErrors()
        {
            // The report handler is added again on every call because OnDownloadReportReceived
            // removes it after each report.
            transferGANSL.ReportReceived += _onDownloadReportReceived;
            transferGANSL.GetErrors();
        }

        /// <inheritdoc />
        public virtual PhysicalDeviceWrapper GetDeviceInfo()
        {
            // The device info is read once and then cached; later calls return the same wrapper
            // without asking the device again.
            if (internalDeviceInfo == null)
            {
                InitDeviceInfo();
            }

            return internalDeviceInfo;
        }

        /// <inheritdoc />
        public virtual string GetIp()
        {
            // Every log line, including those in the event handlers, reads the address through the
            // ANSL TCP settings of the connection.
            return pviCpu.Connection.ANSLTcp.DestinationIpAddress;
        }

        /// <inheritdoc />
        public virtual void Cancel()
        {
            // Only the pending request of the service handler is cancelled; module downloads
            // started in this class are not touched by this call.
            this.ttServiceHandler.CancelRequest();
        }

        #endregion

        #region Private Methods

        private unsafe void InitDeviceInfo()
        {
            // A previous wrapper is disposed before it is replaced, so only one device info
            // wrapper is held at a time.
            if (internalDeviceInfo != null)
            {
                internalDeviceInfo.Dispose();
            }

            // The device info is read through the service handler at this point, so the first
            // GetDeviceInfo call waits for that service call.
            internalDeviceInfo = new PhysicalDeviceWrapper(
                ttServiceHandler.ReadDeviceInfo(),
                new DiskServicesPhysicalDeviceManagementWrapper());
        }

        private Module InitModuleForDownload(FileInfo moduleFileInfo)
        {
            // The module name is the file name without its extension, e.g. "C:\Modules\sysconf.br"
            // gives "sysconf", while the full path is kept as the file to download.
            var module = new Module(pviCpu, Path.GetFileNameWithoutExtension(moduleFileInfo.Name))
            {
                FileName = moduleFileInfo.FullName
            };

            // All four handlers are attached before the module is returned, so no event of the
            // download can be raised before they are in place.
            module.DownloadProgress += _onDownloadProgress;
            module.Downloaded += _onDownloadReady;
            module.Cancelled += _onDownloadCanceled;
            module.Error += _onDownloadError;

            return module;
        }

        private void OnDownloadProgress(object sender, ModuleEventArgs args)
        {
            // Handler log lines are written at verbose level, while the request methods above log
            // at the default level.
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"OnDownloadProgress recieved from {GetIp()}", LoggingType.Verbose);
            // transfer event to outside
            DownloadProgress?.Invoke(sender, args);
        }

        private void OnDownloadReady(object sender, PviEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"OnDownloadReady recieved from {GetIp()}", LoggingType.Verbose);
            // transfer event to outside
            Downloaded?.Invoke(sender, args);
        }

        private void OnDownloadCanceled(object sender, PviEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"OnDownloadCanceled recieved from {GetIp()}", LoggingType.Verbose);
            Canceled?.Invoke(sender, args);
        }

        private void OnDownloadError(object sender, PviEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"OnDownloadError recieved from {GetIp()}", LoggingType.Verbose);
            Error?.Invoke(sender, args);
        }

        private void OnRestarted(object sender, PviEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"OnRestarted recieved from {GetIp()}", LoggingType.Verbose);
            Restarted?.Invoke(sender, args);
        }

        private void OnDisconnected(object sender, PviEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"Disconnected recieved from {GetIp()}", LoggingType.Verbose);
            Disconnected?.Invoke(sender, args);
        }

        private void OnConnected(object sender, PviEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"Connected recieved from {GetIp()}", LoggingType.Verbose);
            Connected?.Invoke(sender, args);
        }

        private void OnRedundancyInfoChanged(object sender, PviEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"Redundancy info changed from {GetIp()}", LoggingType.Verbose);
            RedundancyInfoChanged?.Invoke(sender, args);
        }

        private void OnActiveCpuChanged(object sender, PviEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"Active cpu changed from {GetIp()}", LoggingType.Verbose);
            ActiveCpuChanged?.Invoke(sender, args);
        }

        private void OnApplicationSyncing(object sender, PviProgessEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"OnApplicationSyncing received from {GetIp()}", LoggingType.Verbose);
            ApplicationSyncing?.Invoke(sender, args);
        }

        private void OnApplicationSynchronizeStarted(object sender, PviEventArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"OnApplicationSynchronizeStarted received from {GetIp()}", LoggingType.Verbose);
            ApplicationSynchronizeStarted?.Invoke(sender, args);
        }

        private void OnDownloadReportReceived(object sender, ErrorReportArgs args)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"OnDownloadReportReceived received from {GetIp()}", LoggingType.Verbose);
            transferGANSL.ReportReceived -= _onDownloadReportReceived;   // the transfer class is reused. An unregister must be done before getting deleted.
            ReportReceived?.Invoke(sender, args);
        }

        private void OnApplicationInfoRead(object sender, PviEventArgsXMLApplicationInfo e)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"Application info read from {GetIp()}", LoggingType.Verbose);
            // The subscription is removed before passing the result on, so a handler that starts a
            // new read from inside the event gets its own fresh subscription.
            pviCpu.ApplicationInfoRead -= _onApplicationInfoRead;
            ApplicationInfoRead?.Invoke(sender, e);
        }

        private void OnRedundancyInfoRead(object sender, PviEventArgs e)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"Redundancy info read from {GetIp()}", LoggingType.Verbose);
            // Detaching first keeps the subscription one-shot, even when a subscriber starts
            // another read from the event.
            pviCpu.RedundancyInfoRead -= _onRedundancyInfoRead;
            RedundancyInfoRead?.Invoke(sender, e);
        }

        private void OnTOCRead(object sender, PviEventArgsXML e)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"TOC read from {GetIp()}", LoggingType.Verbose);
            // Detaching first keeps the subscription one-shot, even when a subscriber starts
            // another read from the event.
            pviCpu.TOCRead -= _onTocRead;
            TOCRead?.Invoke(sender, e);
        }

        private void OnCpuInfoUpdated(object sender, PviEventArgs e)
        {
            Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, $"OnCpuInfoUpdated received from {GetIp()}", LoggingType.Verbose);
            // Detaching first keeps the subscription one-shot, even when a subscriber starts
            // another update from the event.
            pviCpu.CpuInfoUpdated -= _onCpuInfoUpdated;
            CpuInfoUpdated?.Invoke(sender, e);
        }

        #endregion

        #region Dispose

        protected virtual void Dispose(bool disposing)
        {
            // Only managed subscriptions are released, so a call with disposing set to false does
            // nothing.
            if (disposing)
            {
                // These removals mirror the subscriptions made in the constructor; the one-shot
                // read handlers are removed by their own completion handlers.
                pviCpu.Restarted -= _onRestarted;
                pviCpu.Connected -= _onConnected;
                pviCpu.Disconnected -= _onDisconnected;
                pviCpu.ActiveCpuChanged -= _onActiveCpuChanged;
                pviCpu.RedundancyInfoChanged -= _onRedundancyInfoChanged;
                pviCpu.ApplicationSyncing -= _onApplicationSyncing;
                pviCpu.ApplicationSynchronizeStarted -= _onApplicationSyncStarted;
                // The report handler is removed here as well, in case a report was requested but
                // never received.
                transferGANSL.ReportReceived -= _onDownloadReportReceived;

                (transferGANSL as IDisposable)?.Dispose();
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here; the call keeps the usual dispose pattern for derived
            // classes that add one.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
