/*
 * Turns a message number into fixed marker text: each GetStringN accessor passes its own number N
 * to Lost, which returns [StringTable#N], so GetString145 gives [StringTable#145]. The class keeps
 * no fields and reads no resources, so an accessor returns equal text on every call, and calls
 * share nothing between threads. There are 117 accessors, numbered 0 to 31, 33, 35 to 56, 109 to
 * 166, 173, 174, 188 and 189, and a number outside these has no accessor.
 */
namespace Resources.Text
{
	/// <summary>
	/// The string table of Landero.Multimedia. Its text is lost (the encoded bytes are not in the
	/// sources), so every entry the callers use yields the visible marker of its number, made in
	/// Lost alone.
	/// </summary>
	internal static class StringTable
	{
		/// <summary>
		/// Joins the number into a fixed frame by string concatenation, building a new string on
		/// every call; for 7 the result is [StringTable#7]. Every argument passed here is a
		/// non-negative literal, so the text never holds a sign. The number is the only part that
		/// varies, so the marker names the accessor that made it only while each accessor passes
		/// its own number.
		/// </summary>
		private static string Lost(int number)
		{
			return "[StringTable#" + number + "]";
		}

		/// <summary>
		/// First of an unbroken run, 0 to 31; in each accessor the number in the method name and
		/// the argument to Lost must stay equal, because the marker shows the argument, not the
		/// name.
		/// </summary>
		internal static string GetString0()
		{
			return Lost(0);
		}

		internal static string GetString1()
		{
			return Lost(1);
		}

		internal static string GetString2()
		{
			return Lost(2);
		}

		internal static string GetString3()
		{
			return Lost(3);
		}

		internal static string GetString4()
		{
			return Lost(4);
		}

		internal static string GetString5()
		{
			return Lost(5);
		}

		internal static string GetString6()
		{
			return Lost(6);
		}

		internal static string GetString7()
		{
			return Lost(7);
		}

		internal static string GetString8()
		{
			return Lost(8);
		}

		internal static string GetString9()
		{
			return Lost(9);
		}

		internal static string GetString10()
		{
			return Lost(10);
		}

		internal static string GetString11()
		{
			return Lost(11);
		}

		internal static string GetString12()
		{
			return Lost(12);
		}

		internal static string GetString13()
		{
			return Lost(13);
		}

		internal static string GetString14()
		{
			return Lost(14);
		}

		internal static string GetString15()
		{
			return Lost(15);
		}

		internal static string GetString16()
		{
			return Lost(16);
		}

		internal static string GetString17()
		{
			return Lost(17);
		}

		internal static string GetString18()
		{
			return Lost(18);
		}

		internal static string GetString19()
		{
			return Lost(19);
		}

		internal static string GetString20()
		{
			return Lost(20);
		}

		internal static string GetString21()
		{
			return Lost(21);
		}

		internal static string GetString22()
		{
			return Lost(22);
		}

		internal static string GetString23()
		{
			return Lost(23);
		}

		internal static string GetString24()
		{
			return Lost(24);
		}

		internal static string GetString25()
		{
			return Lost(25);
		}

		internal static string GetString26()
		{
			return Lost(26);
		}

		internal static string GetString27()
		{
			return Lost(27);
		}

		internal static string GetString28()
		{
			return Lost(28);
		}

		internal static string GetString29()
		{
			return Lost(29);
		}

		internal static string GetString30()
		{
			return Lost(30);
		}

		internal static string GetString31()
		{
			return Lost(31);
		}

		/// <summary>
		/// The numbering skips 32, so this accessor follows GetString31 directly; renumbering an
		/// accessor changes the marker its callers show.
		/// </summary>
		internal static string GetString33()
		{
			return Lost(33);
		}

		/// <summary>
		/// The numbering skips 34; from here the numbers run without a break up to 56.
		/// </summary>
		internal static string GetString35()
		{
			return Lost(35);
		}

		internal static string GetString36()
		{
			return Lost(36);
		}

		internal static string GetString37()
		{
			return Lost(37);
		}

		internal static string GetString38()
		{
			return Lost(38);
		}

		internal static string GetString39()
		{
			return Lost(39);
		}

		internal static string GetString40()
		{
			return Lost(40);
		}

		internal static string GetString41()
		{
			return Lost(41);
		}

		internal static string GetString42()
		{
			return Lost(42);
		}

		internal static string GetString43()
		{
			return Lost(43);
		}

		internal static string GetString44()
		{
			return Lost(44);
		}

		internal static string GetString45()
		{
			return Lost(45);
		}

		internal static string GetString46()
		{
			return Lost(46);
		}

		internal static string GetString47()
		{
			return Lost(47);
		}

		internal static string GetString48()
		{
			return Lost(48);
		}

		internal static string GetString49()
		{
			return Lost(49);
		}

		internal static string GetString50()
		{
			return Lost(50);
		}

		internal static string GetString51()
		{
			return Lost(51);
		}

