/*
 * Turns a Cpu's asynchronous TT service responses into values callers can read. The constructor
 * subscribes OnTTServiceResponse, which stores the latest event args and signals
 * ttResponseReadReady. UnpackResponse checks that stored response against an expected group and
 * service ID, reads it into a struct and clears it. A PhysicalDevice, built over a
 * DiskServicesPhysicalDeviceManagement, lives in native memory and is held in deviceInfo.
 * ReadDeviceInfo returns it after a partition info call, but only when the disk info command is
 * supported.
 */
using System;
using VALVINOR.AN.PviServices;
using System.Threading;
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
    public partial class TTCFServiceCallHandler : IDisposable
    {
        protected AutoResetEvent ttResponseReadReady;
        protected AutoResetEvent cancelTTRequest;
        protected Cpu currentCpu;
        protected CpuTTServiceEventArgs latestTTServiceResponse;
        protected unsafe PhysicalDevice* deviceInfo;

        private static int TT_CS = 0xFE03;
        private static int DATA_CODE = 0x3;

        private static int CS_ARFDISK_REQUEST = 13;
        private static int CS_ARFDISK_FORMAT = 12;
        private static int CS_ARFDISK_WRITE = 11;
        private static int CS_ARFDISK_INFO = 10;

        private static int ARFDISK_PARTITION_INFO_NEXT = 2;
        private static int ARFDISK_PARTITION_INFO_FIRST = 1;

        public unsafe TTCFServiceCallHandler(Cpu cpu)
        {
            this.currentCpu = cpu;
            this.ttResponseReadReady = new AutoResetEvent(false);
            this.cancelTTRequest = new AutoResetEvent(false);
            // Subscribing here captures responses from construction onward. Each event overwrites
            // the stored args, so only the most recent response is kept.
            this.currentCpu.TTServiceResponse += new CpuTTServiceEventHandler(OnTTServiceResponse);
            latestTTServiceResponse = null;
            // Both structs live in unmanaged memory, so the pointer handed out by ReadDeviceInfo
            // keeps a fixed address. Each catch frees only what has been allocated up to that
            // point and then rethrows.
            PhysicalDevice* device = (PhysicalDevice*)Marshal.AllocHGlobal(sizeof(PhysicalDevice));
            try
            {
                DiskServicesPhysicalDeviceManagement* management = (DiskServicesPhysicalDeviceManagement*)Marshal.AllocHGlobal(sizeof(DiskServicesPhysicalDeviceManagement));
                try
                {
                    *management = new DiskServicesPhysicalDeviceManagement(new DiskServicesPhysicalDeviceManagementWrapper());
                }
                catch
                {
                    Marshal.FreeHGlobal((IntPtr)management);
                    throw;
                }
                *device = new PhysicalDevice(management);
                this.deviceInfo = device;
            }
            catch
            {
                Marshal.FreeHGlobal((IntPtr)device);
                throw;
            }
        }

        public unsafe PhysicalDevice* ReadDeviceInfo()
        {
            if (this.DiskCommandSupported(CS_ARFDISK_INFO))
            {
                this.CallReadPartitionInfosTTCmd();
                return this.deviceInfo;
            }
            // A null pointer tells the caller that the CPU does not support the disk info command.
            return null;
        }

        public void CancelRequest()
        {
            this.cancelTTRequest.Set();
        }

        protected void OnTTServiceResponse(object sender, CpuTTServiceEventArgs e)
        {
            latestTTServiceResponse = e;
            this.ttResponseReadReady.Set();
        }

        private unsafe T UnpackResponse<T>(ushort groupId, byte serviceId, bool* errorOccured) where T : struct
        {
            *errorOccured = false;
            // A response for a different group or service stays stored. The mismatch is reported
            // through errorOccured, and default(T) is returned.
            if ((latestTTServiceResponse.TTGroup == groupId) && (latestTTServiceResponse.TTServiceID == serviceId))
            {
                T value = Reader.Read<T>(latestTTServiceResponse.TTData);
                latestTTServiceResponse = null;
                return value;
            }
            *errorOccured = true;
            return default(T);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Resources are released only on the explicit Dispose path. Calling with disposing set
            // to false does nothing here.
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
