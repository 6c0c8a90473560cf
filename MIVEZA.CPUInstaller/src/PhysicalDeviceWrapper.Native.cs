namespace MIVEZA.CPUInstaller
{
    /// <summary>A storage device and the management that works on it; the device's memory stays its reader's.</summary>
    public partial class PhysicalDeviceWrapper
    {
        private readonly IPhysicalDeviceManagementWrapper _management;

        public unsafe PhysicalDeviceWrapper(PhysicalDevice* device, IPhysicalDeviceManagementWrapper management)
        {
            internalDeviceInfo = device;
            _management = management;
        }

        public IPhysicalDeviceManagementWrapper GetManagement()
        {
            return _management;
        }

        private unsafe void ReleaseNative()
        {
            internalDeviceInfo = null;
        }
    }
}
