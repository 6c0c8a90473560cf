/*
 * Represents a redundant controller pair as an installation system. It wraps the connected CPU in
 * an RCpu, and when that CPU reports a partner it raises PartnerCpuRequired to get the partner
 * target and wraps that too. Nearly every public query first calls InitializeConnections, which
 * builds the wrappers once under instance_lock and returns true until ReInitializeConnections
 * clears isInitialized. Active and inactive roles come from comparing IsActive on both wrappers,
 * and downloads go to the inactive CPU when one can be identified. RCpu events are re-raised, and
 * active-CPU changes also signal wait handles that WaitForActiveCpuChanged blocks on.
 */
using VALVINOR.AN.PviServices;
using MIVEZA.Base;
using Logger = MIVEZA.Base.Logger;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
namespace MIVEZA.CPUInstaller
{
	public class RedundantSystem : SystemBase
	{
		public event EventHandler<RedundancyInfoReadArgs> RedundancyInfoRead;

		public event PviEventHandler ActiveCPUChangedEvent;

		public event PviEventHandler RedundancyInfoChangedEvent;

		public event PviEventHandler ApplicationSynchronizeStartedEvent;

		public event PviProgressHandler ApplicationSyncingEvent;

		public event PviProgressHandler AppSync100;

		public event EventHandler<PartnerCpuEventArgs> PartnerCpuRequired;

		public bool isConnectedViaCluster;

		/// <summary>
		/// Wrapper around the base connectedCpu; it is disposed and rebuilt on every full
		/// initialization.
		/// </summary>
		protected RCpu centralOnlineTarget;

		/// <summary>
		/// Partner wrapper; it stays null when the central CPU reports no partner, and
		/// ReleasePartnerCPU disposes and clears it.
		/// </summary>
		protected RCpu centralPartnerOnlineTarget = null;

		/// <summary>
		/// Signaled when the CPU that was active at subscription time reports an active-CPU change;
		/// the role is fixed by ConnectActiveCpuChangedEvents when it subscribes.
		/// </summary>
		protected AutoResetEvent activeCpuChangedFromActive;

		protected AutoResetEvent activeCpuChangedFromInactive;

		/// <summary>
		/// While false, which is the state after EnableUnexpectedEventMonitor, active-CPU changes
		/// are reported as unexpected instead of being forwarded.
		/// </summary>
		private bool acceptActiveCpuChangedEvent;

