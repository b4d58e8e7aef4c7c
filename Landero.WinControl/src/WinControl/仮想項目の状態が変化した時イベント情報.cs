/*
 * Wraps ListViewVirtualItemsSelectionRangeChangedEventArgs. It gives the changed item range as
 * 1-based numbers and says whether that range became selected.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの仮想項目の状態が変化した時イベント情報を表します。
	/// </summary>
	[非表示]
	public class 仮想項目の状態が変化した時イベント情報 : LanderoEventArgs<ListViewVirtualItemsSelectionRangeChangedEventArgs>
	{
		/// <summary>
		/// リストビューの仮想項目の状態が変化した時イベント情報を表す、仮想項目の状態が変化した時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 仮想項目の状態が変化した時イベント情報(ListViewVirtualItemsSelectionRangeChangedEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// 状態が変化した項目範囲の最初の部分の番号を表す、値を取得します。
		/// </summary>
		public int 開始番号
		{
			get
			{
				// StartIndex 4 reads as 5. 終了番号 shifts EndIndex the same way, so both ends share
				// one numbering.
				return e.StartIndex + 1;
			}
		}

		/// <summary>
		/// 状態が変化した項目範囲の最後の部分の番号を表す、値を取得します。
		/// </summary>
		public int 終了番号
		{
			get
			{
				return e.EndIndex + 1;
			}
		}

		/// <summary>
		/// 項目範囲の選択されているかどうかを表す、論理値を取得します。
		/// </summary>
		public bool 選択中
		{
			get
			{
				// Applies to the whole range at once, not to single items in it.
				return e.IsSelected;
			}
		}
	}
}
