/*
 * Declares a 12-byte explicit-layout value type that names only its first byte, with Length
 * reporting the same 12.
 */
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
    [StructLayout(LayoutKind.Explicit, Size = 12, Pack = 1)]
    [System.Runtime.CompilerServices.UnsafeValueType]
    public unsafe struct NativeBlock12
    {
        [FieldOffset(0)]
        byte dummy_item;

        public int Length() => 12;
    }
}
