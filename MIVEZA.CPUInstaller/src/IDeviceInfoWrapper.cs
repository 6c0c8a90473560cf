/*
 * Builds a managed copy of a native device description once, at construction, including a managed
 * list of its partitions; the numeric fields are copied by value, so later changes to the native
 * structure don't reach them.
 */
using System.Collections.Generic;

namespace MIVEZA.CPUInstaller
{
    unsafe public partial class IDeviceInfoWrapper
    {
        public uint SectorCount;
        public uint BytesPerSector;
        public ulong SizeInBytes;
        public string DeviceId;
        public uint DeviceNr;
        public string VendorId;
        public List<IPartitionInfoWrapper> Partitions;

        /// <param name="deviceInfo">Native object that contains the native device informations</param>
        public IDeviceInfoWrapper(IDeviceInfo* deviceInfo)
        {
            // deviceInfo must point to a valid native object, since every field is read through it
            // with no null check.
            this.SectorCount = deviceInfo->SectorCount;
            this.BytesPerSector = deviceInfo->BytesPerSector;
            this.SizeInBytes = deviceInfo->SizeInBytes;
            this.DeviceId = deviceInfo->DeviceId;
            this.DeviceNr = deviceInfo->DeviceNr;
            this.VendorId = deviceInfo->VendorId;
            // Passes the address of the embedded Partitions member, so CreatePartitions reads the
            // native collection where it lies.
            this.Partitions = CreatePartitions(&deviceInfo->Partitions);
        }
    }
}
