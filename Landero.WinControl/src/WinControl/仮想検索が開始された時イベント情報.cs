using System;
using System.Drawing;
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの仮想検索が開始された時イベント情報を表します。
	/// </summary>
	[非表示]
	public class 仮想検索が開始された時イベント情報 : LanderoEventArgs<SearchForVirtualItemEventArgs>
	{
		/// <summary>
		/// リストビューの仮想検索が開始された時イベント情報を表す、仮想検索が開始された時イベント情報クラスのインスタンスを初期化します。
		/// </summary>
		public 仮想検索が開始された時イベント情報(SearchForVirtualItemEventArgs e) : base(e)
		{
		}

		/// <summary>
		/// 検索を開始する項目の位置を表す番号を表す、値を取得します。
		/// </summary>
		public int 開始番号
		{
			get
			{
				// Zero-based StartIndex shifted to the 1-based numbering that scripts see.
				return e.StartIndex + 1;
			}
		}

		/// <summary>
		/// 検索が一致した時に返す項目の位置を表す番号を表す、値を取得または設定します。
		/// </summary>
		public int 番号
		{
			get
			{
				// Reads the match index as 1-based; while no match has been set, the zero-based -1
				// reads as 0.
				return e.Index + 1;
			}
			set
			{
				// Takes a 1-based number and stores it zero-based, so setting 1 selects the first
				// item and setting 0 stores -1.
				e.Index = value - 1;
			}
		}

		/// <summary>
		/// 検索の対象となる内容を表す、値を取得します。
		/// </summary>
		public string 内容
		{
			get
			{
				return e.Text;
			}
		}

		/// <summary>
		/// 検索を開始するポイントが指定されている場合にそのポイントを表す、値を取得します。
		/// </summary>
		public Point 開始点
		{
			get
			{
				return e.StartingPoint;
			}
		}

		/// <summary>
		/// テキスト検索をするかどうかを表す、論理値を取得します。
		/// </summary>
		public bool テキスト検索
		{
			get
			{
				return e.IsTextSearch;
			}
		}

		/// <summary>
		/// 開始点方向の先頭部分の検索をするかどうかを表す、論理値を取得します。
		/// </summary>
		public bool 文頭検索
		{
			get
			{
				return e.IsPrefixSearch;
			}
		}

		/// <summary>
		/// 部分項目を含む詳細検索をするかどうかを表す、論理値を取得します。
		/// </summary>
		public bool 詳細検索
		{
			get
			{
				return e.IncludeSubItemsInSearch;
			}
		}

		/// <summary>
		/// 検索する方向のヒントを表す、値を取得します。
		/// </summary>
		public SearchDirectionHint 検索方向
		{
			get
			{
				return e.Direction;
			}
		}
	}
}