		/// <summary>
		/// The flag pattern releases base resources if any allocation or
		/// EnableUnexpectedEventMonitor throws, and the exception still propagates to the caller.
		/// </summary>
		public RedundantSystem(IInstallationTarget pviCpu)
			: base(pviCpu)
		{
			centralOnlineTarget = null;
			bool flag = false;
			try
			{
				instance_lock = new object();
				cancelationPendingEvent = new AutoResetEvent(initialState: false);
				activeCpuChangedFromActive = new AutoResetEvent(initialState: false);
				activeCpuChangedFromInactive = new AutoResetEvent(initialState: false);
				// The object starts with monitoring enabled, so active-CPU changes count as
				// unexpected until DisableUnexpectedEventMonitor is called.
				EnableUnexpectedEventMonitor();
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

		/// <summary>
		/// Unhooks events from both wrappers before any disposal. ReleasePartnerCPU disposes the
		/// partner wrapper and sets the field to null, so the later partner check normally finds
		/// null.
		/// </summary>
		private void InstanceDestructor()
		{
			RCpu rCpu = centralOnlineTarget;
			if (rCpu != null)
			{
				DisconnectFromRCPUEvents(rCpu);
			}
			RCpu rCpu2 = centralPartnerOnlineTarget;
			if (rCpu2 != null)
			{
				DisconnectFromRCPUEvents(rCpu2);
			}
			ReleasePartnerCPU();
			RCpu rCpu3 = centralOnlineTarget;
			if (rCpu3 != null)
			{
				((IDisposable)rCpu3).Dispose();
			}
			RCpu rCpu4 = centralPartnerOnlineTarget;
			if (rCpu4 != null)
			{
				((IDisposable)rCpu4).Dispose();
			}
		}

		private void FinalizerLogic()
		{
		}

		/// <summary>
		/// Setting cancelationPendingEvent makes a pending WaitForActiveCpuChanged return false,
		/// because that event sits at index 0 of its wait list.
		/// </summary>
		public override void Cancel()
		{
			RCpu rCpu = centralOnlineTarget;
			if (rCpu != null)
			{
				rCpu.Cancel();
			}
			RCpu rCpu2 = centralPartnerOnlineTarget;
			if (rCpu2 != null)
			{
				rCpu2.Cancel();
			}
			cancelationPendingEvent.Set();
			GC.KeepAlive(this);
		}

		public virtual IInstallationTarget GetActiveCPU()
		{
			Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "GetActiveCPU", LoggingType.Information);
			if (!InitializeConnections())
			{
				return null;
			}
			RCpu aCPU = GetActiveRCPU();
			if (aCPU == null)
			{
				return null;
			}
			IInstallationTarget result = aCPU.GetCpu();
			GC.KeepAlive(this);
			return result;
		}

		public virtual IInstallationTarget GetInactiveCPU()
		{
			Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "GetInactiveCPU", LoggingType.Information);
			if (!InitializeConnections())
			{
				return null;
			}
			RCpu inactiveCPU = GetInactiveRCPU();
			if (inactiveCPU == null)
			{
				Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "inactiveRCpu == nullptr", LoggingType.Warning);
				Logger.GetDiagnosticsReportLogger("ProjectInstallation").Write("inactiveRCpu == nullptr", LoggingType.Warning);
				GC.KeepAlive(this);
				return null;
			}
			IInstallationTarget result = inactiveCPU.GetCpu();
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Refreshes redundancy data on both CPUs, then maps the download CPU's state. Active gives
		/// ACTIVE_CPU whether or not it has a partner. Inactive with a partner gives INACTIVE_CPU,
		/// and inactive without a partner gives CONNECTED_CPU.
		/// </summary>
		public virtual TransferTarget GetTransferTarget()
		{
			UpdateRedundancyInfos();
			RCpu downloadRCpu = GetDownloadRCpu();
			if (downloadRCpu == null)
			{
				return TransferTarget.NONE;
			}
			if (downloadRCpu.IsActive() && downloadRCpu.HasPartnerCpu())
			{
				GC.KeepAlive(this);
				return TransferTarget.ACTIVE_CPU;
			}
			if (downloadRCpu.IsActive() && !downloadRCpu.HasPartnerCpu())
			{
				GC.KeepAlive(this);
				return TransferTarget.ACTIVE_CPU;
			}
			if (!downloadRCpu.IsActive() && downloadRCpu.HasPartnerCpu())
			{
				GC.KeepAlive(this);
				return TransferTarget.INACTIVE_CPU;
			}
			if (!downloadRCpu.IsActive() && !downloadRCpu.HasPartnerCpu())
			{
				GC.KeepAlive(this);
				return TransferTarget.CONNECTED_CPU;
			}
			return TransferTarget.NONE;
		}

		/// <summary>
		/// Unlike GetTransferTarget, this does not refresh redundancy data first, so it resolves
		/// roles from the last values read.
		/// </summary>
		public virtual IInstallationTarget GetTransferTargetCpu()
		{
			RCpu downloadRCpu = GetDownloadRCpu();
			if (downloadRCpu == null)
			{
				return null;
			}
			IInstallationTarget cpu = downloadRCpu.GetCpu();
			GC.KeepAlive(this);
			return cpu;
		}

		/// <summary>
		/// Clearing the flag under the lock forces a full rebuild. The nested lock in
		/// InitializeConnections is taken on the same thread, so it does not block.
		/// </summary>
		public virtual void ReInitializeConnections()
		{
			lock (instance_lock)
			{
				isInitialized = false;
				Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "ReInitializeConnections", LoggingType.Information);
				InitializeConnections();
			}
		}

