/*
 * Reserves a 24-byte sequential layout for a struct that declares no managed fields.
 */
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal unsafe struct FtocPathComparer
    {
    }
}
