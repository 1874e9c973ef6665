/*
 * Serves a fixed set of 348 strings that are stored together as UTF-8 bytes in one shared array,
 * and decodes each one only the first time it is asked for. Each StringN accessor pairs its own
 * slot number N with a fixed byte offset and byte count. It returns the cached entry in strings
 * when that slot is non-null, and otherwise calls Decode, which builds the string, stores it in
 * slot N and returns it. The byte ranges sit back to back from offset 0 up to 7434. Both arrays
 * must therefore be assigned before any accessor runs: bytes needs at least 7434 entries and
 * strings at least 348 slots.
 */
using System.Runtime.InteropServices;
using Encoding = System.Text.Encoding;

namespace lornerex.NorvaBex.Core.Resources;
[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal partial class StringTable
{
    /// <summary>
    /// Shared UTF-8 source for every entry. The ranges reach up to offset 7434, since String347
    /// reads 7431 through 7433. If the array is shorter, only the accessors whose ranges run past
    /// its end fail, with ArgumentOutOfRangeException from GetString. Earlier entries still decode
    /// normally.
    /// </summary>
    internal static byte[] bytes;
    /// <summary>
    /// Lazy cache indexed by accessor number, where a null slot means the entry has not been
    /// decoded yet. It needs at least 348 slots because String347 writes index 347. If the array
    /// itself is null, the first ?? check in any accessor throws NullReferenceException before
    /// Decode is reached.
    /// </summary>
    internal static string[] strings;
    /// <summary>
    /// Turns count bytes starting at offset into a string and records it under index, so the
    /// caller's next ?? check finds a filled slot and skips decoding. Nothing here checks that
    /// index, offset and count belong together. That pairing lives entirely in each accessor's
    /// arguments, so a wrong triple silently caches the wrong text under that slot.
    /// </summary>
    private static string Decode(int index, int offset, int count)
    {
        // count is measured in bytes, not characters. A range holding multi-byte UTF-8 sequences
        // yields a shorter string, and a count of 0 yields an empty string. Encoding.UTF8 replaces
        // invalid byte sequences with U+FFFD rather than throwing. GetString does throw if bytes
        // is null or if offset plus count runs past the end of the array.
        var s = Encoding.UTF8.GetString(bytes, offset, count);
        // Storing before returning is what makes later calls cheap. There is no lock, so two
        // threads that miss at the same moment both decode and both write. They write strings with
        // equal content, the later write replaces the earlier one, and each caller still returns a
        // complete string.
        strings[index] = s;
        return s;
    }
    /// <summary>
    /// First entry, covering bytes 0 through 20 (offset 0, count 21). Every accessor below has this
    /// same shape and differs only in its slot number, offset and count.
    /// </summary>
    public static string String0()
    {
        // The null-coalescing test is the whole cache check. GetString never returns null, so
        // Decode never stores null, and once a slot is filled that accessor never decodes again.
        return strings[0] ?? Decode(0, 0, 21);
    }

    /// <summary>
    /// Starts at 21 because String0 takes 21 bytes from 0. Each later offset equals the previous
    /// offset plus the previous count; for example, String2 starts at 21 + 8 = 29.
    /// </summary>
    public static string String1()
    {
        return strings[1] ?? Decode(1, 21, 8);
    }

    public static string String2()
    {
        return strings[2] ?? Decode(2, 29, 18);
    }

    /// <summary>
    /// Reads 37 bytes from 47 (29 + 18) and stops just before 84, where String4 begins. Changing
    /// any count here means shifting every later offset by the same difference, or the following
    /// entries would start mid-string.
    /// </summary>
    public static string String3()
    {
        return strings[3] ?? Decode(3, 47, 37);
    }

    public static string String4()
    {
        // 43 bytes from 84; 84 + 43 = 127 gives String5's offset, which continues the running sum.
        return strings[4] ?? Decode(4, 84, 43);
    }

    public static string String5()
    {
        return strings[5] ?? Decode(5, 127, 46);
    }

    public static string String6()
    {
        // Covers 173 through 204. The next accessor starts at 205 = 173 + 32.
        return strings[6] ?? Decode(6, 173, 32);
    }

    public static string String7()
    {
        return strings[7] ?? Decode(7, 205, 59);
    }

    /// <summary>
    /// Reads 83 bytes from 264 and ends at 347, where String9 starts. Long ranges go through
    /// exactly the same path as short ones; only the length of the decoded string differs.
    /// </summary>
    public static string String8()
    {
        return strings[8] ?? Decode(8, 264, 83);
    }

    public static string String9()
    {
        return strings[9] ?? Decode(9, 347, 31);
    }

    /// <summary>
    /// Has count 0, so Decode stores and returns an empty string. An empty string is not null, so
    /// later calls return the cached value and Decode does not run again for this slot.
    /// </summary>
    public static string String10()
    {
        return strings[10] ?? Decode(10, 378, 0);
    }

    /// <summary>
    /// Shares offset 378 with String10. This does not overlap anything because String10's range is
    /// empty; this entry reads bytes 378 through 397.
    /// </summary>
    public static string String11()
    {
        return strings[11] ?? Decode(11, 378, 20);
    }

    public static string String12()
    {
        return strings[12] ?? Decode(12, 398, 30);
    }

    public static string String13()
    {
        // 77 bytes from 428, ending at 505 where the short five-byte entries begin.
        return strings[13] ?? Decode(13, 428, 77);
    }

    public static string String14()
    {
        // String14 to String18 are short ranges of 5, 5, 3, 5 and 6 bytes, running from 505 up to
        // 528.
        return strings[14] ?? Decode(14, 505, 5);
    }

    public static string String15()
    {
        return strings[15] ?? Decode(15, 510, 5);
    }

    public static string String16()
    {
        return strings[16] ?? Decode(16, 515, 3);
    }

    public static string String17()
    {
        return strings[17] ?? Decode(17, 518, 5);
    }

    public static string String18()
    {
        return strings[18] ?? Decode(18, 523, 6);
    }

    public static string String19()
    {
        // String19 through String22 each read 19 bytes, at 529, 548, 567 and 586 in turn, so their
        // offsets step by exactly 19.
        return strings[19] ?? Decode(19, 529, 19);
    }

    public static string String20()
    {
        return strings[20] ?? Decode(20, 548, 19);
    }

    public static string String21()
    {
        return strings[21] ?? Decode(21, 567, 19);
    }

    public static string String22()
    {
        return strings[22] ?? Decode(22, 586, 19);
    }

    public static string String23()
    {
        // String23 to String26 alternate 16- and 17-byte ranges, from 605 up to 670.
        return strings[23] ?? Decode(23, 605, 16);
    }

    public static string String24()
    {
        return strings[24] ?? Decode(24, 621, 17);
    }

    public static string String25()
    {
        return strings[25] ?? Decode(25, 638, 16);
    }

    public static string String26()
    {
        return strings[26] ?? Decode(26, 654, 17);
    }

    public static string String27()
    {
        // String27 and String28 are both 26 bytes long, at 671 and 697.
        return strings[27] ?? Decode(27, 671, 26);
    }

    public static string String28()
    {
        return strings[28] ?? Decode(28, 697, 26);
    }

    public static string String29()
    {
        return strings[29] ?? Decode(29, 723, 24);
    }

    public static string String30()
    {
        return strings[30] ?? Decode(30, 747, 26);
    }

    public static string String31()
    {
        // 33 bytes from 773, ending at 806 where String32 begins.
        return strings[31] ?? Decode(31, 773, 33);
    }

    public static string String32()
    {
        return strings[32] ?? Decode(32, 806, 34);
    }

    public static string String33()
    {
        return strings[33] ?? Decode(33, 840, 30);
    }

    public static string String34()
    {
        return strings[34] ?? Decode(34, 870, 29);
    }

    public static string String35()
    {
        return strings[35] ?? Decode(35, 899, 15);
    }

    public static string String36()
    {
        return strings[36] ?? Decode(36, 914, 16);
    }

    public static string String37()
    {
        return strings[37] ?? Decode(37, 930, 24);
    }

    public static string String38()
    {
        return strings[38] ?? Decode(38, 954, 22);
    }

    public static string String39()
    {
        return strings[39] ?? Decode(39, 976, 28);
    }

    public static string String40()
    {
        return strings[40] ?? Decode(40, 1004, 26);
    }

    public static string String41()
    {
        // String41 to String43 read one byte each, at 1030, 1031 and 1032. A single byte decodes
        // to one character when it is below 0x80; otherwise UTF-8 decoding substitutes a
        // replacement character.
        return strings[41] ?? Decode(41, 1030, 1);
    }

    public static string String42()
    {
        return strings[42] ?? Decode(42, 1031, 1);
    }

    public static string String43()
    {
        return strings[43] ?? Decode(43, 1032, 1);
    }

    public static string String44()
    {
        // Two bytes from 1033, which brings the running offset to 1035 for String45.
        return strings[44] ?? Decode(44, 1033, 2);
    }

    public static string String45()
    {
        return strings[45] ?? Decode(45, 1035, 24);
    }

    public static string String46()
    {
        // 36 bytes from 1059, followed by String47's 37 bytes from 1095.
        return strings[46] ?? Decode(46, 1059, 36);
    }

    public static string String47()
    {
        return strings[47] ?? Decode(47, 1095, 37);
    }

    public static string String48()
    {
        return strings[48] ?? Decode(48, 1132, 11);
    }

    public static string String49()
    {
        return strings[49] ?? Decode(49, 1143, 23);
    }

    public static string String50()
    {
        // 127 bytes from 1166, ending at 1293 where String51 starts.
        return strings[50] ?? Decode(50, 1166, 127);
    }

    public static string String51()
    {
        // String51 and String52 are the longest ranges in the table at 255 bytes each. They cover
        // 1293 through 1547 and 1548 through 1802.
        return strings[51] ?? Decode(51, 1293, 255);
    }

    public static string String52()
    {
        return strings[52] ?? Decode(52, 1548, 255);
    }

    public static string String53()
    {
        return strings[53] ?? Decode(53, 1803, 3);
    }

    public static string String54()
    {
        return strings[54] ?? Decode(54, 1806, 6);
    }

    public static string String55()
    {
        // String55 and String56 are single bytes at 1812 and 1813.
        return strings[55] ?? Decode(55, 1812, 1);
    }

    public static string String56()
    {
        return strings[56] ?? Decode(56, 1813, 1);
    }

    public static string String57()
    {
        return strings[57] ?? Decode(57, 1814, 20);
    }

    public static string String58()
    {
        return strings[58] ?? Decode(58, 1834, 3);
    }

    public static string String59()
    {
        // 49 bytes from 1837; the next entry starts at 1837 + 49 = 1886.
        return strings[59] ?? Decode(59, 1837, 49);
    }

    public static string String60()
    {
        return strings[60] ?? Decode(60, 1886, 33);
    }

    public static string String61()
    {
        return strings[61] ?? Decode(61, 1919, 6);
    }

    public static string String62()
    {
        return strings[62] ?? Decode(62, 1925, 5);
    }

    public static string String63()
    {
        return strings[63] ?? Decode(63, 1930, 34);
    }

    public static string String64()
    {
        return strings[64] ?? Decode(64, 1964, 24);
    }

    public static string String65()
    {
        return strings[65] ?? Decode(65, 1988, 22);
    }

    public static string String66()
    {
        return strings[66] ?? Decode(66, 2010, 22);
    }

    public static string String67()
    {
        return strings[67] ?? Decode(67, 2032, 21);
    }

    public static string String68()
    {
        return strings[68] ?? Decode(68, 2053, 28);
    }

    public static string String69()
    {
        return strings[69] ?? Decode(69, 2081, 19);
    }

    public static string String70()
    {
        return strings[70] ?? Decode(70, 2100, 19);
    }

    public static string String71()
    {
        return strings[71] ?? Decode(71, 2119, 28);
    }

    public static string String72()
    {
        return strings[72] ?? Decode(72, 2147, 21);
    }

    public static string String73()
    {
        return strings[73] ?? Decode(73, 2168, 14);
    }

    public static string String74()
    {
        return strings[74] ?? Decode(74, 2182, 21);
    }

    public static string String75()
    {
        return strings[75] ?? Decode(75, 2203, 29);
    }

    public static string String76()
    {
        return strings[76] ?? Decode(76, 2232, 27);
    }

    public static string String77()
    {
        return strings[77] ?? Decode(77, 2259, 31);
    }

    public static string String78()
    {
        return strings[78] ?? Decode(78, 2290, 24);
    }

    public static string String79()
    {
        return strings[79] ?? Decode(79, 2314, 26);
    }

    public static string String80()
    {
        return strings[80] ?? Decode(80, 2340, 19);
    }

    public static string String81()
    {
        return strings[81] ?? Decode(81, 2359, 21);
    }

    public static string String82()
    {
        return strings[82] ?? Decode(82, 2380, 19);
    }

    public static string String83()
    {
        return strings[83] ?? Decode(83, 2399, 21);
    }

    public static string String84()
    {
        return strings[84] ?? Decode(84, 2420, 28);
    }

    public static string String85()
    {
        return strings[85] ?? Decode(85, 2448, 19);
    }

    public static string String86()
    {
        return strings[86] ?? Decode(86, 2467, 19);
    }

    public static string String87()
    {
        return strings[87] ?? Decode(87, 2486, 28);
    }

    public static string String88()
    {
        return strings[88] ?? Decode(88, 2514, 21);
    }

    public static string String89()
    {
        return strings[89] ?? Decode(89, 2535, 14);
    }

    public static string String90()
    {
        return strings[90] ?? Decode(90, 2549, 21);
    }

    public static string String91()
    {
        return strings[91] ?? Decode(91, 2570, 29);
    }

    public static string String92()
    {
        return strings[92] ?? Decode(92, 2599, 27);
    }

    public static string String93()
    {
        return strings[93] ?? Decode(93, 2626, 26);
    }

    public static string String94()
    {
        return strings[94] ?? Decode(94, 2652, 19);
    }

    public static string String95()
    {
        return strings[95] ?? Decode(95, 2671, 37);
    }

    public static string String96()
    {
        return strings[96] ?? Decode(96, 2708, 26);
    }

    public static string String97()
    {
        return strings[97] ?? Decode(97, 2734, 31);
    }

    public static string String98()
    {
        return strings[98] ?? Decode(98, 2765, 21);
    }

    public static string String99()
    {
        return strings[99] ?? Decode(99, 2786, 27);
    }

    public static string String100()
    {
        return strings[100] ?? Decode(100, 2813, 17);
    }

    public static string String101()
    {
        return strings[101] ?? Decode(101, 2830, 21);
    }

    public static string String102()
    {
        // 48 bytes from 2851, ending at 2899.
        return strings[102] ?? Decode(102, 2851, 48);
    }

    public static string String103()
    {
        return strings[103] ?? Decode(103, 2899, 10);
    }

    public static string String104()
    {
        return strings[104] ?? Decode(104, 2909, 9);
    }

    public static string String105()
    {
        return strings[105] ?? Decode(105, 2918, 11);
    }

    public static string String106()
    {
        return strings[106] ?? Decode(106, 2929, 36);
    }

    public static string String107()
    {
        return strings[107] ?? Decode(107, 2965, 10);
    }

    public static string String108()
    {
        // 143 bytes from 2975 through 3117, the longest range after String51 and String52.
        return strings[108] ?? Decode(108, 2975, 143);
    }

    public static string String109()
    {
        return strings[109] ?? Decode(109, 3118, 36);
    }

    public static string String110()
    {
        return strings[110] ?? Decode(110, 3154, 10);
    }

    public static string String111()
    {
        return strings[111] ?? Decode(111, 3164, 55);
    }

    public static string String112()
    {
        return strings[112] ?? Decode(112, 3219, 36);
    }

    public static string String113()
    {
        return strings[113] ?? Decode(113, 3255, 10);
    }

    public static string String114()
    {
        return strings[114] ?? Decode(114, 3265, 64);
    }

    public static string String115()
    {
        // Every odd-numbered accessor from String115 to String213 reads exactly 36 bytes. They
        // alternate with even-numbered accessors of varying length; String140 and String214 are
        // also 36 bytes.
        return strings[115] ?? Decode(115, 3329, 36);
    }

    public static string String116()
    {
        return strings[116] ?? Decode(116, 3365, 12);
    }

    public static string String117()
    {
        return strings[117] ?? Decode(117, 3377, 36);
    }

    public static string String118()
    {
        return strings[118] ?? Decode(118, 3413, 13);
    }

    public static string String119()
    {
        return strings[119] ?? Decode(119, 3426, 36);
    }

    public static string String120()
    {
        // Three bytes from 3462. String122, String124 and String126 repeat this three-byte length,
        // each placed right after a 36-byte neighbour.
        return strings[120] ?? Decode(120, 3462, 3);
    }

    public static string String121()
    {
        return strings[121] ?? Decode(121, 3465, 36);
    }

    public static string String122()
    {
        return strings[122] ?? Decode(122, 3501, 3);
    }

    public static string String123()
    {
        return strings[123] ?? Decode(123, 3504, 36);
    }

    public static string String124()
    {
        return strings[124] ?? Decode(124, 3540, 3);
    }

    public static string String125()
    {
        return strings[125] ?? Decode(125, 3543, 36);
    }

    public static string String126()
    {
        return strings[126] ?? Decode(126, 3579, 3);
    }

    public static string String127()
    {
        return strings[127] ?? Decode(127, 3582, 36);
    }

    public static string String128()
    {
        return strings[128] ?? Decode(128, 3618, 16);
    }

    public static string String129()
    {
        return strings[129] ?? Decode(129, 3634, 36);
    }

    public static string String130()
    {
        return strings[130] ?? Decode(130, 3670, 14);
    }

    public static string String131()
    {
        return strings[131] ?? Decode(131, 3684, 36);
    }

    public static string String132()
    {
        return strings[132] ?? Decode(132, 3720, 10);
    }

    public static string String133()
    {
        return strings[133] ?? Decode(133, 3730, 36);
    }

    public static string String134()
    {
        return strings[134] ?? Decode(134, 3766, 9);
    }

    public static string String135()
    {
        return strings[135] ?? Decode(135, 3775, 36);
    }

    public static string String136()
    {
        return strings[136] ?? Decode(136, 3811, 7);
    }

    public static string String137()
    {
        return strings[137] ?? Decode(137, 3818, 36);
    }

    public static string String138()
    {
        return strings[138] ?? Decode(138, 3854, 16);
    }

    public static string String139()
    {
        return strings[139] ?? Decode(139, 3870, 36);
    }

    public static string String140()
    {
        // String139 to String141 form a run of three 36-byte ranges, from 3870 to 3977, which
        // breaks the alternating lengths.
        return strings[140] ?? Decode(140, 3906, 36);
    }

    public static string String141()
    {
        return strings[141] ?? Decode(141, 3942, 36);
    }

    public static string String142()
    {
        return strings[142] ?? Decode(142, 3978, 7);
    }

    public static string String143()
    {
        return strings[143] ?? Decode(143, 3985, 36);
    }

    public static string String144()
    {
        return strings[144] ?? Decode(144, 4021, 18);
    }

    public static string String145()
    {
        return strings[145] ?? Decode(145, 4039, 36);
    }

    public static string String146()
    {
        return strings[146] ?? Decode(146, 4075, 14);
    }

    public static string String147()
    {
        return strings[147] ?? Decode(147, 4089, 36);
    }

    public static string String148()
    {
        return strings[148] ?? Decode(148, 4125, 17);
    }

    public static string String149()
    {
        return strings[149] ?? Decode(149, 4142, 36);
    }

    public static string String150()
    {
        // Four bytes from 4178, one of the shortest entries in the alternating stretch.
        return strings[150] ?? Decode(150, 4178, 4);
    }

    public static string String151()
    {
        return strings[151] ?? Decode(151, 4182, 36);
    }

    public static string String152()
    {
        return strings[152] ?? Decode(152, 4218, 16);
    }

    public static string String153()
    {
        return strings[153] ?? Decode(153, 4234, 36);
    }

    public static string String154()
    {
        return strings[154] ?? Decode(154, 4270, 14);
    }

    public static string String155()
    {
        return strings[155] ?? Decode(155, 4284, 36);
    }

    public static string String156()
    {
        return strings[156] ?? Decode(156, 4320, 16);
    }

    public static string String157()
    {
        return strings[157] ?? Decode(157, 4336, 36);
    }

    public static string String158()
    {
        return strings[158] ?? Decode(158, 4372, 9);
    }

    public static string String159()
    {
        return strings[159] ?? Decode(159, 4381, 36);
    }

    public static string String160()
    {
        return strings[160] ?? Decode(160, 4417, 16);
    }

    public static string String161()
    {
        return strings[161] ?? Decode(161, 4433, 36);
    }

    public static string String162()
    {
        return strings[162] ?? Decode(162, 4469, 11);
    }

    public static string String163()
    {
        return strings[163] ?? Decode(163, 4480, 36);
    }

    public static string String164()
    {
        return strings[164] ?? Decode(164, 4516, 11);
    }

    public static string String165()
    {
        return strings[165] ?? Decode(165, 4527, 36);
    }

    public static string String166()
    {
        return strings[166] ?? Decode(166, 4563, 10);
    }

    public static string String167()
    {
        return strings[167] ?? Decode(167, 4573, 36);
    }

    public static string String168()
    {
        return strings[168] ?? Decode(168, 4609, 17);
    }

    public static string String169()
    {
        return strings[169] ?? Decode(169, 4626, 36);
    }

    public static string String170()
    {
        return strings[170] ?? Decode(170, 4662, 12);
    }

    public static string String171()
    {
        return strings[171] ?? Decode(171, 4674, 36);
    }

    public static string String172()
    {
        return strings[172] ?? Decode(172, 4710, 13);
    }

    public static string String173()
    {
        return strings[173] ?? Decode(173, 4723, 36);
    }

    public static string String174()
    {
        // 27 bytes from 4759, the longest of the even-numbered entries in this stretch.
        return strings[174] ?? Decode(174, 4759, 27);
    }

    public static string String175()
    {
        return strings[175] ?? Decode(175, 4786, 36);
    }

    public static string String176()
    {
        return strings[176] ?? Decode(176, 4822, 20);
    }

    public static string String177()
    {
        return strings[177] ?? Decode(177, 4842, 36);
    }

    public static string String178()
    {
        return strings[178] ?? Decode(178, 4878, 5);
    }

    public static string String179()
    {
        return strings[179] ?? Decode(179, 4883, 36);
    }

    public static string String180()
    {
        return strings[180] ?? Decode(180, 4919, 15);
    }

    public static string String181()
    {
        return strings[181] ?? Decode(181, 4934, 36);
    }

    public static string String182()
    {
        return strings[182] ?? Decode(182, 4970, 23);
    }

    public static string String183()
    {
        return strings[183] ?? Decode(183, 4993, 36);
    }

    public static string String184()
    {
        return strings[184] ?? Decode(184, 5029, 22);
    }

    public static string String185()
    {
        return strings[185] ?? Decode(185, 5051, 36);
    }

    public static string String186()
    {
        return strings[186] ?? Decode(186, 5087, 24);
    }

    public static string String187()
    {
        return strings[187] ?? Decode(187, 5111, 36);
    }

    public static string String188()
    {
        return strings[188] ?? Decode(188, 5147, 9);
    }

    public static string String189()
    {
        return strings[189] ?? Decode(189, 5156, 36);
    }

    public static string String190()
    {
        return strings[190] ?? Decode(190, 5192, 5);
    }

    public static string String191()
    {
        return strings[191] ?? Decode(191, 5197, 36);
    }

    public static string String192()
    {
        return strings[192] ?? Decode(192, 5233, 10);
    }

    public static string String193()
    {
        return strings[193] ?? Decode(193, 5243, 36);
    }

    public static string String194()
    {
        return strings[194] ?? Decode(194, 5279, 6);
    }

    public static string String195()
    {
        return strings[195] ?? Decode(195, 5285, 36);
    }

    public static string String196()
    {
        return strings[196] ?? Decode(196, 5321, 18);
    }

    public static string String197()
    {
        return strings[197] ?? Decode(197, 5339, 36);
    }

    public static string String198()
    {
        return strings[198] ?? Decode(198, 5375, 20);
    }

    public static string String199()
    {
        return strings[199] ?? Decode(199, 5395, 36);
    }

    public static string String200()
    {
        return strings[200] ?? Decode(200, 5431, 19);
    }

    public static string String201()
    {
        return strings[201] ?? Decode(201, 5450, 36);
    }

    public static string String202()
    {
        return strings[202] ?? Decode(202, 5486, 8);
    }

    public static string String203()
    {
        return strings[203] ?? Decode(203, 5494, 36);
    }

    public static string String204()
    {
        // Three bytes from 5530, followed by the 36-byte String205 from 5533.
        return strings[204] ?? Decode(204, 5530, 3);
    }

    public static string String205()
    {
        return strings[205] ?? Decode(205, 5533, 36);
    }

    public static string String206()
    {
        return strings[206] ?? Decode(206, 5569, 11);
    }

    public static string String207()
    {
        return strings[207] ?? Decode(207, 5580, 36);
    }

    public static string String208()
    {
        return strings[208] ?? Decode(208, 5616, 12);
    }

    public static string String209()
    {
        return strings[209] ?? Decode(209, 5628, 36);
    }

    public static string String210()
    {
        return strings[210] ?? Decode(210, 5664, 19);
    }

    public static string String211()
    {
        return strings[211] ?? Decode(211, 5683, 36);
    }

    public static string String212()
    {
        return strings[212] ?? Decode(212, 5719, 21);
    }

    public static string String213()
    {
        return strings[213] ?? Decode(213, 5740, 36);
    }

    public static string String214()
    {
        // String213 and String214 both read 36 bytes, back to back from 5740 to 5811. After them
        // the table returns to mixed lengths.
        return strings[214] ?? Decode(214, 5776, 36);
    }

    public static string String215()
    {
        return strings[215] ?? Decode(215, 5812, 24);
    }

    public static string String216()
    {
        return strings[216] ?? Decode(216, 5836, 18);
    }

    public static string String217()
    {
        return strings[217] ?? Decode(217, 5854, 25);
    }

    public static string String218()
    {
        // 63 bytes from 5879, ending at 5942.
        return strings[218] ?? Decode(218, 5879, 63);
    }

    public static string String219()
    {
        // String219 to String221 read 1, 2 and 4 bytes, from 5942 up to 5948.
        return strings[219] ?? Decode(219, 5942, 1);
    }

    public static string String220()
    {
        return strings[220] ?? Decode(220, 5943, 2);
    }

    public static string String221()
    {
        return strings[221] ?? Decode(221, 5945, 4);
    }

    public static string String222()
    {
        // From String222 to String230, the even-numbered accessors read 36 bytes and the
        // odd-numbered ones read shorter ranges. This reverses the parity of the earlier stretch.
        return strings[222] ?? Decode(222, 5949, 36);
    }

    public static string String223()
    {
        return strings[223] ?? Decode(223, 5985, 16);
    }

    public static string String224()
    {
        return strings[224] ?? Decode(224, 6001, 36);
    }

    public static string String225()
    {
        return strings[225] ?? Decode(225, 6037, 12);
    }

    public static string String226()
    {
        return strings[226] ?? Decode(226, 6049, 36);
    }

    public static string String227()
    {
        return strings[227] ?? Decode(227, 6085, 14);
    }

    public static string String228()
    {
        return strings[228] ?? Decode(228, 6099, 36);
    }

    public static string String229()
    {
        return strings[229] ?? Decode(229, 6135, 24);
    }

    public static string String230()
    {
        return strings[230] ?? Decode(230, 6159, 36);
    }

    public static string String231()
    {
        return strings[231] ?? Decode(231, 6195, 19);
    }

    public static string String232()
    {
        // 56 bytes from 6214, followed by 59 bytes for String233 from 6270.
        return strings[232] ?? Decode(232, 6214, 56);
    }

    public static string String233()
    {
        return strings[233] ?? Decode(233, 6270, 59);
    }

    public static string String234()
    {
        // 104 bytes from 6329, ending at 6433, where String235 reads 98 more.
        return strings[234] ?? Decode(234, 6329, 104);
    }

    public static string String235()
    {
        return strings[235] ?? Decode(235, 6433, 98);
    }

    public static string String236()
    {
        return strings[236] ?? Decode(236, 6531, 76);
    }

    public static string String237()
    {
        return strings[237] ?? Decode(237, 6607, 18);
    }

    public static string String238()
    {
        return strings[238] ?? Decode(238, 6625, 54);
    }

    public static string String239()
    {
        return strings[239] ?? Decode(239, 6679, 58);
    }

    public static string String240()
    {
        return strings[240] ?? Decode(240, 6737, 57);
    }

    public static string String241()
    {
        return strings[241] ?? Decode(241, 6794, 13);
    }

    public static string String242()
    {
        // 72 bytes from 6807, then 70 bytes for String243 from 6879.
        return strings[242] ?? Decode(242, 6807, 72);
    }

    public static string String243()
    {
        return strings[243] ?? Decode(243, 6879, 70);
    }

    public static string String244()
    {
        return strings[244] ?? Decode(244, 6949, 10);
    }

    public static string String245()
    {
        return strings[245] ?? Decode(245, 6959, 3);
    }

    public static string String246()
    {
        // String246 to String248 are single bytes at 6962, 6963 and 6964.
        return strings[246] ?? Decode(246, 6962, 1);
    }

    public static string String247()
    {
        return strings[247] ?? Decode(247, 6963, 1);
    }

    public static string String248()
    {
        return strings[248] ?? Decode(248, 6964, 1);
    }

    public static string String249()
    {
        // 63 bytes from 6965, ending at 7028.
        return strings[249] ?? Decode(249, 6965, 63);
    }

    public static string String250()
    {
        return strings[250] ?? Decode(250, 7028, 8);
    }

    public static string String251()
    {
        return strings[251] ?? Decode(251, 7036, 1);
    }

    public static string String252()
    {
        return strings[252] ?? Decode(252, 7037, 9);
    }

    public static string String253()
    {
        return strings[253] ?? Decode(253, 7046, 16);
    }

    public static string String254()
    {
        return strings[254] ?? Decode(254, 7062, 14);
    }

    public static string String255()
    {
        return strings[255] ?? Decode(255, 7076, 14);
    }

    public static string String256()
    {
        return strings[256] ?? Decode(256, 7090, 10);
    }

    public static string String257()
    {
        return strings[257] ?? Decode(257, 7100, 10);
    }

    public static string String258()
    {
        // 50 bytes from 7110, then 66 bytes for String259 from 7160, which ends at 7226.
        return strings[258] ?? Decode(258, 7110, 50);
    }

    public static string String259()
    {
        return strings[259] ?? Decode(259, 7160, 66);
    }

    public static string String260()
    {
        // From String260 to String314, ranges are only 1 to 3 bytes long. With lengths this small,
        // a single miscounted entry misplaces every following one, so offsets must be kept as a
        // running sum of the counts.
        return strings[260] ?? Decode(260, 7226, 1);
    }

    public static string String261()
    {
        return strings[261] ?? Decode(261, 7227, 2);
    }

    public static string String262()
    {
        return strings[262] ?? Decode(262, 7229, 3);
    }

    public static string String263()
    {
        return strings[263] ?? Decode(263, 7232, 3);
    }

    public static string String264()
    {
        return strings[264] ?? Decode(264, 7235, 2);
    }

    public static string String265()
    {
        return strings[265] ?? Decode(265, 7237, 1);
    }

    public static string String266()
    {
        return strings[266] ?? Decode(266, 7238, 2);
    }

    public static string String267()
    {
        return strings[267] ?? Decode(267, 7240, 3);
    }

    public static string String268()
    {
        return strings[268] ?? Decode(268, 7243, 2);
    }

    public static string String269()
    {
        return strings[269] ?? Decode(269, 7245, 2);
    }

    public static string String270()
    {
        return strings[270] ?? Decode(270, 7247, 2);
    }

    public static string String271()
    {
        return strings[271] ?? Decode(271, 7249, 2);
    }

    public static string String272()
    {
        return strings[272] ?? Decode(272, 7251, 1);
    }

    public static string String273()
    {
        return strings[273] ?? Decode(273, 7252, 2);
    }

    public static string String274()
    {
        return strings[274] ?? Decode(274, 7254, 1);
    }

    public static string String275()
    {
        return strings[275] ?? Decode(275, 7255, 3);
    }

    public static string String276()
    {
        return strings[276] ?? Decode(276, 7258, 1);
    }

    public static string String277()
    {
        return strings[277] ?? Decode(277, 7259, 3);
    }

    public static string String278()
    {
        return strings[278] ?? Decode(278, 7262, 2);
    }

    public static string String279()
    {
        return strings[279] ?? Decode(279, 7264, 2);
    }

    public static string String280()
    {
        return strings[280] ?? Decode(280, 7266, 2);
    }

    public static string String281()
    {
        return strings[281] ?? Decode(281, 7268, 2);
    }

    public static string String282()
    {
        return strings[282] ?? Decode(282, 7270, 2);
    }

    public static string String283()
    {
        return strings[283] ?? Decode(283, 7272, 1);
    }

    public static string String284()
    {
        return strings[284] ?? Decode(284, 7273, 2);
    }

    public static string String285()
    {
        return strings[285] ?? Decode(285, 7275, 1);
    }

    public static string String286()
    {
        // Three bytes from 7276; the next entry starts at 7279.
        return strings[286] ?? Decode(286, 7276, 3);
    }

    public static string String287()
    {
        return strings[287] ?? Decode(287, 7279, 2);
    }

    public static string String288()
    {
        return strings[288] ?? Decode(288, 7281, 2);
    }

    public static string String289()
    {
        return strings[289] ?? Decode(289, 7283, 1);
    }

    public static string String290()
    {
        return strings[290] ?? Decode(290, 7284, 2);
    }

    public static string String291()
    {
        return strings[291] ?? Decode(291, 7286, 2);
    }

    public static string String292()
    {
        return strings[292] ?? Decode(292, 7288, 1);
    }

    public static string String293()
    {
        return strings[293] ?? Decode(293, 7289, 2);
    }

    public static string String294()
    {
        return strings[294] ?? Decode(294, 7291, 2);
    }

    public static string String295()
    {
        return strings[295] ?? Decode(295, 7293, 2);
    }

    public static string String296()
    {
        return strings[296] ?? Decode(296, 7295, 1);
    }

    public static string String297()
    {
        return strings[297] ?? Decode(297, 7296, 2);
    }

    public static string String298()
    {
        return strings[298] ?? Decode(298, 7298, 2);
    }

    public static string String299()
    {
        return strings[299] ?? Decode(299, 7300, 2);
    }

    public static string String300()
    {
        return strings[300] ?? Decode(300, 7302, 3);
    }

    public static string String301()
    {
        return strings[301] ?? Decode(301, 7305, 3);
    }

    public static string String302()
    {
        return strings[302] ?? Decode(302, 7308, 1);
    }

    public static string String303()
    {
        return strings[303] ?? Decode(303, 7309, 2);
    }

    public static string String304()
    {
        // Three bytes from 7311, between two-byte neighbours at 7309 and 7314.
        return strings[304] ?? Decode(304, 7311, 3);
    }

    public static string String305()
    {
        return strings[305] ?? Decode(305, 7314, 2);
    }

    public static string String306()
    {
        return strings[306] ?? Decode(306, 7316, 2);
    }

    public static string String307()
    {
        return strings[307] ?? Decode(307, 7318, 2);
    }

    public static string String308()
    {
        return strings[308] ?? Decode(308, 7320, 1);
    }

    public static string String309()
    {
        return strings[309] ?? Decode(309, 7321, 2);
    }

    public static string String310()
    {
        return strings[310] ?? Decode(310, 7323, 3);
    }

    public static string String311()
    {
        return strings[311] ?? Decode(311, 7326, 3);
    }

    public static string String312()
    {
        return strings[312] ?? Decode(312, 7329, 2);
    }

    public static string String313()
    {
        return strings[313] ?? Decode(313, 7331, 2);
    }

    public static string String314()
    {
        return strings[314] ?? Decode(314, 7333, 2);
    }

    public static string String315()
    {
        // String315 through String347 each read exactly 3 bytes, so their offsets grow by 3, from
        // 7335 to 7431.
        return strings[315] ?? Decode(315, 7335, 3);
    }

    public static string String316()
    {
        return strings[316] ?? Decode(316, 7338, 3);
    }

    public static string String317()
    {
        return strings[317] ?? Decode(317, 7341, 3);
    }

    public static string String318()
    {
        return strings[318] ?? Decode(318, 7344, 3);
    }

    public static string String319()
    {
        return strings[319] ?? Decode(319, 7347, 3);
    }

    public static string String320()
    {
        return strings[320] ?? Decode(320, 7350, 3);
    }

    public static string String321()
    {
        return strings[321] ?? Decode(321, 7353, 3);
    }

    public static string String322()
    {
        return strings[322] ?? Decode(322, 7356, 3);
    }

    public static string String323()
    {
        return strings[323] ?? Decode(323, 7359, 3);
    }

    public static string String324()
    {
        return strings[324] ?? Decode(324, 7362, 3);
    }

    public static string String325()
    {
        return strings[325] ?? Decode(325, 7365, 3);
    }

    public static string String326()
    {
        return strings[326] ?? Decode(326, 7368, 3);
    }

    public static string String327()
    {
        return strings[327] ?? Decode(327, 7371, 3);
    }

    public static string String328()
    {
        return strings[328] ?? Decode(328, 7374, 3);
    }

    public static string String329()
    {
        return strings[329] ?? Decode(329, 7377, 3);
    }

    public static string String330()
    {
        return strings[330] ?? Decode(330, 7380, 3);
    }

    public static string String331()
    {
        // Three bytes from 7383, continuing the fixed three-byte step.
        return strings[331] ?? Decode(331, 7383, 3);
    }

    public static string String332()
    {
        return strings[332] ?? Decode(332, 7386, 3);
    }

    public static string String333()
    {
        return strings[333] ?? Decode(333, 7389, 3);
    }

    public static string String334()
    {
        return strings[334] ?? Decode(334, 7392, 3);
    }

    public static string String335()
    {
        return strings[335] ?? Decode(335, 7395, 3);
    }

    public static string String336()
    {
        return strings[336] ?? Decode(336, 7398, 3);
    }

    public static string String337()
    {
        return strings[337] ?? Decode(337, 7401, 3);
    }

    public static string String338()
    {
        return strings[338] ?? Decode(338, 7404, 3);
    }

    public static string String339()
    {
        return strings[339] ?? Decode(339, 7407, 3);
    }

    public static string String340()
    {
        return strings[340] ?? Decode(340, 7410, 3);
    }

    public static string String341()
    {
        return strings[341] ?? Decode(341, 7413, 3);
    }

    public static string String342()
    {
        return strings[342] ?? Decode(342, 7416, 3);
    }

    public static string String343()
    {
        return strings[343] ?? Decode(343, 7419, 3);
    }

    public static string String344()
    {
        return strings[344] ?? Decode(344, 7422, 3);
    }

    public static string String345()
    {
        return strings[345] ?? Decode(345, 7425, 3);
    }

    public static string String346()
    {
        return strings[346] ?? Decode(346, 7428, 3);
    }

    public static string String347()
    {
        // Last entry, reading bytes 7431 through 7433. That makes 7434 the minimum length of bytes
        // and 347 the highest index written into strings. A new entry would start at offset 7434,
        // and bytes and strings would each need room for it.
        return strings[347] ?? Decode(347, 7431, 3);
    }
}
