/*
 * Mirrors the native SHARE_INFO_2 record in sequential layout, with Unicode string pointers
 * marshaled as LPWStr, so that share data returned by native code can be read as managed fields.
 */
using System.Runtime.InteropServices;


namespace VALVINOR.TechnologyGuarding.Utility.Interop
{
	[StructLayout(
		LayoutKind.Sequential,
		CharSet = CharSet.Unicode)]
	public struct SHARE_INFO_2
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public readonly string NetName;

		public readonly int ShareType;

		[MarshalAs(UnmanagedType.LPWStr)]
		public readonly string Remark;

		/// <summary>
		/// This field and the ones after it are private yet kept, because their order and size must
		/// match the native record for Path to land at the right offset.
		/// </summary>
		private readonly int Permissions;

		private readonly int MaxUsers;

		private readonly int CurrentUsers;

		[MarshalAs(UnmanagedType.LPWStr)]
		public readonly string Path;

		[MarshalAs(UnmanagedType.LPWStr)]
		private readonly string Password;
	}
}
