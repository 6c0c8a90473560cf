/*
 * Turns a native device list into managed PhysicalDeviceWrapper objects and releases native
 * resources on disposal. GetDeviceList reads the native list as a begin/end pointer pair and wraps
 * each element. Every wrapper shares managedStorageReader. Destroy and both Dispose branches all
 * clean up through Clean.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace MIVEZA.CPUInstaller
{
    public unsafe partial class ReadStorageDeviceListWrapper : OnlineCommunicationCommandWrapper
    {
        protected IPhysicalDeviceReader* storageReader;
        protected List<PhysicalDeviceWrapper> managedDeviceList;
        protected std.ale* nativeDeviceList;
        protected IPhysicalDeviceManagementWrapper managedStorageReader;
        protected ObservableCommand* command_;

        private void Destroy()
        {
            this.Clean();
        }

        public List<PhysicalDeviceWrapper> GetDeviceList()
        {
            // Each call builds a new list and replaces the old one. A null nativeDeviceList gives
            // an empty list, not null.
            managedDeviceList = new List<PhysicalDeviceWrapper>();
            if ( nativeDeviceList != null )
            {
                // The list's first two pointer-sized slots hold the begin and the exclusive end of
                // a contiguous PhysicalDevice array, so begin equal to end gives no items.
                PhysicalDevice** bounds = (PhysicalDevice**)nativeDeviceList;
                PhysicalDevice* pPhysicalDevice = bounds[0];
                PhysicalDevice* pLastDevice = bounds[1];
                // Adding one to the pointer moves it by sizeof(PhysicalDevice), so each pass
                // reaches the next element in place. Nothing is copied.
                for (var pPhysicalDevice2 = pPhysicalDevice; pPhysicalDevice2 != pLastDevice; pPhysicalDevice2 = pPhysicalDevice2 + 1)
                {
                    PhysicalDeviceWrapper item = new PhysicalDeviceWrapper(pPhysicalDevice2, this.managedStorageReader);
                    managedDeviceList.Add(item);
                }
            }
            // Keeps this object reachable until the native pointers are no longer in use.
            GC.KeepAlive(this);
            return managedDeviceList;
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Clean();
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
                    this.Clean();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
