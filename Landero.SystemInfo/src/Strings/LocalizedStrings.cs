/*
 * Holds 104 strings packed into one byte array, which the static constructor unscrambles in place
 * once, after which UTF-8 slices are cut out on demand. Each GetStringN accessor passes its own
 * cache index, byte offset and byte length to Decode. Decode converts that slice, stores the
 * result in StringCache and returns it, so later calls are served from the cache. The slices sit
 * end to end: each offset equals the previous offset plus the previous length. No accessor can run
 * before the constructor has finished rewriting EncodedBytes, because C# runs a static constructor
 * before any static member is accessed.
 */
using System.Text;

namespace Strings
{
	/// <summary>
	/// 文字列テーブル
	/// </summary>
	internal class LocalizedStrings
	{
		/// <summary>
		/// Starts out scrambled and is overwritten in place by the static constructor, so every
		/// slice Decode reads is already plain UTF-8. The same array is rewritten rather than
		/// copied, so the unscrambling loop must run exactly once, and the static constructor
		/// guarantees that.
		/// </summary>
		internal static byte[] EncodedBytes;
		/// <summary>
		/// Holds one slot per accessor, indexed by the accessor's number, and a null slot means
		/// that string has not been decoded yet. Its length of 104 makes 103 the highest valid
		/// index.
		/// </summary>
		internal static string[] StringCache;

		/// <summary>
		/// Converts the bytes from offset up to offset + length of EncodedBytes into a string,
		/// caches it under index and returns it. Offsets and lengths count bytes, not characters,
		/// so text with multibyte UTF-8 characters takes more bytes than it has characters.
		/// </summary>
		private static string Decode(int index, int offset, int length)
		{
			// Only the requested slice is read and EncodedBytes is not modified, so neighbouring
			// strings are unaffected and the same slice can be decoded again with the same result.
			string text = Encoding.UTF8.GetString(EncodedBytes, offset, length);
			// Because the string is stored before it is returned, the next call to the same
			// accessor skips decoding. If two threads miss at once, both decode the same bytes and
			// store equal strings, so the later write changes nothing that callers can see.
			StringCache[index] = text;
			return text;
		}

