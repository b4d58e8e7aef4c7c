using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの見出しの順序が変更された時のイベント情報を表します。
	/// </summary>
	[非表示]
	public class 見出しの順序が変更された時イベント情報 : LanderoEventArgs<ColumnReorderedEventArgs>
	{
		/// <summary>
		/// リストビューの見出しの順序が変更された時のイベント情報を表す、見出しの順序が変更された時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 見出しの順序が変更された時イベント情報(ColumnReorderedEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// 見出しの順序の変更をキャンセルします。
		/// </summary>
		public void キャンセルする()
		{
			// Cancelling leaves the columns in their old display order once the handler returns.
			e.Cancel = true;
		}

		/// <summary>
		/// 見出しの順序の変更のキャンセルの有無を表す、値を取得します。
		/// </summary>
		public bool キャンセル
		{
			get
			{
				return e.Cancel;
			}
			set
			{
				e.Cancel = value;
			}
		}

		/// <summary>
		/// 移動した見出し要素を表す、見出し要素ステータスを取得します。
		/// </summary>
		public ColumnHeader 見出し
		{
			get
			{
				return e.Header;
			}
		}
		
		/// <summary>
		/// 見出しが移動した後の番号を表す、値を取得します。
		/// </summary>
		public int 移動後番号
		{
			get
			{
				// Display positions are zero-based in Windows Forms; moving a column into the
				// first slot reports 1 here.
				return e.NewDisplayIndex + 1;
			}
		}

		/// <summary>
		/// 見出しが移動する前の番号を表す、値を取得します。
		/// </summary>
		public int 移動前番号
		{
			get
			{
				// The same 1-based shift applies to the old position, so a move from slot 0 to
				// slot 2 reports 1 and then 3.
				return e.OldDisplayIndex + 1;
			}
		}
	}
}
