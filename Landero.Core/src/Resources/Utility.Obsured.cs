using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography;

namespace FileOperations.Resources
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// After the static constructor runs, this holds the decoded table; each string is the
        /// UTF-8 slice given by its offset and count.
        /// </summary>
        internal static byte[] encodedBytes;

        /// <summary>
        /// One slot per accessor, and null means that slice has not been decoded yet.
        /// </summary>
        internal static string[] stringCache;

        /// <summary>
        /// Stores the result so later calls skip decoding; offset plus count must stay within
        /// encodedBytes.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            string text = Encoding.UTF8.GetString(encodedBytes, offset, count);

            stringCache[index] = text;

            return text;
        }

        public static string GetString0()
        {
            return stringCache[0] ?? Decode(0, 0, 1);
        }

        public static string GetString1()
        {
            return stringCache[1] ?? Decode(1, 1, 0);
        }

        public static string GetString2()
        {
            // Slices run end to end: 0–1, 1–8, 8–11, 11–15, 15–20, 20–65 and 65–116. Slice 1 has
            // count zero, so slice 2 also starts at 1.
            return stringCache[2] ?? Decode(2, 1, 7);
        }

        public static string GetString3()
        {
            return stringCache[3] ?? Decode(3, 8, 3);
        }

        public static string GetString4()
        {
            return stringCache[4] ?? Decode(4, 11, 4);
        }

        public static string GetString5()
        {
            return stringCache[5] ?? Decode(5, 15, 5);
        }

        public static string GetString6()
        {
            return stringCache[6] ?? Decode(6, 20, 45);
        }

        public static string GetString7()
        {
            return stringCache[7] ?? Decode(7, 65, 51);
        }

        /// <summary>
        /// The runtime runs this once before any accessor, so Decode never sees the encoded bytes.
        /// </summary>
        static StringTable()
        {
            // The size must equal the number of GetString accessors, and adding one means growing
            // this array.
            stringCache = new string[8];

            encodedBytes = new byte[]
            {
                0xAA,
                0xE8,
                0xC7,
                0xC4,
                0xFD,
                0xDF,
                0xC9,
                0xCE,
                0x8D,
                0xC0,
                0x80,
                0xCE,
                0xD6,
                0xC2,
                0xCA,
                0xD7,
                0xCF,
                0xD5,
                0xD9,
                0xCA,
                0x5D,
                0x3E,
                0x12,
                0x5E,
                0x31,
                0x24,
                0x53,
                0x32,
                0x1B,
                0x54,
                0x36,
                0x0E,
                0x69,
                0x09,
                0x31,
                0x6A,
                0x0F,
                0x20,
                0x6F,
                0x0D,
                0x03,
                0x6B,
                0x26,
                0x0A,
                0x65,
                0x06,
                0x20,
                0x66,
                0x1B,
                0x10,
                0x7B,
                0x1B,
                0x14,
                0x7C,
                0x1D,
                0x23,
                0x71,
                0x12,
                0x0B,
                0x72,
                0x14,
                0x04,
                0x77,
                0x15,
                0x68,
                0x08,
                0x69,
                0x41,
                0x0D,
                0x6E,
                0x68,
                0x0E,
                0x63,
                0x65,
                0x03,
                0x62,
                0x71,
                0x04,
                0x67,
                0x48,
                0x19,
                0x79,
                0x43,
                0x1A,
                0x7C,
                0x46,
                0x1F,
                0x7C,
                0x5D,
                0x10,
                0x70,
                0x70,
                0x1E,
                0x51,
                0x7F,
                0x16,
                0x4B,
                0x6F,
                0x2B,
                0x48,
                0x45,
                0x2C,
                0x4E,
                0x47,
                0x21,
                0x42,
                0x7E,
                0x22,
                0x47,
                0x5C,
                0x27,
                0x47,
                0x49,
                0x38,
                0x58,
                0x5B
            };

            // Each byte is XORed with its own index and 0xAA, so reordering or inserting bytes
            // changes every later result. XOR undoes itself, so the loop must run only once.
            for (int i = 0; i < encodedBytes.Length; ++i)
                encodedBytes[i] = (byte)(encodedBytes[i] ^ i ^ 0xAA);
        }
    }
}
