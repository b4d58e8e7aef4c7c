/*
 * Wraps a Windows Forms DragEventArgs, held in the inherited e. It exposes the pointer position,
 * the allowed and chosen effects, the key state, and the dropped file list or text.
 */
using System.Windows.Forms;

namespace Landero;

/// <summary>ドラッグ&amp;ドロップが行われたときに発生するイベントを扱います。</summary>
[種類("ドラッグイベント情報", LoadMode = default(ClassLoadMode), DocUrl = "/events/dragdrop.htm")]
public class LanderoDragEventArgs : LanderoEventArgs<DragEventArgs> {
	/// <summary>ドラッグ&amp;ドロップが行われたときに発生するイベントを扱います。</summary>
	/// <param name="e"></param>
	public LanderoDragEventArgs(DragEventArgs e) : base(e) {
	}

	/// <summary>マウスポインタの座標を取得します。</summary>
	public System.Drawing.Point 座標 { get { return new System.Drawing.Point(e.X, e.Y); } }

	/// <summary>ドラッグ元が許可している操作を取得します。</summary>
	public DragDropEffects 可能操作 { get { return e.AllowedEffect; } }

	/// <summary>ドロップ先の実行したい操作を取得、または設定します。</summary>
	public DragDropEffects 効果 {
		get { return e.Effect; }
		// Setting the value writes through to the wrapped event args, which is where Windows Forms
		// reads the chosen drop effect back from.
		set { e.Effect = value; }
	}

	/// <summary>修飾キーとマウスボタンの状態を取得します。</summary>
	public int キー状態 { get { return e.KeyState; } }

	/// <summary>ドロップされたファイルのパスを得る。</summary>
	public string[] ファイル一覧 {
		get {
			// This returns null, not an empty array, when the drop has no file list, for example
			// when only text was dragged.
			if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
				return (string[])e.Data.GetData(DataFormats.FileDrop, false);
			}
			return null;
		}
	}
	/// <summary>ドロップされた内容を文字列として得る。</summary>
	public string 内容 {
		get {
			// This likewise returns null when the drop carries no Text format.
			if (e.Data.GetDataPresent(DataFormats.Text)) {
				return e.Data.GetData(DataFormats.Text).ToString();
			}
			return null;
		}
	}
}
