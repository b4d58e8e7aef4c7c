/*
 * Wraps LabelEditEventArgs for a list view label edit. It exposes the item position as a 1-based
 * number, the new label text, and cancellation that writes through to the wrapped arguments.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの項目のラベル編集イベント情報を表します。
	/// </summary>
	[非表示]
	public class ラベル編集イベント情報 : LanderoEventArgs<LabelEditEventArgs>
	{
		internal ラベル編集イベント情報(LabelEditEventArgs e) : base(e)
		{ }

		/// <summary>
		/// ラベルが変更された項目の位置を表す番号を表す、値を取得します。
		/// </summary>
		public int 番号
		{
			get
			{
				// Item is zero-based; adding 1 makes the first item number 1.
				return e.Item + 1;
			}
		}

		/// <summary>
		/// ラベルが変更された後の文字列を表す、値を取得します。
		/// </summary>
		public string 編集後
		{
			get
			{
				return e.Label;
			}
		}

		/// <summary>
		/// 編集をキャンセルするかどうかを表す、論理値を取得または設定します。
		/// </summary>
		public bool キャンセル
		{
			get
			{
				return e.CancelEdit;
			}
			set
			{
				e.CancelEdit = value;
			}
		}

		/// <summary>
		/// 編集をキャンセルします。
		/// </summary>
		public void キャンセルする()
		{
			e.CancelEdit = true;
		}
	}
}