		/// <summary>
		/// The null-coalescing operator returns the cached string when there is one and calls
		/// Decode only while the slot is still null. This first slice starts at byte 0 and is 12
		/// bytes long.
		/// </summary>
		public static string GetString0() { return StringCache[0] ?? Decode(0, 0, 12); }
		/// <summary>
		/// Starts at byte 12, exactly where slot 0 ends (0 + 12); every accessor below follows the
		/// same chaining rule.
		/// </summary>
		public static string GetString1() { return StringCache[1] ?? Decode(1, 12, 10); }
		/// <summary>
		/// A one-byte slice: it starts at 22 (12 + 10), so the next slot starts at 23.
		/// </summary>
		public static string GetString2() { return StringCache[2] ?? Decode(2, 22, 1); }
		public static string GetString3() { return StringCache[3] ?? Decode(3, 23, 4); }
		/// <summary>
		/// A length of zero gives an empty string. Because ?? tests only for null, that empty
		/// result is cached like any other and Decode is not called again.
		/// </summary>
		public static string GetString4() { return StringCache[4] ?? Decode(4, 27, 0); }
		/// <summary>
		/// Reuses offset 27 from slot 4, because a zero-length slice advances the position by
		/// nothing (27 + 0).
		/// </summary>
		public static string GetString5() { return StringCache[5] ?? Decode(5, 27, 11); }
		public static string GetString6() { return StringCache[6] ?? Decode(6, 38, 10); }
		public static string GetString7() { return StringCache[7] ?? Decode(7, 48, 7); }
		public static string GetString8() { return StringCache[8] ?? Decode(8, 55, 10); }
		public static string GetString9() { return StringCache[9] ?? Decode(9, 65, 12); }
		public static string GetString10() { return StringCache[10] ?? Decode(10, 77, 1); }
		public static string GetString11() { return StringCache[11] ?? Decode(11, 78, 1); }
		public static string GetString12() { return StringCache[12] ?? Decode(12, 79, 4); }
		/// <summary>
		/// A 43-byte slice from 83, covering bytes 83 to 125, so slot 14 begins at 126.
		/// </summary>
		public static string GetString13() { return StringCache[13] ?? Decode(13, 83, 43); }
		public static string GetString14() { return StringCache[14] ?? Decode(14, 126, 25); }
		public static string GetString15() { return StringCache[15] ?? Decode(15, 151, 17); }
		public static string GetString16() { return StringCache[16] ?? Decode(16, 168, 19); }
		public static string GetString17() { return StringCache[17] ?? Decode(17, 187, 18); }
		public static string GetString18() { return StringCache[18] ?? Decode(18, 205, 21); }
		public static string GetString19() { return StringCache[19] ?? Decode(19, 226, 10); }
		public static string GetString20() { return StringCache[20] ?? Decode(20, 236, 17); }
		public static string GetString21() { return StringCache[21] ?? Decode(21, 253, 9); }
		public static string GetString22() { return StringCache[22] ?? Decode(22, 262, 11); }
		public static string GetString23() { return StringCache[23] ?? Decode(23, 273, 6); }
		/// <summary>
		/// Slot 23 covers bytes 273 to 278, so this slot starts at 279. Its 46 bytes end just
		/// before 325, where slot 25 begins.
		/// </summary>
		public static string GetString24() { return StringCache[24] ?? Decode(24, 279, 46); }
		public static string GetString25() { return StringCache[25] ?? Decode(25, 325, 19); }
		public static string GetString26() { return StringCache[26] ?? Decode(26, 344, 10); }
		public static string GetString27() { return StringCache[27] ?? Decode(27, 354, 4); }
		/// <summary>
		/// Three bytes from 358, so slot 29 starts at 361. Each slot's start follows only from the
		/// lengths before it.
		/// </summary>
		public static string GetString28() { return StringCache[28] ?? Decode(28, 358, 3); }
		public static string GetString29() { return StringCache[29] ?? Decode(29, 361, 16); }
		public static string GetString30() { return StringCache[30] ?? Decode(30, 377, 18); }
		public static string GetString31() { return StringCache[31] ?? Decode(31, 395, 8); }
		public static string GetString32() { return StringCache[32] ?? Decode(32, 403, 6); }
		public static string GetString33() { return StringCache[33] ?? Decode(33, 409, 9); }
		public static string GetString34() { return StringCache[34] ?? Decode(34, 418, 15); }
		public static string GetString35() { return StringCache[35] ?? Decode(35, 433, 3); }
		public static string GetString36() { return StringCache[36] ?? Decode(36, 436, 3); }
		public static string GetString37() { return StringCache[37] ?? Decode(37, 439, 6); }
		public static string GetString38() { return StringCache[38] ?? Decode(38, 445, 21); }
		public static string GetString39() { return StringCache[39] ?? Decode(39, 466, 13); }
		public static string GetString40() { return StringCache[40] ?? Decode(40, 479, 14); }
		public static string GetString41() { return StringCache[41] ?? Decode(41, 493, 16); }
		public static string GetString42() { return StringCache[42] ?? Decode(42, 509, 16); }
		public static string GetString43() { return StringCache[43] ?? Decode(43, 525, 9); }
		public static string GetString44() { return StringCache[44] ?? Decode(44, 534, 10); }
		public static string GetString45() { return StringCache[45] ?? Decode(45, 544, 10); }
		public static string GetString46() { return StringCache[46] ?? Decode(46, 554, 10); }
		public static string GetString47() { return StringCache[47] ?? Decode(47, 564, 13); }
		public static string GetString48() { return StringCache[48] ?? Decode(48, 577, 12); }
		public static string GetString49() { return StringCache[49] ?? Decode(49, 589, 10); }
		public static string GetString50() { return StringCache[50] ?? Decode(50, 599, 13); }
		public static string GetString51() { return StringCache[51] ?? Decode(51, 612, 9); }
		public static string GetString52() { return StringCache[52] ?? Decode(52, 621, 9); }
		public static string GetString53() { return StringCache[53] ?? Decode(53, 630, 11); }
		public static string GetString54() { return StringCache[54] ?? Decode(54, 641, 18); }
		public static string GetString55() { return StringCache[55] ?? Decode(55, 659, 10); }
		public static string GetString56() { return StringCache[56] ?? Decode(56, 669, 11); }
		public static string GetString57() { return StringCache[57] ?? Decode(57, 680, 15); }
		/// <summary>
		/// Slots 58 and 59 are one byte each, at 695 and 696, so slot 60 starts at 697.
		/// </summary>
		public static string GetString58() { return StringCache[58] ?? Decode(58, 695, 1); }
		public static string GetString59() { return StringCache[59] ?? Decode(59, 696, 1); }
		public static string GetString60() { return StringCache[60] ?? Decode(60, 697, 25); }
		public static string GetString61() { return StringCache[61] ?? Decode(61, 722, 14); }
		public static string GetString62() { return StringCache[62] ?? Decode(62, 736, 18); }
		public static string GetString63() { return StringCache[63] ?? Decode(63, 754, 16); }
		public static string GetString64() { return StringCache[64] ?? Decode(64, 770, 7); }
		public static string GetString65() { return StringCache[65] ?? Decode(65, 777, 13); }
		public static string GetString66() { return StringCache[66] ?? Decode(66, 790, 13); }
		public static string GetString67() { return StringCache[67] ?? Decode(67, 803, 19); }
		public static string GetString68() { return StringCache[68] ?? Decode(68, 822, 19); }
		public static string GetString69() { return StringCache[69] ?? Decode(69, 841, 19); }
		public static string GetString70() { return StringCache[70] ?? Decode(70, 860, 12); }
		public static string GetString71() { return StringCache[71] ?? Decode(71, 872, 20); }
		public static string GetString72() { return StringCache[72] ?? Decode(72, 892, 17); }
		public static string GetString73() { return StringCache[73] ?? Decode(73, 909, 19); }
		public static string GetString74() { return StringCache[74] ?? Decode(74, 928, 22); }
		public static string GetString75() { return StringCache[75] ?? Decode(75, 950, 17); }
		public static string GetString76() { return StringCache[76] ?? Decode(76, 967, 17); }
		public static string GetString77() { return StringCache[77] ?? Decode(77, 984, 21); }
		public static string GetString78() { return StringCache[78] ?? Decode(78, 1005, 19); }
		/// <summary>
		/// Offset 1024 is 1005 + 19, the end of slot 78. The starts keep increasing without gaps
		/// across the whole table.
		/// </summary>
		public static string GetString79() { return StringCache[79] ?? Decode(79, 1024, 16); }
		public static string GetString80() { return StringCache[80] ?? Decode(80, 1040, 19); }
		public static string GetString81() { return StringCache[81] ?? Decode(81, 1059, 21); }
		public static string GetString82() { return StringCache[82] ?? Decode(82, 1080, 24); }
		public static string GetString83() { return StringCache[83] ?? Decode(83, 1104, 19); }
		public static string GetString84() { return StringCache[84] ?? Decode(84, 1123, 20); }
		public static string GetString85() { return StringCache[85] ?? Decode(85, 1143, 16); }
		public static string GetString86() { return StringCache[86] ?? Decode(86, 1159, 27); }
		public static string GetString87() { return StringCache[87] ?? Decode(87, 1186, 29); }
		public static string GetString88() { return StringCache[88] ?? Decode(88, 1215, 18); }
		/// <summary>
		/// A 38-byte slice from 1233, so slot 90 starts at 1271.
		/// </summary>
		public static string GetString89() { return StringCache[89] ?? Decode(89, 1233, 38); }
		public static string GetString90() { return StringCache[90] ?? Decode(90, 1271, 17); }
		/// <summary>
		/// A two-byte slice at 1288 and 1289, so slot 92 starts at 1290.
		/// </summary>
		public static string GetString91() { return StringCache[91] ?? Decode(91, 1288, 2); }
		public static string GetString92() { return StringCache[92] ?? Decode(92, 1290, 9); }
		public static string GetString93() { return StringCache[93] ?? Decode(93, 1299, 10); }
		public static string GetString94() { return StringCache[94] ?? Decode(94, 1309, 9); }
		public static string GetString95() { return StringCache[95] ?? Decode(95, 1318, 10); }
		public static string GetString96() { return StringCache[96] ?? Decode(96, 1328, 9); }
		public static string GetString97() { return StringCache[97] ?? Decode(97, 1337, 5); }
		public static string GetString98() { return StringCache[98] ?? Decode(98, 1342, 4); }
		/// <summary>
		/// The longest slice in the table, 54 bytes from 1346. It ends at byte 1399, so slot 100
		/// starts at 1400.
		/// </summary>
		public static string GetString99() { return StringCache[99] ?? Decode(99, 1346, 54); }
		public static string GetString100() { return StringCache[100] ?? Decode(100, 1400, 19); }
		public static string GetString101() { return StringCache[101] ?? Decode(101, 1419, 36); }
		/// <summary>
		/// Slots 101 and 102 are both 36 bytes long, so this start is 1419 + 36 = 1455.
		/// </summary>
		public static string GetString102() { return StringCache[102] ?? Decode(102, 1455, 36); }
		/// <summary>
		/// The last accessor: index 103 is the final StringCache slot, and its slice ends at byte
		/// 1499 (1491 + 8). A new accessor would need a larger StringCache, the next offset 1499,
		/// and matching bytes added to EncodedBytes, scrambled the same way.
		/// </summary>
		public static string GetString103() { return StringCache[103] ?? Decode(103, 1491, 8); }

