/*
 * Provides the static accessors for string entries 751 through 1117 of the partial StringTable
 * class. Every accessor reads the CachedStrings slot whose index matches its own name. If that
 * slot holds a non-null value, the accessor returns it. Only a null slot leads to a call to
 * DecodeString, which receives the same index and two integer constants. The second constant of
 * one call equals the previous call's second plus third constant, so neighbouring entries take
 * back-to-back ranges: 751 covers 22 from 13473, and 752 begins at 13495. The accessors share no
 * state except CachedStrings and need no particular call order.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace Resources {
	internal partial class StringTable
	{
	/// <summary>
	/// This is the pattern every accessor below repeats. Index 751 appears twice: once as the
	/// CachedStrings subscript and once as DecodeString's first argument. If one copy is edited and
	/// the other is not, the null check reads one slot while DecodeString is handed a different
	/// index. The call passes 13473 and 22, and 13473 + 22 = 13495, which is exactly the second
	/// argument of LoadString752.
	/// </summary>
	public static System.String LoadString751() {
	return CachedStrings[751] ?? DecodeString(751, 13473, 22);

	}
	/// <summary>
	/// Starts at 13495, right where LoadString751's range ends, and takes 22. The sum, 13517,
	/// becomes the second argument of LoadString753. Two accessors in a row with the same third
	/// argument still get separate, adjacent ranges, because only the running sum places each one.
	/// </summary>
	public static System.String LoadString752() {
	return CachedStrings[752] ?? DecodeString(752, 13495, 22);

	}
	/// <summary>
	/// Starts at 13517 and takes 9, so LoadString754 must start at 13526. Changing a third argument
	/// without moving every later second argument makes neighbours overlap or leaves a gap. For
	/// example, changing 9 to 10 here would require 13527 in LoadString754, and every later start
	/// would have to move by one as well.
	/// </summary>
	public static System.String LoadString753() {
	return CachedStrings[753] ?? DecodeString(753, 13517, 9);

	}
	public static System.String LoadString754() {
	return CachedStrings[754] ?? DecodeString(754, 13526, 7);

	}
	/// <summary>
	/// The ?? operator tests only for null. Any non-null value already in slot 755 is returned as
	/// it is, whatever its length, and DecodeString(755, 13533, 3) runs only while the slot still
	/// reads null. Calling this accessor again therefore repeats the same slot check before any
	/// decoding.
	/// </summary>
	public static System.String LoadString755() {
	return CachedStrings[755] ?? DecodeString(755, 13533, 3);

	}
	public static System.String LoadString756() {
	return CachedStrings[756] ?? DecodeString(756, 13536, 4);

	}
	public static System.String LoadString757() {
	return CachedStrings[757] ?? DecodeString(757, 13540, 4);

	}
	public static System.String LoadString758() {
	return CachedStrings[758] ?? DecodeString(758, 13544, 4);

	}
	public static System.String LoadString759() {
	return CachedStrings[759] ?? DecodeString(759, 13548, 4);

	}
	public static System.String LoadString760() {
	return CachedStrings[760] ?? DecodeString(760, 13552, 4);

	}
	/// <summary>
	/// A run of short entries: 761 takes 3 from 13556, ending at 13559. LoadString762 takes 3 from
	/// 13559, ending at 13562, where LoadString763 starts. The sums line up even when the third
	/// argument changes from one accessor to the next.
	/// </summary>
	public static System.String LoadString761() {
	return CachedStrings[761] ?? DecodeString(761, 13556, 3);

	}
	public static System.String LoadString762() {
	return CachedStrings[762] ?? DecodeString(762, 13559, 3);

	}
	public static System.String LoadString763() {
	return CachedStrings[763] ?? DecodeString(763, 13562, 4);

	}
	/// <summary>
	/// Takes 12 from 13566, giving 13578 for LoadString765. After that comes 4, giving 13582 for
	/// LoadString766. Inserting a new entry between these two would shift every later second
	/// argument by the new entry's third argument.
	/// </summary>
	public static System.String LoadString764() {
	return CachedStrings[764] ?? DecodeString(764, 13566, 12);

	}
	public static System.String LoadString765() {
	return CachedStrings[765] ?? DecodeString(765, 13578, 4);

	}
	/// <summary>
	/// 13582 + 13 = 13595, the start of LoadString767. The third arguments vary freely from one
	/// entry to the next, and only the running sum ties neighbours together.
	/// </summary>
	public static System.String LoadString766() {
	return CachedStrings[766] ?? DecodeString(766, 13582, 13);

	}
	public static System.String LoadString767() {
	return CachedStrings[767] ?? DecodeString(767, 13595, 6);

	}
	public static System.String LoadString768() {
	return CachedStrings[768] ?? DecodeString(768, 13601, 6);

	}
	public static System.String LoadString769() {
	return CachedStrings[769] ?? DecodeString(769, 13607, 4);

	}
	public static System.String LoadString770() {
	return CachedStrings[770] ?? DecodeString(770, 13611, 4);

	}
	public static System.String LoadString771() {
	return CachedStrings[771] ?? DecodeString(771, 13615, 4);

	}
	public static System.String LoadString772() {
	return CachedStrings[772] ?? DecodeString(772, 13619, 3);

	}
	public static System.String LoadString773() {
	return CachedStrings[773] ?? DecodeString(773, 13622, 3);

	}
	public static System.String LoadString774() {
	return CachedStrings[774] ?? DecodeString(774, 13625, 6);

	}
	public static System.String LoadString775() {
	return CachedStrings[775] ?? DecodeString(775, 13631, 6);

	}
	public static System.String LoadString776() {
	return CachedStrings[776] ?? DecodeString(776, 13637, 3);

	}
	public static System.String LoadString777() {
	return CachedStrings[777] ?? DecodeString(777, 13640, 3);

	}
	public static System.String LoadString778() {
	return CachedStrings[778] ?? DecodeString(778, 13643, 9);

	}
	public static System.String LoadString779() {
	return CachedStrings[779] ?? DecodeString(779, 13652, 12);

	}
	public static System.String LoadString780() {
	return CachedStrings[780] ?? DecodeString(780, 13664, 6);

	}
	public static System.String LoadString781() {
	return CachedStrings[781] ?? DecodeString(781, 13670, 9);

	}
	public static System.String LoadString782() {
	return CachedStrings[782] ?? DecodeString(782, 13679, 9);

	}
	/// <summary>
	/// Takes 18 from 13688. 13688 + 18 = 13706 matches LoadString784's second argument, so the
	/// chain stays unbroken across this longer entry.
	/// </summary>
	public static System.String LoadString783() {
	return CachedStrings[783] ?? DecodeString(783, 13688, 18);

	}
	public static System.String LoadString784() {
	return CachedStrings[784] ?? DecodeString(784, 13706, 12);

	}
	public static System.String LoadString785() {
	return CachedStrings[785] ?? DecodeString(785, 13718, 9);

	}
	public static System.String LoadString786() {
	return CachedStrings[786] ?? DecodeString(786, 13727, 12);

	}
	public static System.String LoadString787() {
	return CachedStrings[787] ?? DecodeString(787, 13739, 18);

	}
	public static System.String LoadString788() {
	return CachedStrings[788] ?? DecodeString(788, 13757, 6);

	}
	public static System.String LoadString789() {
	return CachedStrings[789] ?? DecodeString(789, 13763, 15);

	}
	public static System.String LoadString790() {
	return CachedStrings[790] ?? DecodeString(790, 13778, 9);

	}
	/// <summary>
	/// Takes 21 from 13787, ending at 13808. LoadString792 also takes 21, starting at 13808 and
	/// ending at 13829. This shows that equal third arguments give distinct, non-overlapping
	/// ranges, because each start is the previous start plus the previous third argument.
	/// </summary>
	public static System.String LoadString791() {
	return CachedStrings[791] ?? DecodeString(791, 13787, 21);

	}
	public static System.String LoadString792() {
	return CachedStrings[792] ?? DecodeString(792, 13808, 21);

	}
	public static System.String LoadString793() {
	return CachedStrings[793] ?? DecodeString(793, 13829, 12);

	}
	public static System.String LoadString794() {
	return CachedStrings[794] ?? DecodeString(794, 13841, 9);

	}
	public static System.String LoadString795() {
	return CachedStrings[795] ?? DecodeString(795, 13850, 9);

	}
	public static System.String LoadString796() {
	return CachedStrings[796] ?? DecodeString(796, 13859, 12);

	}
	public static System.String LoadString797() {
	return CachedStrings[797] ?? DecodeString(797, 13871, 9);

	}
	public static System.String LoadString798() {
	return CachedStrings[798] ?? DecodeString(798, 13880, 12);

	}
	public static System.String LoadString799() {
	return CachedStrings[799] ?? DecodeString(799, 13892, 15);

	}
	/// <summary>
	/// 13907 + 9 = 13916 is the second argument of LoadString801. Like every accessor here, this
	/// one returns the non-nullable System.String declared in its signature, so the value read from
	/// slot 800 must not be null on the path that returns it.
	/// </summary>
	public static System.String LoadString800() {
	return CachedStrings[800] ?? DecodeString(800, 13907, 9);

	}
	public static System.String LoadString801() {
	return CachedStrings[801] ?? DecodeString(801, 13916, 15);

	}
	public static System.String LoadString802() {
	return CachedStrings[802] ?? DecodeString(802, 13931, 15);

	}
	public static System.String LoadString803() {
	return CachedStrings[803] ?? DecodeString(803, 13946, 12);

	}
	public static System.String LoadString804() {
	return CachedStrings[804] ?? DecodeString(804, 13958, 12);

	}
	public static System.String LoadString805() {
	return CachedStrings[805] ?? DecodeString(805, 13970, 18);

	}
	public static System.String LoadString806() {
	return CachedStrings[806] ?? DecodeString(806, 13988, 12);

	}
	/// <summary>
	/// Takes 9 from 14000, which puts LoadString808's start at 14009. Where a slot reads null, the
	/// ?? operator calls DecodeString directly, and the accessor returns DecodeString's value
	/// rather than the slot's.
	/// </summary>
	public static System.String LoadString807() {
	return CachedStrings[807] ?? DecodeString(807, 14000, 9);

	}
	public static System.String LoadString808() {
	return CachedStrings[808] ?? DecodeString(808, 14009, 12);

	}
	public static System.String LoadString809() {
	return CachedStrings[809] ?? DecodeString(809, 14021, 9);

	}
	public static System.String LoadString810() {
	return CachedStrings[810] ?? DecodeString(810, 14030, 6);

	}
	public static System.String LoadString811() {
	return CachedStrings[811] ?? DecodeString(811, 14036, 9);

	}
	public static System.String LoadString812() {
	return CachedStrings[812] ?? DecodeString(812, 14045, 12);

	}
	public static System.String LoadString813() {
	return CachedStrings[813] ?? DecodeString(813, 14057, 15);

	}
	public static System.String LoadString814() {
	return CachedStrings[814] ?? DecodeString(814, 14072, 15);

	}
	public static System.String LoadString815() {
	return CachedStrings[815] ?? DecodeString(815, 14087, 15);

	}
	public static System.String LoadString816() {
	return CachedStrings[816] ?? DecodeString(816, 14102, 9);

	}
	public static System.String LoadString817() {
	return CachedStrings[817] ?? DecodeString(817, 14111, 6);

	}
	public static System.String LoadString818() {
	return CachedStrings[818] ?? DecodeString(818, 14117, 18);

	}
	public static System.String LoadString819() {
	return CachedStrings[819] ?? DecodeString(819, 14135, 9);

	}
	/// <summary>
	/// Two entries of 3 in a row. 14144 + 3 = 14147 starts LoadString821, and 14147 + 3 = 14150
	/// starts LoadString822.
	/// </summary>
	public static System.String LoadString820() {
	return CachedStrings[820] ?? DecodeString(820, 14144, 3);

	}
	public static System.String LoadString821() {
	return CachedStrings[821] ?? DecodeString(821, 14147, 3);

	}
	public static System.String LoadString822() {
	return CachedStrings[822] ?? DecodeString(822, 14150, 12);

	}
	public static System.String LoadString823() {
	return CachedStrings[823] ?? DecodeString(823, 14162, 6);

	}
	/// <summary>
	/// Takes 36 from 14168. 14168 + 36 = 14204 is LoadString825's second argument. From here on the
	/// third arguments grow larger and vary more, but the chaining rule does not change.
	/// </summary>
	public static System.String LoadString824() {
	return CachedStrings[824] ?? DecodeString(824, 14168, 36);

	}
	public static System.String LoadString825() {
	return CachedStrings[825] ?? DecodeString(825, 14204, 5);

	}
	/// <summary>
	/// Takes 45 from 14209, ending at 14254, where LoadString827 begins with a third argument of 5.
	/// </summary>
	public static System.String LoadString826() {
	return CachedStrings[826] ?? DecodeString(826, 14209, 45);

	}
	public static System.String LoadString827() {
	return CachedStrings[827] ?? DecodeString(827, 14254, 5);

	}
	/// <summary>
	/// Takes 63 from 14259. 14259 + 63 = 14322 is the start passed by LoadString829.
	/// </summary>
	public static System.String LoadString828() {
	return CachedStrings[828] ?? DecodeString(828, 14259, 63);

	}
	public static System.String LoadString829() {
	return CachedStrings[829] ?? DecodeString(829, 14322, 3);

	}
	public static System.String LoadString830() {
	return CachedStrings[830] ?? DecodeString(830, 14325, 6);

	}
	public static System.String LoadString831() {
	return CachedStrings[831] ?? DecodeString(831, 14331, 11);

	}
	public static System.String LoadString832() {
	return CachedStrings[832] ?? DecodeString(832, 14342, 13);

	}
	public static System.String LoadString833() {
	return CachedStrings[833] ?? DecodeString(833, 14355, 25);

	}
	/// <summary>
	/// 178 is among the largest third arguments in this range. 14380 + 178 = 14558 is exactly
	/// LoadString835's start, so the chain holds for long entries just as for short ones.
	/// </summary>
	public static System.String LoadString834() {
	return CachedStrings[834] ?? DecodeString(834, 14380, 178);

	}
	public static System.String LoadString835() {
	return CachedStrings[835] ?? DecodeString(835, 14558, 46);

	}
	public static System.String LoadString836() {
	return CachedStrings[836] ?? DecodeString(836, 14604, 6);

	}
	public static System.String LoadString837() {
	return CachedStrings[837] ?? DecodeString(837, 14610, 73);

	}
	public static System.String LoadString838() {
	return CachedStrings[838] ?? DecodeString(838, 14683, 18);

	}
	public static System.String LoadString839() {
	return CachedStrings[839] ?? DecodeString(839, 14701, 9);

	}
	public static System.String LoadString840() {
	return CachedStrings[840] ?? DecodeString(840, 14710, 6);

	}
	public static System.String LoadString841() {
	return CachedStrings[841] ?? DecodeString(841, 14716, 15);

	}
	public static System.String LoadString842() {
	return CachedStrings[842] ?? DecodeString(842, 14731, 43);

	}
	public static System.String LoadString843() {
	return CachedStrings[843] ?? DecodeString(843, 14774, 63);

	}
	public static System.String LoadString844() {
	return CachedStrings[844] ?? DecodeString(844, 14837, 31);

	}
	public static System.String LoadString845() {
	return CachedStrings[845] ?? DecodeString(845, 14868, 7);

	}
	/// <summary>
	/// Takes 100 from 14875, ending at 14975, where LoadString847 starts. LoadString847 takes 94
	/// and ends at 15069, the start of LoadString848.
	/// </summary>
	public static System.String LoadString846() {
	return CachedStrings[846] ?? DecodeString(846, 14875, 100);

	}
	public static System.String LoadString847() {
	return CachedStrings[847] ?? DecodeString(847, 14975, 94);

	}
	public static System.String LoadString848() {
	return CachedStrings[848] ?? DecodeString(848, 15069, 6);

	}
	public static System.String LoadString849() {
	return CachedStrings[849] ?? DecodeString(849, 15075, 43);

	}
	public static System.String LoadString850() {
	return CachedStrings[850] ?? DecodeString(850, 15118, 5);

	}
	public static System.String LoadString851() {
	return CachedStrings[851] ?? DecodeString(851, 15123, 43);

	}
	/// <summary>
	/// A two-unit entry. 15166 + 2 = 15168 is LoadString853's start. A third argument this small
	/// still advances the chain by its own amount.
	/// </summary>
	public static System.String LoadString852() {
	return CachedStrings[852] ?? DecodeString(852, 15166, 2);

	}
	public static System.String LoadString853() {
	return CachedStrings[853] ?? DecodeString(853, 15168, 6);

	}
	public static System.String LoadString854() {
	return CachedStrings[854] ?? DecodeString(854, 15174, 42);

	}
	public static System.String LoadString855() {
	return CachedStrings[855] ?? DecodeString(855, 15216, 18);

	}
	public static System.String LoadString856() {
	return CachedStrings[856] ?? DecodeString(856, 15234, 36);

	}
	public static System.String LoadString857() {
	return CachedStrings[857] ?? DecodeString(857, 15270, 93);

	}
	public static System.String LoadString858() {
	return CachedStrings[858] ?? DecodeString(858, 15363, 6);

	}
	public static System.String LoadString859() {
	return CachedStrings[859] ?? DecodeString(859, 15369, 66);

	}
	public static System.String LoadString860() {
	return CachedStrings[860] ?? DecodeString(860, 15435, 6);

	}
	public static System.String LoadString861() {
	return CachedStrings[861] ?? DecodeString(861, 15441, 6);

	}
	public static System.String LoadString862() {
	return CachedStrings[862] ?? DecodeString(862, 15447, 66);

	}
	public static System.String LoadString863() {
	return CachedStrings[863] ?? DecodeString(863, 15513, 6);

	}
	public static System.String LoadString864() {
	return CachedStrings[864] ?? DecodeString(864, 15519, 27);

	}
	public static System.String LoadString865() {
	return CachedStrings[865] ?? DecodeString(865, 15546, 6);

	}
	public static System.String LoadString866() {
	return CachedStrings[866] ?? DecodeString(866, 15552, 27);

	}
	public static System.String LoadString867() {
	return CachedStrings[867] ?? DecodeString(867, 15579, 6);

	}
	/// <summary>
	/// Takes 89 from 15585. 15585 + 89 = 15674 is the second argument of LoadString869, which is
	/// followed by another long entry of 92.
	/// </summary>
	public static System.String LoadString868() {
	return CachedStrings[868] ?? DecodeString(868, 15585, 89);

	}
	public static System.String LoadString869() {
	return CachedStrings[869] ?? DecodeString(869, 15674, 6);

	}
	public static System.String LoadString870() {
	return CachedStrings[870] ?? DecodeString(870, 15680, 92);

	}
	public static System.String LoadString871() {
	return CachedStrings[871] ?? DecodeString(871, 15772, 6);

	}
	public static System.String LoadString872() {
	return CachedStrings[872] ?? DecodeString(872, 15778, 43);

	}
	public static System.String LoadString873() {
	return CachedStrings[873] ?? DecodeString(873, 15821, 55);

	}
	public static System.String LoadString874() {
	return CachedStrings[874] ?? DecodeString(874, 15876, 73);

	}
	public static System.String LoadString875() {
	return CachedStrings[875] ?? DecodeString(875, 15949, 8);

	}
	public static System.String LoadString876() {
	return CachedStrings[876] ?? DecodeString(876, 15957, 17);

	}
	public static System.String LoadString877() {
	return CachedStrings[877] ?? DecodeString(877, 15974, 82);

	}
	/// <summary>
	/// 216 is the largest third argument in this range. 16056 + 216 = 16272 is where LoadString879
	/// starts. Any change to 216 would move all later starts from 879 through 1117 by the same
	/// difference.
	/// </summary>
	public static System.String LoadString878() {
	return CachedStrings[878] ?? DecodeString(878, 16056, 216);

	}
	/// <summary>
	/// This begins a run of seven entries of 3 each, from 879 to 885. Their starts are 16272,
	/// 16275, 16278, 16281, 16284, 16287 and 16290. The last one ends at 16293, the start of
	/// LoadString886.
	/// </summary>
	public static System.String LoadString879() {
	return CachedStrings[879] ?? DecodeString(879, 16272, 3);

	}
	public static System.String LoadString880() {
	return CachedStrings[880] ?? DecodeString(880, 16275, 3);

	}
	public static System.String LoadString881() {
	return CachedStrings[881] ?? DecodeString(881, 16278, 3);

	}
	public static System.String LoadString882() {
	return CachedStrings[882] ?? DecodeString(882, 16281, 3);

	}
	public static System.String LoadString883() {
	return CachedStrings[883] ?? DecodeString(883, 16284, 3);

	}
	public static System.String LoadString884() {
	return CachedStrings[884] ?? DecodeString(884, 16287, 3);

	}
	public static System.String LoadString885() {
	return CachedStrings[885] ?? DecodeString(885, 16290, 3);

	}
	public static System.String LoadString886() {
	return CachedStrings[886] ?? DecodeString(886, 16293, 37);

	}
	public static System.String LoadString887() {
	return CachedStrings[887] ?? DecodeString(887, 16330, 5);

	}
	/// <summary>
	/// Passes a third argument of 1. 16335 + 1 = 16336 is LoadString889's start. This is the
	/// smallest third argument used in this range.
	/// </summary>
	public static System.String LoadString888() {
	return CachedStrings[888] ?? DecodeString(888, 16335, 1);

	}
	public static System.String LoadString889() {
	return CachedStrings[889] ?? DecodeString(889, 16336, 8);

	}
	public static System.String LoadString890() {
	return CachedStrings[890] ?? DecodeString(890, 16344, 34);

	}
	public static System.String LoadString891() {
	return CachedStrings[891] ?? DecodeString(891, 16378, 3);

	}
	public static System.String LoadString892() {
	return CachedStrings[892] ?? DecodeString(892, 16381, 8);

	}
	/// <summary>
	/// Another entry with a third argument of 1. 16389 + 1 = 16390 lines up with LoadString894,
	/// which starts a further run of threes.
	/// </summary>
	public static System.String LoadString893() {
	return CachedStrings[893] ?? DecodeString(893, 16389, 1);

	}
	public static System.String LoadString894() {
	return CachedStrings[894] ?? DecodeString(894, 16390, 3);

	}
	public static System.String LoadString895() {
	return CachedStrings[895] ?? DecodeString(895, 16393, 3);

	}
	public static System.String LoadString896() {
	return CachedStrings[896] ?? DecodeString(896, 16396, 3);

	}
	public static System.String LoadString897() {
	return CachedStrings[897] ?? DecodeString(897, 16399, 3);

	}
	public static System.String LoadString898() {
	return CachedStrings[898] ?? DecodeString(898, 16402, 3);

	}
	public static System.String LoadString899() {
	return CachedStrings[899] ?? DecodeString(899, 16405, 15);

	}
	public static System.String LoadString900() {
	return CachedStrings[900] ?? DecodeString(900, 16420, 3);

	}
	public static System.String LoadString901() {
	return CachedStrings[901] ?? DecodeString(901, 16423, 3);

	}
	public static System.String LoadString902() {
	return CachedStrings[902] ?? DecodeString(902, 16426, 3);

	}
	public static System.String LoadString903() {
	return CachedStrings[903] ?? DecodeString(903, 16429, 6);

	}
	public static System.String LoadString904() {
	return CachedStrings[904] ?? DecodeString(904, 16435, 3);

	}
	public static System.String LoadString905() {
	return CachedStrings[905] ?? DecodeString(905, 16438, 6);

	}
	public static System.String LoadString906() {
	return CachedStrings[906] ?? DecodeString(906, 16444, 3);

	}
	public static System.String LoadString907() {
	return CachedStrings[907] ?? DecodeString(907, 16447, 6);

	}
	/// <summary>
	/// Takes 9 from 16453, ending at 16462. Each accessor is public static and takes no arguments.
	/// Because the containing class is internal, these members remain reachable only from inside
	/// the assembly, and from any friend assemblies it declares.
	/// </summary>
	public static System.String LoadString908() {
	return CachedStrings[908] ?? DecodeString(908, 16453, 9);

	}
	public static System.String LoadString909() {
	return CachedStrings[909] ?? DecodeString(909, 16462, 3);

	}
	public static System.String LoadString910() {
	return CachedStrings[910] ?? DecodeString(910, 16465, 3);

	}
	public static System.String LoadString911() {
	return CachedStrings[911] ?? DecodeString(911, 16468, 3);

	}
	public static System.String LoadString912() {
	return CachedStrings[912] ?? DecodeString(912, 16471, 9);

	}
	public static System.String LoadString913() {
	return CachedStrings[913] ?? DecodeString(913, 16480, 9);

	}
	public static System.String LoadString914() {
	return CachedStrings[914] ?? DecodeString(914, 16489, 6);

	}
	public static System.String LoadString915() {
	return CachedStrings[915] ?? DecodeString(915, 16495, 6);

	}
	public static System.String LoadString916() {
	return CachedStrings[916] ?? DecodeString(916, 16501, 12);

	}
	public static System.String LoadString917() {
	return CachedStrings[917] ?? DecodeString(917, 16513, 6);

	}
	public static System.String LoadString918() {
	return CachedStrings[918] ?? DecodeString(918, 16519, 6);

	}
	public static System.String LoadString919() {
	return CachedStrings[919] ?? DecodeString(919, 16525, 12);

	}
	public static System.String LoadString920() {
	return CachedStrings[920] ?? DecodeString(920, 16537, 6);

	}
	public static System.String LoadString921() {
	return CachedStrings[921] ?? DecodeString(921, 16543, 9);

	}
	public static System.String LoadString922() {
	return CachedStrings[922] ?? DecodeString(922, 16552, 9);

	}
	public static System.String LoadString923() {
	return CachedStrings[923] ?? DecodeString(923, 16561, 3);

	}
	public static System.String LoadString924() {
	return CachedStrings[924] ?? DecodeString(924, 16564, 9);

	}
	public static System.String LoadString925() {
	return CachedStrings[925] ?? DecodeString(925, 16573, 9);

	}
	public static System.String LoadString926() {
	return CachedStrings[926] ?? DecodeString(926, 16582, 9);

	}
	public static System.String LoadString927() {
	return CachedStrings[927] ?? DecodeString(927, 16591, 9);

	}
	public static System.String LoadString928() {
	return CachedStrings[928] ?? DecodeString(928, 16600, 9);

	}
	/// <summary>
	/// Takes 3 from 16609, ending at 16612, the start of LoadString930. A run of 6, 12 and 12
	/// follows, ending at 16642.
	/// </summary>
	public static System.String LoadString929() {
	return CachedStrings[929] ?? DecodeString(929, 16609, 3);

	}
	public static System.String LoadString930() {
	return CachedStrings[930] ?? DecodeString(930, 16612, 6);

	}
	public static System.String LoadString931() {
	return CachedStrings[931] ?? DecodeString(931, 16618, 12);

	}
	public static System.String LoadString932() {
	return CachedStrings[932] ?? DecodeString(932, 16630, 12);

	}
	public static System.String LoadString933() {
	return CachedStrings[933] ?? DecodeString(933, 16642, 9);

	}
	public static System.String LoadString934() {
	return CachedStrings[934] ?? DecodeString(934, 16651, 9);

	}
	public static System.String LoadString935() {
	return CachedStrings[935] ?? DecodeString(935, 16660, 12);

	}
	public static System.String LoadString936() {
	return CachedStrings[936] ?? DecodeString(936, 16672, 15);

	}
	public static System.String LoadString937() {
	return CachedStrings[937] ?? DecodeString(937, 16687, 12);

	}
	public static System.String LoadString938() {
	return CachedStrings[938] ?? DecodeString(938, 16699, 12);

	}
	public static System.String LoadString939() {
	return CachedStrings[939] ?? DecodeString(939, 16711, 6);

	}
	public static System.String LoadString940() {
	return CachedStrings[940] ?? DecodeString(940, 16717, 3);

	}
	public static System.String LoadString941() {
	return CachedStrings[941] ?? DecodeString(941, 16720, 6);

	}
	public static System.String LoadString942() {
	return CachedStrings[942] ?? DecodeString(942, 16726, 6);

	}
	public static System.String LoadString943() {
	return CachedStrings[943] ?? DecodeString(943, 16732, 6);

	}
	public static System.String LoadString944() {
	return CachedStrings[944] ?? DecodeString(944, 16738, 6);

	}
	public static System.String LoadString945() {
	return CachedStrings[945] ?? DecodeString(945, 16744, 6);

	}
	public static System.String LoadString946() {
	return CachedStrings[946] ?? DecodeString(946, 16750, 3);

	}
	public static System.String LoadString947() {
	return CachedStrings[947] ?? DecodeString(947, 16753, 3);

	}
	public static System.String LoadString948() {
	return CachedStrings[948] ?? DecodeString(948, 16756, 3);

	}
	public static System.String LoadString949() {
	return CachedStrings[949] ?? DecodeString(949, 16759, 3);

	}
	public static System.String LoadString950() {
	return CachedStrings[950] ?? DecodeString(950, 16762, 3);

	}
	public static System.String LoadString951() {
	return CachedStrings[951] ?? DecodeString(951, 16765, 3);

	}
	public static System.String LoadString952() {
	return CachedStrings[952] ?? DecodeString(952, 16768, 6);

	}
	public static System.String LoadString953() {
	return CachedStrings[953] ?? DecodeString(953, 16774, 3);

	}
	public static System.String LoadString954() {
	return CachedStrings[954] ?? DecodeString(954, 16777, 12);

	}
	public static System.String LoadString955() {
	return CachedStrings[955] ?? DecodeString(955, 16789, 12);

	}
	public static System.String LoadString956() {
	return CachedStrings[956] ?? DecodeString(956, 16801, 9);

	}
	public static System.String LoadString957() {
	return CachedStrings[957] ?? DecodeString(957, 16810, 9);

	}
	public static System.String LoadString958() {
	return CachedStrings[958] ?? DecodeString(958, 16819, 3);

	}
	/// <summary>
	/// Takes 39 from 16822. 16822 + 39 = 16861 is LoadString960's start.
	/// </summary>
	public static System.String LoadString959() {
	return CachedStrings[959] ?? DecodeString(959, 16822, 39);

	}
	public static System.String LoadString960() {
	return CachedStrings[960] ?? DecodeString(960, 16861, 12);

	}
	public static System.String LoadString961() {
	return CachedStrings[961] ?? DecodeString(961, 16873, 36);

	}
	public static System.String LoadString962() {
	return CachedStrings[962] ?? DecodeString(962, 16909, 42);

	}
	public static System.String LoadString963() {
	return CachedStrings[963] ?? DecodeString(963, 16951, 51);

	}
	public static System.String LoadString964() {
	return CachedStrings[964] ?? DecodeString(964, 17002, 51);

	}
	public static System.String LoadString965() {
	return CachedStrings[965] ?? DecodeString(965, 17053, 27);

	}
	public static System.String LoadString966() {
	return CachedStrings[966] ?? DecodeString(966, 17080, 27);

	}
	public static System.String LoadString967() {
	return CachedStrings[967] ?? DecodeString(967, 17107, 45);

	}
	public static System.String LoadString968() {
	return CachedStrings[968] ?? DecodeString(968, 17152, 42);

	}
	/// <summary>
	/// A one-unit entry placed just before one of the longest. 17194 + 1 = 17195 starts
	/// LoadString970.
	/// </summary>
	public static System.String LoadString969() {
	return CachedStrings[969] ?? DecodeString(969, 17194, 1);

	}
	/// <summary>
	/// Takes 170 from 17195. 17195 + 170 = 17365 is the start for LoadString971.
	/// </summary>
	public static System.String LoadString970() {
	return CachedStrings[970] ?? DecodeString(970, 17195, 170);

	}
	public static System.String LoadString971() {
	return CachedStrings[971] ?? DecodeString(971, 17365, 42);

	}
	public static System.String LoadString972() {
	return CachedStrings[972] ?? DecodeString(972, 17407, 25);

	}
	public static System.String LoadString973() {
	return CachedStrings[973] ?? DecodeString(973, 17432, 4);

	}
	public static System.String LoadString974() {
	return CachedStrings[974] ?? DecodeString(974, 17436, 12);

	}
	public static System.String LoadString975() {
	return CachedStrings[975] ?? DecodeString(975, 17448, 12);

	}
	public static System.String LoadString976() {
	return CachedStrings[976] ?? DecodeString(976, 17460, 9);

	}
	public static System.String LoadString977() {
	return CachedStrings[977] ?? DecodeString(977, 17469, 9);

	}
	public static System.String LoadString978() {
	return CachedStrings[978] ?? DecodeString(978, 17478, 9);

	}
	public static System.String LoadString979() {
	return CachedStrings[979] ?? DecodeString(979, 17487, 9);

	}
	public static System.String LoadString980() {
	return CachedStrings[980] ?? DecodeString(980, 17496, 70);

	}
	public static System.String LoadString981() {
	return CachedStrings[981] ?? DecodeString(981, 17566, 6);

	}
	public static System.String LoadString982() {
	return CachedStrings[982] ?? DecodeString(982, 17572, 63);

	}
	public static System.String LoadString983() {
	return CachedStrings[983] ?? DecodeString(983, 17635, 21);

	}
	public static System.String LoadString984() {
	return CachedStrings[984] ?? DecodeString(984, 17656, 36);

	}
	/// <summary>
	/// Takes 114 from 17692, ending at 17806, where LoadString986 begins with 46.
	/// </summary>
	public static System.String LoadString985() {
	return CachedStrings[985] ?? DecodeString(985, 17692, 114);

	}
	public static System.String LoadString986() {
	return CachedStrings[986] ?? DecodeString(986, 17806, 46);

	}
	public static System.String LoadString987() {
	return CachedStrings[987] ?? DecodeString(987, 17852, 30);

	}
	public static System.String LoadString988() {
	return CachedStrings[988] ?? DecodeString(988, 17882, 36);

	}
	public static System.String LoadString989() {
	return CachedStrings[989] ?? DecodeString(989, 17918, 30);

	}
	public static System.String LoadString990() {
	return CachedStrings[990] ?? DecodeString(990, 17948, 5);

	}
	public static System.String LoadString991() {
	return CachedStrings[991] ?? DecodeString(991, 17953, 5);

	}
	public static System.String LoadString992() {
	return CachedStrings[992] ?? DecodeString(992, 17958, 9);

	}
	public static System.String LoadString993() {
	return CachedStrings[993] ?? DecodeString(993, 17967, 5);

	}
	public static System.String LoadString994() {
	return CachedStrings[994] ?? DecodeString(994, 17972, 8);

	}
	public static System.String LoadString995() {
	return CachedStrings[995] ?? DecodeString(995, 17980, 12);

	}
	public static System.String LoadString996() {
	return CachedStrings[996] ?? DecodeString(996, 17992, 6);

	}
	public static System.String LoadString997() {
	return CachedStrings[997] ?? DecodeString(997, 17998, 10);

	}
	/// <summary>
	/// Takes 2 from 18008, ending at 18010, the start of LoadString999. The slot index and
	/// DecodeString's first argument are both 998 here, matching the method name.
	/// </summary>
	public static System.String LoadString998() {
	return CachedStrings[998] ?? DecodeString(998, 18008, 2);

	}
	public static System.String LoadString999() {
	return CachedStrings[999] ?? DecodeString(999, 18010, 10);

	}
	public static System.String LoadString1000() {
	return CachedStrings[1000] ?? DecodeString(1000, 18020, 8);

	}
	/// <summary>
	/// Takes 98 from 18028. 18028 + 98 = 18126 is the start of LoadString1002, which takes 52 and
	/// ends at 18178.
	/// </summary>
	public static System.String LoadString1001() {
	return CachedStrings[1001] ?? DecodeString(1001, 18028, 98);

	}
	public static System.String LoadString1002() {
	return CachedStrings[1002] ?? DecodeString(1002, 18126, 52);

	}
	public static System.String LoadString1003() {
	return CachedStrings[1003] ?? DecodeString(1003, 18178, 3);

	}
	public static System.String LoadString1004() {
	return CachedStrings[1004] ?? DecodeString(1004, 18181, 13);

	}
	public static System.String LoadString1005() {
	return CachedStrings[1005] ?? DecodeString(1005, 18194, 14);

	}
	public static System.String LoadString1006() {
	return CachedStrings[1006] ?? DecodeString(1006, 18208, 11);

	}
	public static System.String LoadString1007() {
	return CachedStrings[1007] ?? DecodeString(1007, 18219, 54);

	}
	public static System.String LoadString1008() {
	return CachedStrings[1008] ?? DecodeString(1008, 18273, 12);

	}
	public static System.String LoadString1009() {
	return CachedStrings[1009] ?? DecodeString(1009, 18285, 6);

	}
	public static System.String LoadString1010() {
	return CachedStrings[1010] ?? DecodeString(1010, 18291, 51);

	}
	public static System.String LoadString1011() {
	return CachedStrings[1011] ?? DecodeString(1011, 18342, 7);

	}
	public static System.String LoadString1012() {
	return CachedStrings[1012] ?? DecodeString(1012, 18349, 6);

	}
	public static System.String LoadString1013() {
	return CachedStrings[1013] ?? DecodeString(1013, 18355, 54);

	}
	public static System.String LoadString1014() {
	return CachedStrings[1014] ?? DecodeString(1014, 18409, 6);

	}
	public static System.String LoadString1015() {
	return CachedStrings[1015] ?? DecodeString(1015, 18415, 96);

	}
	public static System.String LoadString1016() {
	return CachedStrings[1016] ?? DecodeString(1016, 18511, 15);

	}
	public static System.String LoadString1017() {
	return CachedStrings[1017] ?? DecodeString(1017, 18526, 33);

	}
	public static System.String LoadString1018() {
	return CachedStrings[1018] ?? DecodeString(1018, 18559, 39);

	}
	public static System.String LoadString1019() {
	return CachedStrings[1019] ?? DecodeString(1019, 18598, 45);

	}
	public static System.String LoadString1020() {
	return CachedStrings[1020] ?? DecodeString(1020, 18643, 18);

	}
	public static System.String LoadString1021() {
	return CachedStrings[1021] ?? DecodeString(1021, 18661, 42);

	}
	public static System.String LoadString1022() {
	return CachedStrings[1022] ?? DecodeString(1022, 18703, 6);

	}
	public static System.String LoadString1023() {
	return CachedStrings[1023] ?? DecodeString(1023, 18709, 42);

	}
	/// <summary>
	/// Two consecutive one-unit entries. 1024 takes 18751, and 1025 takes 18752. LoadString1026
	/// then begins at 18753 and takes 7.
	/// </summary>
	public static System.String LoadString1024() {
	return CachedStrings[1024] ?? DecodeString(1024, 18751, 1);

	}
	public static System.String LoadString1025() {
	return CachedStrings[1025] ?? DecodeString(1025, 18752, 1);

	}
	public static System.String LoadString1026() {
	return CachedStrings[1026] ?? DecodeString(1026, 18753, 7);

	}
	public static System.String LoadString1027() {
	return CachedStrings[1027] ?? DecodeString(1027, 18760, 7);

	}
	public static System.String LoadString1028() {
	return CachedStrings[1028] ?? DecodeString(1028, 18767, 13);

	}
	public static System.String LoadString1029() {
	return CachedStrings[1029] ?? DecodeString(1029, 18780, 7);

	}
	public static System.String LoadString1030() {
	return CachedStrings[1030] ?? DecodeString(1030, 18787, 8);

	}
	public static System.String LoadString1031() {
	return CachedStrings[1031] ?? DecodeString(1031, 18795, 14);

	}
	public static System.String LoadString1032() {
	return CachedStrings[1032] ?? DecodeString(1032, 18809, 13);

	}
	/// <summary>
	/// Takes 102 from 18822, ending at 18924, the start of LoadString1034. LoadString1035 later
	/// takes 105 from 18979 and ends at 19084.
	/// </summary>
	public static System.String LoadString1033() {
	return CachedStrings[1033] ?? DecodeString(1033, 18822, 102);

	}
	public static System.String LoadString1034() {
	return CachedStrings[1034] ?? DecodeString(1034, 18924, 55);

	}
	public static System.String LoadString1035() {
	return CachedStrings[1035] ?? DecodeString(1035, 18979, 105);

	}
	public static System.String LoadString1036() {
	return CachedStrings[1036] ?? DecodeString(1036, 19084, 48);

	}
	public static System.String LoadString1037() {
	return CachedStrings[1037] ?? DecodeString(1037, 19132, 45);

	}
	public static System.String LoadString1038() {
	return CachedStrings[1038] ?? DecodeString(1038, 19177, 78);

	}
	public static System.String LoadString1039() {
	return CachedStrings[1039] ?? DecodeString(1039, 19255, 6);

	}
	public static System.String LoadString1040() {
	return CachedStrings[1040] ?? DecodeString(1040, 19261, 10);

	}
	public static System.String LoadString1041() {
	return CachedStrings[1041] ?? DecodeString(1041, 19271, 10);

	}
	public static System.String LoadString1042() {
	return CachedStrings[1042] ?? DecodeString(1042, 19281, 12);

	}
	public static System.String LoadString1043() {
	return CachedStrings[1043] ?? DecodeString(1043, 19293, 3);

	}
	public static System.String LoadString1044() {
	return CachedStrings[1044] ?? DecodeString(1044, 19296, 33);

	}
	public static System.String LoadString1045() {
	return CachedStrings[1045] ?? DecodeString(1045, 19329, 6);

	}
	public static System.String LoadString1046() {
	return CachedStrings[1046] ?? DecodeString(1046, 19335, 57);

	}
	public static System.String LoadString1047() {
	return CachedStrings[1047] ?? DecodeString(1047, 19392, 6);

	}
	public static System.String LoadString1048() {
	return CachedStrings[1048] ?? DecodeString(1048, 19398, 60);

	}
	public static System.String LoadString1049() {
	return CachedStrings[1049] ?? DecodeString(1049, 19458, 6);

	}
	public static System.String LoadString1050() {
	return CachedStrings[1050] ?? DecodeString(1050, 19464, 33);

	}
	public static System.String LoadString1051() {
	return CachedStrings[1051] ?? DecodeString(1051, 19497, 87);

	}
	public static System.String LoadString1052() {
	return CachedStrings[1052] ?? DecodeString(1052, 19584, 6);

	}
	public static System.String LoadString1053() {
	return CachedStrings[1053] ?? DecodeString(1053, 19590, 77);

	}
	public static System.String LoadString1054() {
	return CachedStrings[1054] ?? DecodeString(1054, 19667, 6);

	}
	public static System.String LoadString1055() {
	return CachedStrings[1055] ?? DecodeString(1055, 19673, 36);

	}
	public static System.String LoadString1056() {
	return CachedStrings[1056] ?? DecodeString(1056, 19709, 6);

	}
	public static System.String LoadString1057() {
	return CachedStrings[1057] ?? DecodeString(1057, 19715, 75);

	}
	public static System.String LoadString1058() {
	return CachedStrings[1058] ?? DecodeString(1058, 19790, 22);

	}
	public static System.String LoadString1059() {
	return CachedStrings[1059] ?? DecodeString(1059, 19812, 18);

	}
	public static System.String LoadString1060() {
	return CachedStrings[1060] ?? DecodeString(1060, 19830, 3);

	}
	public static System.String LoadString1061() {
	return CachedStrings[1061] ?? DecodeString(1061, 19833, 7);

	}
	public static System.String LoadString1062() {
	return CachedStrings[1062] ?? DecodeString(1062, 19840, 48);

	}
	public static System.String LoadString1063() {
	return CachedStrings[1063] ?? DecodeString(1063, 19888, 84);

	}
	/// <summary>
	/// This begins a run of long entries. 1064 takes 103 from 19972, ending at 20075. 1065 takes
	/// 106, ending at 20181. 1066 takes 100, ending at 20281.
	/// </summary>
	public static System.String LoadString1064() {
	return CachedStrings[1064] ?? DecodeString(1064, 19972, 103);

	}
	public static System.String LoadString1065() {
	return CachedStrings[1065] ?? DecodeString(1065, 20075, 106);

	}
	public static System.String LoadString1066() {
	return CachedStrings[1066] ?? DecodeString(1066, 20181, 100);

	}
	/// <summary>
	/// 1067 takes 106 from 20281, ending at 20387. 1068 takes 112, ending at 20499. 1069 takes only
	/// 2, ending at 20501, where LoadString1070 takes 107 and ends at 20608.
	/// </summary>
	public static System.String LoadString1067() {
	return CachedStrings[1067] ?? DecodeString(1067, 20281, 106);

	}
	public static System.String LoadString1068() {
	return CachedStrings[1068] ?? DecodeString(1068, 20387, 112);

	}
	public static System.String LoadString1069() {
	return CachedStrings[1069] ?? DecodeString(1069, 20499, 2);

	}
	public static System.String LoadString1070() {
	return CachedStrings[1070] ?? DecodeString(1070, 20501, 107);

	}
	public static System.String LoadString1071() {
	return CachedStrings[1071] ?? DecodeString(1071, 20608, 5);

	}
	public static System.String LoadString1072() {
	return CachedStrings[1072] ?? DecodeString(1072, 20613, 46);

	}
	public static System.String LoadString1073() {
	return CachedStrings[1073] ?? DecodeString(1073, 20659, 43);

	}
	public static System.String LoadString1074() {
	return CachedStrings[1074] ?? DecodeString(1074, 20702, 48);

	}
	public static System.String LoadString1075() {
	return CachedStrings[1075] ?? DecodeString(1075, 20750, 3);

	}
	public static System.String LoadString1076() {
	return CachedStrings[1076] ?? DecodeString(1076, 20753, 2);

	}
	public static System.String LoadString1077() {
	return CachedStrings[1077] ?? DecodeString(1077, 20755, 27);

	}
	public static System.String LoadString1078() {
	return CachedStrings[1078] ?? DecodeString(1078, 20782, 45);

	}
	public static System.String LoadString1079() {
	return CachedStrings[1079] ?? DecodeString(1079, 20827, 9);

	}
	public static System.String LoadString1080() {
	return CachedStrings[1080] ?? DecodeString(1080, 20836, 12);

	}
	public static System.String LoadString1081() {
	return CachedStrings[1081] ?? DecodeString(1081, 20848, 21);

	}
	public static System.String LoadString1082() {
	return CachedStrings[1082] ?? DecodeString(1082, 20869, 15);

	}
	public static System.String LoadString1083() {
	return CachedStrings[1083] ?? DecodeString(1083, 20884, 9);

	}
	public static System.String LoadString1084() {
	return CachedStrings[1084] ?? DecodeString(1084, 20893, 12);

	}
	public static System.String LoadString1085() {
	return CachedStrings[1085] ?? DecodeString(1085, 20905, 17);

	}
	public static System.String LoadString1086() {
	return CachedStrings[1086] ?? DecodeString(1086, 20922, 17);

	}
	/// <summary>
	/// Takes 110 from 20939. 20939 + 110 = 21049 is the start of LoadString1088, whose third
	/// argument is 6.
	/// </summary>
	public static System.String LoadString1087() {
	return CachedStrings[1087] ?? DecodeString(1087, 20939, 110);

	}
	public static System.String LoadString1088() {
	return CachedStrings[1088] ?? DecodeString(1088, 21049, 6);

	}
	public static System.String LoadString1089() {
	return CachedStrings[1089] ?? DecodeString(1089, 21055, 21);

	}
	public static System.String LoadString1090() {
	return CachedStrings[1090] ?? DecodeString(1090, 21076, 4);

	}
	/// <summary>
	/// A one-unit entry. 21080 + 1 = 21081 starts LoadString1092.
	/// </summary>
	public static System.String LoadString1091() {
	return CachedStrings[1091] ?? DecodeString(1091, 21080, 1);

	}
	public static System.String LoadString1092() {
	return CachedStrings[1092] ?? DecodeString(1092, 21081, 4);

	}
	public static System.String LoadString1093() {
	return CachedStrings[1093] ?? DecodeString(1093, 21085, 47);

	}
	public static System.String LoadString1094() {
	return CachedStrings[1094] ?? DecodeString(1094, 21132, 25);

	}
	public static System.String LoadString1095() {
	return CachedStrings[1095] ?? DecodeString(1095, 21157, 42);

	}
	public static System.String LoadString1096() {
	return CachedStrings[1096] ?? DecodeString(1096, 21199, 6);

	}
	public static System.String LoadString1097() {
	return CachedStrings[1097] ?? DecodeString(1097, 21205, 45);

	}
	public static System.String LoadString1098() {
	return CachedStrings[1098] ?? DecodeString(1098, 21250, 2);

	}
	public static System.String LoadString1099() {
	return CachedStrings[1099] ?? DecodeString(1099, 21252, 5);

	}
	/// <summary>
	/// Another one-unit entry. 21257 + 1 = 21258 is LoadString1101's start.
	/// </summary>
	public static System.String LoadString1100() {
	return CachedStrings[1100] ?? DecodeString(1100, 21257, 1);

	}
	public static System.String LoadString1101() {
	return CachedStrings[1101] ?? DecodeString(1101, 21258, 4);

	}
	/// <summary>
	/// This begins six entries of 6 each, from 1102 to 1107. Their starts are 21262, 21268, 21274,
	/// 21280, 21286 and 21292. The last ends at 21298, the start of LoadString1108.
	/// </summary>
	public static System.String LoadString1102() {
	return CachedStrings[1102] ?? DecodeString(1102, 21262, 6);

	}
	public static System.String LoadString1103() {
	return CachedStrings[1103] ?? DecodeString(1103, 21268, 6);

	}
	public static System.String LoadString1104() {
	return CachedStrings[1104] ?? DecodeString(1104, 21274, 6);

	}
	public static System.String LoadString1105() {
	return CachedStrings[1105] ?? DecodeString(1105, 21280, 6);

	}
	public static System.String LoadString1106() {
	return CachedStrings[1106] ?? DecodeString(1106, 21286, 6);

	}
	public static System.String LoadString1107() {
	return CachedStrings[1107] ?? DecodeString(1107, 21292, 6);

	}
	public static System.String LoadString1108() {
	return CachedStrings[1108] ?? DecodeString(1108, 21298, 57);

	}
	public static System.String LoadString1109() {
	return CachedStrings[1109] ?? DecodeString(1109, 21355, 30);

	}
	public static System.String LoadString1110() {
	return CachedStrings[1110] ?? DecodeString(1110, 21385, 26);

	}
	public static System.String LoadString1111() {
	return CachedStrings[1111] ?? DecodeString(1111, 21411, 12);

	}
	public static System.String LoadString1112() {
	return CachedStrings[1112] ?? DecodeString(1112, 21423, 15);

	}
	public static System.String LoadString1113() {
	return CachedStrings[1113] ?? DecodeString(1113, 21438, 20);

	}
	public static System.String LoadString1114() {
	return CachedStrings[1114] ?? DecodeString(1114, 21458, 19);

	}
	public static System.String LoadString1115() {
	return CachedStrings[1115] ?? DecodeString(1115, 21477, 21);

	}
	public static System.String LoadString1116() {
	return CachedStrings[1116] ?? DecodeString(1116, 21498, 6);

	}
	/// <summary>
	/// 1117 is the highest index here. It takes 42 from 21504, so its range ends at 21546. A new
	/// entry added after it would need 21546 as its second argument to keep the chain unbroken.
	/// </summary>
	public static System.String LoadString1117() {
	return CachedStrings[1117] ?? DecodeString(1117, 21504, 42);

	}
}
}
