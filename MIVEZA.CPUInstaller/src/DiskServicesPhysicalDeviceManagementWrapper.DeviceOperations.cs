using System;
using System.Collections.Generic;
using System.Linq;
using MIVEZA.ANSLServices.Tools.Boot;
using MIVEZA.VdLoader;

namespace MIVEZA.CPUInstaller
{
    /// <summary>The disk commands of the removable storage devices, run through the disk loader.</summary>
    public partial class DiskServicesPhysicalDeviceManagementWrapper
    {
        private void LoaderInit()
        {
            DiskLoader.Init();
        }

        private int GetCurrentProgress()
        {
            return DiskLoader.Progress;
        }

        public virtual IEnumerable<PhysicalDeviceWrapper> ReadDeviceList()
        {
            return DiskLoader.Devices().Select(NewDevice).ToList();
        }

        private unsafe PhysicalDeviceWrapper NewDevice(uint deviceNr)
        {
            var device = (PhysicalDevice*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(PhysicalDevice));
            *device = new PhysicalDevice(null) { DeviceNr = deviceNr };
            return new PhysicalDeviceWrapper(device, this);
        }

        /// <summary>Partitions the device as given; the expected number of logical drives is recorded for the check.</summary>
        public virtual PhysicalDeviceOperationResultWrapper CreatePartitions(uint deviceNr, ulong deviceSizeInBytes, List<IPartitionInfoWrapper> partitions)
        {
            expected_logical_drives_created_[deviceNr] = partitions.Count;
            string parameter = string.Join(";", partitions.Select(p => p.Label + ":" + p.SizeInBytes));
            return Run(deviceNr, "CreatePartitions", deviceSizeInBytes + "/" + parameter);
        }

        public virtual void WriteBootLoader(string bootLoaderPath)
        {
            WriteLoader(bootLoaderPath, false);
        }

        public virtual void WriteMbrLoader(string mbrLoaderPath)
        {
            WriteLoader(mbrLoaderPath, true);
        }

        public virtual PhysicalDeviceOperationResultWrapper CopyFileToStorage(uint diskNumber, uint targetPartitionIndex, string sourcePath, string targetPath)
        {
            return Run(diskNumber, "CopyFile", String.Format("{0}:{1}/{2}", targetPartitionIndex, targetPath, sourcePath));
        }

        public virtual PhysicalDeviceOperationResultWrapper CopyDirectoryContentToStorage(uint diskIndex, uint targetPartitionIndex, string sourcePath, string targetPath)
        {
            return Run(diskIndex, "CopyFileList", CreateCopyFileListToDiskParameter(targetPartitionIndex, sourcePath, targetPath));
        }

        private static PhysicalDeviceOperationResultWrapper Run(uint deviceNr, string command, string parameter)
        {
            string message;
            return DiskLoader.Execute(deviceNr, command, parameter, out message)
                ? new PhysicalDeviceOperationResultWrapper()
                : new PhysicalDeviceOperationResultWrapper(CanceledEventTypeWrapper.DISK_SERVICES_FAILED, message);
        }

        private static void WriteLoader(string loaderPath, bool masterBootRecord)
        {
            string message;
            if (!BootLoaderWriter.Write(loaderPath, masterBootRecord, out message))
                throw new InvalidOperationException(message);
        }
    }
}
