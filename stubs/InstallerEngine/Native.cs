// STAND-IN: the native installer engine's data that 005's wrappers read in place (a plain stand-in, built into 005's
// assembly): its strings, the physical device (a storage device of this computer) and the partition description, laid
// out at the offsets that the wrappers read.
using System;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>A native string of 24 bytes: here up to 23 ASCII characters, NUL-terminated, in place.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public unsafe struct NativeString
    {
        public fixed sbyte Characters[24];
    }
}

public static unsafe class NativeModule
{
    public static sbyte* GetCString(std.NativeString* text)
    {
        return text->Characters;
    }

    public static void SetCString(std.NativeString* text, string value)
    {
        value = value ?? string.Empty;
        int length = Math.Min(value.Length, 23);
        for (int i = 0; i < length; i++)
            text->Characters[i] = (sbyte)(value[i] < 128 ? value[i] : '?');
        text->Characters[length] = 0;
    }

    public static void DestroyPartitionInfo(IPartitionInfo* partitionInfo)
    {
    }

    public static void Delete(void* block, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)block);
    }
}

/// <summary>The device management that a physical device works through: a handle to its managed wrapper.</summary>
public struct DiskServicesPhysicalDeviceManagement
{
    public IntPtr Wrapper;

    public DiskServicesPhysicalDeviceManagement(object wrapper)
    {
        Wrapper = GCHandle.ToIntPtr(GCHandle.Alloc(wrapper));
    }
}

/// <summary>A storage device: its sector count and size at 16, 20 and 24, its number at 32, its ID at 36, its vendor at 60.</summary>
[StructLayout(LayoutKind.Explicit, Size = 88)]
public unsafe struct PhysicalDevice
{
    [FieldOffset(0)] public DiskServicesPhysicalDeviceManagement* Management;
    [FieldOffset(16)] public uint SectorCount;
    [FieldOffset(20)] public uint BytesPerSector;
    [FieldOffset(24)] public ulong SizeInBytes;
    [FieldOffset(32)] public uint DeviceNr;
    [FieldOffset(36)] public std.NativeString DeviceId;
    [FieldOffset(60)] public std.NativeString VendorId;

    public PhysicalDevice(DiskServicesPhysicalDeviceManagement* management) : this()
    {
        Management = management;
    }
}

/// <summary>A partition: ID at 0, label at 24, sizes at 48 to 72, flexibility at 76, drive letter at 80.</summary>
[StructLayout(LayoutKind.Explicit, Size = 104)]
public struct IPartitionInfo
{
    [FieldOffset(0)] public std.NativeString PartitionId;
    [FieldOffset(24)] public std.NativeString Label;
    [FieldOffset(48)] public ulong SizeInBytes;
    [FieldOffset(56)] public ulong RealPartitionSize;
    [FieldOffset(64)] public uint SizeInPercentages;
    [FieldOffset(68)] public uint SectorCount;
    [FieldOffset(72)] public uint FreeSectorCount;
    [FieldOffset(76)] public bool IsFlexible;
    [FieldOffset(80)] public std.NativeString DriveLetter;
}
