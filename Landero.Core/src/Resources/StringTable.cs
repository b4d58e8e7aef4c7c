/*
 * Serves numbered text entries from one shared UTF-8 byte block, decoding each entry only when it
 * is first asked for and keeping the result for reuse. Each public GetStringN accessor hard-codes
 * its entry number, byte offset and byte length. It checks slot N of CachedStrings and, on a miss,
 * calls DecodeString. DecodeString slices EncodedData, stores the decoded string in slot N and
 * returns it. When EncodedData is null, DecodeString passes the entry number to Lost instead and
 * stores nothing itself. The accessors share only the two static arrays and can be called in any
 * order, since each reads its own fixed byte range.
 */
namespace Resources {
    using System.Runtime.InteropServices;
    using System.Text;
    [StructLayout (LayoutKind.Auto, CharSet=CharSet.Auto)]
    internal partial class StringTable {
        /// <summary>
        /// Shared UTF-8 block holding every entry back to back, with no separators. Nothing in this
        /// project assigns it: while it is null, DecodeString yields the marker of the entry (see
        /// Lost in StringTable.Lost.cs).
        /// </summary>
        internal static byte[] EncodedData;
        /// <summary>
        /// One slot per entry, indexed the same way as the GetStringN accessors. A null slot means
        /// "not decoded yet". Nothing here ever clears a slot, so once decoded, an entry keeps its
        /// first decoded value for the life of the process. It has one slot for every entry number
        /// that an accessor uses.
        /// </summary>
        internal static string[] CachedStrings = new string[1222];
        /// <summary>
        /// Decodes bytes [offset, offset + length) of EncodedData as UTF-8 and stores the result in
        /// slot index. The caller passes all three numbers, so nothing here checks that they belong
        /// together. A wrong offset or length silently returns a different entry's text, or text
        /// cut across entries, and caches it under that index. An index outside CachedStrings
        /// throws only after the decode has run.
        /// </summary>
        static string DecodeString (int index, int offset, int length) {
            // The null test runs before any slicing, so a missing block never reaches
            // Encoding.UTF8.GetString, which throws ArgumentNullException for a null array. On
            // this path the offset and length go unused, so an accessor with wrong numbers shows
            // no sign of it until EncodedData is set.
            if (EncodedData == null) {
                // Returning here skips the CachedStrings write further down, so DecodeString
                // leaves slot index unchanged on this path and passes on whatever Lost returns.
                // The index is not bounds-checked here either, so an index beyond the 1222 slots
                // reaches Lost as it is.
                return Lost (index);
            }
            // Length counts bytes, not characters. An entry whose characters need several UTF-8
            // bytes yields a string shorter than its length argument. Encoding.UTF8 replaces
            // malformed byte sequences with U+FFFD instead of throwing, so a misplaced offset
            // shows up as garbled text rather than an exception.
            string value = Encoding.UTF8.GetString (EncodedData, offset, length);
            // The value is written before it is returned, so only the first call for an index pays
            // for decoding. The cache check in the callers is a plain null test with no lock. Two
            // threads asking for the same entry at the same time may both decode it. Each then
            // writes a string built from the same bytes, and the later write replaces the earlier
            // one.
            CachedStrings [index]=value;
            // Control gets here only after both the decode and the slot write have succeeded. If
            // GetString throws ArgumentOutOfRangeException, for example because EncodedData is
            // shorter than offset + length, the slot is never written. Each later call for that
            // index then decodes again and throws again. The string handed back is the same
            // reference now held in the slot. Since .NET strings are immutable, no caller can
            // alter the cached text through it.
            return value;
        }
        /// <summary>
        /// Entries 0 through 5 take 2 + 1 + 6 + 3 + 1 + 2 = 15 bytes, which is why entry 6 starts
        /// at 15. To check any accessor, add its offset and length and compare the sum with the
        /// next accessor's offset. The zero-length entry 77 passes this test too, since 658 + 0 =
        /// 658.
        /// </summary>
        public static string GetString0 () {
            // The offsets chain: each entry starts where the previous one ends. Entry 0 covers
            // bytes 0 to 1 (offset 0, length 2), so entry 1 starts at 0 + 2 = 2, and entry 2
            // starts at 2 + 1 = 3. Inserting, removing or resizing an entry means shifting the
            // offset of every later entry by the same byte count.
            return CachedStrings [0]??DecodeString (0,0,2);
        }
        /// <summary>
        /// A one-byte entry such as this decodes to a single character when that byte is below
        /// 0x80. A lone byte of 0x80 or above is not a complete UTF-8 sequence, so Encoding.UTF8
        /// turns it into U+FFFD rather than failing.
        /// </summary>
        public static string GetString1 () {
            // Every accessor follows the same pattern: it returns the cached slot if set,
            // otherwise it decodes and fills it. The first argument to DecodeString must equal the
            // N in the method name, or two accessors would overwrite each other's slot.
            return CachedStrings [1]??DecodeString (1,2,1);
        }
        /// <summary>
        /// Entry 2 starts at 3, just past the 2 + 1 bytes of entries 0 and 1, and its 6 bytes cover
        /// 3 through 8, so entry 3 starts at 9.
        /// </summary>
        public static string GetString2 () {
            return CachedStrings [2]??DecodeString (2,3,6);
        }
        public static string GetString3 () {
            return CachedStrings [3]??DecodeString (3,9,3);
        }
        public static string GetString4 () {
            return CachedStrings [4]??DecodeString (4,12,1);
        }
        public static string GetString5 () {
            return CachedStrings [5]??DecodeString (5,13,2);
        }
        public static string GetString6 () {
            return CachedStrings [6]??DecodeString (6,15,6);
        }
        public static string GetString7 () {
            return CachedStrings [7]??DecodeString (7,21,6);
        }
        public static string GetString8 () {
            return CachedStrings [8]??DecodeString (8,27,6);
        }
        public static string GetString9 () {
            return CachedStrings [9]??DecodeString (9,33,6);
        }
        /// <summary>
        /// Entries 10, 11 and 12 are 9 bytes each and sit back to back at 39, 48 and 57. The third
        /// ends at 65, so entry 13 starts at 66.
        /// </summary>
        public static string GetString10 () {
            return CachedStrings [10]??DecodeString (10,39,9);
        }
        public static string GetString11 () {
            return CachedStrings [11]??DecodeString (11,48,9);
        }
        public static string GetString12 () {
            return CachedStrings [12]??DecodeString (12,57,9);
        }
        /// <summary>
        /// Entry 13 is the first 12-byte entry: 66 + 12 = 78, the offset of entry 14. Because
        /// lengths count bytes, two entries of equal length can still decode to strings with
        /// different character counts.
        /// </summary>
        public static string GetString13 () {
            return CachedStrings [13]??DecodeString (13,66,12);
        }
        public static string GetString14 () {
            return CachedStrings [14]??DecodeString (14,78,9);
        }
        public static string GetString15 () {
            return CachedStrings [15]??DecodeString (15,87,9);
        }
        public static string GetString16 () {
            return CachedStrings [16]??DecodeString (16,96,9);
        }
        public static string GetString17 () {
            return CachedStrings [17]??DecodeString (17,105,12);
        }
        public static string GetString18 () {
            return CachedStrings [18]??DecodeString (18,117,12);
        }
        public static string GetString19 () {
            return CachedStrings [19]??DecodeString (19,129,12);
        }
        /// <summary>
        /// Entry 20 runs 24 bytes from 141, so entry 21 starts at 165. Entries 17 to 19 before it
        /// are 12 bytes each, at 105, 117 and 129, which is how the offset reaches 141.
        /// </summary>
        public static string GetString20 () {
            return CachedStrings [20]??DecodeString (20,141,24);
        }
        public static string GetString21 () {
            return CachedStrings [21]??DecodeString (21,165,3);
        }
        public static string GetString22 () {
            return CachedStrings [22]??DecodeString (22,168,3);
        }
        public static string GetString23 () {
            return CachedStrings [23]??DecodeString (23,171,3);
        }
        public static string GetString24 () {
            return CachedStrings [24]??DecodeString (24,174,6);
        }
        public static string GetString25 () {
            return CachedStrings [25]??DecodeString (25,180,6);
        }
        /// <summary>
        /// Entry 26 is 15 bytes, from 186 to 200. Entry 27 then adds 12 bytes and entries 28 and 29
        /// add 15 each, bringing entry 30 to 201 + 12 + 15 + 15 = 243.
        /// </summary>
        public static string GetString26 () {
            return CachedStrings [26]??DecodeString (26,186,15);
        }
        public static string GetString27 () {
            return CachedStrings [27]??DecodeString (27,201,12);
        }
        public static string GetString28 () {
            return CachedStrings [28]??DecodeString (28,213,15);
        }
        public static string GetString29 () {
            return CachedStrings [29]??DecodeString (29,228,15);
        }
        public static string GetString30 () {
            return CachedStrings [30]??DecodeString (30,243,9);
        }
        public static string GetString31 () {
            return CachedStrings [31]??DecodeString (31,252,6);
        }
        public static string GetString32 () {
            return CachedStrings [32]??DecodeString (32,258,6);
        }
        public static string GetString33 () {
            return CachedStrings [33]??DecodeString (33,264,6);
        }
        public static string GetString34 () {
            return CachedStrings [34]??DecodeString (34,270,3);
        }
        public static string GetString35 () {
            return CachedStrings [35]??DecodeString (35,273,3);
        }
        public static string GetString36 () {
            return CachedStrings [36]??DecodeString (36,276,6);
        }
        public static string GetString37 () {
            return CachedStrings [37]??DecodeString (37,282,9);
        }
        public static string GetString38 () {
            return CachedStrings [38]??DecodeString (38,291,12);
        }
        public static string GetString39 () {
            return CachedStrings [39]??DecodeString (39,303,6);
        }
        public static string GetString40 () {
            return CachedStrings [40]??DecodeString (40,309,6);
        }
        public static string GetString41 () {
            return CachedStrings [41]??DecodeString (41,315,9);
        }
        public static string GetString42 () {
            return CachedStrings [42]??DecodeString (42,324,6);
        }
        public static string GetString43 () {
            return CachedStrings [43]??DecodeString (43,330,9);
        }
        public static string GetString44 () {
            return CachedStrings [44]??DecodeString (44,339,6);
        }
        public static string GetString45 () {
            return CachedStrings [45]??DecodeString (45,345,3);
        }
        /// <summary>
        /// Entry 46 is 2 bytes between two 3-byte neighbours. Entry 45 ends at 347, entry 46 covers
        /// 348 and 349, and entry 47 starts at 350.
        /// </summary>
        public static string GetString46 () {
            return CachedStrings [46]??DecodeString (46,348,2);
        }
        public static string GetString47 () {
            return CachedStrings [47]??DecodeString (47,350,3);
        }
        public static string GetString48 () {
            return CachedStrings [48]??DecodeString (48,353,3);
        }
        public static string GetString49 () {
            return CachedStrings [49]??DecodeString (49,356,6);
        }
        public static string GetString50 () {
            return CachedStrings [50]??DecodeString (50,362,6);
        }
        public static string GetString51 () {
            return CachedStrings [51]??DecodeString (51,368,3);
        }
        public static string GetString52 () {
            return CachedStrings [52]??DecodeString (52,371,3);
        }
        public static string GetString53 () {
            return CachedStrings [53]??DecodeString (53,374,12);
        }
        public static string GetString54 () {
            return CachedStrings [54]??DecodeString (54,386,15);
        }
        public static string GetString55 () {
            return CachedStrings [55]??DecodeString (55,401,15);
        }
        public static string GetString56 () {
            return CachedStrings [56]??DecodeString (56,416,12);
        }
        public static string GetString57 () {
            return CachedStrings [57]??DecodeString (57,428,15);
        }
        /// <summary>
        /// Entry 58 is 18 bytes, 443 + 18 = 461, and the 3-byte entry 59 follows. Entries 60 and 61
        /// then take 21 bytes each from 464, ending at 505, so entry 62 starts at 506.
        /// </summary>
        public static string GetString58 () {
            return CachedStrings [58]??DecodeString (58,443,18);
        }
        public static string GetString59 () {
            return CachedStrings [59]??DecodeString (59,461,3);
        }
        public static string GetString60 () {
            return CachedStrings [60]??DecodeString (60,464,21);
        }
        public static string GetString61 () {
            return CachedStrings [61]??DecodeString (61,485,21);
        }
        public static string GetString62 () {
            return CachedStrings [62]??DecodeString (62,506,12);
        }
        public static string GetString63 () {
            return CachedStrings [63]??DecodeString (63,518,15);
        }
        public static string GetString64 () {
            return CachedStrings [64]??DecodeString (64,533,6);
        }
        public static string GetString65 () {
            return CachedStrings [65]??DecodeString (65,539,9);
        }
        /// <summary>
        /// Entry 66 spans 19 bytes, 548 + 19 = 567, and entry 67 then spans 13, so entry 68 starts
        /// at 580. Changing entry 66's length shifts every offset from entry 67 on; changing entry
        /// 67's length shifts them from entry 68 on.
        /// </summary>
        public static string GetString66 () {
            return CachedStrings [66]??DecodeString (66,548,19);
        }
        public static string GetString67 () {
            return CachedStrings [67]??DecodeString (67,567,13);
        }
        /// <summary>
        /// Entries 68 and 69 are single bytes at 580 and 581, so entry 70 starts at 582. A one-byte
        /// entry still gets its own cache slot and is decoded only once, just like the longer ones.
        /// </summary>
        public static string GetString68 () {
            return CachedStrings [68]??DecodeString (68,580,1);
        }
        public static string GetString69 () {
            return CachedStrings [69]??DecodeString (69,581,1);
        }
        public static string GetString70 () {
            return CachedStrings [70]??DecodeString (70,582,15);
        }
        public static string GetString71 () {
            return CachedStrings [71]??DecodeString (71,597,12);
        }
        public static string GetString72 () {
            return CachedStrings [72]??DecodeString (72,609,15);
        }
        public static string GetString73 () {
            return CachedStrings [73]??DecodeString (73,624,12);
        }
        public static string GetString74 () {
            return CachedStrings [74]??DecodeString (74,636,12);
        }
        public static string GetString75 () {
            return CachedStrings [75]??DecodeString (75,648,9);
        }
        /// <summary>
        /// Entry 76 is the single byte at 657, which puts the next offset at 658. Entries 77 and 78
        /// share that offset, since entry 77 contributes no bytes.
        /// </summary>
        public static string GetString76 () {
            return CachedStrings [76]??DecodeString (76,657,1);
        }
        public static string GetString77 () {
            // Entry 77 has length zero. It decodes no bytes and shares offset 658 with entry 78.
            // Its cached value is not null, so the decode runs once, like every other entry.
            return CachedStrings [77]??DecodeString (77,658,0);
        }
        public static string GetString78 () {
            // Entry 78 starts at 658, the same offset as the empty entry 77, and runs 39 bytes, so
            // entry 79 begins at 697.
            return CachedStrings [78]??DecodeString (78,658,39);
        }
        public static string GetString79 () {
            return CachedStrings [79]??DecodeString (79,697,1);
        }
        public static string GetString80 () {
            return CachedStrings [80]??DecodeString (80,698,1);
        }
        public static string GetString81 () {
            return CachedStrings [81]??DecodeString (81,699,24);
        }
        /// <summary>
        /// Entry 82 takes 36 bytes from 723 and ends at 758. Entry 83 is then one byte at 759, and
        /// entry 84 starts at 760.
        /// </summary>
        public static string GetString82 () {
            return CachedStrings [82]??DecodeString (82,723,36);
        }
        public static string GetString83 () {
            return CachedStrings [83]??DecodeString (83,759,1);
        }
        /// <summary>
        /// Entry 84 is 11 bytes, 760 + 11 = 771. Entry 85 adds 6 more, bringing the 8-byte run that
        /// starts with entry 86 to offset 777.
        /// </summary>
        public static string GetString84 () {
            return CachedStrings [84]??DecodeString (84,760,11);
        }
        public static string GetString85 () {
            return CachedStrings [85]??DecodeString (85,771,6);
        }
        /// <summary>
        /// Entries 86 through 115 are all 8 bytes, so entry n starts at 777 + 8 × (n − 86). For
        /// entry 100 that gives 777 + 112 = 889, which matches GetString100, and the run ends at
        /// 1009 + 8 = 1017.
        /// </summary>
        public static string GetString86 () {
            return CachedStrings [86]??DecodeString (86,777,8);
        }
        public static string GetString87 () {
            return CachedStrings [87]??DecodeString (87,785,8);
        }
        public static string GetString88 () {
            return CachedStrings [88]??DecodeString (88,793,8);
        }
        public static string GetString89 () {
            return CachedStrings [89]??DecodeString (89,801,8);
        }
        public static string GetString90 () {
            return CachedStrings [90]??DecodeString (90,809,8);
        }
        public static string GetString91 () {
            return CachedStrings [91]??DecodeString (91,817,8);
        }
        public static string GetString92 () {
            return CachedStrings [92]??DecodeString (92,825,8);
        }
        public static string GetString93 () {
            return CachedStrings [93]??DecodeString (93,833,8);
        }
        public static string GetString94 () {
            return CachedStrings [94]??DecodeString (94,841,8);
        }
        public static string GetString95 () {
            return CachedStrings [95]??DecodeString (95,849,8);
        }
        public static string GetString96 () {
            return CachedStrings [96]??DecodeString (96,857,8);
        }
        public static string GetString97 () {
            return CachedStrings [97]??DecodeString (97,865,8);
        }
        public static string GetString98 () {
            return CachedStrings [98]??DecodeString (98,873,8);
        }
        public static string GetString99 () {
            return CachedStrings [99]??DecodeString (99,881,8);
        }
        public static string GetString100 () {
            return CachedStrings [100]??DecodeString (100,889,8);
        }
        public static string GetString101 () {
            return CachedStrings [101]??DecodeString (101,897,8);
        }
        public static string GetString102 () {
            return CachedStrings [102]??DecodeString (102,905,8);
        }
        public static string GetString103 () {
            return CachedStrings [103]??DecodeString (103,913,8);
        }
        public static string GetString104 () {
            return CachedStrings [104]??DecodeString (104,921,8);
        }
        public static string GetString105 () {
            return CachedStrings [105]??DecodeString (105,929,8);
        }
        public static string GetString106 () {
            return CachedStrings [106]??DecodeString (106,937,8);
        }
        public static string GetString107 () {
            return CachedStrings [107]??DecodeString (107,945,8);
        }
        public static string GetString108 () {
            return CachedStrings [108]??DecodeString (108,953,8);
        }
        public static string GetString109 () {
            return CachedStrings [109]??DecodeString (109,961,8);
        }
        public static string GetString110 () {
            return CachedStrings [110]??DecodeString (110,969,8);
        }
        public static string GetString111 () {
            return CachedStrings [111]??DecodeString (111,977,8);
        }
        public static string GetString112 () {
            return CachedStrings [112]??DecodeString (112,985,8);
        }
        public static string GetString113 () {
            return CachedStrings [113]??DecodeString (113,993,8);
        }
        public static string GetString114 () {
            return CachedStrings [114]??DecodeString (114,1001,8);
        }
        public static string GetString115 () {
            return CachedStrings [115]??DecodeString (115,1009,8);
        }
        /// <summary>
        /// Entry 116 breaks the 8-byte pattern with 6 bytes, from 1017 to 1022, so entry 117 starts
        /// at 1023 rather than 1025. Carrying the 8-byte step across this entry would shift every
        /// later offset by two bytes.
        /// </summary>
        public static string GetString116 () {
            return CachedStrings [116]??DecodeString (116,1017,6);
        }
        public static string GetString117 () {
            return CachedStrings [117]??DecodeString (117,1023,8);
        }
        public static string GetString118 () {
            return CachedStrings [118]??DecodeString (118,1031,8);
        }
        /// <summary>
        /// Entry 119 is another 6-byte entry, 1039 + 6 = 1045. Entries 117 and 118 before it are 8
        /// bytes each, at 1023 and 1031.
        /// </summary>
        public static string GetString119 () {
            return CachedStrings [119]??DecodeString (119,1039,6);
        }
        /// <summary>
        /// Entries 120 through 130 are 8 bytes each, so entry n starts at 1045 + 8 × (n − 120).
        /// Entry 130 lands at 1045 + 80 = 1125, and the run ends at 1133.
        /// </summary>
        public static string GetString120 () {
            return CachedStrings [120]??DecodeString (120,1045,8);
        }
        public static string GetString121 () {
            return CachedStrings [121]??DecodeString (121,1053,8);
        }
        public static string GetString122 () {
            return CachedStrings [122]??DecodeString (122,1061,8);
        }
        public static string GetString123 () {
            return CachedStrings [123]??DecodeString (123,1069,8);
        }
        public static string GetString124 () {
            return CachedStrings [124]??DecodeString (124,1077,8);
        }
        public static string GetString125 () {
            return CachedStrings [125]??DecodeString (125,1085,8);
        }
        public static string GetString126 () {
            return CachedStrings [126]??DecodeString (126,1093,8);
        }
        public static string GetString127 () {
            return CachedStrings [127]??DecodeString (127,1101,8);
        }
        public static string GetString128 () {
            return CachedStrings [128]??DecodeString (128,1109,8);
        }
        public static string GetString129 () {
            return CachedStrings [129]??DecodeString (129,1117,8);
        }
        public static string GetString130 () {
            return CachedStrings [130]??DecodeString (130,1125,8);
        }
        /// <summary>
        /// Entries 131 and 132 are 6 bytes each, at 1133 and 1139, so entry 133 starts at 1145.
        /// </summary>
        public static string GetString131 () {
            return CachedStrings [131]??DecodeString (131,1133,6);
        }
        public static string GetString132 () {
            return CachedStrings [132]??DecodeString (132,1139,6);
        }
        /// <summary>
        /// Entries 133 through 139 return to 8 bytes, so entry 139 sits at 1145 + 8 × 6 = 1193. Its
        /// end gives entry 140 its offset of 1201.
        /// </summary>
        public static string GetString133 () {
            return CachedStrings [133]??DecodeString (133,1145,8);
        }
        public static string GetString134 () {
            return CachedStrings [134]??DecodeString (134,1153,8);
        }
        public static string GetString135 () {
            return CachedStrings [135]??DecodeString (135,1161,8);
        }
        public static string GetString136 () {
            return CachedStrings [136]??DecodeString (136,1169,8);
        }
        public static string GetString137 () {
            return CachedStrings [137]??DecodeString (137,1177,8);
        }
        public static string GetString138 () {
            return CachedStrings [138]??DecodeString (138,1185,8);
        }
        public static string GetString139 () {
            return CachedStrings [139]??DecodeString (139,1193,8);
        }
        /// <summary>
        /// Entry 140 covers 21 bytes, 1201 + 21 = 1222, which is where the 83-byte entry 141
        /// starts.
        /// </summary>
        public static string GetString140 () {
            return CachedStrings [140]??DecodeString (140,1201,21);
        }
        public static string GetString141 () {
            // Entry 141 spans 83 bytes, from 1222 to 1304, so entry 142 starts at 1222 + 83 =
            // 1305.
            return CachedStrings [141]??DecodeString (141,1222,83);
        }
        public static string GetString142 () {
            return CachedStrings [142]??DecodeString (142,1305,1);
        }
        public static string GetString143 () {
            return CachedStrings [143]??DecodeString (143,1306,3);
        }
        public static string GetString144 () {
            return CachedStrings [144]??DecodeString (144,1309,3);
        }
        public static string GetString145 () {
            return CachedStrings [145]??DecodeString (145,1312,3);
        }
        public static string GetString146 () {
            return CachedStrings [146]??DecodeString (146,1315,6);
        }
        public static string GetString147 () {
            return CachedStrings [147]??DecodeString (147,1321,6);
        }
        public static string GetString148 () {
            return CachedStrings [148]??DecodeString (148,1327,9);
        }
        public static string GetString149 () {
            return CachedStrings [149]??DecodeString (149,1336,9);
        }
        public static string GetString150 () {
            return CachedStrings [150]??DecodeString (150,1345,9);
        }
        public static string GetString151 () {
            return CachedStrings [151]??DecodeString (151,1354,3);
        }
        public static string GetString152 () {
            return CachedStrings [152]??DecodeString (152,1357,6);
        }
        public static string GetString153 () {
            return CachedStrings [153]??DecodeString (153,1363,9);
        }
        public static string GetString154 () {
            return CachedStrings [154]??DecodeString (154,1372,12);
        }
        /// <summary>
        /// Entries 155 and 156 are 4 bytes each, at 1384 and 1388, so entry 157 starts at 1392.
        /// </summary>
        public static string GetString155 () {
            return CachedStrings [155]??DecodeString (155,1384,4);
        }
        public static string GetString156 () {
            return CachedStrings [156]??DecodeString (156,1388,4);
        }
        public static string GetString157 () {
            return CachedStrings [157]??DecodeString (157,1392,6);
        }
        public static string GetString158 () {
            return CachedStrings [158]??DecodeString (158,1398,9);
        }
        public static string GetString159 () {
            return CachedStrings [159]??DecodeString (159,1407,6);
        }
        public static string GetString160 () {
            return CachedStrings [160]??DecodeString (160,1413,6);
        }
        public static string GetString161 () {
            return CachedStrings [161]??DecodeString (161,1419,6);
        }
        /// <summary>
        /// Entry 162 is 60 bytes, 1425 + 60 = 1485. Entries 167, 319 and 375 are also 60 bytes, but
        /// each accessor reads its own offset, so equal lengths never make entries interchangeable.
        /// </summary>
        public static string GetString162 () {
            return CachedStrings [162]??DecodeString (162,1425,60);
        }
        public static string GetString163 () {
            return CachedStrings [163]??DecodeString (163,1485,6);
        }
        public static string GetString164 () {
            return CachedStrings [164]??DecodeString (164,1491,15);
        }
        public static string GetString165 () {
            // Entries 165 and 166 are both 174 bytes long and sit next to each other: 1506 + 174 =
            // 1680, and 1680 + 174 = 1854.
            return CachedStrings [165]??DecodeString (165,1506,174);
        }
        public static string GetString166 () {
            return CachedStrings [166]??DecodeString (166,1680,174);
        }
        /// <summary>
        /// Entry 167 follows the two 174-byte entries and starts at 1854. It takes 60 bytes, so
        /// entry 168 starts at 1914.
        /// </summary>
        public static string GetString167 () {
            return CachedStrings [167]??DecodeString (167,1854,60);
        }
        public static string GetString168 () {
            return CachedStrings [168]??DecodeString (168,1914,9);
        }
        public static string GetString169 () {
            return CachedStrings [169]??DecodeString (169,1923,9);
        }
        public static string GetString170 () {
            return CachedStrings [170]??DecodeString (170,1932,15);
        }
        public static string GetString171 () {
            return CachedStrings [171]??DecodeString (171,1947,49);
        }
        /// <summary>
        /// Entry 172 spans 123 bytes from 1996 and ends at 2118, so entry 173 starts at 2119. A
        /// long entry costs more to decode, but only on its first request, since the result then
        /// stays in slot 172.
        /// </summary>
        public static string GetString172 () {
            return CachedStrings [172]??DecodeString (172,1996,123);
        }
        public static string GetString173 () {
            return CachedStrings [173]??DecodeString (173,2119,9);
        }
        /// <summary>
        /// Entry 174 is 7 bytes, 2128 + 7 = 2135. It is followed by the 72-byte entry 175, which
        /// ends at 2206.
        /// </summary>
        public static string GetString174 () {
            return CachedStrings [174]??DecodeString (174,2128,7);
        }
        public static string GetString175 () {
            return CachedStrings [175]??DecodeString (175,2135,72);
        }
        public static string GetString176 () {
            return CachedStrings [176]??DecodeString (176,2207,57);
        }
        public static string GetString177 () {
            return CachedStrings [177]??DecodeString (177,2264,9);
        }
        public static string GetString178 () {
            return CachedStrings [178]??DecodeString (178,2273,1);
        }
        /// <summary>
        /// Entry 179 is 5 bytes, 2274 + 5 = 2279. It follows the one-byte entry 178 at 2273.
        /// </summary>
        public static string GetString179 () {
            return CachedStrings [179]??DecodeString (179,2274,5);
        }
        public static string GetString180 () {
            return CachedStrings [180]??DecodeString (180,2279,6);
        }
        public static string GetString181 () {
            return CachedStrings [181]??DecodeString (181,2285,9);
        }
        public static string GetString182 () {
            return CachedStrings [182]??DecodeString (182,2294,15);
        }
        public static string GetString183 () {
            return CachedStrings [183]??DecodeString (183,2309,27);
        }
        /// <summary>
        /// Entry 184 is 28 bytes from 2336, one more than the 27-byte entry 183 before it, so entry
        /// 185 starts at 2336 + 28 = 2364.
        /// </summary>
        public static string GetString184 () {
            return CachedStrings [184]??DecodeString (184,2336,28);
        }
        public static string GetString185 () {
            return CachedStrings [185]??DecodeString (185,2364,12);
        }
        /// <summary>
        /// Entries 186 through 190 are 7 bytes each, at 2376, 2383, 2390, 2397 and 2404. The run
        /// ends at 2411, where the one-byte entry 191 sits.
        /// </summary>
        public static string GetString186 () {
            return CachedStrings [186]??DecodeString (186,2376,7);
        }
        public static string GetString187 () {
            return CachedStrings [187]??DecodeString (187,2383,7);
        }
        public static string GetString188 () {
            return CachedStrings [188]??DecodeString (188,2390,7);
        }
        public static string GetString189 () {
            return CachedStrings [189]??DecodeString (189,2397,7);
        }
        public static string GetString190 () {
            return CachedStrings [190]??DecodeString (190,2404,7);
        }
        /// <summary>
        /// Entry 191 occupies only byte 2411, so entry 192 starts at 2412 and its 29 bytes carry on
        /// to 2440.
        /// </summary>
        public static string GetString191 () {
            return CachedStrings [191]??DecodeString (191,2411,1);
        }
        public static string GetString192 () {
            return CachedStrings [192]??DecodeString (192,2412,29);
        }
        /// <summary>
        /// Entry 193 is 10 bytes, 2441 + 10 = 2451. Entry 194 then adds 8, so entry 195 starts at
        /// 2459.
        /// </summary>
        public static string GetString193 () {
            return CachedStrings [193]??DecodeString (193,2441,10);
        }
        public static string GetString194 () {
            return CachedStrings [194]??DecodeString (194,2451,8);
        }
        public static string GetString195 () {
            return CachedStrings [195]??DecodeString (195,2459,9);
        }
        public static string GetString196 () {
            return CachedStrings [196]??DecodeString (196,2468,9);
        }
        /// <summary>
        /// Entries 197 through 201 are 6 bytes each, so entry 201 sits at 2477 + 6 × 4 = 2501. It
        /// ends at 2506, leaving entry 202 at 2507.
        /// </summary>
        public static string GetString197 () {
            return CachedStrings [197]??DecodeString (197,2477,6);
        }
        public static string GetString198 () {
            return CachedStrings [198]??DecodeString (198,2483,6);
        }
        public static string GetString199 () {
            return CachedStrings [199]??DecodeString (199,2489,6);
        }
        public static string GetString200 () {
            return CachedStrings [200]??DecodeString (200,2495,6);
        }
        public static string GetString201 () {
            return CachedStrings [201]??DecodeString (201,2501,6);
        }
        public static string GetString202 () {
            return CachedStrings [202]??DecodeString (202,2507,9);
        }
        public static string GetString203 () {
            return CachedStrings [203]??DecodeString (203,2516,12);
        }
        public static string GetString204 () {
            return CachedStrings [204]??DecodeString (204,2528,12);
        }
        public static string GetString205 () {
            return CachedStrings [205]??DecodeString (205,2540,6);
        }
        public static string GetString206 () {
            return CachedStrings [206]??DecodeString (206,2546,15);
        }
        public static string GetString207 () {
            return CachedStrings [207]??DecodeString (207,2561,6);
        }
        public static string GetString208 () {
            return CachedStrings [208]??DecodeString (208,2567,12);
        }
        public static string GetString209 () {
            return CachedStrings [209]??DecodeString (209,2579,6);
        }
        public static string GetString210 () {
            return CachedStrings [210]??DecodeString (210,2585,12);
        }
        public static string GetString211 () {
            return CachedStrings [211]??DecodeString (211,2597,3);
        }
        public static string GetString212 () {
            return CachedStrings [212]??DecodeString (212,2600,6);
        }
        public static string GetString213 () {
            return CachedStrings [213]??DecodeString (213,2606,12);
        }
        /// <summary>
        /// Entry 214 is 27 bytes, from 2618 to 2644, so entry 215 starts at 2645. Four 9-byte
        /// entries then follow through byte 2680.
        /// </summary>
        public static string GetString214 () {
            return CachedStrings [214]??DecodeString (214,2618,27);
        }
        public static string GetString215 () {
            return CachedStrings [215]??DecodeString (215,2645,9);
        }
        public static string GetString216 () {
            return CachedStrings [216]??DecodeString (216,2654,9);
        }
        public static string GetString217 () {
            return CachedStrings [217]??DecodeString (217,2663,9);
        }
        public static string GetString218 () {
            return CachedStrings [218]??DecodeString (218,2672,9);
        }
        public static string GetString219 () {
            return CachedStrings [219]??DecodeString (219,2681,12);
        }
        public static string GetString220 () {
            return CachedStrings [220]??DecodeString (220,2693,12);
        }
        /// <summary>
        /// Entries 221 through 225 are 6 bytes each, starting at 2705 and ending at 2705 + 30 =
        /// 2735, the offset of entry 226.
        /// </summary>
        public static string GetString221 () {
            return CachedStrings [221]??DecodeString (221,2705,6);
        }
        public static string GetString222 () {
            return CachedStrings [222]??DecodeString (222,2711,6);
        }
        public static string GetString223 () {
            return CachedStrings [223]??DecodeString (223,2717,6);
        }
        public static string GetString224 () {
            return CachedStrings [224]??DecodeString (224,2723,6);
        }
        public static string GetString225 () {
            return CachedStrings [225]??DecodeString (225,2729,6);
        }
        public static string GetString226 () {
            return CachedStrings [226]??DecodeString (226,2735,9);
        }
        public static string GetString227 () {
            return CachedStrings [227]??DecodeString (227,2744,15);
        }
        public static string GetString228 () {
            return CachedStrings [228]??DecodeString (228,2759,21);
        }
        public static string GetString229 () {
            return CachedStrings [229]??DecodeString (229,2780,9);
        }
        public static string GetString230 () {
            return CachedStrings [230]??DecodeString (230,2789,9);
        }
        public static string GetString231 () {
            return CachedStrings [231]??DecodeString (231,2798,9);
        }
        /// <summary>
        /// Entry 232 spans 18 bytes, 2807 + 18 = 2825. It comes after three 9-byte entries at 2780,
        /// 2789 and 2798.
        /// </summary>
        public static string GetString232 () {
            return CachedStrings [232]??DecodeString (232,2807,18);
        }
        public static string GetString233 () {
            return CachedStrings [233]??DecodeString (233,2825,15);
        }
        public static string GetString234 () {
            return CachedStrings [234]??DecodeString (234,2840,12);
        }
        public static string GetString235 () {
            return CachedStrings [235]??DecodeString (235,2852,9);
        }
        public static string GetString236 () {
            return CachedStrings [236]??DecodeString (236,2861,12);
        }
        public static string GetString237 () {
            return CachedStrings [237]??DecodeString (237,2873,12);
        }
        public static string GetString238 () {
            return CachedStrings [238]??DecodeString (238,2885,9);
        }
        public static string GetString239 () {
            return CachedStrings [239]??DecodeString (239,2894,12);
        }
        public static string GetString240 () {
            return CachedStrings [240]??DecodeString (240,2906,15);
        }
        public static string GetString241 () {
            return CachedStrings [241]??DecodeString (241,2921,6);
        }
        public static string GetString242 () {
            return CachedStrings [242]??DecodeString (242,2927,6);
        }
        public static string GetString243 () {
            return CachedStrings [243]??DecodeString (243,2933,6);
        }
        public static string GetString244 () {
            return CachedStrings [244]??DecodeString (244,2939,9);
        }
        public static string GetString245 () {
            return CachedStrings [245]??DecodeString (245,2948,6);
        }
        public static string GetString246 () {
            return CachedStrings [246]??DecodeString (246,2954,15);
        }
        public static string GetString247 () {
            return CachedStrings [247]??DecodeString (247,2969,6);
        }
        public static string GetString248 () {
            return CachedStrings [248]??DecodeString (248,2975,9);
        }
        public static string GetString249 () {
            return CachedStrings [249]??DecodeString (249,2984,12);
        }
        public static string GetString250 () {
            return CachedStrings [250]??DecodeString (250,2996,9);
        }
        public static string GetString251 () {
            return CachedStrings [251]??DecodeString (251,3005,9);
        }
        public static string GetString252 () {
            return CachedStrings [252]??DecodeString (252,3014,6);
        }
        public static string GetString253 () {
            return CachedStrings [253]??DecodeString (253,3020,9);
        }
        public static string GetString254 () {
            return CachedStrings [254]??DecodeString (254,3029,9);
        }
        public static string GetString255 () {
            return CachedStrings [255]??DecodeString (255,3038,6);
        }
        public static string GetString256 () {
            return CachedStrings [256]??DecodeString (256,3044,9);
        }
        public static string GetString257 () {
            return CachedStrings [257]??DecodeString (257,3053,9);
        }
        public static string GetString258 () {
            return CachedStrings [258]??DecodeString (258,3062,12);
        }
        public static string GetString259 () {
            return CachedStrings [259]??DecodeString (259,3074,3);
        }
        public static string GetString260 () {
            return CachedStrings [260]??DecodeString (260,3077,9);
        }
        public static string GetString261 () {
            return CachedStrings [261]??DecodeString (261,3086,12);
        }
        public static string GetString262 () {
            return CachedStrings [262]??DecodeString (262,3098,6);
        }
        public static string GetString263 () {
            return CachedStrings [263]??DecodeString (263,3104,6);
        }
        public static string GetString264 () {
            return CachedStrings [264]??DecodeString (264,3110,9);
        }
        public static string GetString265 () {
            return CachedStrings [265]??DecodeString (265,3119,9);
        }
        public static string GetString266 () {
            return CachedStrings [266]??DecodeString (266,3128,12);
        }
        /// <summary>
        /// Entries 267 through 272 are 9 bytes each, so entry n starts at 3140 + 9 × (n − 267).
        /// Entry 272 gets 3185, and the run ends at 3194.
        /// </summary>
        public static string GetString267 () {
            return CachedStrings [267]??DecodeString (267,3140,9);
        }
        public static string GetString268 () {
            return CachedStrings [268]??DecodeString (268,3149,9);
        }
        public static string GetString269 () {
            return CachedStrings [269]??DecodeString (269,3158,9);
        }
        public static string GetString270 () {
            return CachedStrings [270]??DecodeString (270,3167,9);
        }
        public static string GetString271 () {
            return CachedStrings [271]??DecodeString (271,3176,9);
        }
        public static string GetString272 () {
            return CachedStrings [272]??DecodeString (272,3185,9);
        }
        /// <summary>
        /// Entries 273, 274 and 275 are 21 bytes each, at 3194, 3215 and 3236. Entry 276 begins at
        /// 3236 + 21 = 3257.
        /// </summary>
        public static string GetString273 () {
            return CachedStrings [273]??DecodeString (273,3194,21);
        }
        public static string GetString274 () {
            return CachedStrings [274]??DecodeString (274,3215,21);
        }
        public static string GetString275 () {
            return CachedStrings [275]??DecodeString (275,3236,21);
        }
        /// <summary>
        /// Entries 276 through 279 are 15 bytes each, so together they cover 3257 to 3316, and
        /// entry 280 starts at 3317.
        /// </summary>
        public static string GetString276 () {
            return CachedStrings [276]??DecodeString (276,3257,15);
        }
        public static string GetString277 () {
            return CachedStrings [277]??DecodeString (277,3272,15);
        }
        public static string GetString278 () {
            return CachedStrings [278]??DecodeString (278,3287,15);
        }
        public static string GetString279 () {
            return CachedStrings [279]??DecodeString (279,3302,15);
        }
        /// <summary>
        /// Entry 280 is 16 bytes, 3317 + 16 = 3333. That is the start of the 149-byte entry 281,
        /// which ends at 3481.
        /// </summary>
        public static string GetString280 () {
            return CachedStrings [280]??DecodeString (280,3317,16);
        }
        public static string GetString281 () {
            return CachedStrings [281]??DecodeString (281,3333,149);
        }
        public static string GetString282 () {
            return CachedStrings [282]??DecodeString (282,3482,4);
        }
        public static string GetString283 () {
            return CachedStrings [283]??DecodeString (283,3486,27);
        }
        public static string GetString284 () {
            return CachedStrings [284]??DecodeString (284,3513,6);
        }
        public static string GetString285 () {
            return CachedStrings [285]??DecodeString (285,3519,57);
        }
        public static string GetString286 () {
            return CachedStrings [286]??DecodeString (286,3576,42);
        }
        /// <summary>
        /// Entry 287 is 195 bytes, second only to entry 359. It runs from 3618 to 3812, so entry
        /// 288 starts at 3813.
        /// </summary>
        public static string GetString287 () {
            return CachedStrings [287]??DecodeString (287,3618,195);
        }
        public static string GetString288 () {
            return CachedStrings [288]??DecodeString (288,3813,10);
        }
        /// <summary>
        /// Entry 289 is 5 bytes, 3823 + 5 = 3828. It follows the 10-byte entry 288 at 3813 and
        /// comes before the 58-byte entry 290.
        /// </summary>
        public static string GetString289 () {
            return CachedStrings [289]??DecodeString (289,3823,5);
        }
        public static string GetString290 () {
            return CachedStrings [290]??DecodeString (290,3828,58);
        }
        public static string GetString291 () {
            return CachedStrings [291]??DecodeString (291,3886,66);
        }
        /// <summary>
        /// Entry 292 is the single byte at 3952, reached through the 66 bytes of entry 291 from
        /// 3886. Entry 293 starts right after it, at 3953.
        /// </summary>
        public static string GetString292 () {
            return CachedStrings [292]??DecodeString (292,3952,1);
        }
        public static string GetString293 () {
            return CachedStrings [293]??DecodeString (293,3953,17);
        }
        /// <summary>
        /// Entries 294 and 295 take 39 and 36 bytes: 3970 + 39 = 4009, and 4009 + 36 = 4045.
        /// </summary>
        public static string GetString294 () {
            return CachedStrings [294]??DecodeString (294,3970,39);
        }
        public static string GetString295 () {
            return CachedStrings [295]??DecodeString (295,4009,36);
        }
        public static string GetString296 () {
            return CachedStrings [296]??DecodeString (296,4045,9);
        }
        /// <summary>
        /// Entries 297 through 312 are sixteen 7-byte entries, so entry n starts at 4054 + 7 × (n −
        /// 297). Entry 312 gets 4054 + 105 = 4159, and the run ends at 4166, where the 3-byte entry
        /// 313 sits.
        /// </summary>
        public static string GetString297 () {
            return CachedStrings [297]??DecodeString (297,4054,7);
        }
        public static string GetString298 () {
            return CachedStrings [298]??DecodeString (298,4061,7);
        }
        public static string GetString299 () {
            return CachedStrings [299]??DecodeString (299,4068,7);
        }
        public static string GetString300 () {
            return CachedStrings [300]??DecodeString (300,4075,7);
        }
        public static string GetString301 () {
            return CachedStrings [301]??DecodeString (301,4082,7);
        }
        public static string GetString302 () {
            return CachedStrings [302]??DecodeString (302,4089,7);
        }
        public static string GetString303 () {
            return CachedStrings [303]??DecodeString (303,4096,7);
        }
        public static string GetString304 () {
            return CachedStrings [304]??DecodeString (304,4103,7);
        }
        public static string GetString305 () {
            return CachedStrings [305]??DecodeString (305,4110,7);
        }
        public static string GetString306 () {
            return CachedStrings [306]??DecodeString (306,4117,7);
        }
        public static string GetString307 () {
            return CachedStrings [307]??DecodeString (307,4124,7);
        }
        public static string GetString308 () {
            return CachedStrings [308]??DecodeString (308,4131,7);
        }
        public static string GetString309 () {
            return CachedStrings [309]??DecodeString (309,4138,7);
        }
        public static string GetString310 () {
            return CachedStrings [310]??DecodeString (310,4145,7);
        }
        public static string GetString311 () {
            return CachedStrings [311]??DecodeString (311,4152,7);
        }
        public static string GetString312 () {
            return CachedStrings [312]??DecodeString (312,4159,7);
        }
        public static string GetString313 () {
            return CachedStrings [313]??DecodeString (313,4166,3);
        }
        /// <summary>
        /// Entry 314 spans 48 bytes, 4169 + 48 = 4217. It sits between two 3-byte entries, at 4166
        /// and 4217.
        /// </summary>
        public static string GetString314 () {
            return CachedStrings [314]??DecodeString (314,4169,48);
        }
        public static string GetString315 () {
            return CachedStrings [315]??DecodeString (315,4217,3);
        }
        public static string GetString316 () {
            return CachedStrings [316]??DecodeString (316,4220,57);
        }
        public static string GetString317 () {
            return CachedStrings [317]??DecodeString (317,4277,63);
        }
        public static string GetString318 () {
            return CachedStrings [318]??DecodeString (318,4340,42);
        }
        public static string GetString319 () {
            return CachedStrings [319]??DecodeString (319,4382,60);
        }
        /// <summary>
        /// Entry 320 is one byte at 4442, after the 60-byte entry 319 that started at 4382. Entry
        /// 321 begins at 4443.
        /// </summary>
        public static string GetString320 () {
            return CachedStrings [320]??DecodeString (320,4442,1);
        }
        public static string GetString321 () {
            return CachedStrings [321]??DecodeString (321,4443,3);
        }
        public static string GetString322 () {
            return CachedStrings [322]??DecodeString (322,4446,37);
        }
        /// <summary>
        /// Entry 323 is 43 bytes, 4483 + 43 = 4526. It comes after the 37-byte entry 322 at 4446.
        /// </summary>
        public static string GetString323 () {
            return CachedStrings [323]??DecodeString (323,4483,43);
        }
        public static string GetString324 () {
            return CachedStrings [324]??DecodeString (324,4526,7);
        }
        public static string GetString325 () {
            return CachedStrings [325]??DecodeString (325,4533,6);
        }
        public static string GetString326 () {
            return CachedStrings [326]??DecodeString (326,4539,12);
        }
        public static string GetString327 () {
            return CachedStrings [327]??DecodeString (327,4551,6);
        }
        /// <summary>
        /// Entry 328 is the single byte at 4557, so entry 329 starts at 4558 and its 12 bytes end
        /// at 4569.
        /// </summary>
        public static string GetString328 () {
            return CachedStrings [328]??DecodeString (328,4557,1);
        }
        public static string GetString329 () {
            return CachedStrings [329]??DecodeString (329,4558,12);
        }
        /// <summary>
        /// Entries 330 and 331 are 5 bytes each, at 4570 and 4575. That brings the offset to 4580
        /// for the 66-byte entry 332.
        /// </summary>
        public static string GetString330 () {
            return CachedStrings [330]??DecodeString (330,4570,5);
        }
        public static string GetString331 () {
            return CachedStrings [331]??DecodeString (331,4575,5);
        }
        public static string GetString332 () {
            return CachedStrings [332]??DecodeString (332,4580,66);
        }
        public static string GetString333 () {
            return CachedStrings [333]??DecodeString (333,4646,5);
        }
        public static string GetString334 () {
            return CachedStrings [334]??DecodeString (334,4651,5);
        }
        public static string GetString335 () {
            return CachedStrings [335]??DecodeString (335,4656,57);
        }
        /// <summary>
        /// Entries 336 through 339 are 3 bytes each, at 4713, 4716, 4719 and 4722, so entry 340
        /// starts at 4725.
        /// </summary>
        public static string GetString336 () {
            return CachedStrings [336]??DecodeString (336,4713,3);
        }
        public static string GetString337 () {
            return CachedStrings [337]??DecodeString (337,4716,3);
        }
        public static string GetString338 () {
            return CachedStrings [338]??DecodeString (338,4719,3);
        }
        public static string GetString339 () {
            return CachedStrings [339]??DecodeString (339,4722,3);
        }
        public static string GetString340 () {
            return CachedStrings [340]??DecodeString (340,4725,5);
        }
        public static string GetString341 () {
            return CachedStrings [341]??DecodeString (341,4730,39);
        }
        public static string GetString342 () {
            return CachedStrings [342]??DecodeString (342,4769,5);
        }
        public static string GetString343 () {
            return CachedStrings [343]??DecodeString (343,4774,3);
        }
        /// <summary>
        /// Entry 344 is 141 bytes, 4777 + 141 = 4918, and the 5-byte entry 345 starts there.
        /// </summary>
        public static string GetString344 () {
            return CachedStrings [344]??DecodeString (344,4777,141);
        }
        public static string GetString345 () {
            return CachedStrings [345]??DecodeString (345,4918,5);
        }
        public static string GetString346 () {
            return CachedStrings [346]??DecodeString (346,4923,15);
        }
        /// <summary>
        /// Entry 347 spans 87 bytes from 4938 and ends at 5024. Entries 348 and 349 then add 5
        /// bytes each, which puts entry 350 at 5035.
        /// </summary>
        public static string GetString347 () {
            return CachedStrings [347]??DecodeString (347,4938,87);
        }
        public static string GetString348 () {
            return CachedStrings [348]??DecodeString (348,5025,5);
        }
        public static string GetString349 () {
            return CachedStrings [349]??DecodeString (349,5030,5);
        }
        /// <summary>
        /// Entry 350 is 123 bytes, the same count as entry 172. It ends at 5035 + 123 − 1 = 5157,
        /// so entry 351 starts at 5158.
        /// </summary>
        public static string GetString350 () {
            return CachedStrings [350]??DecodeString (350,5035,123);
        }
        public static string GetString351 () {
            return CachedStrings [351]??DecodeString (351,5158,5);
        }
        public static string GetString352 () {
            return CachedStrings [352]??DecodeString (352,5163,72);
        }
        public static string GetString353 () {
            return CachedStrings [353]??DecodeString (353,5235,5);
        }
        public static string GetString354 () {
            return CachedStrings [354]??DecodeString (354,5240,9);
        }
        public static string GetString355 () {
            return CachedStrings [355]??DecodeString (355,5249,9);
        }
        public static string GetString356 () {
            return CachedStrings [356]??DecodeString (356,5258,12);
        }
        /// <summary>
        /// Entry 357 runs 33 bytes, 5270 + 33 = 5303. The 5-byte entry 358 then takes 5303 to 5307,
        /// which puts the long entry 359 at 5308.
        /// </summary>
        public static string GetString357 () {
            return CachedStrings [357]??DecodeString (357,5270,33);
        }
        public static string GetString358 () {
            return CachedStrings [358]??DecodeString (358,5303,5);
        }
        public static string GetString359 () {
            // Entry 359 is the longest at 311 bytes, covering 5308 through 5618. Entry 360 begins
            // at 5308 + 311 = 5619.
            return CachedStrings [359]??DecodeString (359,5308,311);
        }
        /// <summary>
        /// Entry 360 is 72 bytes, 5619 + 72 = 5691, the same length as entries 175 and 352.
        /// </summary>
        public static string GetString360 () {
            return CachedStrings [360]??DecodeString (360,5619,72);
        }
        public static string GetString361 () {
            return CachedStrings [361]??DecodeString (361,5691,5);
        }
        public static string GetString362 () {
            return CachedStrings [362]??DecodeString (362,5696,5);
        }
        /// <summary>
        /// Entry 363 is 25 bytes, 5701 + 25 = 5726. It sits between 5-byte entries at 5696 and
        /// 5726.
        /// </summary>
        public static string GetString363 () {
            return CachedStrings [363]??DecodeString (363,5701,25);
        }
        public static string GetString364 () {
            return CachedStrings [364]??DecodeString (364,5726,5);
        }
        public static string GetString365 () {
            return CachedStrings [365]??DecodeString (365,5731,54);
        }
        /// <summary>
        /// Entries 366, 367 and 368 are 5 bytes each, at 5785, 5790 and 5795. The 75-byte entry 369
        /// therefore begins at 5800 and ends at 5874.
        /// </summary>
        public static string GetString366 () {
            return CachedStrings [366]??DecodeString (366,5785,5);
        }
        public static string GetString367 () {
            return CachedStrings [367]??DecodeString (367,5790,5);
        }
        public static string GetString368 () {
            return CachedStrings [368]??DecodeString (368,5795,5);
        }
        public static string GetString369 () {
            return CachedStrings [369]??DecodeString (369,5800,75);
        }
        public static string GetString370 () {
            return CachedStrings [370]??DecodeString (370,5875,5);
        }
        public static string GetString371 () {
            return CachedStrings [371]??DecodeString (371,5880,9);
        }
        /// <summary>
        /// Entry 372 spans 45 bytes, 5889 + 45 = 5934, which is where the 5-byte entry 373 starts.
        /// </summary>
        public static string GetString372 () {
            return CachedStrings [372]??DecodeString (372,5889,45);
        }
        public static string GetString373 () {
            return CachedStrings [373]??DecodeString (373,5934,5);
        }
        public static string GetString374 () {
            return CachedStrings [374]??DecodeString (374,5939,9);
        }
        /// <summary>
        /// Entry 375 spans 60 bytes, 5948 + 60 = 6008, the offset of the final entry 376.
        /// </summary>
        public static string GetString375 () {
            return CachedStrings [375]??DecodeString (375,5948,60);
        }
        /// <summary>
        /// A new entry after this one would start at 6013. CachedStrings already has 1222 slots, so
        /// entry numbers up to 1221 fit without resizing it. EncodedData must then hold at least
        /// 6013 plus the new entry's length in bytes.
        /// </summary>
        public static string GetString376 () {
            // Entry 376 is the last one and ends at 6008 + 5 = 6013. EncodedData must therefore
            // hold at least 6013 bytes, and CachedStrings at least 377 slots, or the higher
            // accessors throw on first use.
            return CachedStrings [376]??DecodeString (376,6008,5);
        }
    }
}
