/*
 * Gives an empty struct a fixed 4-byte size under sequential layout.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal unsafe struct OpaqueNativeObject
{
}
