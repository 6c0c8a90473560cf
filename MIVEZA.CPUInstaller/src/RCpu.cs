using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using MIVEZA.Base;
using Logger = MIVEZA.Base.Logger;
using VALVINOR.AN.PviServices;
using MIVEZA.ANSLServices;


namespace MIVEZA.CPUInstaller
{
	/// <summary>
	/// The API for managing redundant CPUs.
	/// </summary>
	public partial class RCpu : OnlineTarget
	{
		private EventHandler<RedundancyInfoReadArgs> _RedundancyInfoRead;
		private PviEventHandler _RedundancyInfoChangedEvent;
		private PviEventHandler _ActiveCPUChangedEvent;
		private PviProgressHandler _ApplicationSyncingEvent;
		private PviEventHandler _ApplicationSynchronizeStartedEvent;

		/// <summary>
		/// Occurs when the redundancy infos have changed
		/// </summary>
		public event EventHandler<RedundancyInfoReadArgs> RedundancyInfoRead
		{
			add
			{
				// Combine and Remove return new delegates, so the read-modify-write is serialized
				// to keep concurrent subscribers from losing each other's handlers.
				lock (this)
				{
					_RedundancyInfoRead = (EventHandler<RedundancyInfoReadArgs>)Delegate.Combine(_RedundancyInfoRead, value);
					GC.KeepAlive(this);
				}
			}
			remove
			{
				lock (this)
				{
					_RedundancyInfoRead = (EventHandler<RedundancyInfoReadArgs>)Delegate.Remove(_RedundancyInfoRead, value);
					GC.KeepAlive(this);
				}
			}
		}

		[SpecialName]
		protected void raise_RedundancyInfoRead(object value0, RedundancyInfoReadArgs value1)
		{
			// Copied to a local so that a concurrent remove that empties the list between the null
			// check and the call cannot cause a NullReferenceException.
			EventHandler<RedundancyInfoReadArgs> previous = _RedundancyInfoRead;
			if (previous != null)
			{
				previous(value0, value1);
			}
		}

		public event PviEventHandler RedundancyInfoChangedEvent
		{
			add
			{
				lock (this)
				{
					_RedundancyInfoChangedEvent = (PviEventHandler)Delegate.Combine(_RedundancyInfoChangedEvent, value);
					GC.KeepAlive(this);
				}
			}
			remove
			{
				lock (this)
				{
					_RedundancyInfoChangedEvent = (PviEventHandler)Delegate.Remove(_RedundancyInfoChangedEvent, value);
					GC.KeepAlive(this);
				}
			}
		}

		[SpecialName]
		protected void raise_RedundancyInfoChangedEvent(object value0, PviEventArgs value1)
		{
			PviEventHandler previous = _RedundancyInfoChangedEvent;
			if (previous != null)
			{
				previous(value0, value1);
			}
		}

		public event PviEventHandler ActiveCPUChangedEvent
		{
			add
			{
				lock (this)
				{
					_ActiveCPUChangedEvent = (PviEventHandler)Delegate.Combine(_ActiveCPUChangedEvent, value);
					GC.KeepAlive(this);
				}
			}
			remove
			{
				lock (this)
				{
					_ActiveCPUChangedEvent = (PviEventHandler)Delegate.Remove(_ActiveCPUChangedEvent, value);
					GC.KeepAlive(this);
				}
			}
		}

		[SpecialName]
		protected void raise_ActiveCPUChangedEvent(object value0, PviEventArgs value1)
		{
			PviEventHandler previous = _ActiveCPUChangedEvent;
			if (previous != null)
			{
				previous(value0, value1);
			}
		}

		public event PviProgressHandler ApplicationSyncingEvent
		{
			add
			{
				lock (this)
				{
					_ApplicationSyncingEvent = (PviProgressHandler)Delegate.Combine(_ApplicationSyncingEvent, value);
					GC.KeepAlive(this);
				}
			}
			remove
			{
				lock (this)
				{
					_ApplicationSyncingEvent = (PviProgressHandler)Delegate.Remove(_ApplicationSyncingEvent, value);
					GC.KeepAlive(this);
				}
			}
		}

