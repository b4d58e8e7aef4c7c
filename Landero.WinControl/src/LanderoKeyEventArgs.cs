namespace Landero;

/// <summary>キーが押された・離されたイベントの情報（ウィンドウ部品のキーが押された/キーが離された）。</summary>
[種類("キーイベント情報", LoadMode = default(ClassLoadMode))]
public class LanderoKeyEventArgs : LanderoEventArgs<System.Windows.Forms.KeyEventArgs> {
	/// <summary>初期化</summary>
	public LanderoKeyEventArgs(System.Windows.Forms.KeyEventArgs e) : base(e) {
	}

	/// <summary>押された・離されたキーを示す文字列を得る。</summary>
	public string キー {
		// KeyCode leaves out Shift, Ctrl and Alt, so Shift plus ← is still named ←.
		get { return KeyTable.GetKeyString(e.KeyCode); }
	}
}
