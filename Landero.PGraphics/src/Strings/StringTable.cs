/*
 * Holds a set of strings as one XOR-masked byte block and hands each out through its own numbered
 * getter. The static constructor unmasks the whole block in place once, before any getter runs.
 * Each getter checks its cache slot first and only on a miss calls Decode with a fixed byte offset
 * and byte length, and Decode turns that slice into text and stores it in the slot. The getters'
 * slices follow one another without gaps or overlap, from byte 0 to byte 1083, so the block and
 * the offset table must be edited together.
 */
using System;

namespace Strings
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, 
        CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    class StringTable
    {
        /// <summary>
        /// After the static constructor runs this holds the unmasked UTF-8 bytes, not the masked
        /// ones; every getter reads slices from it by offset and length.
        /// </summary>
        internal static Byte[] EncodedData;
        /// <summary>
        /// One slot per getter, indexed by the getter's number; a null slot means that string has
        /// not been decoded yet.
        /// </summary>
        internal static String[] CachedStrings;
        static StringTable()
        {
            // Sized 39 to match GetString0 through GetString38; adding a getter needs a larger
            // array or its Decode call throws IndexOutOfRangeException.
            CachedStrings = new string[39];
            EncodedData = new Byte[]{
	                217,202,220,220,220,206,216,196,205,205,67,32,9,151,64,30,31,95,
	                0,51,143,91,7,24,86,11,59,82,55,25,81,53,46,104,9,46,109,14,
	                21,110,2,1,243,224,242,242,246,228,238,242,247,247,242,246,
	                251,245,230,253,245,226,229,116,21,58,218,15,83,76,10,87,102,
	                220,6,88,69,5,94,108,7,100,84,30,120,93,29,126,91,30,115,106,
	                19,113,116,155,157,146,162,191,166,172,189,188,36,68,112,36,
	                91,121,37,70,106,32,90,127,59,88,82,59,100,80,52,126,115,50,
	                87,112,55,84,179,200,168,171,70,92,64,206,163,180,195,160,171,
	                196,165,161,223,187,156,218,191,145,219,146,182,214,171,131,
	                213,182,155,214,138,138,56,234,143,132,239,143,139,49,53,52,
	                229,134,186,230,155,188,251,152,185,252,157,132,241,147,146,
	                244,178,176,247,148,231,136,233,252,141,238,199,142,227,204,
	                82,133,221,194,128,221,240,152,250,235,152,243,251,152,220,
	                233,147,240,225,148,245,211,169,202,199,170,207,239,175,204,
	                215,160,193,197,165,199,198,163,214,220,189,247,196,188,221,
	                202,177,210,207,178,212,253,183,214,60,72,42,17,77,45,11,78,
	                32,12,67,34,46,68,37,14,89,58,23,92,31,40,95,63,56,80,49,21,
	                85,54,2,86,11,28,107,8,41,108,13,0,97,2,62,98,7,28,103,7,9,
	                120,24,27,123,4,2,117,41,49,118,33,34,114,45,38,12,125,81,12,
	                126,126,10,93,86,6,89,82,3,121,102,2,97,79,30,111,71,26,108,
	                108,23,109,114,22,109,67,18,99,115,46,88,88,45,78,102,46,67,
	                84,35,67,109,36,71,100,244,185,181,169,61,93,119,62,81,114,51,
	                80,120,50,116,97,204,162,168,202,172,144,207,174,158,192,162,
	                147,197,164,167,198,185,179,219,187,172,217,176,186,215,157,
	                170,210,183,160,215,180,172,232,137,134,237,142,172,238,131,
	                150,227,128,130,228,132,135,249,154,166,250,159,128,255,156,
	                189,245,156,150,243,185,142,246,235,204,139,232,227,140,237,
	                199,129,226,228,132,198,211,130,236,250,152,250,235,152,243,
	                251,152,220,233,147,240,225,148,245,203,169,202,223,170,207,
	                208,170,193,197,166,238,219,165,198,211,166,219,196,189,201,
	                211,186,213,208,177,210,254,178,212,241,183,215,9,72,43,26,77,
	                44,37,78,32,5,73,34,14,66,55,36,89,58,23,81,24,52,95,60,22,80,
	                49,58,85,53,62,86,11,53,107,8,21,108,14,30,97,3,2,98,4,33,103,
	                7,57,120,27,42,125,28,21,126,16,53,121,18,62,114,7,20,9,106,
	                71,10,111,109,15,111,104,0,97,95,5,102,127,6,120,104,27,121,
	                124,25,112,122,23,93,106,18,119,96,23,116,85,34,75,97,43,92,
	                77,46,67,108,35,65,71,36,69,86,57,90,118,58,92,114,63,94,113,
	                48,83,98,53,84,68,54,168,146,203,168,133,204,173,130,193,162,
	                162,194,164,173,199,164,132,216,185,162,221,189,175,222,178,
	                177,30,84,91,81,26,66,103,109,38,110,103,105,102,125,101,115,
	                110,102,113,106,98,96,119,125,122,116,110,117,108,120,117,103,
	                121,119,112,241,140,155,137,233,227,138,239,250,143,236,204,
	                132,207,229,131,252,214,134,251,212,155,249,255,82,77,79,74,
	                144,241,250,149,245,253,68,120,115,171,200,240,172,205,234,
	                161,194,231,162,199,222,167,197,216,184,218,234,189,220,239,
	                190,209,219,179,210,255,180,214,236,73,40,32,74,47,1,75,2,38,
	                70,59,19,69,38,11,70,58,58,149,141,139,92,61,54,81,49,57,133,
	                131,84,53,11,105,10,47,106,15,40,111,12,27,96,0,3,101,5,40,
	                102,25,40,123,26,0,122,28,57,113,18,62,118,57,19,113,14,88,8,
	                105,70,13,111,109,221,6,88,69,5,94,109,7,100,93,24,121,96,29,
	                127,126,21,71,87,19,112,88,16,91,113,47,80,122,42,79,96,47,77,
	                67,238,242,244,243,36,69,78,57,89,81,235,235,234,63,92,108,48,
	                81,118,53,86,115,54,171,178,203,169,172,200,155,188,193,162,
	                142,198,137,163,193,190,136,216,185,150,221,191,189,16,0,6,5,
	                210,183,188,215,183,131,57,61,60,237,142,178,238,131,164,227,
	                128,161,228,133,156,249,155,154,240,131,141,255,156,188,244,
	                191,149,243,140,166,246,235,196,139,233,239,66,94,88,87,128,
	                225,234,133,229,237,87,79,78,155,248,192,156,253,218,145,242,
	                215,146,247,238,151,245,200,174,245,224,171,245,234,174,195,
	                237,167,238,194,162,223,247,185,218,247,186,222,222,113,108,
	                177,210,219,178,212,222,101,182,43,21,75,40,9,76,45,10,65,34,
	                57,66,38,37,76,25,39,94,2,31,93,62,18,90,29,55,85,42,4,84,53,
	                26,105,11,9,164,191,108,13,6,97,1,9,176,101,6,58,102,27,60,
	                123,24,57,124,29,4,113,19,18};
	                // Unmasks each byte by XOR with its own position and with 170; the cast keeps
	                // only the low 8 bits, so the mask for position i is (i ^ 170) & 0xFF and
	                // positions 256 apart share a mask. XOR undoes itself, so running this loop a
	                // second time would restore the masked bytes, which is why it sits in the
	                // static constructor that runs once.
	                for (int i = 0; i < EncodedData.Length; i++    )  EncodedData[i] =  
                	(Byte) (EncodedData[i] ^ i ^ 170);
        }
        /// <summary>
        /// Returns the cached string if present; otherwise decodes bytes 0 to 41 and caches them,
        /// so only the first call pays the decoding cost.
        /// </summary>
        public static String GetString0()
        {
            return CachedStrings[0] ?? Decode(0, 0, 42);
        }
        /// <summary>
        /// Reads length bytes from offset as UTF-8, so length counts bytes, not characters, and a
        /// slice holding multi-byte characters yields a shorter string. The result is written into
        /// its slot before returning, which makes later getter calls hit the cache. Two threads
        /// calling the same getter for the first time may both decode, and each then writes an
        /// equal string.
        /// </summary>
        private static String Decode(int index, int offset, int length)
        {
            String text = System.Text.Encoding.UTF8.GetString(EncodedData, offset, length);
            
            CachedStrings[index] = text;
            return text;
        }
        /// <summary>
        /// Starts at byte 42, right where GetString0's 42-byte slice ends; each following getter's
        /// offset is the previous offset plus the previous length.
        /// </summary>
        public static String GetString1()
        {
            return CachedStrings[1] ?? Decode(1, 42, 10);
        }
        public static String GetString2()
        {
            return CachedStrings[2] ?? Decode(2, 52, 41);
        }
        public static String GetString3()
        {
            return CachedStrings[3] ?? Decode(3, 93, 9);
        }
        public static String GetString4()
        {
            return CachedStrings[4] ?? Decode(4, 102, 30);
        }
        public static String GetString5()
        {
            return CachedStrings[5] ?? Decode(5, 132, 3);
        }
        public static String GetString6()
        {
            return CachedStrings[6] ?? Decode(6, 135, 52);
        }
        public static String GetString7()
        {
            return CachedStrings[7] ?? Decode(7, 187, 52);
        }
        public static String GetString8()
        {
            return CachedStrings[8] ?? Decode(8, 239, 69);
        }
        public static String GetString9()
        {
            return CachedStrings[9] ?? Decode(9, 308, 6);
        }
        public static String GetString10()
        {
            return CachedStrings[10] ?? Decode(10, 314, 12);
        }
        public static String GetString11()
        {
            return CachedStrings[11] ?? Decode(11, 326, 18);
        }
        public static String GetString12()
        {
            return CachedStrings[12] ?? Decode(12, 344, 12);
        }
        public static String GetString13()
        {
            return CachedStrings[13] ?? Decode(13, 356, 6);
        }
        public static String GetString14()
        {
            return CachedStrings[14] ?? Decode(14, 362, 10);
        }
        public static String GetString15()
        {
            return CachedStrings[15] ?? Decode(15, 372, 15);
        }
        public static String GetString16()
        {
            // The longest slice, 99 bytes from offset 387, ending at byte 486 where GetString17
            // begins.
            return CachedStrings[16] ?? Decode(16, 387, 99);
        }
        public static String GetString17()
        {
            return CachedStrings[17] ?? Decode(17, 486, 69);
        }
        public static String GetString18()
        {
            return CachedStrings[18] ?? Decode(18, 555, 42);
        }
        public static String GetString19()
        {
            return CachedStrings[19] ?? Decode(19, 597, 69);
        }
        public static String GetString20()
        {
            return CachedStrings[20] ?? Decode(20, 666, 4);
        }
        public static String GetString21()
        {
            return CachedStrings[21] ?? Decode(21, 670, 4);
        }
        public static String GetString22()
        {
            // A one-byte slice, so it yields one character only if that byte is single-byte UTF-8
            // on its own.
            return CachedStrings[22] ?? Decode(22, 674, 1);
        }
        public static String GetString23()
        {
            return CachedStrings[23] ?? Decode(23, 675, 3);
        }
        public static String GetString24()
        {
            return CachedStrings[24] ?? Decode(24, 678, 3);
        }
        public static String GetString25()
        {
            return CachedStrings[25] ?? Decode(25, 681, 3);
        }
        public static String GetString26()
        {
            return CachedStrings[26] ?? Decode(26, 684, 3);
        }
        public static String GetString27()
        {
            return CachedStrings[27] ?? Decode(27, 687, 3);
        }
        public static String GetString28()
        {
            return CachedStrings[28] ?? Decode(28, 690, 3);
        }
        public static String GetString29()
        {
            return CachedStrings[29] ?? Decode(29, 693, 4);
        }
        public static String GetString30()
        {
            return CachedStrings[30] ?? Decode(30, 697, 4);
        }
        public static String GetString31()
        {
            return CachedStrings[31] ?? Decode(31, 701, 52);
        }
        public static String GetString32()
        {
            return CachedStrings[32] ?? Decode(32, 753, 59);
        }
        public static String GetString33()
        {
            return CachedStrings[33] ?? Decode(33, 812, 43);
        }
        public static String GetString34()
        {
            return CachedStrings[34] ?? Decode(34, 855, 46);
        }
        public static String GetString35()
        {
            return CachedStrings[35] ?? Decode(35, 901, 46);
        }
        public static String GetString36()
        {
            return CachedStrings[36] ?? Decode(36, 947, 46);
        }
        public static String GetString37()
        {
            return CachedStrings[37] ?? Decode(37, 993, 45);
        }
        public static String GetString38()
        {
            // The last slice, bytes 1038 to 1082, so the block must hold at least 1083 bytes or
            // GetString throws ArgumentOutOfRangeException when this getter is first called.
            return CachedStrings[38] ?? Decode(38, 1038, 45);
        }
    }
}