		internal static string GetString52()
		{
			return Lost(52);
		}

		internal static string GetString53()
		{
			return Lost(53);
		}

		internal static string GetString54()
		{
			return Lost(54);
		}

		internal static string GetString55()
		{
			return Lost(55);
		}

		/// <summary>
		/// Ends the run that began at 35, which has 22 accessors.
		/// </summary>
		internal static string GetString56()
		{
			return Lost(56);
		}

		/// <summary>
		/// The numbering resumes at 109; 109 to 166 is the longest unbroken run, with 58 accessors.
		/// </summary>
		internal static string GetString109()
		{
			return Lost(109);
		}

		internal static string GetString110()
		{
			return Lost(110);
		}

		internal static string GetString111()
		{
			return Lost(111);
		}

		internal static string GetString112()
		{
			return Lost(112);
		}

		internal static string GetString113()
		{
			return Lost(113);
		}

		internal static string GetString114()
		{
			return Lost(114);
		}

		internal static string GetString115()
		{
			return Lost(115);
		}

		internal static string GetString116()
		{
			return Lost(116);
		}

		internal static string GetString117()
		{
			return Lost(117);
		}

		internal static string GetString118()
		{
			return Lost(118);
		}

		internal static string GetString119()
		{
			return Lost(119);
		}

		internal static string GetString120()
		{
			return Lost(120);
		}

		internal static string GetString121()
		{
			return Lost(121);
		}

		internal static string GetString122()
		{
			return Lost(122);
		}

		internal static string GetString123()
		{
			return Lost(123);
		}

		internal static string GetString124()
		{
			return Lost(124);
		}

		internal static string GetString125()
		{
			return Lost(125);
		}

		internal static string GetString126()
		{
			return Lost(126);
		}

		internal static string GetString127()
		{
			return Lost(127);
		}

		internal static string GetString128()
		{
			return Lost(128);
		}

		internal static string GetString129()
		{
			return Lost(129);
		}

		internal static string GetString130()
		{
			return Lost(130);
		}

		internal static string GetString131()
		{
			return Lost(131);
		}

		internal static string GetString132()
		{
			return Lost(132);
		}

		internal static string GetString133()
		{
			return Lost(133);
		}

		internal static string GetString134()
		{
			return Lost(134);
		}

		internal static string GetString135()
		{
			return Lost(135);
		}

		internal static string GetString136()
		{
			return Lost(136);
		}

		internal static string GetString137()
		{
			return Lost(137);
		}

		internal static string GetString138()
		{
			return Lost(138);
		}

		internal static string GetString139()
		{
			return Lost(139);
		}

		internal static string GetString140()
		{
			return Lost(140);
		}

		internal static string GetString141()
		{
			return Lost(141);
		}

		internal static string GetString142()
		{
			return Lost(142);
		}

		internal static string GetString143()
		{
			return Lost(143);
		}

		internal static string GetString144()
		{
			return Lost(144);
		}

		internal static string GetString145()
		{
			return Lost(145);
		}

		internal static string GetString146()
		{
			return Lost(146);
		}

		internal static string GetString147()
		{
			return Lost(147);
		}

		internal static string GetString148()
		{
			return Lost(148);
		}

		internal static string GetString149()
		{
			return Lost(149);
		}

		internal static string GetString150()
		{
			return Lost(150);
		}

		internal static string GetString151()
		{
			return Lost(151);
		}

		internal static string GetString152()
		{
			return Lost(152);
		}

		internal static string GetString153()
		{
			return Lost(153);
		}

		internal static string GetString154()
		{
			return Lost(154);
		}

		internal static string GetString155()
		{
			return Lost(155);
		}

		internal static string GetString156()
		{
			return Lost(156);
		}

		internal static string GetString157()
		{
			return Lost(157);
		}

		internal static string GetString158()
		{
			return Lost(158);
		}

		internal static string GetString159()
		{
			return Lost(159);
		}

		internal static string GetString160()
		{
			return Lost(160);
		}

		internal static string GetString161()
		{
			return Lost(161);
		}

		internal static string GetString162()
		{
			return Lost(162);
		}

		internal static string GetString163()
		{
			return Lost(163);
		}

		internal static string GetString164()
		{
			return Lost(164);
		}

		internal static string GetString165()
		{
			return Lost(165);
		}

		internal static string GetString166()
		{
			return Lost(166);
		}

		/// <summary>
		/// After 166 the numbers resume at 173, with the pair 173 and 174.
		/// </summary>
		internal static string GetString173()
		{
			return Lost(173);
		}

		internal static string GetString174()
		{
			return Lost(174);
		}

		/// <summary>
		/// The last pair, 188 and 189, holds the highest numbers; GetString189 returns
		/// [StringTable#189].
		/// </summary>
		internal static string GetString188()
		{
			return Lost(188);
		}

		internal static string GetString189()
		{
			return Lost(189);
		}
	}
}
