// STAND-IN: the native disk services of the installer (a plain stand-in, built into 005's assembly): the loader that
// lists this computer's removable storage devices and partitions, writes and fills them, and the boot loader writer.
// A storage device is not rebuilt: the loader finds none, and every write reports that no device is attached.
namespace MIVEZA.VdLoader
{
    public static class DiskLoader
    {
        public const string NoDevice = "No removable storage device is attached.";

        public static void Init()
        {
        }

        /// <summary>The progress of the running operation in percent; none runs.</summary>
        public static int Progress
        {
            get { return 100; }
        }

        /// <summary>The numbers of the removable storage devices: none.</summary>
        public static uint[] Devices()
        {
            return new uint[0];
        }

        /// <summary>Runs a disk command on a device; there is none, so it fails with the reason.</summary>
        public static bool Execute(uint deviceNr, string command, string parameter, out string message)
        {
            message = NoDevice;
            return false;
        }
    }
}

namespace MIVEZA.ANSLServices.Tools.Boot
{
    public static class BootLoaderWriter
    {
        /// <summary>Writes a boot or master boot record loader; with no device attached it fails with the reason.</summary>
        public static bool Write(string loaderPath, bool masterBootRecord, out string message)
        {
            message = MIVEZA.VdLoader.DiskLoader.NoDevice;
            return false;
        }
    }
}
