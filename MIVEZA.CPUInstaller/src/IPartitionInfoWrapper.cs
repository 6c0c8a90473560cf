/*
 * Exposes fields of a native IPartitionInfo block by reading and writing fixed byte offsets from
 * one owned pointer. Strings at 0, 24 and 80 are copied into managed strings, while numbers at 48
 * through 72 and a flag at 76 are read and written in place. Dispose frees the pointer through
 * ReleaseNative on both paths.
 */
using System;
using std;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
	public class IPartitionInfoWrapper : IDisposable
	{
		private unsafe IPartitionInfo* internalPartitionInfo;
		
		private void Destroy()
		{
			ReleaseNative();
		}
		
		/// <summary>
		/// Runs DestroyPartitionInfo before Delete, so the native object is torn down before its
		/// memory goes. Clearing the field afterwards makes a repeated call, such as a second
		/// Dispose, skip the null pointer.
		/// </summary>
		private unsafe void ReleaseNative()
		{
			IPartitionInfo* ptr = internalPartitionInfo;
			
			if (ptr != null)
			{
				NativeModule.DestroyPartitionInfo(ptr);
				NativeModule.Delete((void*)ptr, 104uL);
			}
			internalPartitionInfo = null;
		}
		
		public unsafe IPartitionInfo* GetNativePartitionInfo()
		{
			return internalPartitionInfo;
		}
		
		public unsafe string PartitionId
		{
			get
			{
				// The new string is a managed copy, so the returned text outlives the native
				// block.
				string text = new string(NativeModule.GetCString((std.NativeString*)internalPartitionInfo));
				GC.KeepAlive(this);
				return text;
			}
		}
		
		public unsafe string Label
		{
			get
			{
				string text = new string(NativeModule.GetCString((std.NativeString*)((byte*)internalPartitionInfo + 24L)));
				GC.KeepAlive(this);
				return text;
			}
		}
		
		public unsafe ulong SizeInBytes
		{
			get
			{
				// The native field is signed 64-bit and the cast only reinterprets its bits, so a
				// stored -1 reads back as 18446744073709551615.
				ulong num = (ulong)(*(long*)((byte*)internalPartitionInfo + 48L));
				GC.KeepAlive(this);
				return num;
			}
			set
			{
				*(long*)((byte*)internalPartitionInfo + 48L) = (long)value;
			}
		}
		
		public unsafe ulong realPartitionSize
		{
			get
			{
				ulong num = (ulong)(*(long*)((byte*)internalPartitionInfo + 56L));
				GC.KeepAlive(this);
				return num;
			}
			set
			{
				*(long*)((byte*)internalPartitionInfo + 56L) = (long)value;
			}
		}
		
		public unsafe uint SizeInPercentages
		{
			get
			{
				// Reads 32 bits at offset 64 as unsigned. SectorCount and FreeSectorCount follow
				// at 68 and 72, four bytes apart, so each write touches only its own field.
				uint num = (uint)(*(int*)((byte*)internalPartitionInfo + 64L));
				GC.KeepAlive(this);
				return num;
			}
			set
			{
				*(int*)((byte*)internalPartitionInfo + 64L) = (int)value;
			}
		}
		
		public unsafe uint SectorCount
		{
			get
			{
				uint num = (uint)(*(int*)((byte*)internalPartitionInfo + 68L));
				GC.KeepAlive(this);
				return num;
			}
			set
			{
				*(int*)((byte*)internalPartitionInfo + 68L) = (int)value;
			}
		}
		
		public unsafe uint FreeSectorCount
		{
			get
			{
				uint num = (uint)(*(int*)((byte*)internalPartitionInfo + 72L));
				GC.KeepAlive(this);
				return num;
			}
			set
			{
				*(int*)((byte*)internalPartitionInfo + 72L) = (int)value;
			}
		}
		
		public unsafe bool IsFlexible
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Any nonzero byte counts as true, not only 1.
				return *((byte*)internalPartitionInfo + 76L) != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				*(bool*)((byte*)internalPartitionInfo + 76L) = value;
			}
		}
		
		public unsafe string DriveLetter
		{
			get
			{
				string text = new string(NativeModule.GetCString((std.NativeString*)((byte*)internalPartitionInfo + 80L)));
				GC.KeepAlive(this);
				return text;
			}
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
