/*
 * Wraps ListViewItemMouseHoverEventArgs and exposes only the item under the mouse pointer. That
 * item is returned as the base ListViewItem type rather than as リストビュー項目.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの項目がポイントされたときのイベント情報を表します。
	/// </summary>
	[非表示]
	public class 項目がポイントされた時イベント情報 : LanderoEventArgs<ListViewItemMouseHoverEventArgs>
	{
		/// <summary>
		/// リストビューの項目がポイントされたときのイベント情報を表す、項目がポイントされた時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 項目がポイントされた時イベント情報(ListViewItemMouseHoverEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// マウスがポイントした項目ステータスを表す、値を取得します。
		/// </summary>
		public ListViewItem 項目
		{
			get
			{
				return e.Item;
			}
		}
	}
}
