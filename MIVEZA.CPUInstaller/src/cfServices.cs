/*
 * Defines request and response data layouts for available functions, formatting, partition info
 * and writing a partition table. Each response struct begins with the same header of an error
 * word, a more-follows byte and a reserve byte, and the partition info response embeds one
 * partition record.
 */
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
	#region structs
	public struct ArCfServAvailableFunctionsRespData
	{
		public ushort wError;
		public byte byMoreFollows;
		public byte byReserve;
		public byte byAvailFunc;

	}

	public struct ArCfServFormatReqData
	{
		public MIVEZA.CPUInstaller.CharBuffer szLabel;
		public byte cLetter;
	}

	/// <summary>
	/// Pack = 1 removes alignment padding, so each uint follows the preceding byte or buffer
	/// directly; the structs without attributes use default sequential layout with natural
	/// alignment.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	public struct ArCfServPartInfo
	{
		public sbyte cLetter;
		public MIVEZA.CPUInstaller.CharBuffer szLabel;
		public uint lTotalSecCnt;
		public uint lFreeSecCnt;
		public byte byFlag;
		public byte byState;
	}

	public struct ArCfServPartitionInfoReqData
	{
		public byte byInfoTyp;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	public struct ArCfServPartitionInfoRespData
	{
		public ushort wError;
		public byte byMoreFollows;
		public byte byReserve;
		public MIVEZA.CPUInstaller.CharBuffer szDevice;
		public uint lBytesPerSec;
		public uint lTotalSecCnt;
		public ArCfServPartInfo Part;
	}

	public struct ArCfServStdRespData
	{
		public ushort wError;
		public byte byMoreFollows;
		public byte byReserve;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	public struct ArCfServWritePartitionTableReqData
	{
		/// <summary>
		/// With Pack = 1, lSize1 begins right after byNr with no padding; the request carries three
		/// size fields but four label buffers.
		/// </summary>
		public MIVEZA.CPUInstaller.CharBuffer szDevice;
		public byte byNr;
		public uint lSize1;
		public uint lSize2;
		public uint lSize3;
		public MIVEZA.CPUInstaller.CharBuffer szLabel1;
		public MIVEZA.CPUInstaller.CharBuffer szLabel2;
		public MIVEZA.CPUInstaller.CharBuffer szLabel3;
		public MIVEZA.CPUInstaller.CharBuffer szLabel4;
	}
	#endregion
}
