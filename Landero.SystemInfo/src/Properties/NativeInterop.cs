/*
 * Declares two kernel32 entry points for reading Windows version details and product type, the
 * structure GetVersionExA fills, and a set of named integer constants kept beside them.
 */
using System.Runtime.InteropServices;

namespace Properties
{
	/// <summary>
	/// OSバージョン取得用のネイティブ定義
	/// </summary>
	internal static class NativeInterop
	{
		public const short Value156 = 156;
		public const short Value148 = 148;
		public const byte Value0A = 0;
		public const byte Value1A = 1;
		public const byte Value2A = 2;
		public const short Value512 = 512;
		public const short Value128 = 128;
		public const short Value2B = 2;
		public const short Value1024 = 1024;
		public const uint Value32768 = 32768u;
		public const short Value1B = 1;
		public const uint Value6 = 6u;
		public const uint Value4 = 4u;
		public const uint Value2C = 2u;
		public const uint Value3 = 3u;
		public const uint Value1C = 1u;
		public const uint Value11 = 11u;
		public const uint Value47 = 47u;
		public const uint Value16A = 16u;
		public const uint Value16B = 16u;
		public const uint Value19 = 19u;
		public const uint Value7 = 7u;
		public const uint Value79 = 79u;
		public const uint Value10 = 10u;
		public const uint Value14 = 14u;
		public const uint Value72 = 72u;
		public const uint Value48 = 48u;
		public const uint Value49 = 49u;
		public const uint Value65 = 65u;
		public const uint Value101 = 101u;
		public const uint Value98 = 98u;
		public const uint Value121 = 121u;
		public const uint Value123 = 123u;
		public const uint Value0B = 0u;

		/// <summary>
		/// Per the Win32 contract, StructSize must hold the structure's byte size before the call;
		/// a zero return means failure.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "GetVersionExA")]
		internal static extern int GetVersionExA(ref WindowsVersionInfo versionInfo);

		/// <summary>
		/// productType is meaningful only when this returns true.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "GetProductInfo")]
		internal static extern bool GetProductInfo(int osMajorVersion, int osMinorVersion, int spMajorVersion, int spMinorVersion, out uint productType);

		/// <summary>
		/// OSVERSIONINFOEX 構造体
		/// </summary>
		internal struct WindowsVersionInfo
		{
			/// <summary>
			/// Without a StructLayout attribute the fields are laid out in declaration order, so
			/// reordering or inserting one shifts every later native offset.
			/// </summary>
			public int StructSize;
			public int MajorVersion;
			public int MinorVersion;
			public int BuildNumber;
			public int PlatformId;
			/// <summary>
			/// An inline 128-character buffer; the struct's default ANSI character set gives one
			/// byte per character, matching the A entry point.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string ServicePackText;
			public ushort ServicePackMajor;
			public ushort ServicePackMinor;
			public ushort SuiteMask;
			public byte ProductType;
			public byte Reserved;
		}
	}
}
