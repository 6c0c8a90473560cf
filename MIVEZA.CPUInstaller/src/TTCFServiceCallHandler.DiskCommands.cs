using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace MIVEZA.CPUInstaller
{
    /// <summary>
    /// The disk commands of a controller's storage, sent through the CPU's TT service: the answer to a request arrives as
    /// a TT service response of the same group and service.
    /// </summary>
    public partial class TTCFServiceCallHandler
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct DiskInfoResponse
        {
            public uint SectorCount;
            public uint BytesPerSector;
        }

        /// <summary>Sends a request and waits for its answer; false when the CPU refuses it or it is cancelled.</summary>
        private bool Request(int service, byte[] data)
        {
            latestTTServiceResponse = null;
            ttResponseReadReady.Reset();
            if (currentCpu.TTService((ushort)TT_CS, (byte)service, data) != 0)
                return false;
            return WaitHandle.WaitAny(new WaitHandle[] { ttResponseReadReady, cancelTTRequest }) == 0 && latestTTServiceResponse != null;
        }

        /// <summary>Whether the controller serves the disk command.</summary>
        private unsafe bool DiskCommandSupported(int command)
        {
            if (!Request(CS_ARFDISK_REQUEST, new[] { (byte)command }))
                return false;
            bool error;
            return UnpackResponse<byte>((ushort)TT_CS, (byte)CS_ARFDISK_REQUEST, &error) != 0 && !error;
        }

        /// <summary>Reads the storage's sector count and size into the device information.</summary>
        private unsafe void CallReadPartitionInfosTTCmd()
        {
            if (!Request(CS_ARFDISK_INFO, new[] { (byte)ARFDISK_PARTITION_INFO_FIRST }))
                return;
            bool error;
            DiskInfoResponse info = UnpackResponse<DiskInfoResponse>((ushort)TT_CS, (byte)CS_ARFDISK_INFO, &error);
            if (error)
                return;
            deviceInfo->SectorCount = info.SectorCount;
            deviceInfo->BytesPerSector = info.BytesPerSector;
            deviceInfo->SizeInBytes = (ulong)info.SectorCount * info.BytesPerSector;
        }

        public void Format()
        {
            Command(CS_ARFDISK_FORMAT, new byte[0]);
        }

        /// <summary>Writes the partition layout: each partition's size in percent of the storage.</summary>
        public void Partition(IList<IPartitionInfoWrapper> desiredPartitionLayout)
        {
            var data = new List<byte>();
            foreach (IPartitionInfoWrapper partition in desiredPartitionLayout)
                data.AddRange(BitConverter.GetBytes(partition.SizeInPercentages));
            Command(CS_ARFDISK_WRITE, data.ToArray());
        }

        private void Command(int command, byte[] data)
        {
            if (!DiskCommandSupported(command) || !Request(command, data))
                throw new InvalidOperationException(new CanceledMessage(CanceledEventTypeWrapper.DISK_SERVICES_FAILED).GetFormattedMessage());
        }

        private unsafe void ReleaseResources()
        {
            currentCpu.TTServiceResponse -= new VALVINOR.AN.PviServices.CpuTTServiceEventHandler(OnTTServiceResponse);
            if (deviceInfo == null)
                return;
            if (deviceInfo->Management != null)
            {
                GCHandle.FromIntPtr(deviceInfo->Management->Wrapper).Free();
                Marshal.FreeHGlobal((IntPtr)deviceInfo->Management);
            }
            Marshal.FreeHGlobal((IntPtr)deviceInfo);
            deviceInfo = null;
        }
    }
}