		[SpecialName]
		protected void raise_ApplicationSyncingEvent(object value0, PviProgessEventArgs value1)
		{
			PviProgressHandler previous = _ApplicationSyncingEvent;
			if (previous != null)
			{
				previous(value0, value1);
			}
		}

		public event PviEventHandler ApplicationSynchronizeStartedEvent
		{
			add
			{
				lock (this)
				{
					_ApplicationSynchronizeStartedEvent = (PviEventHandler)Delegate.Combine(_ApplicationSynchronizeStartedEvent, value);
					GC.KeepAlive(this);
				}
			}
			remove
			{
				lock (this)
				{
					_ApplicationSynchronizeStartedEvent = (PviEventHandler)Delegate.Remove(_ApplicationSynchronizeStartedEvent, value);
					GC.KeepAlive(this);
				}
			}
		}

		[SpecialName]
		protected void raise_ApplicationSynchronizeStartedEvent(object value0, PviEventArgs value1)
		{
			PviEventHandler previous = _ApplicationSynchronizeStartedEvent;
			if (previous != null)
			{
				previous(value0, value1);
			}
		}

		
		/// <summary>
		/// Set when a redundancy read completes with error code 0; redundancyInfoReadError is set
		/// for any other result.
		/// </summary>
		protected AutoResetEvent redundancyInfoReady;

		protected AutoResetEvent redundancyInfoReadError;

		protected AutoResetEvent appInfoReady; 
		protected AutoResetEvent tocReadReady; 
		protected AutoResetEvent modulesUploaded;
		protected AutoResetEvent transferModuleDeleted;
		protected AutoResetEvent transferModuleConnected;

		/// <summary>
		/// Cleared by RedundancyInfoChanged, Connected and Disconnected; it becomes true again only
		/// through a redundancy update.
		/// </summary>
		protected bool redundancyInfoValid;

		protected bool applicationInfoValid; 

		protected bool rLinkUplink;

		protected IPAddress partnerIPAddress;

		protected bool isActive;

		protected bool partnerCPUInfosComplete;

		protected bool CpuInSync;

		/// <summary>
		/// Cached switch-over possibility; it starts as the enum's zero value until a redundancy
		/// update fills it.
		/// </summary>
		protected RedundancySwitchPossibility bumpines;

		private object redundancyInfoLock;

		private object cancelationLockObject;

		private bool cancelationPending;

		public RCpu (IInstallationTarget cpu)
			: base (cpu)
		{			
			this.redundancyInfoValid = false;
			this.applicationInfoValid = false;
			this.rLinkUplink = false;
			this.isActive = false;
			this.partnerCPUInfosComplete = false;
			this.bumpines = default (RedundancySwitchPossibility);
			this.redundancyInfoLock = new object ();
			this.cancelationLockObject = new object ();
			this.cancelationPending = false;


			// Cleared only after every subscription and event object below has been created; if
			// any step throws, the finally block disposes the base target so a half-built instance
			// does not stay hooked to the cpu.
			bool disposeOnExit = true;
			try
			{
				// Subscribe to events.
				this.cpu.ActiveCpuChanged += new PviEventHandler (OnActiveCpuChanged);
				this.cpu.RedundancyInfoChanged += new PviEventHandler (OnRedundancyInfoChanged);
				this.cpu.ApplicationSyncing += new PviProgressHandler (OnApplicationSyncing);
				this.cpu.ApplicationSynchronizeStarted += new PviEventHandler (OnApplicationSynchronizeStarted);

				cancelationPendingEvent = new AutoResetEvent (false);
				connectedEvent = new AutoResetEvent (false);
				modulesUploaded = new AutoResetEvent (false);
				transferModuleDeleted = new AutoResetEvent (false);
				transferModuleConnected = new AutoResetEvent (false);
				disposeOnExit = false;
			}
			finally
			{
				// Disposes through the base only, because this instance's own Dispose would try to
				// unsubscribe handlers that may never have been attached.
				if (disposeOnExit)
					base.Dispose (true);
			}
		}

