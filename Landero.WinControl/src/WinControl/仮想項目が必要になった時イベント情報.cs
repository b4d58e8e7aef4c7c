/*
 * Wraps RetrieveVirtualItemEventArgs. A handler reads the 1-based 項目番号 and supplies the row by
 * assigning 項目, which writes straight into the wrapped arguments.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの仮想項目が必要になった時イベント情報を表します。
	/// </summary>
	[非表示]
	public class 仮想項目が必要になった時イベント情報 : LanderoEventArgs<RetrieveVirtualItemEventArgs>
	{
		/// <summary>
		/// リストビューの仮想項目が必要になった時イベント情報を表す、仮想項目が必要になった時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 仮想項目が必要になった時イベント情報(RetrieveVirtualItemEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// 内容の変更が要求されている項目の位置を表す番号を表す、値を取得します。
		/// </summary>
		public int 項目番号
		{
			get
			{
				return e.ItemIndex + 1;
			}
		}

		/// <summary>
		/// 仮想リスト項目ステータスを表す、値を取得します。
		/// </summary>
		public ListViewItem 項目
		{
			get
			{
				return e.Item;
			}
			set
			{
				// The assignment goes to e.Item, which is the object the list view reads back
				// after the event.
				e.Item = value;
			}
		}
	}
}
