/*
 * Wraps ColumnWidthChangedEventArgs and exposes the position of the resized column as a 1-based
 * number.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの見出しの幅が変更された時のイベント情報を表します。
	/// </summary>
	[非表示]
	public class 見出しの幅が変更された時イベント情報 : LanderoEventArgs<ColumnWidthChangedEventArgs>
	{
		/// <summary>
		/// リストビューの見出しの幅が変更された時のイベント情報を表す、見出しの幅が変更された時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 見出しの幅が変更された時イベント情報(ColumnWidthChangedEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// 幅が変更された見出しの番号を表す、値を取得します。
		/// </summary>
		public int 見出し番号
		{
			get
			{
				// ColumnIndex 2 reads as 3, whereas リストビュー見出し.番号 keeps the 0-based value.
				return e.ColumnIndex + 1;
			}
		}
	}
}
