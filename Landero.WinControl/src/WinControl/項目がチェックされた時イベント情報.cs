/*
 * Wraps ItemCheckedEventArgs and exposes only the checked item; no position number is offered
 * here.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの項目がチェックされた時イベント情報を表します。
	/// </summary>
	[非表示]
	public class 項目がチェックされた時イベント情報 : LanderoEventArgs<ItemCheckedEventArgs>
	{
		/// <summary>
		/// リストビューの項目がチェックされた時イベント情報を表す、項目がチェックされた時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 項目がチェックされた時イベント情報(ItemCheckedEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// チェックされた項目ステータスを表す、値を取得します。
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
