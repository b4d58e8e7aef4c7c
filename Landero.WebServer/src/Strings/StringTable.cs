/*
 * Provides 61 string constants, kept as one XOR-masked UTF-8 byte array and unmasked once when the
 * class is first used. Each StringValueNN accessor returns its cache slot, or, on the first call,
 * decodes its fixed byte slice and fills that slot. The slices follow each other with no gaps:
 * each offset equals the previous offset plus the previous size. The static constructor must
 * finish unmasking the whole array and allocating Cache before any accessor runs. The runtime
 * guarantees this, because a static constructor completes before any static member is used.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Strings
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	class StringTable
	{
		/// <summary>
		/// After the static constructor runs, this holds plain UTF-8 bytes. The masked form exists
		/// only inside the constructor's loop.
		/// </summary>
		internal static readonly byte[] EncodedData;
		/// <summary>
		/// One slot per accessor, indices 0 to 60. A null slot means that entry has not been
		/// decoded yet.
		/// </summary>
		internal static readonly String[] Cache;

		/// <summary>
		/// Turns the bytes from off up to off+size-1 into a string, stores it at Cache[index], and
		/// returns it. Later calls read the cached string. If two threads call at the same moment,
		/// both may decode, and each writes an equal string.
		/// </summary>
		static String Decode(int index, int off, int size)
		{
			var value = Encoding.UTF8.GetString(EncodedData, off, size);
			Cache[index] = value;
			return value;
		}
		/// <summary>
		/// Each accessor uses ?? so it decodes only while its slot is still null. For example,
		/// StringValue01 reads 87 bytes starting at offset 4. That covers bytes 4 through 90, so
		/// StringValue02 starts at 91.
		/// </summary>
		public static string StringValue00() => Cache[0] ?? Decode(0, 0, 4);
		public static string StringValue01() => Cache[1] ?? Decode(1, 4, 87);
		public static string StringValue02() => Cache[2] ?? Decode(2, 91, 40);
		public static string StringValue03() => Cache[3] ?? Decode(3, 131, 5);
		public static string StringValue04() => Cache[4] ?? Decode(4, 136, 9);
		public static string StringValue05() => Cache[5] ?? Decode(5, 145, 4);
		public static string StringValue06() => Cache[6] ?? Decode(6, 149, 4);
		public static string StringValue07() => Cache[7] ?? Decode(7, 153, 8);
		public static string StringValue08() => Cache[8] ?? Decode(8, 161, 4);
		public static string StringValue09() => Cache[9] ?? Decode(9, 165, 9);
		public static string StringValue10() => Cache[10] ?? Decode(10, 174, 4);
		public static string StringValue11() => Cache[11] ?? Decode(11, 178, 9);
		public static string StringValue12() => Cache[12] ?? Decode(12, 187, 4);
		public static string StringValue13() => Cache[13] ?? Decode(13, 191, 10);
		public static string StringValue14() => Cache[14] ?? Decode(14, 201, 5);
		public static string StringValue15() => Cache[15] ?? Decode(15, 206, 4);
		public static string StringValue16() => Cache[16] ?? Decode(16, 210, 8);
		public static string StringValue17() => Cache[17] ?? Decode(17, 218, 5);
		public static string StringValue18() => Cache[18] ?? Decode(18, 223, 16);
		public static string StringValue19() => Cache[19] ?? Decode(19, 239, 4);
		public static string StringValue20() => Cache[20] ?? Decode(20, 243, 9);
		public static string StringValue21() => Cache[21] ?? Decode(21, 252, 12);
		public static string StringValue22() => Cache[22] ?? Decode(22, 264, 133);
		/// <summary>
		/// A size of 0 makes Decode return a zero-length string. That string is non-null, so it is
		/// cached like every other entry. StringValue24 also starts at 397, because this slice
		/// takes no bytes.
		/// </summary>
		public static string StringValue23() => Cache[23] ?? Decode(23, 397, 0);
		public static string StringValue24() => Cache[24] ?? Decode(24, 397, 1);
		public static string StringValue25() => Cache[25] ?? Decode(25, 398, 10);
		public static string StringValue26() => Cache[26] ?? Decode(26, 408, 9);
		public static string StringValue27() => Cache[27] ?? Decode(27, 417, 9);
		public static string StringValue28() => Cache[28] ?? Decode(28, 426, 49);
		public static string StringValue29() => Cache[29] ?? Decode(29, 475, 2);
		public static string StringValue30() => Cache[30] ?? Decode(30, 477, 4);
		public static string StringValue31() => Cache[31] ?? Decode(31, 481, 13);
		public static string StringValue32() => Cache[32] ?? Decode(32, 494, 8);
		public static string StringValue33() => Cache[33] ?? Decode(33, 502, 17);
		public static string StringValue34() => Cache[34] ?? Decode(34, 519, 13);
		public static string StringValue35() => Cache[35] ?? Decode(35, 532, 1);
		public static string StringValue36() => Cache[36] ?? Decode(36, 533, 49);
		public static string StringValue37() => Cache[37] ?? Decode(37, 582, 1);
		public static string StringValue38() => Cache[38] ?? Decode(38, 583, 148);
		public static string StringValue39() => Cache[39] ?? Decode(39, 731, 49);
		public static string StringValue40() => Cache[40] ?? Decode(40, 780, 4);
		public static string StringValue41() => Cache[41] ?? Decode(41, 784, 10);
		public static string StringValue42() => Cache[42] ?? Decode(42, 794, 23);
		public static string StringValue43() => Cache[43] ?? Decode(43, 817, 12);
		public static string StringValue44() => Cache[44] ?? Decode(44, 829, 18);
		public static string StringValue45() => Cache[45] ?? Decode(45, 847, 6);
		public static string StringValue46() => Cache[46] ?? Decode(46, 853, 6);
		public static string StringValue47() => Cache[47] ?? Decode(47, 859, 6);
		public static string StringValue48() => Cache[48] ?? Decode(48, 865, 1);
		public static string StringValue49() => Cache[49] ?? Decode(49, 866, 6);
		public static string StringValue50() => Cache[50] ?? Decode(50, 872, 3);
		public static string StringValue51() => Cache[51] ?? Decode(51, 875, 4);
		public static string StringValue52() => Cache[52] ?? Decode(52, 879, 1);
		public static string StringValue53() => Cache[53] ?? Decode(53, 880, 3);
		public static string StringValue54() => Cache[54] ?? Decode(54, 883, 6);
		public static string StringValue55() => Cache[55] ?? Decode(55, 889, 39);
		public static string StringValue56() => Cache[56] ?? Decode(56, 928, 2);
		public static string StringValue57() => Cache[57] ?? Decode(57, 930, 6);
		public static string StringValue58() => Cache[58] ?? Decode(58, 936, 10);
		public static string StringValue59() => Cache[59] ?? Decode(59, 946, 6);
		/// <summary>
		/// The last slice ends at offset 958, which is 952 plus 6. This is the total number of
		/// bytes the accessors read.
		/// </summary>
		public static string StringValue60() => Cache[60] ?? Decode(60, 952, 6);

		/// <summary>
		/// Runs once per application domain, before the first accessor call. Because of that, the
		/// unmasking is never applied twice. Applying it twice would restore the masked bytes,
		/// since XOR with the same value undoes itself.
		/// </summary>
		static StringTable()
		{
			EncodedData = new byte[] { 218, 216, 193, 205, 77, 46, 63, 78, 35, 13, 71, 9, 8, 78, 5, 59, 89, 58, 22, 90, 60, 21, 95, 62, 36, 80, 50, 9, 85, 53, 19, 86, 8, 36, 107, 10, 6, 108, 13, 34, 97, 3, 1, 98, 4, 60, 103, 6, 25, 120, 26, 46, 125, 28, 59, 126, 17, 32, 118, 18, 19, 114, 52, 36, 9, 106, 67, 14, 119, 84, 5, 97, 80, 0, 97, 70, 5, 102, 105, 6, 123, 69, 27, 120, 101, 28, 126, 110, 17, 115, 114, 18, 117, 98, 23, 119, 107, 40, 74, 109, 45, 76, 103, 46, 67, 79, 40, 103, 77, 36, 69, 97, 57, 90, 83, 58, 92, 85, 63, 92, 108, 48, 81, 74, 53, 85, 71, 54, 170, 169, 34, 7, 70, 91, 65, 65, 86, 70, 88, 85, 9, 79, 80, 72, 86, 21, 80, 77, 83, 17, 95, 78, 65, 71, 85, 73, 66, 24, 87, 70, 121, 37, 120, 103, 105, 102, 97, 108, 101, 102, 47, 113, 104, 96, 42, 98, 115, 125, 113, 116, 127, 120, 121, 50, 117, 122, 118, 63, 124, 103, 115, 124, 7, 10, 15, 12, 65, 5, 28, 8, 5, 77, 10, 17, 3, 0, 74, 29, 23, 23, 12, 28, 6, 11, 83, 5, 31, 31, 94, 27, 5, 24, 26, 20, 58, 59, 36, 32, 45, 46, 56, 36, 45, 45, 111, 43, 53, 40, 42, 107, 55, 43, 108, 47, 55, 59, 57, 50, 125, 62, 32, 101, 37, 50, 39, 38, 195, 196, 198, 218, 128, 203, 205, 217, 65, 34, 57, 66, 39, 0, 71, 36, 17, 95, 3, 47, 93, 62, 18, 234, 215, 209, 83, 51, 3, 84, 55, 9, 105, 8, 24, 106, 15, 3, 100, 56, 53, 102, 11, 20, 101, 6, 19, 102, 27, 61, 123, 24, 26, 124, 29, 35, 113, 18, 9, 114, 22, 21, 158, 194, 143, 137, 11, 107, 91, 12, 111, 81, 1, 96, 112, 2, 100, 117, 1, 100, 102, 29, 85, 91, 29, 126, 105, 30, 115, 104, 19, 115, 125, 20, 117, 126, 41, 75, 73, 42, 77, 82, 47, 78, 126, 32, 67, 73, 33, 82, 110, 32, 85, 108, 59, 91, 76, 58, 120, 84, 49, 82, 88, 50, 87, 113, 55, 84, 165, 200, 169, 137, 205, 174, 185, 206, 163, 167, 195, 161, 164, 8, 77, 75, 94, 94, 64, 23, 86, 75, 81, 81, 91, 93, 84, 84, 78, 25, 92, 65, 103, 98, 102, 109, 107, 119, 34, 127, 102, 113, 78, 78, 82, 39, 66, 74, 79, 85, 92, 57, 253, 156, 137, 254, 144, 178, 243, 147, 178, 244, 151, 190, 137, 234, 228, 129, 200, 228, 143, 236, 198, 128, 225, 234, 133, 229, 238, 134, 251, 197, 155, 248, 229, 156, 254, 238, 145, 243, 242, 75, 76, 89, 6, 17, 56, 101, 171, 202, 217, 172, 207, 224, 161, 192, 199, 162, 197, 236, 106, 55, 62, 41, 40, 43, 49, 53, 21, 59, 127, 30, 63, 53, 63, 49, 61, 48, 206, 134, 251, 192, 192, 204, 201, 225, 195, 208, 212, 140, 235, 200, 192, 204, 220, 210, 221, 221, 236, 92, 63, 42, 81, 48, 29, 82, 52, 7, 87, 54, 35, 104, 11, 41, 109, 14, 34, 104, 44, 28, 104, 32, 10, 100, 5, 46, 127, 63, 41, 127, 11, 8, 127, 28, 5, 112, 17, 47, 117, 22, 3, 118, 107, 116, 11, 105, 108, 229, 230, 14, 97, 116, 3, 98, 79, 4, 102, 85, 25, 121, 92, 26, 125, 76, 31, 124, 92, 27, 90, 92, 21, 118, 75, 29, 116, 119, 43, 72, 113, 44, 77, 102, 39, 103, 113, 39, 83, 80, 39, 68, 77, 56, 89, 103, 61, 94, 75, 62, 83, 76, 51, 81, 84, 52, 87, 66, 201, 168, 129, 202, 172, 159, 207, 175, 134, 192, 163, 146, 197, 166, 138, 198, 185, 171, 219, 186, 130, 220, 190, 133, 209, 176, 151, 210, 181, 132, 215, 180, 134, 236, 157, 185, 237, 142, 166, 238, 128, 136, 227, 128, 141, 228, 132, 132, 255, 164, 157, 241, 184, 158, 255, 156, 184, 240, 147, 132, 245, 149, 181, 246, 232, 207, 139, 234, 197, 140, 237, 225, 129, 226, 226, 130, 228, 237, 135, 228, 196, 152, 249, 226, 157, 253, 239, 158, 242, 241, 122, 146, 245, 224, 151, 246, 231, 168, 202, 249, 173, 204, 229, 174, 193, 227, 163, 192, 232, 175, 227, 230, 188, 197, 200, 186, 223, 244, 185, 249, 227, 181, 197, 198, 181, 214, 195, 182, 43, 21, 75, 40, 57, 76, 45, 50, 65, 35, 34, 171, 154, 207, 214, 155, 129, 155, 219, 209, 223, 205, 207, 216, 198, 142, 209, 193, 198, 219, 221, 214, 235, 255, 225, 230, 224, 160, 227, 238, 246, 230, 244, 242, 242, 245, 225, 228, 247, 216, 247, 247, 234, 250, 242, 233, 178, 199, 233, 225, 243, 116, 23, 2, 9, 104, 69, 10, 108, 87, 15, 111, 69, 0, 98, 78, 5, 100, 108, 1, 66, 123, 16, 95, 89, 22, 92, 120, 21, 104, 94, 21, 75, 122, 19, 72, 100, 241, 33, 95, 69, 42, 107, 70, 32, 84, 75, 253, 164, 181, 250, 229, 50, 122, 84, 60, 86, 72, 59, 70, 124, 132, 181, 179, 133, 184, 183, 190, 79, 95, 192, 143, 175, 201, 157, 175, 193, 162, 135, 194, 167, 136, 199, 164, 184, 216, 186, 179, 221, 190, 130, 222, 179, 168, 211, 179, 165, 212, 180, 183, 49, 43, 75, 102, 97, 100, 101, 104, 81, 102, 116, 44, 69, 104, 107, 110, 115, 126, 240, 191, 159, 249, 173, 159, 247, 172, 140, 246, 187, 131 };
			// Modifies the readonly array's contents in place. Readonly only fixes the reference,
			// so the elements can still be changed.
			for(int index = 0; index < EncodedData.Length; index++)
			{
				// Each byte is XORed with its own position, and then with 170. A stored byte b at
				// position i becomes b ^ i ^ 170. The cast is needed because the XOR is done in
				// int. The index term makes the mask differ from byte to byte.
				EncodedData[index] = (byte)(EncodedData[index] ^ index ^ 170);
			}

			// The array size must match the 61 accessors. A smaller array would make the higher
			// accessors throw IndexOutOfRangeException.
			Cache = new String[61];
		}
	}
}
