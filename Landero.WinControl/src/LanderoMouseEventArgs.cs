namespace Landero;

/// <summary>
/// マウスボタンが操作されたことを通知する為に必要な情報。
/// </summary>
[種類("マウスイベント情報", LoadMode = default(ClassLoadMode), DocUrl = "/events/mousedown.htm")]
public class LanderoMouseEventArgs : LanderoEventArgs<System.Windows.Forms.MouseEventArgs> {

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="e"></param>
	public LanderoMouseEventArgs(System.Windows.Forms.MouseEventArgs e) : this(e, System.Drawing.Point.Empty) {
	}

	/// <summary>
	/// 座標のオフセットを指定して初期化
	/// </summary>
	/// <param name="e"></param>
	/// <param name="offset">座標のオフセット。相対位置を得る際に使う。</param>
	public LanderoMouseEventArgs(System.Windows.Forms.MouseEventArgs e, System.Drawing.Point offset) : base(e) {
		// Empty offset from the single-argument constructor makes 座標 equal 実座標.
		offsetPoint = offset;
	}
	/// <summary>
	/// Subtracted from the raw position in 座標, e.g. raw (120, 80) with offset (20, 30) gives (100,
	/// 50).
	/// </summary>
	System.Drawing.Point offsetPoint;

	/// <summary>
	/// 座標。
	/// </summary>
	public System.Drawing.Point 座標 { get { return new System.Drawing.Point(e.X - offsetPoint.X, e.Y - offsetPoint.Y); } }

	/// <summary>
	/// 実行領域での座標。生座標。
	/// </summary>
	public System.Drawing.Point 実座標 { get { return new System.Drawing.Point(e.X, e.Y); } }

	/// <summary>
	/// 実行領域での横座標。
	/// </summary>
	public int 横座標 { get { return e.X; } }

	/// <summary>
	/// 実行領域での縦座標。
	/// </summary>
	public int 縦座標 { get { return e.Y; } }

	/// <summary>押したボタンを示す文字列を得る。</summary>
	public string ボタン {
		// A combination of several buttons has no table entry, so it falls back to the enum name.
		get { return KeyTable.GetMouseBottonString(e.Button); }
	}

	/// <summary>ホイールの移動量。</summary>
	public int ホイール移動量 { get { return e.Delta; } }

	/// <summary>所定のマウス ボタンをクリックした回数を取得します。</summary>
	public int クリック数 { get { return e.Clicks; } }
}
