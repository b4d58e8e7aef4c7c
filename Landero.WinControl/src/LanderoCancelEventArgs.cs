namespace Landero;

/// <summary>取り消すことができるイベントの情報（ウィンドウ部品の検証する）。</summary>
public class LanderoCancelEventArgs : LanderoEventArgs<System.ComponentModel.CancelEventArgs> {
	/// <summary>初期化</summary>
	public LanderoCancelEventArgs(System.ComponentModel.CancelEventArgs e) : base(e) {
	}
}
