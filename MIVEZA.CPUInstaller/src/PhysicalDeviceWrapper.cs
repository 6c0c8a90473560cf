/*
 * Gives managed access to fields of a native PhysicalDevice through one owned pointer by reading
 * and writing fixed byte offsets. It has 32-bit counts at 16, 20 and 32, a 64-bit size at 24, and
 * strings at 36 and 60 that are copied out. Dispose reaches ReleaseNative on both paths, and
 * GetNativeDeviceInfo hands the raw pointer to callers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using std;
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
	public partial class PhysicalDeviceWrapper : IDisposable
	{
		private unsafe PhysicalDevice* internalDeviceInfo;
		
		private void Destroy()
		{
			ReleaseNative();
		}
		
		public unsafe uint SectorCount
		{
			get
			{
				// Stored as signed 32-bit, and the cast reinterprets the bits, so -1 reads back as
				// 4294967295.
				uint num = (uint)(*(int*)((byte*)internalDeviceInfo + 16L));
				GC.KeepAlive(this);
				return num;
			}
			set
			{
				*(int*)((byte*)internalDeviceInfo + 16L) = (int)value;
			}
		}
		
		public unsafe uint BytesPerSector
		{
			get
			{
				uint num = (uint)(*(int*)((byte*)internalDeviceInfo + 20L));
				GC.KeepAlive(this);
				return num;
			}
			set
			{
				*(int*)((byte*)internalDeviceInfo + 20L) = (int)value;
			}
		}
		
		public unsafe ulong SizeInBytes
		{
			get
			{
				// The size is stored on its own rather than computed. Setting 1000 sectors of 512
				// bytes leaves this value as it was instead of making it 512000, so callers must
				// keep it consistent themselves.
				ulong num = (ulong)(*(long*)((byte*)internalDeviceInfo + 24L));
				GC.KeepAlive(this);
				return num;
			}
			set
			{
				*(long*)((byte*)internalDeviceInfo + 24L) = (long)value;
			}
		}
		
		public unsafe string DeviceId
		{
			get
			{
				// Copies the native string at offset 36, which lies between DeviceNr at 32 and
				// VendorId at 60.
				string text = new string(NativeModule.GetCString((std.NativeString*)((byte*)internalDeviceInfo + 36L)));
				GC.KeepAlive(this);
				return text;
			}
		}
		
		public unsafe uint DeviceNr
		{
			get
			{
				uint num = (uint)(*(int*)((byte*)internalDeviceInfo + 32L));
				GC.KeepAlive(this);
				return num;
			}
			set
			{
				*(int*)((byte*)internalDeviceInfo + 32L) = (int)value;
			}
		}
		
		public unsafe string VendorId
		{
			get
			{
				string text = new string(NativeModule.GetCString((std.NativeString*)((byte*)internalDeviceInfo + 60L)));
				GC.KeepAlive(this);
				return text;
			}
		}
		
		public unsafe PhysicalDevice* GetNativeDeviceInfo()
		{
			return internalDeviceInfo;
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Destroy();
			}
			else
			{
				ReleaseNative();
			}
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize((object)this);
			GC.KeepAlive(this);
		}
	}
}
