/*
 * Wraps a WinForms ColumnHeader so its text, width, alignment and order are reachable under
 * Japanese names. Every member passes straight through to the base header.
 */
using System;
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// フォームに配置できる、列ヘッダを表します。
	/// </summary>
	[説明(@"リストビューの各項目を表します")]
	[種類(DocUrl="/wincontrol/listviewitem.htm")]
	[System.ComponentModel.ToolboxItem(false)]
	public class リストビュー見出し : ColumnHeader, ILanderoClass
	{
		/// <summary>
		/// リストビューの見出しを表す、リストビュー見出しクラスのインスタンスを初期化します。
		/// </summary>
		public リストビュー見出し()
		{
		}

		/// <summary>
		/// リストビューの見出しを表す、リストビュー見出しクラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="見出し名">見出しの名前</param>
		public リストビュー見出し(string 見出し名)
		{
			// 見出し名 sets only the displayed text; the header's Name is left as it was.
			Text = 見出し名;
		}

		/// <summary>
		/// 見出しの要素の順序番号を表す、値を取得します。
		/// </summary>
		public int 番号
		{
			get
			{
				// Returned as Index without adding 1, unlike the numbers in the list view event
				// info classes, so the first column is 0.
				return Index;
			}
		}

		/// <summary>
		/// 見出しの要素の表示順序を表す、値を取得または設定します。
		/// </summary>
		public int 表示順
		{
			get
			{
				// DisplayIndex is likewise passed through without a 1 offset.
				return DisplayIndex;
			}
			set
			{
				DisplayIndex = value;
			}
		}

		/// <summary>
		/// 見出しの要素の幅を表す、値を取得または設定します。
		/// </summary>
		public int 幅
		{
			get
			{
				return Width;
			}
			set
			{
				Width = value;
			}
		}

		/// <summary>
		/// 見出しの要素の文字の表示位置を表す、見出し位置ステータスを取得または設定します。
		/// </summary>
		public HorizontalAlignment 文字配置
		{
			get
			{
				return TextAlign;
			}
			set
			{
				TextAlign = value;
			}
		}

		/// <summary>
		/// 見出しに記された文字を表す、文字列ステータスを取得または設定します。
		/// </summary>
		public string 内容
		{
			get
			{
				return Text;
			}
			set
			{
				Text = value;
			}
		}
	}
}