		/// <summary>
		/// Gets whether both CPUs have compatible services and they are connected via the LAN interface.
		/// </summary>
		/// <returns>
		///		<c>true</c> if CPUs are connected and have compatible services.
		///		<c>false</c> if CPUs are not connected or do not have compatible services.
		/// </returns>
		/// <remarks>
		/// Whether or not this RCpu has a valid connection with a partner CPU is determined during the initial <see cref="UpdateRedundancyInformations"/> call.
		/// If the connection status of both CPUs is not known yet, please use this method carefully.
		/// </remarks>

		public virtual bool GetCpuInSync ()
		{
		         return this.CpuInSync;
		}

		/// <summary>
		/// Gets whether both CPUs are connected via the LAN interface.
		/// </summary>
		/// <returns>
		///		<c>true</c> if CPUs are connected.
		///		<c>false</c> if CPUs are not connected.
		/// </returns>
		/// <remarks>
		/// Whether or not this RCpu has a valid connection with a partner CPU is determined during the initial <see cref="UpdateRedundancyInformations"/> call.
		/// If the connection status of both CPUs is not known yet, please use this method carefully.
		/// </remarks>
		public virtual bool HasPartnerCpu () {
			// Reads under the same lock as the writers, so a caller never sees a value in the
			// middle of an update.
			lock (redundancyInfoLock)
			{
				return this.rLinkUplink;
			}
		}

		/// <summary>
		/// Gets the LAN IP address of the partner CPU.
		/// </summary>
		/// <returns>
		///		Partner CPU's LAN IP address.
		/// </returns>
		/// <remarks>
		/// If this CPU is not connected to a partner CPU, or if CPUs are not connected via the LAN interface this
		/// method returns null.
		/// </remarks>
		public virtual IPAddress GetPartnerCpuIPAddress ()
		{
			lock (redundancyInfoLock)
			{
				return this.partnerIPAddress;
			}
		}

		/// <summary>
		/// Gets whether this cpu presents itself as Active or not.
		/// </summary>
		/// <returns>
		///		<c>true</c> if this CPU is the active one.
		///		<c>false</c> otherwise.
		/// </returns>
		public virtual bool IsActive ()
		{
			lock (redundancyInfoLock)
			{
				return this.isActive;
			}
		}

		/// <summary>
		/// Gets whether a switch over is possible and what afterwards should happen.
		/// </summary>
		/// <returns>
		///		The cached switch over possibility of this CPU.
		/// </returns>
		public virtual RedundancySwitchPossibility GetBumpines ()
		{
			lock (redundancyInfoLock)
			{
				return this.bumpines;
			}
		}

		/// <summary>
		/// Switches active and backup CPU in a redundant CPU pair.
		/// </summary>
		/// <param name="force">Whether the active/backup switch should be enforced even if other errors occured</param>
		/// <returns> <c>true</c> if no errors occured. <c>false</c> otherwise.</returns>
		public virtual bool SwitchActiveCpu (bool force)
		{
			ILogger logger = Logger.GetLogger ("ProjectInstallation");
			logger.Write(AssemblyInfo.Name, "Starting SwitchActiveCpu", LoggingType.Information);
			// 0 means PVI accepted the switch. Any other value is a PVI error code that is logged
			// but not returned.
			int err = cpu.SwitchActiveCpu (force);
			logger = Logger.GetLogger ("ProjectInstallation");
			logger.Write(AssemblyInfo.Name, "Starting SwitchActiveCpu finished with: " + err, LoggingType.Information);
			if (err != 0)
			{
				GC.KeepAlive (this);
				return false;
			}
			return true;
		}



