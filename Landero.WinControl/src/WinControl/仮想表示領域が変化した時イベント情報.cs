/*
 * Wraps CacheVirtualItemsEventArgs so the range a virtual list view asks to cache can be read as
 * 1-based numbers.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの仮想表示領域が変化したときのイベント情報を表します。
	/// </summary>
	[非表示]
	public class 仮想表示領域が変化した時イベント情報 : LanderoEventArgs<CacheVirtualItemsEventArgs>
	{
		/// <summary>
		/// リストビューの仮想表示領域が変化したときのイベント情報を表す、仮想表示領域が変化した時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 仮想表示領域が変化した時イベント情報(CacheVirtualItemsEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// 新しく仮想表示する枠の最初の番号を表す、値を取得します。
		/// </summary>
		public int 開始番号
		{
			get
			{
				// Both ends get +1; StartIndex 0 and EndIndex 9 read as 1 and 10.
				return e.StartIndex + 1;
			}
		}

		/// <summary>
		/// 新しく仮想表示する枠の最後の番号を表す、値を取得します。
		/// </summary>
		public int 終了番号
		{
			get
			{
				return e.EndIndex + 1;
			}
		}
	}
}
