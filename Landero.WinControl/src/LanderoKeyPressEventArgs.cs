/*
 * Wraps KeyPressEventArgs and exposes the typed character as a number and as a char, plus the
 * handled flag. Both character properties read and write the same wrapped KeyChar.
 */
namespace Landero;

/// <summary>LanderoKeyPressのイベント</summary>
[種類("キー押下イベント情報", LoadMode = default(ClassLoadMode), DocUrl = "/events/keypress.htm")]
public class LanderoKeyPressEventArgs : LanderoEventArgs<System.Windows.Forms.KeyPressEventArgs> {
	/// <summary>初期化</summary>
	/// <param name="e"></param>
	public LanderoKeyPressEventArgs(System.Windows.Forms.KeyPressEventArgs e) : base(e) {
	}

	/// <summary>キー番号。</summary>
	public int キー番号 {
		get { return e.KeyChar; }
		// The int is narrowed to char, so outside a checked context 65601 becomes 'A' (65).
		set { e.KeyChar = (char)value; }
	}

	/// <summary>
	/// 入力された文字。IMEの文字なども得られる。
	/// </summary>
	public char 入力文字 {
		get { return e.KeyChar; }
		set { e.KeyChar = value; }
	}

	/// <summary>
	/// 入力の処理が行われたかどうか。
	/// </summary>
	public bool 処理済み {
		// Setting this to true marks the keypress as handled, which stops the control from
		// processing the character further.
		get { return e.Handled; }
		set { e.Handled = value; }
	}

}