		/// <summary>
		/// Determines whether the partner CPU information is complete.
		/// </summary>
		/// <returns>
		///		<c>true</c> if all properties having to do with the CPU partner's information was set.
		///		<c>false</c> if not all properties having to do with the CPU partner's information was set.
		/// </returns>
		public virtual bool PartnerCPUInfosComplete ()
		{
			lock (redundancyInfoLock)
			{
				return this.partnerCPUInfosComplete;
			}
		}

		/// <summary>
		/// Updates redundancy related information of this CPU.
		/// </summary>
		public virtual void UpdateRedundancyInformations ()
		{
			// The parameterless form always passes true.
			UpdateRedundancyInformations (true);
		}

		/// <summary>
		/// Determines whether the redundancy information is still valid and <see cref="RedundancyInfoChangedEvent"/> hasn't been called since then.
		/// </summary>
		/// <returns>
		///		<c>true</c> if redundancy information is still valid.
		///		<c>false</c> if redundancy information is no longer valid.
		/// </returns>
		/// <remarks>
		/// Call <see cref="UpdateRedundancyInformations"/> to refresh redundancy information.
		/// </remarks>
		public virtual bool RedundancyInfoValid ()
		{
			lock (redundancyInfoLock)
			{
				return this.redundancyInfoValid;
			}
		}

		/// <summary>
		/// Initiate application download via LAN.
		/// </summary>
		/// <param name="automaticMode"> <c>True</c> normal mode, <c>false</c> extended mode</param>
		/// <returns>
		///		<c>true</c> Successfully started download.
		///		<c>false</c> Failed to start download, or this CPU is the active one.
		/// </returns>
		/// <remarks>
		///
		/// There is no way to relay the progress of a PVI sync application call to the calling thread
		/// without handling events, however there are several events that may be of interest to the developer here.
		/// <see cref="ApplicationSyncingEvent"></see>, <see cref="ApplicationSynchronizeStartedEvent"></see>
		/// </remarks>
		public virtual bool TriggerApplicationSynchronization (bool automaticMode)
		{
			// A sync is started only from the standby unit. The cached flag from the last
			// redundancy update decides this, and on the active unit PVI is never called.
			if (isActive == true)
				return false;

			ILogger logger = Logger.GetLogger ("ProjectInstallation");
			logger.Write(AssemblyInfo.Name, "Starting Application Sync", LoggingType.Information);
			int err = cpu.SynchronizeRApplication (automaticMode);
			logger = Logger.GetLogger ("ProjectInstallation");
			logger.Write(AssemblyInfo.Name, "Starting Application Sync finished with: " + err, LoggingType.Information);
			GC.KeepAlive (this);
			// Only success or failure reaches the caller; the PVI error code appears only in the
			// log.
			return (err == 0);
		}

		// Event handler for Target RedundancyInfoChanged events.
		protected virtual void OnRedundancyInfoChanged (object sender, PviEventArgs args)
		{
			// Invalidated before forwarding, so any handler that calls RedundancyInfoValid already
			// sees false and knows to call UpdateRedundancyInformations.
			lock (redundancyInfoLock)
			{
				this.redundancyInfoValid = false;
			}
			if (_RedundancyInfoChangedEvent != null)
				_RedundancyInfoChangedEvent(sender, args);
		}

		// Event handler for Target ActiveCpuChanged events.
		protected virtual void OnActiveCpuChanged (object sender, PviEventArgs args)
		{
			if (_ActiveCPUChangedEvent != null)
				_ActiveCPUChangedEvent (sender, args);
		}

		// Event handler for RCpu instance OfflineTarget Disconnected events.
		protected override void OnDisconnected (object sender, PviEventArgs args)
		{
			// Losing the connection makes every cached redundancy value stale, so validity is
			// cleared before the base handler runs.
			lock (redundancyInfoLock)
			{
				this.redundancyInfoValid = false;
			}
			base.OnDisconnected (sender, args);
		}

