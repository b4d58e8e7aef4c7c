/*
 * Wraps the WinForms list box so that scripts refer to items by 1-based position. Every member
 * that takes a position subtracts one before calling the base control, and every member that
 * returns one adds one. Because the base control reports "none" as -1, a failed search, an empty
 * selection or a miss in hit testing comes back as 0. Selection changes raise 選択された after the base
 * handler has run. The properties forward straight to base properties, and batches of item changes
 * can be wrapped between 更新開始 and 更新終了 to hold off redrawing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using brirevo;
using Landero.CoreLibrary;

namespace Landero.WinControl
{
	/// <summary>
	/// 一覧から一つまたは複数の項目を選択することができる部品です。
	/// </summary>
	[説明("一覧から一つまたは複数の項目を選択することができる部品です。"), 種類(DocUrl = "/wincontrol/listbox.htm")]
	[ToolboxItem(false), ToolboxBitmap(typeof(ListBox)), DefaultEvent("選択された")]
	public class リストボックス : System.Windows.Forms.ListBox, ILanderoClass
	{
		#region イベント

		/// <summary>
		/// 選択された
		/// </summary>
		public event EventHandler 選択された;

		/// <summary>
		/// リスボックスで選択された時に発生するイベント
		/// </summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// The base call comes first, so handlers of the standard SelectedIndexChanged event
			// run before handlers of 選択された.
			base.OnSelectedIndexChanged(e);
			if(選択された != null)
				選択された(this, e);
		}

		#endregion

		#region 手順

		/// <summary>
		/// 内容を一番最後へ追加します
		/// </summary>
		[説明("内容を一番最後へ追加します"), 自分へ(), 動詞("加える","追加")]
		public void 加える([を()]string 内容)
		{
			// Adds to the end, unless 並べ替え is on, in which case the base collection places the new
			// item in sorted order.
			Items.Add(内容);
		}

		/// <summary>
		/// 内容を一番最後へ追加します
		/// </summary>
		[説明("内容を一番最後へ追加します"), 自分へ(), 動詞("加える","追加")]
		public void 加える([を()]string[] 内容)
		{
			Items.AddRange( 内容 );
		}

		/// <summary>
		/// 内容を一番最後へ一括追加します
		/// </summary>
		[説明("内容を一番最後へ一括追加します"), 自分へ()]
		public void 一括追加([を()]string[] 一覧)
		{
			Items.AddRange( 一覧 );
		}

		/// <summary>
		/// 内容を指定した位置へ挿入します
		/// </summary>
		[説明("内容を指定した位置へ挿入します")]
		public void 挿入( [自分序数詞("番","へ")]Int32 番号, [を()]string 内容 )
		{
			// Converts the 1-based position to the 0-based index that Items.Insert expects: 番号 1
			// inserts at the front, and 個数+1 appends at the end.
			番号--;
			Items.Insert( 番号, 内容 );
		}

		/// <summary>
		/// 内容を指定した位置へ挿入します
		/// </summary>
		[説明("内容を指定した位置へ挿入します")]
		public void 挿入( [自分序数詞("番","へ")]Int32 番号, [を()]string[] 一覧 )
		{
			番号--;
			// Each element goes one slot past the previous one, so the array keeps its order;
			// inserting {"a","b"} at 番号 3 puts them at indices 2 and 3.
			for( Int32 I = 0; I < 一覧.Length; I++ )
			{
				Items.Insert( 番号+I, 一覧[I] );
			}
		}

		/// <summary>
		/// リストから指定した内容を削除します
		/// </summary>
		[説明("リストから指定した内容を削除します"), 自分から(), 動詞("消す","削除")]
		public void 消す([を()]string 項目)
		{
			// Removes the first item equal to 項目; if there is no such item, the list stays
			// unchanged.
			Items.Remove(項目);
		}

		/// <summary>
		/// リストから指定した内容を削除します
		/// </summary>
		[説明("リストから指定した内容を削除します"), 動詞("消す","削除")]
		public void 消す([自分序数詞("番", "を")]Int32 番号)
		{
			// Converts to a 0-based index, so 番号 1 removes the first item.
			Items.RemoveAt(番号 - 1);
		}

		/// <summary>
		/// リストからすべての項目を削除します
		/// </summary>
		[説明("リストからすべての項目を削除します"), 自分を(), 動詞("すべて消す","クリア")]
		public void すべて消す()
		{
			Items.Clear();
		}

		/// <summary>
		/// 指定した内容と一致する項目を選択します
		/// </summary>
		[説明("指定した内容と一致する項目を選択します"), 動詞("検索", "探す")]
		public void 検索([を()]string キーワード, [から()][省略(-1)]Int32 開始位置)
		{
			// -1 stays as is, which makes FindString search from the top of the list. Any other
			// value is made 0-based, and FindString starts just after that index: 開始位置 3 becomes
			// 2, so the search begins at the fourth item.
			if( 開始位置 != -1 ) 開始位置--;
			Int32 ret = FindString( キーワード, 開始位置 );
			// When nothing matches, FindString returns -1, and assigning -1 clears the current
			// selection.
			SelectedIndex = ret;
		}

		/// <summary>
		/// 指定した内容と一致する項目の番号を番号で表します
		/// </summary>
		[説明("指定した内容と一致する項目の番号を番号で表します"), 動詞("検索", "探す")]
		[補語("完全一致で")]
		public Int32 探す([を()]string キーワード, [から()][省略(-1)]Int32 開始位置)
		{
			if( 開始位置 != -1 ) 開始位置--;
			// FindStringExact returns -1 when nothing matches, so a miss gives 0 and a hit gives
			// the item's 1-based position.
			return FindStringExact( キーワード, 開始位置 )+1;
		}

		/// <summary>
		/// 指定した項目を選択します
		/// </summary>
		[説明("指定した項目を選択します"), 自分から()]
		public void 選択([を()]Int32 番号)
		{
			// The assignment only converts the position to 0-based; the same pattern is used in
			// 解除, 選択設定, 選択されているかどうか, 項目の大きさ and 項目の高さ.
			SetSelected(番号 = 番号 - 1, true);
		}

		/// <summary>
		/// 指定した項目の選択を解除します
		/// </summary>
		[説明("指定した項目の選択を解除します"), 自分から()]
		public void 解除([を()]Int32 番号)
		{
			SetSelected(番号 = 番号 - 1, false);
		}

		/// <summary>
		/// 指定した項目の選択状態を設定します
		/// </summary>
		[説明("指定した項目の選択状態を設定します")]
		public void 選択設定([を()]Int32 番号, [へ()]bool 状態)
		{
			SetSelected(番号 = 番号 - 1, 状態);
		}

		/// <summary>
		/// 選択方法を列挙体に定義する
		/// </summary>
		[列挙体(typeof(SelectionMode))]
		public enum 選択方法enum { なし = (int)SelectionMode.None, 単一 = (int)SelectionMode.One, 複数 = (int)SelectionMode.MultiExtended, 連続 = (int)SelectionMode.MultiSimple }

		/// <summary>
		/// 指定した番号が選択されているかどうかを表します
		/// </summary>
		[説明("指定した番号が選択されているかどうかを表します"), 自分が()]
		public bool 選択されているかどうか([を()]Int32 番号)
		{
			return GetSelected( 番号 = 番号 - 1 );
		}

		/// <summary>
		/// 項目の選択をすべて解除します
		/// </summary>
		[説明("項目の選択をすべて解除します"), 自分を()]
		public void 選択全解除()
		{
			ClearSelected();
		}

		/// <summary>
		/// 指定した座標にある項目の番号を表します
		/// </summary>
		[説明("指定した座標にある項目の番号を表します"), 自分から()]
		[手順名("番号を","取得")]
		public Int32 番号を取得([助詞("にあたる")]Point 座標)
		{
			// The point is in the control's client coordinates; a point below the last item gives
			// -1 from IndexFromPoint and therefore 0 here.
			return IndexFromPoint( 座標 ) + 1;
		}

		/// <summary>
		/// 指定した項目の大きさを表します
		/// </summary>
		[説明("指定した項目の大きさを表します")]
		public Rectangle 項目の大きさ([既定 ]Int32 番号)
		{
			return GetItemRectangle( 番号 = 番号 - 1 );
		}

		/// <summary>
		/// 指定した項目の高さをピクセル単位で表します
		/// </summary>
		[説明("指定した項目の高さをピクセル単位で表します")]
		public Int32 項目の高さ([既定 ]Int32 番号)
		{
			return GetItemHeight( 番号 = 番号 - 1 );
		}

		/// <summary>
		/// 項目の操作を行うために一時的に描画を抑制します
		/// </summary>
		[説明("項目の操作を行うために一時的に描画を抑制します"), 自分を()]
		public void 更新開始()
		{
			// Each call must be paired with 更新終了, or the control keeps suppressing redrawing.
			BeginUpdate();
		}

		/// <summary>
		/// 「変更開始」手順で一時的に停止した描画の抑制を解除します
		/// </summary>
		[説明("「変更開始」手順で一時的に停止した描画の抑制を解除します"), 自分を()]
		public void 更新終了()
		{
			EndUpdate();
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 背景色
		/// </summary>
		[説明("背景色"), Category("Appearance")]
		public Color 背景色
		{
			get { return BackColor; }
			set { BackColor = value; }
		}

		/// <summary>
		/// 文字の色
		/// </summary>
		[説明("文字の色"), Category("Appearance")]
		public Color 文字色
		{
			get { return ForeColor; }
			set { ForeColor = value; }
		}


		/// <summary>
		/// 選択している項目の番号
		/// </summary>
		[説明("選択している項目の番号"), 非生成()]
		public Int32 番号
		{
			get
			{
				// With nothing selected SelectedIndex is -1, so this returns 0; setting 0 in turn
				// clears the selection.
				return SelectedIndex + 1;
			}
			set
			{
				SelectedIndex = value - 1;
			}
		}

		/// <summary>
		/// 一覧に表示されている項目の個数
		/// </summary>
		[説明("一覧に表示されている項目の個数"), 非生成()]
		public int 個数
		{
			get{ return Items.Count;}
		}

		/// <summary>
		/// 一覧に表示されている項目
		/// </summary>
		[説明("一覧に表示されている項目")]
		public string[] 一覧
		{
			get
			{
				// Builds a new array on every read; an item that is not a string becomes null
				// because of the as cast.
				string[] Ret = new string[Items.Count];
				for( int i = 0; i < Items.Count; i ++ )
				{
					Ret[i] = Items[i] as string;
				}

				return Ret;
			}
			set
			{
				// Setting the property replaces the whole list, and null simply leaves it empty.
				Items.Clear();
				if( value != null )
					Items.AddRange( value );
			}
		}

		/// <summary>
		/// 枠の形
		/// ｛なし、線｝
		/// </summary>
		[説明(@"枠の形
		｛なし、線｝"), Category("Appearance")]
		public System.Windows.Forms.BorderStyle 枠
		{
			get { return BorderStyle; }
			set { BorderStyle = value; }
		}

		/// <summary>
		/// 列幅
		/// </summary>
		[説明("列幅"), Category("Appearance")]
		public Int32 列幅
		{
			get { return ColumnWidth; }
			set { ColumnWidth = value; }
		}

		/// <summary>
		/// 横にスクロールできる幅
		/// </summary>
		[説明("横にスクロールできる幅"), Category("Appearance")]
		public Int32 横スクロール幅
		{
			get { return HorizontalExtent; }
			set{ HorizontalExtent = value; }
		}

		/// <summary>
		/// 横スクロールバーを表示するかどうか
		/// </summary>
		[説明("横スクロールバーを表示するかどうか"), Category("Appearance")]
		public bool 横スクロールバー
		{
			get { return HorizontalScrollbar; }
			set { HorizontalScrollbar = value; }
		}

		/// <summary>
		/// 縦スクロールバーを常に表示するかどうか
		/// </summary>
		[説明("縦スクロールバーを常に表示するかどうか"), Category("Appearance")]
		public bool 縦スクロールバー
		{
			get { return ScrollAlwaysVisible; }
			set { ScrollAlwaysVisible = value; }
		}

		/// <summary>
		/// 項目が欠けて表示されないようにリストの大きさを自動調整するかどうか
		/// </summary>
		[説明("項目が欠けて表示されないようにリストの大きさを自動調整するかどうか"), Category("Appearance")]
		public bool 自動調整
		{
			get { return IntegralHeight; }
			set { IntegralHeight = value; }
		}

		/// <summary>
		/// 項目の高さ
		/// </summary>
		[説明("項目の高さ"), Category("Appearance")]
		public Int32 項目高さ
		{
			get { return ItemHeight; }
			set { ItemHeight = value; }
		}

		/// <summary>
		/// 複数列で表示できるかどうか
		/// </summary>
		[説明("複数列で表示できるかどうか"), Category("Appearance")]
		public bool 複数列
		{
			get { return MultiColumn; }
			set { MultiColumn = value; }
		}

		/// <summary>
		/// リストの項目をすべて合わせたときの高さ
		/// </summary>
		[説明("リストの項目をすべて合わせたときの高さ"), Category("Appearance")]
		public Int32 高さ総数
		{
			get { return PreferredHeight; }
		}
		
		/// <summary>
		/// 選択されている項目の番号の一覧
		/// </summary>
		[説明("選択されている項目の番号の一覧")]
		public int[] 選択番号一覧
		{
			// 1-based, as 番号 and 選択 take them.
			get { return Array.ConvertAll((int[])(new ArrayList(SelectedIndices)).ToArray(typeof(int)), i => i + 1); }
		}

		/// <summary>
		/// 選択されている項目の一覧
		/// </summary>
		[説明("選択されている項目の一覧")]
		public string[] 選択一覧
		{
			// Copies SelectedItems into a string array, treating each selected item as a string.
			get { return (string[])(new ArrayList(SelectedItems)).ToArray(typeof(string)); }
		}

		/// <summary>
		/// 一覧の選択方法
		/// なし・単一・複数・連続
		/// </summary>
		[説明(@"一覧の選択方法
		なし・単一・複数・連続"), Category("Behavior")]
		public System.Windows.Forms.SelectionMode 選択方法
		{
			get { return SelectionMode; }
			set { SelectionMode = value; }
		}

		/// <summary>
		/// 自動的に並べ替えするかどうか
		/// </summary>
		[説明("自動的に並べ替えするかどうか"), Category("Behavior"), 設定項目("並べ替え", "並び替え")]
		public bool 並べ替え
		{
			get { return Sorted; }
			set { Sorted = value; }
		}

		/// <summary>
		/// タブで調整する列幅をそれぞれ指定します
		/// </summary>
		[説明("タブで調整する列幅をそれぞれ指定します"), Category("Appearance")]
		public Int32[] タブ幅
		{
			get
			{
				// Returns a copy of CustomTabOffsets, so changing the returned array does not
				// change the control.
				Int32[] ret = new Int32[CustomTabOffsets.Count];
				for( Int32 I = 0; I < ret.Length; I ++ )
				{
					ret[I] = (Int32)CustomTabOffsets[I];
				}
				return ret;
			}
			set
			{
				// The offsets replace any earlier ones and are used only while カスタムタブ表示 is true.
				CustomTabOffsets.Clear();
				CustomTabOffsets.AddRange( value );
			}
		}

		/// <summary>
		/// 「タブ幅」設定項目で指定した幅で文字を調整するかどうか
		/// </summary>
		[説明("「タブ幅」設定項目で指定した幅で文字を調整するかどうか"), Category("Appearance")]
		public bool カスタムタブ表示
		{
			get{ return UseCustomTabOffsets; }
			set{ UseCustomTabOffsets = value;}
		}

		/// <summary>
		/// タブ文字を認識して位置を調整するかどうか
		/// </summary>
		[説明("タブ文字を認識して位置を調整するかどうか"), Category("Appearance")]
		public bool タブ文字表示
		{
			get{ return UseTabStops; }
			set{ UseTabStops = value; }
		}

		#endregion
	}
}
