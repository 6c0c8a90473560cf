/*
 * Keeps a pointer to a native disk-services object and a stop flag that starts false and is set by
 * Stop.
 */
namespace MIVEZA.CPUInstaller
{
    public unsafe class BrDiskImageProgressPoller
    {
        protected DiskServicesPhysicalDeviceManagement* fileSystem;
        protected bool stopRequested;

        public BrDiskImageProgressPoller(DiskServicesPhysicalDeviceManagement* fileSystem)
        {
            this.stopRequested = false;
            this.fileSystem = fileSystem;
        }

        public void Stop()
        {
            this.stopRequested = true;
        }
    }
}
