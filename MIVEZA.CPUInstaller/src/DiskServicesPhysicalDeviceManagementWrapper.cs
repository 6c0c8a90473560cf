/*
 * Wraps physical-device management for installation, including loader start-up, progress reporting
 * and checks on logical drives. The drive check compares the live count from WMI against
 * expectations kept in a per-instance map. That map is keyed by disk number.
 */
using MIVEZA.ANSLServices;
using MIVEZA.ANSLServices.Tools.Boot;
using MIVEZA.Base;
using MIVEZA.VdLoader;
using System;
using System.Collections.Generic;
using System.Management;


namespace MIVEZA.CPUInstaller
{
    public partial class DiskServicesPhysicalDeviceManagementWrapper : IPhysicalDeviceManagementWrapper
    {
        public virtual void InitLoader()
        {
            LoaderInit();
            GC.KeepAlive(this);
        }

        public bool VerifyLogicalDrivesIfNecessary(UInt32 diskNumber)
        {
            // Returns true only when at least one expectation is recorded and the counts differ.
            // Example: the map holds {0: 2}. Disk 0 with 3 logical drives gives true. Disk 5,
            // which has no entry, gets an expected value of -1, so it also gives true.
            return (expected_logical_drives_created_.Count > 0) && GetNumberOfLogicalDrivesOnDisk(diskNumber) != GetExpectedNumberOfLogicalDrivesOnDisk(diskNumber);
        }

        public virtual int GetProgress()
        {
			int progress = GetCurrentProgress();
			GC.KeepAlive(this);
			return progress;
        }

        public virtual IPhysicalDeviceManagementWrapper Clone()
        {
            // Returns a fresh instance whose expectation map is empty, so recorded expectations
            // are not carried over.
            return new DiskServicesPhysicalDeviceManagementWrapper();
        }

        private int GetNumberOfLogicalDrivesOnDisk(UInt32 diskNumber)
        {
            // Walks the WMI associations from the disk drive with this index, to its partitions,
            // to their logical disks, and counts the logical disks. An index with no match yields
            // 0.
            List<ManagementObject> items = new List<ManagementObject>();
            string query = "SELECT * FROM Win32_DiskDrive WHERE Index = " + diskNumber;

            foreach (ManagementObject partition in new ManagementObjectSearcher(query).Get())
            {
                foreach (ManagementObject partition2 in partition.GetRelated("Win32_DiskPartition"))
                {
                    foreach (ManagementObject disk in partition2.GetRelated("Win32_LogicalDisk"))
                    {
                        items.Add(disk);
                    }
                }
            }
            int count = items.Count;
			GC.KeepAlive(this);
			return count;
		}

        private int GetExpectedNumberOfLogicalDrivesOnDisk(UInt32 disk_number)
        {
            if (!expected_logical_drives_created_.ContainsKey(disk_number))
            {
                GC.KeepAlive(this);
                // -1 never equals a real count, so a disk without an expectation always counts as
                // a mismatch.
                return -1;
            }
            int count = expected_logical_drives_created_[disk_number];
			GC.KeepAlive(this);
			return count;
        }

        private String CreateCopyFileListToDiskParameter(UInt32 targetPartitionIndex, String sourcePath, String targetPath)
        {
            sourcePath = sourcePath.Replace("/", "\\");
            if (!sourcePath.EndsWith("\\")) sourcePath += "\\";
            sourcePath += "*";

            targetPath = targetPath.Replace("/", "\\");
            if (!targetPath.EndsWith("\\")) targetPath += "\\";
            targetPath += "*";

            String parameter = String.Format("{0}:{1}/{2}", targetPartitionIndex, targetPath, sourcePath);
			GC.KeepAlive(this);
			return parameter;
        }        
        
        /// <summary>
        /// Maps a disk number to its expected logical-drive count. While the map is empty,
        /// VerifyLogicalDrivesIfNecessary returns false.
        /// </summary>
        private Dictionary<UInt32, int> expected_logical_drives_created_ = new Dictionary<uint, int>();
    }
}
