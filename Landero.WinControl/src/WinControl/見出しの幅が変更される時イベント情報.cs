using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの見出しの幅が変更される時のイベント情報を表します。
	/// </summary>
	[非表示]
	public class 見出しの幅が変更される時イベント情報 : LanderoEventArgs<ColumnWidthChangingEventArgs>
	{
		/// <summary>
		/// リストビューの見出しの幅が変更される時のイベント情報を表す、見出しの幅が変更される時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 見出しの幅が変更される時イベント情報(ColumnWidthChangingEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// 見出しの幅の変更をキャンセルします。
		/// </summary>
		public void キャンセルする()
		{
			// Setting Cancel on the underlying args makes Windows Forms keep the old width once
			// the handler returns.
			e.Cancel = true;
		}

		/// <summary>
		/// 見出しの幅の変更のキャンセルの有無を表す、値を取得します。
		/// </summary>
		public bool キャンセル
		{
			get
			{
				return e.Cancel;
			}
			set
			{
				// Writes straight through to the event args, so a later set to false undoes an
				// earlier キャンセルする call.
				e.Cancel = value;
			}
		}

		/// <summary>
		/// 幅が変更されようとしている見出しの番号を表す、値を取得します。
		/// </summary>
		public int 見出し番号
		{
			get
			{
				// Zero-based ColumnIndex shifted to the 1-based numbering that scripts see.
				return e.ColumnIndex + 1;
			}
		}

		/// <summary>
		/// 変更された後の見出しの幅を表す、値を取得します。
		/// </summary>
		public int 幅
		{
			get
			{
				// This is the proposed width and is not yet applied; it takes effect only if the
				// change is not cancelled.
				return e.NewWidth;
			}
		}
	}
}
