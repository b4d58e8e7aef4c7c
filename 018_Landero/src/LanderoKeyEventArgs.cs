namespace Landero;

/// <summary>キーが押された・離されたイベントの情報（ウィンドウ部品のキーが押された/キーが離された）。</summary>
public class LanderoKeyEventArgs : LanderoEventArgs<System.Windows.Forms.KeyEventArgs> {
	/// <summary>初期化</summary>
	public LanderoKeyEventArgs(System.Windows.Forms.KeyEventArgs e) : base(e) {
	}
}
