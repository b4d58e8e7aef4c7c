using System.Windows.Forms;

namespace Landero;

/// <summary>LanderoItemDragのイベント</summary>
[種類("項目ドラッグイベント情報", LoadMode = default(ClassLoadMode), DocUrl = "/events/itemdrag.htm")]
public class LanderoItemDragEventArgs : LanderoEventArgs<ItemDragEventArgs> {
	/// <summary>初期化</summary>
	/// <param name="e"></param>
	public LanderoItemDragEventArgs(ItemDragEventArgs e) : base(e) {
	}
	/// <summary>左ボタン。</summary>
	public bool 左ボタン { get { return e.Button == MouseButtons.Left; } }
	/// <summary>右ボタン。</summary>
	public bool 右ボタン { get { return e.Button == MouseButtons.Right; } }
	/// <summary>項目。</summary>
	public object 項目 { get { return e.Item; } }
}