		/// <summary>
		/// Runs once, before the first access to any static member of this class. Every accessor
		/// therefore finds the cache allocated and the bytes already unscrambled.
		/// </summary>
		static LocalizedStrings()
		{
			// Sized to fit accessors 0 to 103. Every slot starts as null, which the accessors
			// treat as not yet decoded.
			StringCache = new string[104];
			// Held in scrambled form; the loop below rewrites each byte in place into the UTF-8
			// text the accessors slice.
			EncodedBytes = new byte[] { 78, 19, 40, 74, 45, 63, 79, 47, 6, 64, 35, 41, 151, 68, 39, 53, 89, 57, 28, 90, 61, 55, 146, 219, 219, 223, 213, 245, 211, 209, 213, 192, 230, 255, 193, 234, 225, 225, 255, 229, 231, 239, 236, 221, 233, 247, 225, 235, 249, 244, 245, 244, 255, 241, 248, 116, 4, 24, 115, 16, 25, 191, 178, 218, 195, 183, 172, 140, 136, 142, 153, 129, 150, 170, 131, 142, 136, 203, 198, 199, 218, 222, 201, 31, 114, 120, 25, 83, 104, 16, 113, 102, 21, 118, 107, 22, 72, 102, 43, 74, 114, 44, 77, 65, 39, 110, 88, 36, 90, 111, 39, 68, 77, 56, 89, 103, 61, 94, 71, 62, 80, 64, 51, 81, 84, 221, 55, 87, 135, 200, 171, 149, 205, 174, 160, 201, 154, 174, 198, 140, 133, 196, 165, 130, 217, 186, 161, 218, 190, 189, 54, 117, 121, 118, 105, 110, 117, 123, 117, 102, 89, 78, 91, 86, 92, 64, 67, 89, 74, 72, 69, 88, 89, 68, 81, 87, 72, 94, 86, 77, 65, 92, 83, 83, 84, 90, 87, 89, 93, 82, 77, 74, 38, 36, 43, 40, 34, 48, 33, 44, 33, 43, 41, 47, 35, 47, 47, 32, 35, 36, 40, 60, 44, 57, 51, 47, 63, 50, 62, 50, 51, 40, 48, 52, 30, 10, 0, 2, 11, 22, 19, 24, 17, 6, 18, 18, 14, 12, 1, 28, 5, 24, 13, 11, 12, 26, 18, 9, 13, 6, 3, 20, 4, 7, 38, 58, 201, 206, 219, 218, 193, 221, 137, 141, 235, 199, 204, 196, 134, 243, 205, 200, 223, 228, 236, 214, 202, 222, 208, 245, 243, 225, 244, 230, 247, 229, 241, 233, 206, 206, 219, 202, 220, 198, 220, 217, 203, 204, 206, 221, 213, 254, 247, 241, 255, 246, 196, 218, 251, 241, 232, 239, 243, 255, 192, 227, 249, 244, 241, 230, 153, 132, 154, 181, 222, 191, 158, 130, 129, 134, 147, 146, 137, 149, 170, 132, 151, 158, 171, 141, 140, 150, 146, 154, 187, 151, 149, 159, 130, 158, 146, 156, 175, 185, 182, 132, 134, 181, 129, 133, 184, 149, 165, 175, 162, 168, 182, 140, 190, 190, 182, 173, 183, 185, 181, 184, 160, 48, 83, 65, 53, 84, 87, 54, 169, 173, 203, 170, 132, 198, 183, 150, 196, 153, 176, 96, 101, 206, 191, 158, 220, 129, 168, 221, 134, 178, 218, 165, 188, 214, 181, 180, 223, 172, 143, 209, 178, 166, 238, 167, 133, 236, 142, 135, 225, 129, 143, 226, 135, 157, 231, 132, 145, 242, 179, 129, 250, 162, 146, 254, 147, 185, 243, 144, 129, 84, 123, 123, 30, 25, 7, 5, 78, 63, 13, 3, 7, 15, 60, 37, 3, 20, 15, 17, 21, 11, 44, 16, 18, 26, 43, 28, 30, 31, 0, 16, 6, 18, 6, 34, 43, 39, 36, 57, 47, 63, 41, 63, 49, 55, 57, 45, 35, 16, 37, 41, 54, 43, 57, 41, 59, 45, 19, 47, 59, 52, 57, 63, 14, 0, 53, 57, 198, 219, 201, 217, 203, 221, 227, 223, 203, 196, 201, 207, 255, 240, 197, 201, 214, 203, 217, 201, 219, 205, 235, 212, 220, 215, 223, 198, 197, 151, 141, 128, 221, 226, 230, 237, 225, 248, 255, 173, 187, 187, 215, 232, 232, 227, 235, 242, 233, 187, 213, 252, 201, 246, 242, 249, 253, 228, 227, 223, 194, 183, 160, 187, 218, 188, 129, 135, 138, 128, 155, 158, 194, 209, 208, 209, 214, 176, 141, 139, 158, 148, 143, 138, 222, 167, 172, 170, 155, 157, 148, 158, 129, 132, 212, 163, 163, 184, 188, 168, 153, 166, 162, 169, 173, 180, 179, 225, 241, 144, 173, 171, 190, 180, 175, 170, 254, 231, 139, 180, 188, 183, 191, 166, 165, 247, 236, 251, 27, 124, 65, 71, 74, 64, 91, 94, 2, 18, 16, 1, 118, 85, 65, 83, 83, 94, 79, 110, 87, 81, 88, 82, 69, 64, 16, 0, 6, 96, 93, 91, 110, 100, 127, 122, 46, 65, 88, 45, 87, 109, 107, 111, 105, 112, 106, 37, 77, 114, 118, 125, 113, 104, 111, 61, 83, 68, 121, 127, 114, 120, 99, 102, 74, 82, 80, 73, 61, 10, 15, 2, 12, 7, 64, 36, 2, 14, 16, 12, 21, 21, 47, 16, 16, 27, 19, 10, 1, 83, 62, 37, 86, 67, 90, 69, 106, 15, 41, 61, 47, 44, 41, 35, 54, 38, 50, 97, 21, 34, 54, 51, 63, 41, 120, 24, 58, 41, 61, 51, 49, 54, 52, 113, 5, 50, 38, 35, 207, 217, 136, 250, 203, 221, 218, 200, 208, 131, 232, 206, 203, 194, 132, 224, 222, 210, 204, 208, 209, 209, 156, 237, 192, 220, 214, 212, 197, 196, 221, 218, 228, 234, 228, 222, 231, 225, 232, 226, 245, 240, 160, 210, 227, 245, 242, 224, 232, 187, 170, 169, 174, 172, 188, 217, 243, 231, 241, 242, 243, 249, 224, 240, 152, 203, 173, 141, 135, 155, 133, 130, 140, 195, 165, 143, 146, 130, 150, 149, 136, 146, 139, 156, 222, 186, 152, 148, 134, 154, 159, 159, 214, 160, 145, 151, 234, 142, 172, 160, 186, 166, 163, 163, 226, 148, 169, 175, 162, 168, 179, 182, 250, 147, 183, 180, 187, 255, 143, 184, 160, 165, 181, 163, 246, 132, 160, 180, 68, 79, 73, 91, 74, 15, 105, 73, 75, 87, 73, 78, 72, 112, 77, 75, 94, 84, 79, 74, 30, 108, 89, 79, 68, 86, 66, 17, 4, 7, 4, 13, 93, 98, 102, 109, 97, 120, 127, 45, 81, 102, 114, 119, 99, 117, 36, 55, 42, 43, 32, 57, 76, 45, 60, 72, 126, 103, 121, 124, 119, 99, 113, 53, 47, 15, 1, 29, 7, 0, 2, 77, 32, 22, 19, 8, 8, 2, 23, 22, 90, 62, 28, 16, 10, 22, 19, 19, 82, 59, 31, 28, 19, 87, 36, 7, 47, 38, 33, 60, 35, 111, 9, 41, 43, 55, 41, 46, 40, 103, 12, 42, 55, 62, 120, 27, 63, 44, 53, 62, 114, 22, 52, 56, 34, 62, 59, 59, 138, 248, 220, 200, 220, 219, 201, 223, 130, 230, 196, 200, 210, 206, 203, 203, 154, 232, 204, 216, 204, 203, 217, 207, 146, 246, 212, 216, 194, 222, 219, 219, 162, 197, 161, 169, 222, 253, 227, 235, 231, 240, 243, 232, 233, 233, 229, 233, 186, 222, 252, 240, 234, 246, 243, 243, 178, 195, 226, 254, 240, 242, 231, 230, 131, 132, 134, 136, 130, 207, 169, 137, 139, 151, 137, 142, 136, 207, 170, 204, 218, 172, 157, 155, 222, 172, 153, 143, 132, 150, 130, 209, 179, 147, 157, 129, 163, 164, 166, 233, 134, 160, 161, 168, 226, 144, 165, 179, 176, 162, 182, 229, 159, 191, 177, 173, 183, 176, 178, 253, 129, 182, 162, 167, 179, 165, 244, 134, 94, 74, 70, 77, 79, 93, 72, 13, 113, 70, 82, 87, 67, 85, 4, 118, 78, 90, 86, 93, 95, 77, 88, 21, 218, 154, 165, 213, 136, 150, 211, 188, 130, 34, 40, 90, 107, 125, 122, 104, 112, 35, 69, 111, 114, 98, 118, 117, 104, 114, 107, 124, 54, 247, 181, 136, 246, 173, 177, 246, 159, 159, 61, 53, 57, 14, 26, 31, 11, 29, 76, 40, 12, 23, 5, 19, 22, 21, 13, 22, 31, 91, 43, 28, 12, 9, 25, 15, 82, 54, 30, 5, 19, 5, 4, 7, 35, 56, 45, 105, 102, 44, 35, 63, 39, 99, 41, 47, 53, 51, 37, 41, 54, 58, 44, 48, 49, 49, 117, 125, 23, 62, 50, 52, 50, 51, 49, 49, 138, 238, 204, 192, 218, 198, 195, 195, 130, 237, 128, 228, 194, 206, 208, 204, 213, 213, 152, 238, 215, 209, 216, 210, 197, 192, 144, 128, 135, 151, 246, 192, 249, 226, 230, 236, 253, 252, 172, 200, 230, 246, 227, 224, 242, 238, 235, 235, 186, 210, 247, 205, 190, 220, 243, 239, 247, 179, 216, 254, 251, 242, 180, 197, 152, 132, 11, 106, 121, 12, 111, 64, 1, 97, 91, 2, 100, 94, 7, 102, 114, 24, 123, 69, 29, 125, 83, 30, 113, 64, 19, 112, 88, 18, 124, 92, 45, 95, 96, 42, 79, 100, 41, 105, 115, 37, 85, 86, 37, 70, 83, 38, 91, 101, 59, 88, 73, 60, 93, 66, 129, 182, 131, 185, 163, 163, 176, 186, 93, 69, 120, 91, 71, 89, 69, 65, 71, 68, 69, 198, 175, 158, 194, 141, 147, 216, 185, 151, 219, 183, 171, 219, 190, 170, 211, 176, 157, 210, 144, 132, 236, 158, 159, 234, 143, 152, 239, 140, 188, 224, 129, 150, 229, 134, 155, 226, 147, 162, 254, 177, 183, 252, 157, 179, 247, 156, 134, 244, 168, 128, 247, 148, 193, 142, 204, 216, 136, 250, 251, 142, 227, 244, 131, 224, 216, 132, 229, 242, 153, 250, 231, 28, 6, 15, 16, 18, 0, 22, 2 };
			// 各バイトを位置と固定値で復号
			for (int position = 0; position < EncodedBytes.Length; position++)
			{
				// XOR with the same key undoes itself, so a second pass would scramble the bytes
				// again, which is why this must run only once. The cast to byte keeps only the low
				// eight bits of the key, so position 256 uses the same key as position 0, and
				// positions 1 and 257 share a key too.
				EncodedBytes[position] = (byte)(EncodedBytes[position] ^ position ^ 0xAA);
			}
		}
	}
}
