/*
 * Holds eleven strings as one encoded UTF-8 byte array. The static constructor restores the whole
 * array in place once, by XOR-ing each byte with its index and 170. Each GetStringN then turns its
 * own fixed slice into a string on first call and caches it in stringCache, so later calls skip
 * decoding and return the stored instance.
 */
namespace Resources
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// After the static constructor runs, this holds plain UTF-8. The accessors' slices are
        /// contiguous: each starts where the previous one ends, running from offset 0 up to 798.
        /// </summary>
        internal static byte[] encodedBytes;
        /// <summary>
        /// One slot per accessor, indexes 0 to 10. A null slot means that entry is not yet decoded.
        /// </summary>
        internal static string[] stringCache;

        /// <summary>
        /// The null check in the accessors and the store here are not locked. Two threads can
        /// therefore both decode the same slice; they produce equal text, and the later store wins.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            // count is in bytes, not characters, so a slice holding multi-byte UTF-8 characters
            // yields a shorter string.
            string value = System.Text.Encoding.UTF8.GetString(encodedBytes, offset, count);
            stringCache[index] = value;
            return value;
        }

        static StringTable()
        {
            // The size must be the highest index passed to Decode plus one, here 10 + 1.
            stringCache = new string[11];
            encodedBytes = new byte[]{209, 214, 75, 42, 57, 76, 47, 0, 65, 32, 39, 66, 37, 12, 71, 38, 47, 88, 58, 24, 93, 61, 24, 94, 49, 24, 152, 159, 196, 211, 198, 153, 170, 165, 107, 10, 25, 108, 15, 32, 97, 0, 7, 98, 5, 44, 168, 165, 180, 242, 234, 252, 183, 227, 182, 179, 224, 247, 226, 170, 188, 185, 119, 22, 125, 8, 107, 68, 13, 108, 107, 14, 97, 72, 219, 203, 200, 142, 150, 128, 25, 120, 111, 26, 125, 82, 31, 126, 117, 16, 115, 90, 21, 116, 97, 22, 72, 106, 43, 75, 106, 44, 79, 102, 33, 66, 110, 36, 104, 88, 44, 100, 86, 244, 188, 188, 188, 170, 187, 231, 136, 188, 190, 180, 248, 158, 176, 176, 68, 95, 65, 79, 71, 74, 94, 206, 163, 176, 195, 160, 136, 196, 167, 176, 217, 185, 153, 218, 188, 155, 223, 190, 153, 208, 177, 158, 213, 180, 180, 214, 136, 173, 235, 138, 189, 236, 143, 160, 225, 128, 188, 226, 133, 142, 231, 132, 143, 248, 154, 149, 253, 158, 131, 254, 145, 132, 243, 146, 187, 244, 151, 146, 137, 232, 195, 138, 239, 193, 143, 238, 245, 128, 227, 204, 133, 229, 212, 134, 249, 210, 155, 250, 222, 156, 253, 218, 145, 242, 233, 146, 246, 245, 126, 147, 206, 196, 173, 210, 253, 172, 205, 218, 161, 194, 234, 162, 199, 195, 167, 198, 205, 184, 219, 244, 189, 221, 236, 190, 209, 250, 179, 210, 246, 180, 213, 254, 73, 42, 60, 79, 29, 7, 74, 41, 45, 64, 33, 46, 69, 38, 4, 70, 59, 46, 91, 56, 58, 92, 60, 63, 184, 86, 30, 46, 94, 22, 56, 86, 11, 28, 107, 8, 48, 108, 13, 20, 97, 2, 11, 190, 140, 100, 7, 18, 121, 24, 49, 122, 28, 47, 127, 31, 54, 112, 19, 34, 117, 22, 58, 125, 64, 70, 11, 104, 81, 7, 82, 81, 1, 98, 95, 2, 103, 76, 1, 65, 75, 29, 109, 110, 29, 126, 107, 30, 115, 77, 19, 112, 97, 20, 117, 106, 41, 75, 74, 42, 77, 88, 47, 78, 107, 32, 66, 113, 37, 69, 96, 38, 89, 104, 59, 88, 112, 60, 95, 77, 49, 80, 108, 50, 84, 111, 55, 86, 141, 200, 171, 154, 205, 174, 160, 203, 143, 128, 195, 160, 177, 196, 165, 161, 217, 186, 179, 218, 191, 150, 223, 188, 180, 208, 177, 186, 213, 183, 181, 208, 181, 142, 224, 175, 143, 236, 141, 167, 225, 128, 149, 226, 132, 166, 231, 135, 190, 248, 155, 178, 253, 158, 144, 254, 147, 145, 243, 147, 157, 244, 149, 158, 137, 234, 193, 138, 239, 233, 143, 236, 233, 132, 194, 219, 142, 205, 233, 134, 251, 236, 155, 248, 216, 156, 253, 242, 145, 242, 208, 146, 247, 226, 151, 244, 206, 168, 200, 203, 68, 31, 62, 34, 38, 54, 41, 51, 35, 105, 7, 42, 40, 62, 20, 48, 60, 45, 61, 47, 43, 125, 7, 56, 56, 17, 59, 39, 199, 230, 205, 218, 221, 206, 203, 200, 236, 204, 212, 200, 192, 206, 193, 215, 150, 155, 232, 203, 209, 219, 201, 212, 192, 214, 158, 230, 223, 217, 247, 218, 228, 255, 250, 230, 226, 163, 172, 219, 231, 241, 243, 232, 233, 233, 185, 180, 180, 171, 182, 169, 176, 175, 176, 189, 209, 230, 252, 229, 227, 229, 241, 168, 132, 142, 157, 157, 156, 142, 128, 193, 194, 179, 149, 131, 138, 142, 135, 174, 159, 130, 172, 150, 149, 154, 146, 192, 145, 151, 150, 149, 195, 198, 195, 192, 249, 174, 169, 241, 247, 174, 253, 252, 146, 177, 175, 165, 179, 174, 182, 160, 244, 140, 177, 183, 152, 176, 174, 176, 147, 163, 160, 148, 184, 161, 189, 167, 69, 69, 69, 76, 64, 91, 0, 13, 114, 81, 79, 69, 83, 78, 86, 64, 20, 108, 81, 87, 125, 80, 82, 73, 64, 92, 92, 29, 22, 97, 81, 71, 121, 98, 103, 103, 51, 62, 34, 61, 44, 51, 46, 49, 42, 39, 71, 112, 118, 111, 109, 107, 123, 34, 114, 120, 103, 103, 98, 112, 122, 59, 52, 69, 31, 9, 4, 0, 13, 36, 9, 20, 54, 12, 11, 4, 8, 90, 7, 1, 28, 31, 77, 72, 73, 74, 79, 24, 19, 75, 73, 16, 71, 70, 151, 246, 221, 168, 203, 228, 173, 205, 252, 174, 193, 234, 163, 194, 230, 164, 197, 235, 191, 245, 199, 177, 255, 211, 184, 229, 255, 176, 209, 250, 181, 213, 252, 182, 41, 2, 75, 42, 18, 76, 45, 33, 69, 58, 26, 70, 50, 56, 71, 36, 45, 88, 57, 7, 93, 62, 43, 94, 51, 44, 83, 49, 52, 189};
            // The static constructor runs before any accessor can read the array. XOR is its own
            // inverse, so this pass must run exactly once. A stored byte b at index 3 becomes b ^
            // 3 ^ 170, which is b ^ 169.
            for (int i = 0; i < encodedBytes.Length; i++)
            {
                // The cast keeps only the low 8 bits, so only the low 8 bits of i matter and the
                // mask repeats every 256 bytes.
                encodedBytes[i]=(byte)(encodedBytes[i]^i^170);
            }
        }

        public static string GetString0()
        {
            // The first call decodes and caches. Main compares this one-byte entry with the first
            // argument.
            return stringCache[0] ?? Decode(0,0,1);
        }

        public static string GetString1()
        {
            // This one-byte entry separates source files from script arguments in Main.
            return stringCache[1] ?? Decode(1,1,1);
        }

        public static string GetString2()
        {
            return stringCache[2] ?? Decode(2,2,78);
        }

        public static string GetString3()
        {
            return stringCache[3] ?? Decode(3,80,33);
        }

        public static string GetString4()
        {
            // This entry is compared with the second argument to turn on debug mode.
            return stringCache[4] ?? Decode(4,113,6);
        }

        public static string GetString5()
        {
            // This entry is appended to the source path to form the file whose presence triggers
            // the confirmation prompt.
            return stringCache[5] ?? Decode(5,119,16);
        }

        public static string GetString6()
        {
            return stringCache[6] ?? Decode(6,135,166);
        }

        public static string GetString7()
        {
            return stringCache[7] ?? Decode(7,301,184);
        }

        public static string GetString8()
        {
            return stringCache[8] ?? Decode(8,485,131);
        }

        public static string GetString9()
        {
            return stringCache[9] ?? Decode(9,616,118);
        }

        public static string GetString10()
        {
            // This is the last slice, bytes 734 to 797. Both error reporters in Program share it
            // as their prefix.
            return stringCache[10] ?? Decode(10,734,64);
        }
    }
}