		// Event handler for RCpu instance OfflineTarget Connected events.
		protected override void OnConnected (object sender, PviEventArgs args)
		{
			// A new connection also clears validity, because the cached values describe the
			// previous connection and must be read again.
			lock (redundancyInfoLock)
			{
				this.redundancyInfoValid = false;
			}
			base.OnConnected (sender, args);
		}

		// Event handler for RCpu instance Target ApplicationSyncing events.
		protected virtual void OnApplicationSyncing (object sender, PviProgessEventArgs args)
		{
			if (_ApplicationSyncingEvent != null)
				this._ApplicationSyncingEvent (sender, args);
		}

		// Event handler for RCpu instance Target ApplicationSynchronizeStarted events.
		protected virtual void OnApplicationSynchronizeStarted (object sender, PviEventArgs args)
		{
			if (_ApplicationSynchronizeStartedEvent != null)
				this._ApplicationSynchronizeStartedEvent (sender, args);
		}


		protected virtual void SetRedundancyInfoReady (object sender, PviEventArgs redInfoArgs)
		{
			EventHandler<RedundancyInfoReadArgs> eventHandler;

			RedundancyInfoReadArgs args = new RedundancyInfoReadArgs (redInfoArgs.ErrorCode);
			eventHandler = this._RedundancyInfoRead;
			if (eventHandler != null)
			{
				eventHandler (this, args);
			}
			// An error code of 0 means the read succeeded. Exactly one of the two wait handles is
			// set per completion, so a thread waiting on both is always released. Subscribers to
			// RedundancyInfoRead run before that thread wakes.
			if (redInfoArgs != null && redInfoArgs.ErrorCode == 0)
			{
				redundancyInfoReady.Set ();
			}
			else
			{
				redundancyInfoReadError.Set ();
			}
			GC.KeepAlive (this);
		}

		/// <summary>
		/// With disposing true, handlers on cpu are detached so cpu no longer holds references to
		/// this instance. With false, only unmanaged resources are released, because other managed
		/// objects may already have been finalized.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// The finally block makes sure the base target is disposed even if detaching a
				// handler throws.
				try
				{
					this.UnsubscribeEvents ();
				}
				finally
				{
					base.Dispose (true);
				}
			}
			else
			{
				try
				{
					this.ReleaseUnmanagedResources ();
				}
				finally
				{
					base.Dispose (false);
				}
			}
		}


		private void UnsubscribeEvents ()
		{
			// A new delegate instance still removes the earlier subscription, because delegates
			// compare equal when their target and method match.
			cpu.ActiveCpuChanged -= new PviEventHandler (OnActiveCpuChanged);
			cpu.RedundancyInfoChanged -= new PviEventHandler (OnRedundancyInfoChanged);
			cpu.ApplicationSyncing -= new PviProgressHandler (OnApplicationSyncing);
			cpu.ApplicationSynchronizeStarted -= new PviEventHandler (OnApplicationSynchronizeStarted);
			// Also detaches the overridden connection handlers, so the base target stops calling
			// into this disposed instance.
			cpu.Disconnected -= new PviEventHandler (this.OnDisconnected);
			cpu.Connected -= new PviEventHandler (this.OnConnected);
		}

		private void ReleaseUnmanagedResources ()
		{
		}
	}	
	/// <summary>
	/// Custom <see cref="System.EventArgs"/> to embed CPU specific data.
	/// </summary>
	public class PartnerCpuEventArgs : EventArgs
	{
		public IInstallationTarget partnerCpu;
		public String partnerIpAddress;

		public PartnerCpuEventArgs (String partnerIP)
		{
			// The partner target is not known when the arguments are created; only the IP string
			// is filled in here.
			partnerCpu = null;
			this.partnerIpAddress = partnerIP;
		}
	}
}
