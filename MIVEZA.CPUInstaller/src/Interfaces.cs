/*
 * Declares contracts only, with no behaviour: a disposable command that is started, cancelled and
 * polled while it reports completion, messages and progress through events; an installation target
 * that wraps a connected CPU, with its state as read-only properties and its operations as methods
 * alongside typed events; and a manager for physical storage devices that partitions disks, writes
 * loaders and copies files. Bool returns and parameters are marked to marshal as a single byte, so
 * the contracts can be used across a native boundary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using VALVINOR.AN.PviServices;
using MIVEZA.ANSLServices.Transfer;

namespace MIVEZA.CPUInstaller
{
	#region Interfaces
	public interface ICommandWrapper : IDisposable
	{
		void Do();
		void Cancel(CanceledEventTypeWrapper reason);
		/// <summary>
		/// U1 makes the bool a one-byte value when marshalled, instead of the four-byte Win32 BOOL
		/// used by default.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool IsBusy();

		/// <summary>
		/// Uses the BackgroundWorker completion signature, so handlers receive the result, error
		/// and cancellation flag through RunWorkerCompletedEventArgs.
		/// </summary>
		event RunWorkerCompletedEventHandler FinishedEvent;
		event EventHandler<CanceledEventArgs> CanceledEvent;
		event EventHandler<MessageEventArgs> MessageEvent;
		event ProgressChangedEventHandler ProgressEvent;
		event EventHandler<EventArgs> CommandDisposable;
		event EventHandler<EventArgs> CancelationNotPossible;
		event EventHandler<EventArgs> CancelationPossible;
	}

	public interface IInstallationTarget
	{
		event PviEventHandler Restarted;
		event PviEventHandler Connected;
		event PviEventHandler Disconnected;
		event PviEventHandler ActiveCpuChanged;
		event PviEventHandler RedundancyInfoChanged;
		event PviProgressHandler ApplicationSyncing;
		event PviEventHandler ApplicationSynchronizeStarted;
		event PviEventHandlerXmlData TOCRead;
		event PviEventHandler CpuInfoUpdated;
		event PviEventHandlerXmlApplicationInfo ApplicationInfoRead;
		event PviEventHandler RedundancyInfoRead;
		event ModuleEventHandler DownloadProgress;
		event PviEventHandler Downloaded;
		event PviEventHandler Canceled;
		event PviEventHandler Error;
		event EventHandler<ErrorReportArgs> ReportReceived;

		Connection Connection { get; }
		ModuleCollection Modules { get; }
		string FullName { get; }
		string RuntimeVersion { get; }
		int CurrentCyclicSystemUsage { get; }
		BootMode BootMode { get; }
		CpuState State { get; }
		RedundancyInformation RedundancyInformationStruct { get; }

		bool HasPVIConnection
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
		}

		bool IsConnected
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
		}

		bool IsConnectedViaAnsl
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
		}

		/// <summary>
		/// The read and update operations return an int, not the data read; of the members here,
		/// only the XML payload events TOCRead and ApplicationInfoRead have signatures that carry
		/// such data.
		/// </summary>
		int ReadTOC();
		void Format();
		void Partition(IList<IPartitionInfoWrapper> desiredPartitionLayout);
		int UpdateCpuInfo();
		void DownloadTransferModule(FileInfo moduleFileInfo, InstallOption installOption);
		void DownloadOsUpdateModule(FileInfo moduleFileInfo, [MarshalAs(UnmanagedType.U1)] bool isAr65);
		void Restart(BootMode reset);
		int ReadApplicationInfo();
		int ReadRedundancyInfo();
		int SwitchActiveCpu([MarshalAs(UnmanagedType.U1)] bool force);
		int SynchronizeRApplication([MarshalAs(UnmanagedType.U1)] bool isAutomatic);
		void DisconnectChildObjects();
		void Disconnect();
		void GetInstallationErrors();
		PhysicalDeviceWrapper GetDeviceInfo();
		string GetIp();
		void Cancel();
	}

	public interface IPhysicalDeviceManagementWrapper
	{
		IEnumerable<PhysicalDeviceWrapper> ReadDeviceList();
		void InitLoader();
		/// <summary>
		/// Disks are addressed by a uint number and sized in bytes as a ulong; this method needs a
		/// concrete List, whereas IInstallationTarget.Partition accepts any IList of the same
		/// element type.
		/// </summary>
		PhysicalDeviceOperationResultWrapper CreatePartitions(uint deviceNr, ulong deviceSizeInBytes, List<IPartitionInfoWrapper> partitions);
		void WriteBootLoader(string bootLoaderPath);
		void WriteMbrLoader(string mbrLoaderPath);
		PhysicalDeviceOperationResultWrapper CopyFileToStorage(uint diskNumber, uint targetPartitionIndex, string sourcePath, string targetPath);
		PhysicalDeviceOperationResultWrapper CopyDirectoryContentToStorage(uint diskIndex, uint targetPartitionIndex, string sourcePath, string targetPath);
		int GetProgress();
		/// <summary>
		/// Returns the same interface, so callers can get a separate instance without knowing the
		/// implementing type.
		/// </summary>
		IPhysicalDeviceManagementWrapper Clone();
	}
	#endregion Interfaces
}
