using System;
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの項目をチェックする時イベント情報を表します。
	/// </summary>
	[非表示]
	public class 項目をチェックする時イベント情報 : LanderoEventArgs<ItemCheckEventArgs>
	{
		/// <summary>
		/// リストビューの項目をチェックする時イベント情報を表す、項目をチェックする時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 項目をチェックする時イベント情報(ItemCheckEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// チェックが変更された項目の位置を表す番号を表す、値を取得します。
		/// </summary>
		public int 番号
		{
			get
			{
				// Zero-based Index shifted to the 1-based numbering that scripts see.
				return e.Index + 1;
			}
		}

		/// <summary>
		/// 変更の前のチェック状態を表す、値を取得します。
		/// </summary>
		public CheckState 変更前
		{
			get
			{
				// The check state before this change; ItemCheck is raised before the new value is
				// applied.
				return e.CurrentValue;
			}
		}

		/// <summary>
		/// 変更の後のチェック状態を表す、値を取得します。
		/// </summary>
		public CheckState 変更語
		{
			get
			{
				// NewValue is the state about to be applied, so it differs from 変更前 here.
				return e.NewValue;
			}
		}
	}
}
