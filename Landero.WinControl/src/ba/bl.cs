using System.Windows.Forms;
using Landero;

namespace ba
{
	/// <summary>
	/// Hidden string table of Landero.WinControl (key and mouse-button names, part-not-found
	/// messages, the web browser's search addresses and encodings). Its bytes are not in the repo.
	/// The key names stand in plain form in キー列挙体変換器's table under the same Keys (the key
	/// KeyTable files each entry under), so those entries read that table. Every other entry is
	/// lost and yields the marker of its accessor (LostString).
	/// </summary>
	internal static class bl
	{
		private static string Lost(string accessor)
		{
			return Landero.WinControl.LostString.Of("ba.bl", accessor);
		}

		private static string Key(Keys key)
		{
			// キー列挙体変換器 fills its shared table when the first one is made.
			new キー列挙体変換器();
			return キー列挙体変換器.GetKeyString(key);
		}

		internal static string D() { return Key(Keys.Left); }
		internal static string d() { return Key(Keys.Up); }
		internal static string E() { return Key(Keys.Right); }
		internal static string e() { return Key(Keys.Down); }
		internal static string F() { return Key(Keys.Space); }
		internal static string f() { return Key(Keys.Return); }
		internal static string G() { return Key(Keys.Escape); }
		internal static string g() { return Key(Keys.LMenu); }
		internal static string H() { return Key(Keys.RMenu); }
		internal static string h() { return Key(Keys.D0); }
		internal static string I() { return Key(Keys.D1); }
		internal static string i() { return Key(Keys.D2); }
		internal static string J() { return Key(Keys.D3); }
		internal static string j() { return Key(Keys.D4); }
		internal static string K() { return Key(Keys.D5); }
		internal static string k() { return Key(Keys.D6); }
		internal static string L() { return Key(Keys.D7); }
		internal static string l() { return Key(Keys.D8); }
		internal static string M() { return Key(Keys.D9); }

		internal static string m() { return Lost("m"); }
		internal static string N() { return Lost("N"); }
		internal static string n() { return Lost("n"); }
		internal static string O() { return Lost("O"); }
		internal static string o() { return Lost("o"); }

		internal static string 部品が見つかりません() { return Lost("部品が見つかりません"); }
		internal static string 指定した部品が見つかりません() { return Lost("指定した部品が見つかりません"); }

		internal static string Bd { get { return Lost("Bd"); } }
		internal static string BE { get { return Lost("BE"); } }
		internal static string Be { get { return Lost("Be"); } }
		internal static string BF { get { return Lost("BF"); } }
		internal static string Bf { get { return Lost("Bf"); } }
		internal static string BG { get { return Lost("BG"); } }
		internal static string かっこあけ { get { return Lost("かっこあけ"); } }
		internal static string クラス属性 { get { return Lost("クラス属性"); } }
	}
}
