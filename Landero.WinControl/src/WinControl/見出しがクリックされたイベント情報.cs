/*
 * Wraps ColumnClickEventArgs and turns the clicked column index into a 1-based number.
 */
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの見出しがクリックされたときのイベント情報を表します。
	/// </summary>
	[非表示]
	public class 見出しがクリックされたイベント情報 : LanderoEventArgs<ColumnClickEventArgs>
	{
		/// <summary>
		/// リストビューの見出しがクリックされたときのイベント情報を表す、見出しがクリックされたイベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 見出しがクリックされたイベント情報(ColumnClickEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// クリックされた見出しの番号を表す、値を取得します。
		/// </summary>
		public int 見出し番号
		{
			get
			{
				// Column 0, the first column, reads as 1.
				return e.Column + 1;
			}
		}
	}
}