		/// <summary>
		/// Waits until both role-specific change events have fired or cancellation is requested,
		/// with no timeout. WaitAny indexes into the shrinking list. Example: the list is [cancel,
		/// fromActive, fromInactive]. fromInactive fires at index 2 and is removed, leaving a count
		/// of 2. fromActive then fires at index 1 and is removed, leaving a count of 1, so the
		/// method returns true.
		/// </summary>
		public bool WaitForActiveCpuChanged()
		{
			List<WaitHandle> list = new List<WaitHandle>();
			list.Add(cancelationPendingEvent);
			list.Add(activeCpuChangedFromActive);
			list.Add(activeCpuChangedFromInactive);
			while (true)
			{
				int num = WaitHandle.WaitAny(list.ToArray());
				// Removing the signaled handle stops an auto-reset event that fires twice from
				// satisfying both slots. Cancel always stays at index 0, because only non-zero
				// indices are removed before looping.
				list.RemoveAt(num);
				if (num == 0)
				{
					GC.KeepAlive(this);
					return false;
				}
				if (list.Count <= 1)
				{
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns Impossible when initialization fails or there is no central wrapper; otherwise
		/// the central CPU's own assessment is returned.
		/// </summary>
		public virtual RedundancySwitchPossibility GetBumpines()
		{
			Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "GetBumpines", LoggingType.Information);
			if (!InitializeConnections())
			{
				return RedundancySwitchPossibility.Impossible;
			}
			if (centralOnlineTarget == null)
			{
				return RedundancySwitchPossibility.Impossible;
			}
			RedundancySwitchPossibility bumpines = centralOnlineTarget.GetBumpines();
			GC.KeepAlive(this);
			return bumpines;
		}

		/// <summary>
		/// Without a partner this returns false; otherwise it compares both configuration ids with
		/// string equality.
		/// </summary>
		public virtual bool CheckForEqualConfigurationId()
		{
			Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "CheckForEqualConfigurationId", LoggingType.Information);
			if (!InitializeConnections())
			{
				return false;
			}
			if (centralPartnerOnlineTarget == null)
			{
				return false;
			}
			string configurationId = centralPartnerOnlineTarget.GetConfigurationId();
			bool result = centralOnlineTarget.GetConfigurationId() == configurationId;
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Only one CPU may be active. If both report active, or neither does, the roles are
		/// ambiguous and this returns null. A single CPU without a partner is returned when it is
		/// active.
		/// </summary>
		public virtual RCpu GetActiveRCPU()
		{
			Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "GetActiveRCPU", LoggingType.Information);
			if (!InitializeConnections())
			{
				return null;
			}
			if (centralOnlineTarget != null && centralOnlineTarget.IsActive() && (centralPartnerOnlineTarget == null || !centralPartnerOnlineTarget.IsActive()))
			{
				GC.KeepAlive(this);
				return centralOnlineTarget;
			}
			if (centralPartnerOnlineTarget != null && centralPartnerOnlineTarget.IsActive() && (centralOnlineTarget == null || !centralOnlineTarget.IsActive()))
			{
				GC.KeepAlive(this);
				return centralPartnerOnlineTarget;
			}
			return null;
		}

		/// <summary>
		/// Requires both wrappers, with exactly one active. A lone CPU, or two CPUs in the same
		/// state, yields null and a warning.
		/// </summary>
		public virtual RCpu GetInactiveRCPU()
		{
			if (!InitializeConnections())
			{
				return null;
			}
			if (centralOnlineTarget != null && centralOnlineTarget.IsActive() && centralPartnerOnlineTarget != null && !centralPartnerOnlineTarget.IsActive())
			{
				GC.KeepAlive(this);
				return centralPartnerOnlineTarget;
			}
			if (centralPartnerOnlineTarget != null && centralPartnerOnlineTarget.IsActive() && centralOnlineTarget != null && !centralOnlineTarget.IsActive())
			{
				GC.KeepAlive(this);
				return centralOnlineTarget;
			}
			Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "GetInactiveRCPU returns nullptr", LoggingType.Warning);
			Logger.GetDiagnosticsReportLogger("ProjectInstallation").Write("GetInactiveRCPU returns nullptr", LoggingType.Warning);
			GC.KeepAlive(this);
			return null;
		}

		public virtual RCpu GetCentralRCPU()
		{
			if (!InitializeConnections())
			{
				return null;
			}
			return centralOnlineTarget;
		}

		public override IInstallationTarget GetPVIServicesCPU()
		{
			if (!InitializeConnections())
			{
				return null;
			}
			RCpu rCpu = centralOnlineTarget;
			if (rCpu == null)
			{
				return null;
			}
			IInstallationTarget cpu = rCpu.GetCpu();
			GC.KeepAlive(this);
			return cpu;
		}

		/// <summary>
		/// Both change events are reset before the switch request, so a later
		/// WaitForActiveCpuChanged counts only signals from this switch. The request is sent to the
		/// active CPU.
		/// </summary>
		public virtual bool SwitchActiveCPU(bool force)
		{
			if (!InitializeConnections())
			{
				return false;
			}
			if (!RedundancyInfoValid())
			{
				return false;
			}
			RCpu aCPU = GetActiveRCPU();
			RCpu iCPU = GetInactiveRCPU();
			if (aCPU != null && iCPU != null)
			{
				activeCpuChangedFromActive.Reset();
				activeCpuChangedFromInactive.Reset();
				bool result = aCPU.SwitchActiveCpu(force);
				GC.KeepAlive(this);
				return result;
			}
			return false;
		}

