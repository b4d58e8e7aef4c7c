/*
 * Maps Windows Forms key codes and mouse buttons to display strings. The static constructor fills
 * two dictionaries once, and the two lookup methods return the stored string for a listed key or
 * button, or the enum's own name for anything else.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Landero;

/// <summary>
/// キーボードとマウスの 各キーに対応する文字列を得るための静的クラス。
/// </summary>
public static class KeyTable {

	/// <summary>
	/// Only the arrow keys, Space, Return, Escape, left and right Alt and the digit keys D0 to D9
	/// have entries.
	/// </summary>
	static Dictionary<Keys, string> keyNames;
	static Dictionary<MouseButtons, string> mouseButtonNames;

	static KeyTable() {
		keyNames = new Dictionary<Keys, string>();
		mouseButtonNames = new Dictionary<MouseButtons, string>();

		// Each text comes from a ba.bl call. Assigning through the indexer means a repeated key
		// would replace its earlier text instead of throwing.
		keyNames[Keys.Left] = ba.bl.D();
		keyNames[Keys.Up] = ba.bl.d();
		keyNames[Keys.Right] = ba.bl.E();
		keyNames[Keys.Down] = ba.bl.e();
		keyNames[Keys.Space] = ba.bl.F();
		keyNames[Keys.Return] = ba.bl.f();
		keyNames[Keys.Escape] = ba.bl.G();
		keyNames[Keys.LMenu] = ba.bl.g();
		keyNames[Keys.RMenu] = ba.bl.H();
		keyNames[Keys.D0] = ba.bl.h();
		keyNames[Keys.D1] = ba.bl.I();
		keyNames[Keys.D2] = ba.bl.i();
		keyNames[Keys.D3] = ba.bl.J();
		keyNames[Keys.D4] = ba.bl.j();
		keyNames[Keys.D5] = ba.bl.K();
		keyNames[Keys.D6] = ba.bl.k();
		keyNames[Keys.D7] = ba.bl.L();
		keyNames[Keys.D8] = ba.bl.l();
		keyNames[Keys.D9] = ba.bl.M();

		mouseButtonNames[MouseButtons.Left] = ba.bl.m();
		mouseButtonNames[MouseButtons.Middle] = ba.bl.N();
		mouseButtonNames[MouseButtons.Right] = ba.bl.n();
		mouseButtonNames[MouseButtons.XButton1] = ba.bl.O();
		mouseButtonNames[MouseButtons.XButton2] = ba.bl.o();
	}

	/// <summary>キーコードからキーの名称を得る。</summary>
	/// <param name="keyCode"></param>
	/// <returns></returns>
	public static string GetKeyString(Keys keyCode) {
		// A lookup matches the exact enum value, so an unlisted key such as Keys.F1 gives "F1". A
		// key combined with modifier flags is a different value and also falls back to ToString.
		if (keyNames.ContainsKey(keyCode)) {
			return keyNames[keyCode];
		}
		return keyCode.ToString();
	}

	/// <summary>マウス ボタンの種類からキーの名称を得る</summary>
	/// <param name="mouseButton"></param>
	/// <returns></returns>
	public static string GetMouseBottonString(MouseButtons mouseButton) {
		// MouseButtons.None has no entry, so it returns "None".
		if (mouseButtonNames.ContainsKey(mouseButton)) {
			return mouseButtonNames[mouseButton];
		}
		return mouseButton.ToString();
	}
}
