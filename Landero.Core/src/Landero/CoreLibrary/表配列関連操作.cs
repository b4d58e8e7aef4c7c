/*
 * Gives script code operations on a table stored as an array of row arrays, all addressed with
 * 1-based row and column numbers. The operations swap columns or rows, find rows whose cell in a
 * column matches a keyword or a value, copy out one column, and remove a column or a row. Any row
 * item that is not itself an array is skipped by the per-row loops, or yields null when a column
 * is copied out.
 */
using System;
using System.Collections.Generic;
namespace Landero.CoreLibrary
{
	[種類("表配列関連操作", DocUrl = "/core/global_table.htm")]
	public class 表配列関連操作 : ILanderoGlobalClass, ILanderoStaticClass, ILanderoClass
	{
		[動詞("交換")]
		public void 列交換([で] 配列形 array2d, [序数詞("列", "と")] int 列その1, [序数詞("列", "を")] int 列その2)
		{
			int 個数 = array2d.個数;
			// Only the lower bound is checked here; a column past the end of a given row is
			// handled per row below.
			if (列その1 < 1)
			{
				throw new LanderoException(PErrors.配列添字が範囲外, new object[]
				{
					列その1,
					個数
				});
			}
			if (列その2 < 1)
			{
				throw new LanderoException(PErrors.配列添字が範囲外, new object[]
				{
					列その2,
					個数
				});
			}
			for (int i = 0; i < 個数; i++)
			{
				配列形 row = array2d.GetPItem(i + 1) as 配列形;
				// Rows too short for either column are left untouched, so in a ragged table with
				// columns 2 and 4 a three-item row keeps its order.
				if (row != null && row.個数 >= 列その1 && row.個数 >= 列その2)
				{
					// The column-2 cell is saved first because the next line overwrites it.
					ILanderoValue pitem = row.GetPItem(列その2);
					row.SetPItem(列その2, row.GetPItem(列その1));
					row.SetPItem(列その1, pitem);
				}
			}
		}
		[動詞("交換")]
		public void 行交換([で] 配列形 array2d, [序数詞("行", "と")] int toIndex, [序数詞("行", "を")] int fromIndex)
		{
			int 個数 = array2d.個数;
			// Both row numbers must lie in 1..個数; for a 5-row table, 0 or 6 throws before any row
			// is read.
			if (toIndex < 1 || 個数 < toIndex)
			{
				throw new LanderoException(PErrors.配列添字が範囲外, new object[]
				{
					toIndex,
					個数
				});
			}
			if (fromIndex < 1 || 個数 < fromIndex)
			{
				throw new LanderoException(PErrors.式への代入はできない, new object[]
				{
					64,
					fromIndex,
					個数
				});
			}
			配列形 toRow = array2d.GetPItem(toIndex) as 配列形;
			配列形 fromRow = array2d.GetPItem(fromIndex) as 配列形;
			// If either row is not an array, nothing is swapped and no error is raised.
			if (toRow != null && fromRow != null)
			{
				array2d.SetPItem(toIndex, fromRow);
				array2d.SetPItem(fromIndex, toRow);
			}
		}
		[並べ替える動詞]
		internal void 並べ替え([序数詞("列", "を")] PTarget 対象と列番号, [へ] PLiteral mode)
		{
			配列形 targetObject = 対象と列番号.GetTargetObject<配列形>();
			int element = 対象と列番号.GetElement<int>();
		}
		[動詞(new string[]
		{
			"探す",
			"検索"
		})]
		public int[] 探す([から] 配列形 array2d, [を] string キーワード, [序数詞("列", "から")] int 列番号, [で][省略] PLiteral オプション)
		{
			bool flag = false;
			StringComparison comparisonType = StringComparison.CurrentCulture;
			// The optional option string picks the match mode: one value makes the substring test
			// ignore case, another switches to exact whole-cell equality; anything else keeps a
			// culture-sensitive substring test.
			string text = (string)オプション;
			if (text == oa.ph.hT())
			{
				comparisonType = StringComparison.CurrentCultureIgnoreCase;
			}
			else if (text == oa.ph.ht())
			{
				flag = true;
			}
			List<int> list = new List<int>();
			int 個数 = array2d.個数;
			for (int num = 1; num <= 個数; num++)
			{
				配列形 row = array2d.GetPItem(num) as 配列形;
				if (row != null)
				{
					// Each cell is turned into text before comparing, so numbers are matched by
					// their string form.
					string text2 = PConverter.ToString((IPConvertable)row.GetPItem(列番号));
					bool flag2;
					if (flag)
					{
						// String == compares ordinally, so the exact mode is case-sensitive
						// regardless of culture.
						flag2 = (キーワード == text2);
					}
					else
					{
						flag2 = (text2.IndexOf(キーワード, comparisonType) != -1);
					}
					if (flag2)
					{
						list.Add(num);
					}
				}
			}
			// Holds the 1-based numbers of matching rows in ascending order; no match gives an
			// empty array.
			return list.ToArray();
		}
		[動詞(new string[]
		{
			"探す",
			"検索"
		})]
		public int[] 探す([から] 配列形 array2d, [を] ILanderoValue value, [序数詞("列", "から")] int 列番号)
		{
			List<int> list = new List<int>();
			for (int 個数 = array2d.個数, i = 1; i <= 個数; i++)
			{
				配列形 row = array2d.GetPItem(i) as 配列形;
				// Unlike the text overload, this compares values through PConverter equality with
				// no substring matching.
				if (row != null && PConverter.Compare(row.GetPItem(列番号), value, OperatorTypes.Equal))
				{
					list.Add(i);
				}
			}
			return list.ToArray();
		}
		[動詞("取り出す")]
		public 配列 取り出す([から] 配列形 array2d, [序数詞("列", "を")] int 列番号)
		{
			// One slot per row, so slot i-1 always corresponds to row i, even when that row yields
			// null.
			ILanderoValue[] array = new ILanderoValue[array2d.個数];
			for (int 個数 = array2d.個数, i = 1; i <= 個数; i++)
			{
				配列形 row = array2d.GetPItem(i) as 配列形;
				if (row == null)
				{
					array[i - 1] = null;
				}
				else
				{
					array[i - 1] = row.GetPItem(列番号);
				}
			}
			object[] array2 = array;
			return new 配列(array2);
		}
		[動詞(new string[]
		{
			"削除",
			"消す"
		})]
		public void 列目を消す([から] 配列形 array2d, [序数詞("列", "を")] int 列番号)
		{
			for (int i = 1; i <= array2d.個数; i++)
			{
				配列形 row = array2d.GetPItem(i) as 配列形;
				// Rows shorter than the column number are skipped; the 1-based column becomes a
				// 0-based list index.
				if (row != null && 列番号 >= 0 && row.個数 >= 列番号)
				{
					row.ToList().RemoveAt(列番号 - 1);
				}
			}
		}
		[動詞(new string[]
		{
			"削除",
			"消す"
		})]
		public void 行目を消す([から] 配列形 array2d, [序数詞("行", "を")] int 行番号)
		{
			// The row number must lie in 1..個数; row 3 of a 5-row table is list index 2.
			if (行番号 < 1 || array2d.個数 < 行番号)
			{
				throw new LanderoException(PErrors.色のレベルが範囲外, new object[]
				{
					oa.ph.hU(),
					行番号
				});
			}
			array2d.ToList().RemoveAt(行番号 - 1);
		}
	}
}
