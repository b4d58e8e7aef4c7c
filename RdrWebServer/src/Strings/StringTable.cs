/*
 * Holds all launcher text as a single byte array and hands it out through one accessor per string.
 * On first use of the class, the static constructor transforms the whole array in place, exactly
 * once. After that, each accessor reads its own fixed byte range as UTF-8 the first time it is
 * called and keeps the result in its own cache slot. The 23 ranges are laid end to end, from byte
 * 0 up to byte 635.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Strings
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Before the static constructor runs, these bytes are not readable text. They are never
        /// transformed back, so every Decode call sees the converted form.
        /// </summary>
        internal static byte[] encodedData = new byte[] { 206, 217, 199, 198, 218, 223, 195, 223, 214, 199, 197, 195, 211, 192, 155, 205, 210, 222, 212, 201, 214, 203, 200, 205, 193, 192, 209, 220, 198, 219, 209, 198, 214, 110, 13, 37, 103, 25, 7, 110, 1, 22, 99, 3, 47, 100, 7, 46, 121, 24, 24, 124, 27, 51, 117, 11, 25, 112, 19, 4, 117, 21, 61, 118, 105, 64, 11, 106, 110, 9, 64, 76, 1, 98, 78, 2, 101, 110, 7, 103, 87, 24, 123, 92, 29, 124, 93, 30, 113, 64, 19, 114, 126, 20, 119, 94, 41, 72, 116, 42, 77, 71, 47, 76, 78, 38, 109, 89, 35, 91, 108, 38, 91, 76, 59, 88, 96, 60, 93, 70, 49, 81, 67, 50, 86, 85, 238, 176, 88, 89, 71, 91, 20, 204, 175, 186, 193, 160, 141, 194, 165, 160, 199, 166, 145, 220, 136, 152, 216, 167, 175, 106, 87, 81, 211, 179, 131, 212, 183, 137, 233, 136, 152, 234, 143, 131, 228, 184, 181, 230, 139, 148, 229, 134, 147, 230, 155, 165, 251, 152, 137, 252, 157, 130, 241, 145, 178, 242, 149, 158, 247, 150, 198, 136, 234, 208, 84, 79, 143, 238, 235, 128, 226, 204, 133, 228, 193, 134, 249, 218, 155, 250, 205, 156, 255, 245, 145, 240, 219, 146, 245, 203, 151, 246, 194, 113, 104, 161, 251, 248, 169, 198, 215, 160, 193, 230, 165, 198, 201, 166, 219, 229, 187, 216, 197, 188, 222, 206, 177, 210, 247, 178, 215, 192, 183, 212, 53, 78, 61, 38, 71, 14, 32, 78, 35, 47, 71, 56, 28, 64, 48, 58, 89, 58, 47, 90, 63, 1, 95, 60, 37, 80, 49, 46, 153, 154, 83, 0, 8, 111, 50, 15, 109, 14, 27, 110, 3, 61, 99, 0, 31, 99, 57, 58, 121, 26, 28, 127, 8, 38, 166, 189, 224, 247, 226, 230, 243, 245, 231, 240, 152, 157, 141, 155, 141, 207, 183, 5, 87, 84, 5, 106, 115, 1, 125, 103, 31, 71, 109, 31, 107, 79, 161, 221, 210, 220, 207, 209, 21, 118, 74, 22, 75, 84, 43, 72, 97, 239, 227, 165, 167, 175, 176, 200, 37, 70, 87, 38, 91, 117, 60, 100, 97, 60, 93, 89, 52, 69, 105, 50, 87, 124, 61, 67, 136, 200, 169, 176, 205, 173, 167, 206, 161, 130, 195, 162, 165, 196, 166, 158, 217, 184, 132, 218, 188, 135, 223, 191, 160, 219, 145, 153, 209, 147, 142, 214, 139, 156, 235, 136, 176, 236, 141, 148, 225, 131, 130, 33, 38, 40, 96, 119, 117, 116, 108, 57, 69, 252, 159, 148, 241, 145, 189, 242, 149, 178, 247, 150, 203, 136, 235, 218, 141, 236, 228, 142, 225, 200, 131, 226, 218, 132, 231, 237, 153, 250, 214, 154, 253, 238, 159, 255, 203, 46, 121, 151, 250, 240, 145, 219, 208, 168, 201, 222, 173, 206, 211, 174, 193, 214, 163, 195, 239, 164, 199, 238, 185, 216, 216, 186, 220, 205, 185, 216, 254, 186, 198, 218, 181, 214, 205, 182, 40, 32, 75, 42, 59, 76, 46, 4, 65, 32, 11, 66, 37, 39, 71, 36, 17, 83, 16, 20, 91, 17, 38, 94, 51, 36, 83, 48, 8, 84, 53, 44, 105, 11, 10, 169, 174, 160, 252, 226, 240, 247, 160, 218, 101, 4, 25, 102, 25, 39, 123, 26, 22, 120, 9, 55, 119, 28, 39, 204, 159, 114, 42, 16, 12, 66, 119, 10, 111, 118, 15, 111, 105, 0, 99, 124, 5, 100, 88, 6, 121, 115, 31, 108, 84, 26, 115, 74, 17, 113, 98, 25, 94, 90, 17, 91, 80, 40, 73, 94, 45, 78, 114, 46, 67, 90, 35, 65, 68, 33, 83, 103, 63, 117, 66, 60, 94, 123, 230, 229, 226, 235, 224 };
        /// <summary>
        /// One slot per accessor, numbered 0 to 22. A null entry means that string has not been
        /// decoded yet.
        /// </summary>
        internal static string[] cache = new string[23];

        /// <summary>
        /// The runtime runs this once, before any static member of the class is used, so Decode
        /// never sees untransformed bytes. Running the same XOR a second time would restore the
        /// original bytes.
        /// </summary>
        static StringTable()
        {
            // Each byte is XORed with both its own index and 170. Moving or inserting bytes
            // therefore changes the meaning of every byte after them, and all later offsets would
            // have to shift.
            for (var index = 0; index < encodedData.Length; index++)
                encodedData[index] = (byte)(encodedData[index] ^ index ^ 170);
        }

        /// <summary>
        /// The offset and length count bytes, not characters. A string containing multi-byte UTF-8
        /// characters decodes to fewer chars than its length. The decoded text is stored in the
        /// given slot, so later calls take it from cache.
        /// </summary>
        private static string Decode(int slot, int offset, int length) { var text = Encoding.UTF8.GetString(encodedData, offset, length); cache[slot] = text; return text; }
        /// <summary>
        /// Each slot's offset is the previous offset plus the previous length. Slot 0 covers bytes
        /// 0–4, and slot 1 starts at 0 + 5 = 5 and covers 5–8.
        /// </summary>
        public static string PathFlag() => cache[0] ?? Decode(0, 0, 5);
        public static string PortFlag() => cache[1] ?? Decode(1, 5, 4);
        public static string LaunchFlag() => cache[2] ?? Decode(2, 9, 5);
        /// <summary>
        /// Slots 3 and 4 are one byte each, at offsets 14 and 15. Slot 5 then starts at 16.
        /// </summary>
        public static string HelpFlag() => cache[3] ?? Decode(3, 14, 1);
        public static string HelpAltFlag() => cache[4] ?? Decode(4, 15, 1);
        public static string HelpSlashFlag() => cache[5] ?? Decode(5, 16, 4);
        public static string LocalFlag() => cache[6] ?? Decode(6, 20, 5);
        /// <summary>
        /// The ranges get longer from here: slot 7 runs from 25 to 50, and slot 8 starts at 25 + 26
        /// = 51.
        /// </summary>
        public static string DefaultRootDirectory() => cache[7] ?? Decode(7, 25, 26);
        public static string AlternateRootDirectory() => cache[8] ?? Decode(8, 51, 18);
        public static string RootMissingMessage() => cache[9] ?? Decode(9, 69, 58);
        public static string StartFailedMessage() => cache[10] ?? Decode(10, 127, 6);
        public static string ServerStartedMessage() => cache[11] ?? Decode(11, 133, 51);
        public static string UrlLabel() => cache[12] ?? Decode(12, 184, 14);
        public static string RootLabel() => cache[13] ?? Decode(13, 198, 29);
        public static string NotLaunchedMessage() => cache[14] ?? Decode(14, 227, 30);
        public static string UnhandledErrorMessage() => cache[15] ?? Decode(15, 257, 27);
        /// <summary>
        /// The two one-byte prefixes at offsets 284 and 285 are combined with each option name in
        /// Program.IsOption.
        /// </summary>
        public static string DashPrefix() => cache[16] ?? Decode(16, 284, 1);
        public static string SlashPrefix() => cache[17] ?? Decode(17, 285, 1);
        public static string CancelMessage() => cache[18] ?? Decode(18, 286, 15);
        public static string UsageTitle() => cache[19] ?? Decode(19, 301, 42);
        public static string UsageLine1() => cache[20] ?? Decode(20, 343, 84);
        public static string UsageLine2() => cache[21] ?? Decode(21, 427, 120);
        /// <summary>
        /// Last range: it starts at 547, the end of slot 21 (427 + 120), and covers 88 bytes, so
        /// the table ends at 547 + 88 = 635.
        /// </summary>
        public static string UsageLine3() => cache[22] ?? Decode(22, 547, 88);
    }
}
