using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
    static partial class Reader
    {
        /// <summary>The structure whose bytes these are.</summary>
        public static T Read<T>(byte[] data) where T : struct
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
