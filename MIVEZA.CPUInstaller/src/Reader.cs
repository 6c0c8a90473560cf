/*
 * Converts a value type into its unmanaged byte layout. It marshals the value into a temporary
 * native buffer and copies that buffer into a managed array.
 */
using System;
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
    static partial class Reader
    {
        public static byte[] GetBytes<T>(T value) where T : struct
        {
            int size = Marshal.SizeOf(value);
            byte[] arr = new byte[size];

            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(value, ptr, false);
                Marshal.Copy(ptr, arr, 0, size);
            }
            finally
            {
                // Freeing in finally releases the native buffer even when marshaling or copying
                // throws.
                Marshal.FreeHGlobal(ptr);
            }
            return arr;
        }
    }
}
