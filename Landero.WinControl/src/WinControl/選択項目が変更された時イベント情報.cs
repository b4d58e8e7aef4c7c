/*
 * Wraps ListViewItemSelectionChangedEventArgs. The item, its 1-based position and whether it is
 * now selected are read-only pass-throughs.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの選択項目が変更された時イベント情報を表します。
	/// </summary>
	[非表示]
	public class 選択項目が変更された時イベント情報 : LanderoEventArgs<ListViewItemSelectionChangedEventArgs>
	{
		/// <summary>
		/// リストビューの選択項目が変更された時イベント情報を表す、選択項目が変更された時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 選択項目が変更された時イベント情報(ListViewItemSelectionChangedEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// 選択が変更された項目の位置を表す番号を表す、値を取得します。
		/// </summary>
		public int 項目番号
		{
			get
			{
				// ItemIndex is zero-based, so the first item reads as 1.
				return e.ItemIndex + 1;
			}
		}

		/// <summary>
		/// 選択が変更された項目ステータスを表す、値を取得します。
		/// </summary>
		public ListViewItem 項目
		{
			get
			{
				return e.Item;
			}
		}

		/// <summary>
		/// 項目の選択がされているかどうかを表す、論理値を取得します。
		/// </summary>
		public bool 選択中
		{
			get
			{
				// False means the item has just lost its selection.
				return e.IsSelected;
			}
		}
	}
}