		/// <summary>
		/// Both sides must report a partner; a missing wrapper on either side gives false.
		/// </summary>
		public virtual bool HasPartnerCPU()
		{
			if (!InitializeConnections())
			{
				return false;
			}
			if (centralOnlineTarget != null && centralPartnerOnlineTarget != null)
			{
				bool result = (centralOnlineTarget.HasPartnerCpu() && centralPartnerOnlineTarget.HasPartnerCpu()) ? true : false;
				GC.KeepAlive(this);
				return result;
			}
			return false;
		}

		public virtual bool PartnerCPUInfosComplete()
		{
			if (!InitializeConnections())
			{
				return false;
			}
			if (centralOnlineTarget != null && centralPartnerOnlineTarget != null)
			{
				bool result = (centralOnlineTarget.PartnerCPUInfosComplete() && centralPartnerOnlineTarget.PartnerCPUInfosComplete()) ? true : false;
				GC.KeepAlive(this);
				return result;
			}
			return false;
		}

		public virtual void UpdateRedundancyInfos()
		{
			if (InitializeConnections())
			{
				RCpu rCpu = centralOnlineTarget;
				if (rCpu != null)
				{
					rCpu.UpdateRedundancyInformations();
				}
				RCpu rCpu2 = centralPartnerOnlineTarget;
				if (rCpu2 != null)
				{
					rCpu2.UpdateRedundancyInformations();
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The result starts false and the partner is only ANDed in. With no central wrapper the
		/// result is false; with a valid central and no partner it is true.
		/// </summary>
		public virtual bool RedundancyInfoValid()
		{
			if (!InitializeConnections())
			{
				return false;
			}
			bool flag = false;
			RCpu rCpu = centralOnlineTarget;
			if (rCpu != null)
			{
				flag = rCpu.RedundancyInfoValid();
			}
			RCpu rCpu2 = centralPartnerOnlineTarget;
			if (rCpu2 != null)
			{
				flag = (flag && rCpu2.RedundancyInfoValid());
			}
			GC.KeepAlive(this);
			return flag;
		}

		public virtual void ResetActiveCPU()
		{
			if (InitializeConnections() && RedundancyInfoValid())
			{
				RCpu aCPU = GetActiveRCPU();
				if (aCPU != null)
				{
					aCPU.Reset();
					GC.KeepAlive(this);
				}
			}
		}

		public virtual void RestartInactiveCpu()
		{
			if (InitializeConnections() && RedundancyInfoValid())
			{
				RCpu inactiveCPU = GetInactiveRCPU();
				if (inactiveCPU != null)
				{
					inactiveCPU.Restart(false);
					GC.KeepAlive(this);
				}
			}
		}

		/// <summary>
		/// After a successful initialization the central wrapper is set, so GetDownloadRCpu cannot
		/// return null here.
		/// </summary>
		public override void RestartTransferCpu(bool tryToBootInRunMode)
		{
			if (InitializeConnections())
			{
				GetDownloadRCpu().Restart(tryToBootInRunMode);
				GC.KeepAlive(this);
			}
		}

		public virtual bool TriggerApplicationSynchronization(bool automaticMode)
		{
			if (!InitializeConnections())
			{
				return false;
			}
			RCpu inactiveCPU = GetInactiveRCPU();
			if (inactiveCPU == null)
			{
				return false;
			}
			bool result = inactiveCPU.TriggerApplicationSynchronization(automaticMode);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Prefers the inactive CPU and falls back to the central one when no inactive CPU can be
		/// identified, for example with no partner. That fallback logs the warning from
		/// GetInactiveRCPU.
		/// </summary>
		public virtual RCpu GetDownloadRCpu()
		{
			if (!InitializeConnections())
			{
				return null;
			}
			RCpu inactiveCPU = GetInactiveRCPU();
			if (inactiveCPU != null)
			{
				return inactiveCPU;
			}
			return centralOnlineTarget;
		}

		/// <summary>
		/// Each of these two overrides resolves the download CPU at call time and hands it to the
		/// base implementation.
		/// </summary>
		public override void StartDownloadModule(FileInfo moduleFileInfo, InstallOption transferOptions)
		{
			RCpu downloadRCpu = GetDownloadRCpu();
			base.StartDownloadModule(downloadRCpu, moduleFileInfo, transferOptions);
		}

		public override MODULEDOWNLOADRESULT WaitForDownloadFinished()
		{
			RCpu downloadRCpu = GetDownloadRCpu();
			return base.WaitForDownloadFinished(downloadRCpu);
		}

		public override void EnableUnexpectedEventMonitor()
		{
			acceptActiveCpuChangedEvent = false;
			acceptDisconnectEvent = false;
			acceptConnectEvent = false;
		}

		public override void DisableUnexpectedEventMonitor()
		{
			acceptActiveCpuChangedEvent = true;
			acceptDisconnectEvent = true;
			acceptConnectEvent = true;
		}

		/// <summary>
		/// Returns true at once when already initialized. The caller's method name from the stack
		/// is used only for logging. A false return leaves isInitialized false, so the next call
		/// retries from scratch. The central wrapper created in that attempt stays subscribed until
		/// it is replaced.
		/// </summary>
		protected override bool InitializeConnections()
		{
			lock (instance_lock)
			{
				string text = new StackTrace().GetFrame(1).GetMethod()
					.Name;
				if (isInitialized)
				{
					return true;
				}
				Logger.GetLogger("ProjectInstallation").Write(AssemblyInfo.Name, "Starting InitializeConnections (Caller: " + text + ")", LoggingType.Information);
				RCpu rCpu = centralOnlineTarget;
				if (rCpu != null)
				{
					DisconnectFromRCPUEvents(rCpu);
					RCpu rCpu2 = centralOnlineTarget;
					if (rCpu2 != null)
					{
						((IDisposable)rCpu2).Dispose();
					}
					centralOnlineTarget = null;
				}
				RCpu rCpu3 = new RCpu(connectedCpu);
				centralOnlineTarget = rCpu3;
				ConnectToRCPUEvents(rCpu3);
				// Active-change handlers are attached only after the validity check, because the
				// handler is chosen by the CPU's active role, and that role is read only from
				// valid redundancy data.
				centralOnlineTarget.UpdateRedundancyInformations(false);
				if (!centralOnlineTarget.RedundancyInfoValid())
				{
					GC.KeepAlive(this);
					return false;
				}
				ConnectActiveCpuChangedEvents(centralOnlineTarget);
				// Any previous partner is unhooked and released before a new one is built, so at
				// most one partner wrapper exists.
				RCpu rCpu4 = centralPartnerOnlineTarget;
				if (rCpu4 != null)
				{
					DisconnectFromRCPUEvents(rCpu4);
					ReleasePartnerCPU();
				}
				if (centralOnlineTarget.HasPartnerCpu())
				{
					// Subscribers must set partnerCpu on the args for the partner IP; the RCpu is
					// built from whatever value the args hold after the event returns.
					PartnerCpuEventArgs partnerCpuEventArgs = new PartnerCpuEventArgs(centralOnlineTarget.GetPartnerCpuIPAddress().ToString());
					this.PartnerCpuRequired?.Invoke(this, partnerCpuEventArgs);
					RCpu rCpu5 = new RCpu(partnerCpuEventArgs.partnerCpu);
					centralPartnerOnlineTarget = rCpu5;
					ConnectToRCPUEvents(rCpu5);
					centralPartnerOnlineTarget.UpdateRedundancyInformations(false);
					if (!centralPartnerOnlineTarget.RedundancyInfoValid())
					{
						GC.KeepAlive(this);
						return false;
					}
					ConnectActiveCpuChangedEvents(centralPartnerOnlineTarget);
				}
				isInitialized = true;
				return true;
			}
		}

		/// <summary>
		/// The generic forwarding handler is always attached. The role-specific signal handler is
		/// attached only when the info is valid, and it follows the role at this moment, not later
		/// switches.
		/// </summary>
		protected void ConnectActiveCpuChangedEvents(RCpu cpu)
		{
			cpu.ActiveCPUChangedEvent += OnActiveCPUChanged;
			if (cpu.RedundancyInfoValid())
			{
				if (cpu.IsActive())
				{
					cpu.ActiveCPUChangedEvent += OnActiveCPUChangedEventFromActiveCPUReceived;
				}
				else
				{
					cpu.ActiveCPUChangedEvent += OnActiveCPUChangedEventFromInactiveCPUReceived;
				}
			}
			GC.KeepAlive(this);
		}

		protected void DisconnectActiveCpuChangedEvents(RCpu cpu)
		{
			cpu.ActiveCPUChangedEvent -= OnActiveCPUChanged;
			cpu.ActiveCPUChangedEvent -= OnActiveCPUChangedEventFromActiveCPUReceived;
			cpu.ActiveCPUChangedEvent -= OnActiveCPUChangedEventFromInactiveCPUReceived;
			GC.KeepAlive(this);
		}

		protected virtual void ConnectToRCPUEvents(RCpu cpu)
		{
			base.ConnectToCPUEvents(cpu);
			cpu.RedundancyInfoChangedEvent += OnRedundancyInfoChanged;
			cpu.ApplicationSyncingEvent += OnApplicationSyncing;
			cpu.ApplicationSynchronizeStartedEvent += OnApplicationSynchronizeStarted;
			cpu.RedundancyInfoRead += OnRedundancyInfoRead;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Also removes all three active-change handlers, including ones that were never attached,
		/// which is harmless for events.
		/// </summary>
		protected virtual void DisconnectFromRCPUEvents(RCpu cpu)
		{
			base.DisconnectFromCPUEvents(cpu);
			DisconnectActiveCpuChangedEvents(cpu);
			cpu.RedundancyInfoChangedEvent -= OnRedundancyInfoChanged;
			cpu.ApplicationSyncingEvent -= OnApplicationSyncing;
			cpu.ApplicationSynchronizeStartedEvent -= OnApplicationSynchronizeStarted;
			cpu.RedundancyInfoRead -= OnRedundancyInfoRead;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// These forwarders re-raise each RCpu event with the original sender, so listeners can
		/// tell which CPU it came from.
		/// </summary>
		protected virtual void OnRedundancyInfoChanged(object sender, PviEventArgs args)
		{
			this.RedundancyInfoChangedEvent?.Invoke(sender, args);
		}

		/// <summary>
		/// Forwarded only when monitoring is disabled and both sides report a partner; otherwise
		/// the event goes to raise_UnexpectedPVIEvent. HasPartnerCPU may run InitializeConnections
		/// inside this handler.
		/// </summary>
		protected virtual void OnActiveCPUChanged(object sender, PviEventArgs args)
		{
			if (acceptActiveCpuChangedEvent && HasPartnerCPU())
			{
				this.ActiveCPUChangedEvent?.Invoke(sender, args);
			}
			else
			{
				raise_UnexpectedPVIEvent(sender, args);
			}
		}

		protected virtual void OnActiveCPUChangedEventFromActiveCPUReceived(object sender, PviEventArgs args)
		{
			activeCpuChangedFromActive.Set();
			GC.KeepAlive(this);
		}

		protected virtual void OnActiveCPUChangedEventFromInactiveCPUReceived(object sender, PviEventArgs args)
		{
			activeCpuChangedFromInactive.Set();
			GC.KeepAlive(this);
		}

		protected virtual void OnApplicationSyncing(object sender, PviProgessEventArgs args)
		{
			this.ApplicationSyncingEvent?.Invoke(sender, args);
		}

		protected virtual void OnApplicationSynchronizeStarted(object sender, PviEventArgs args)
		{
			this.ApplicationSynchronizeStartedEvent?.Invoke(sender, args);
		}

		protected virtual void OnRedundancyInfoRead(object sender, RedundancyInfoReadArgs args)
		{
			this.RedundancyInfoRead?.Invoke(sender, args);
		}

		/// <summary>
		/// Child objects are disconnected before the connection itself, and only when a PVI
		/// connection exists. The underlying target is disposed, then the wrapper, and then the
		/// field is cleared.
		/// </summary>
		protected virtual void ReleasePartnerCPU()
		{
			RCpu rCpu = centralPartnerOnlineTarget;
			if (rCpu != null)
			{
				IInstallationTarget cpu = rCpu.GetCpu();
				if (cpu != null)
				{
					if (cpu.HasPVIConnection)
					{
						cpu.DisconnectChildObjects();
						cpu.Disconnect();
					}
					IDisposable disposable = cpu as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
				RCpu rCpu2 = centralPartnerOnlineTarget;
				if (rCpu2 != null)
				{
					((IDisposable)rCpu2).Dispose();
				}
				centralPartnerOnlineTarget = null;
			}
		}

		/// <summary>
		/// Base disposal runs in finally blocks, so it happens even if teardown throws. The
		/// finalizer path leaves the RCpu wrappers alone and only runs the base disposal.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					InstanceDestructor();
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
					FinalizerLogic();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
}
