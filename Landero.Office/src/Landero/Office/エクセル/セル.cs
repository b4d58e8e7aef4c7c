/*
 * Wraps one Excel interop Range together with the エクセル instance it came from, and exposes the
 * range's editing, searching, formatting, contents and borders as members that forward to that
 * Range. Each member reads or writes MyRange at call time with no caching, and values that come
 * back as object are turned into .NET types through the VisualBasic Conversions helpers. Search
 * results and new comments are wrapped in new objects that share the same ar, so chained calls
 * stay tied to the same エクセル. Border members get per-edge objects from ar.ad, passing MyRange by
 * reference, and walk whatever entries come back, skipping null ones.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Landero.Office.エクセル;
/// <summary>
/// セルを表します。
/// </summary>
[種類(DocUrl = "/office/cell.htm")]
public class セル : DisposableObject, ILanderoClass
{
    /// <summary>
    /// このセルがあるエクセルを表します。
    /// </summary>
    private エクセル ar;
    /// <summary>
    /// このセルが含まれるセル範囲を表します。
    /// </summary>
    public Microsoft.Office.Interop.Excel.Range MyRange;
    /// <summary>
    /// 新しいセルをインスタンス化します。
    /// </summary>
    /// <param name="RdrExcel">このセルがあるエクセル。</param>
    /// <param name="MyCell">このセルが含まれるセル範囲。</param>
    public セル(エクセル RdrExcel, Microsoft.Office.Interop.Excel.Range MyCell)
    {
        // ar is kept so that objects made later from this one, such as search hits from 包む and
        // comments from コメントを追加, are tied to the same エクセル.
        ar = RdrExcel;
        MyRange = MyCell;
        // Use receives the same Range object that MyRange holds. MyRange stays public, so callers
        // can still reach that Range after construction.
        Use(MyCell);
    }
    /// <summary>
    /// セルを選択します。
    /// </summary>
    [自分をAttribute]
    public void 選択する()
    {
        MyRange.Select();
    }
    /// <summary>
    /// セルをコピーします。
    /// </summary>
    [自分をAttribute]
    public void コピー()
    {
        // Passing Missing.Value leaves Copy's optional destination unspecified, which is the usual
        // way to omit an optional COM argument from C#. With no destination, Excel copies the
        // range to its clipboard.
        MyRange.Copy(Missing.Value);
    }
    /// <summary>
    /// セルを切り取ります。
    /// </summary>
    [自分からAttribute]
    [動詞Attribute(new string[] { "カット", "切り取り" })]
    public void カット()
    {
        // With no destination, Cut only marks the range. The move happens when a later paste runs,
        // for example through 貼り付け on another セル.
        MyRange.Cut(Missing.Value);
    }
    /// <summary>
    /// セルに貼り付けます。
    /// </summary>
    [自分へAttribute]
    public void 貼り付け()
    {
        // Worksheet.Paste with both arguments omitted pastes at the current selection, so the
        // range must be selected first. Without the Select call, the paste would land wherever the
        // selection already was.
        MyRange.Select();
        MyRange.Worksheet.Paste(Missing.Value, Missing.Value);
    }
    /// <summary>
    /// セルを削除します。
    /// </summary>
    [自分をAttribute]
    public void 削除()
    {
        // Shift is omitted, so Excel decides from the range's shape whether neighbouring cells
        // move up or left.
        MyRange.Delete(Missing.Value);
    }
    /// <summary>
    /// セルを挿入します。
    /// </summary>
    [自分へAttribute]
    public void 挿入()
    {
        // As with 削除, the shift direction is omitted and Excel chooses it from the range's shape.
        MyRange.Insert(Missing.Value, Missing.Value);
    }
    /// <summary>
    /// セルの内部文字列を置換します。
    /// </summary>
    [自分でAttribute]
    public void 置換([をAttribute] string 置換前, [へAttribute] string 置換後)
    {
        // Only What and Replacement are passed. LookAt, MatchCase and the other options are
        // omitted, so Excel uses whatever find and replace settings it last used.
        MyRange.Replace(置換前, 置換後, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
    }
    /// <summary>
    /// セルを結合します。
    /// </summary>
    [自分をAttribute]
    public void 結合()
    {
        // Across is omitted, so the whole range becomes one merged cell rather than one merge per
        // row.
        MyRange.Merge(Missing.Value);
    }
    /// <summary>
    /// 結合したセルを元のサイズに戻します。
    /// </summary>
    [自分をAttribute]
    public void 分割()
    {
        MyRange.UnMerge();
    }
    /// <summary>
    /// セルに含まれる文字列をキーを基準に並び替えます。
    /// </summary>
    [自分をAttribute]
    public void 並び替える([でAttribute] セル キー, [省略()] [へAttribute] string 方法)
    {
        // 方法 is matched by substring with binary comparison. Any text containing 降順 gives
        // descending order, and everything else, including null or "", stays ascending because
        // InStr returns 0.
        XlSortOrder option1 = XlSortOrder.xlAscending;
        if (Strings.InStr(方法, "降順", Microsoft.VisualBasic.CompareMethod.Binary) > 0) option1 = XlSortOrder.xlDescending;
        XlSortOrientation option2;
        // The 列 test is separate from the order test. For example, "列の降順" gives xlDescending with
        // xlSortRows, while "降順" alone gives xlDescending with xlSortColumns.
        if (Strings.InStr(方法, "列", Microsoft.VisualBasic.CompareMethod.Binary) > 0)
        {
            option2 = XlSortOrientation.xlSortRows;
        }
        else
        {
            option2 = XlSortOrientation.xlSortColumns;
        }
        // Only the first key and its order are set; the second and third keys are omitted. Header
        // xlNo sorts the first row as data. キー must not be null, because its MyRange is read here.
        MyRange.Sort(キー.MyRange, option1, Missing.Value, Missing.Value, XlSortOrder.xlAscending, Missing.Value, XlSortOrder.xlAscending, XlYesNoGuess.xlNo, Missing.Value, Missing.Value, option2, XlSortMethod.xlPinYin, XlSortDataOption.xlSortNormal, XlSortDataOption.xlSortNormal, XlSortDataOption.xlSortNormal);
    }
    /// <summary>
    /// セルの内部文字列から特定の文字列を検索します。
    /// </summary>
    [自分からAttribute]
    public セル 検索([をAttribute] string キーワード)
    {
        // Searches forward from the range's start and returns null when nothing matches. The
        // returned セル is what 次を検索 and 前を検索 expect as their starting point.
        return 包む(MyRange.Find(キーワード, Missing.Value, Missing.Value, Missing.Value, Missing.Value, XlSearchDirection.xlNext, Missing.Value, Missing.Value, Missing.Value));
    }
    /// <summary>
    /// セルの内部文字列から特定の文字列を検索して、次を返します。
    /// </summary>
    [手順名Attribute(new string[] { "次を", "検索" })]
    [自分でAttribute]
    public セル 次を検索([からAttribute] セル セル)
    {
        // FindNext continues the search set up by the most recent Find and starts after the given
        // cell, so the keyword is not passed again. Excel wraps around at the end of the range, so
        // repeated calls cycle back to the first hit. A loop should stop when it sees that hit's
        // address again.
        return 包む(MyRange.FindNext(セル.MyRange));
    }
    /// <summary>
    /// セルの内部文字列から特定の文字列を検索して、前を返します。
    /// </summary>
    [手順名Attribute(new string[] { "前を", "検索" })]
    [自分でAttribute]
    public セル 前を検索([からAttribute] セル セル)
    {
        // This mirrors 次を検索 but moves backwards. It also wraps around, and セル must not be null
        // because its MyRange is read.
        return 包む(MyRange.FindPrevious(セル.MyRange));
    }
    /// <summary>
    /// 検索で見つかったセル範囲をセルにします。見つからなかった時は null のままです。
    /// </summary>
    private セル 包む(Microsoft.Office.Interop.Excel.Range 見つかった範囲)
    {
        // A null Range becomes null rather than a セル, so callers detect "no match" by testing for
        // null. Each hit gets its own new セル bound to the same ar.
        return 見つかった範囲 == null ? null : new セル(ar, 見つかった範囲);
    }

    /// <summary>
    /// オートフィルタを作成します。
    /// </summary>
    [動詞Attribute("オートフィルタ")]
    public void オートフィルタ([自分序数詞Attribute("列", "を")] int Column, [でAttribute] string 条件)
    {
        // Column counts from 1 at the range's leftmost column, not from column A. With only
        // Criteria1 given, xlAnd has no second condition to combine.
        MyRange.AutoFilter(Column, 条件, XlAutoFilterOperator.xlAnd, Missing.Value, Missing.Value);
    }
    /// <summary>
    /// オートフィルタを作成します。
    /// </summary>
    [動詞Attribute("オートフィルタ")]
    public void オートフィルタOr([自分序数詞Attribute("列", "を")] int Column, [助詞Attribute("と")] string 条件1, [でAttribute] string 条件2)
    {
        // Example: with Column 2, 条件1 "=A" and 条件2 "=B", the filter shows the rows whose second
        // column is A or B.
        MyRange.AutoFilter(Column, 条件1, XlAutoFilterOperator.xlOr, 条件2, Missing.Value);
    }
    /// <summary>
    /// 指定した列の値が重複する行を削除します。
    /// </summary>
    [自分からAttribute]
    [補語Attribute("重複を")]
    [動詞Attribute("削除")]
    public void 重複を削除([序数詞Attribute("列", "で")] int Column)
    {
        // Header is xlNo, so the first row is compared as data and can itself be removed. Excel
        // keeps the first occurrence of each value and deletes the later ones.
        MyRange.RemoveDuplicates(Column, XlYesNoGuess.xlNo);
    }
    /// <summary>
    /// 1列目の値が重複する行を削除します。
    /// </summary>
    [手順名Attribute(new string[] { "重複を", "削除" })]
    [自分からAttribute]
    public void 重複を削除()
    {
        // This behaves like the overload above with the column fixed at 1, the range's leftmost
        // column.
        MyRange.RemoveDuplicates(1, XlYesNoGuess.xlNo);
    }
    /// <summary>
    /// セルにコメントを追加します。
    /// </summary>
    [自分へAttribute]
    public エクセルコメント コメントを追加([助詞Attribute("という")] object 内容)
    {
        // Excel raises an error when the cell already has a comment, so call コメントをクリア first when
        // replacing one. The returned wrapper shares ar with this セル.
        var result = new エクセルコメント(ar, MyRange.AddComment(内容));
        return result;
    }
    /// <summary>
    /// セルの値と書式をクリアします。
    /// </summary>
    [自分をAttribute]
    public void クリア()
    {
        // Clear is the broad call. The next three methods each remove only values, only formats or
        // only comments.
        MyRange.Clear();
    }
    /// <summary>
    /// セルの値のみをクリアします。
    /// </summary>
    [自分からAttribute]
    public void 値をクリア()
    {
        MyRange.ClearContents();
    }
    /// <summary>
    /// セルの書式のみをクリアします。
    /// </summary>
    [自分からAttribute]
    public void 書式をクリア()
    {
        MyRange.ClearFormats();
    }
    /// <summary>
    /// セルのコメントのみをクリアします。
    /// </summary>
    [自分からAttribute]
    public void コメントをクリア()
    {
        MyRange.ClearComments();
    }
    /// <summary>
    /// セルの値を取得または設定します。
    /// </summary>
    public string 内容
    {
        get
        {
            // Text is the displayed string, so number formats apply. For example, 0.5 formatted as
            // a percentage reads "50%", and a column too narrow for a number can read "####".
            // Because the setter writes Value, a value read back may differ from the string
            // written.
            return Conversions.ToString(MyRange.Text);
        }
        set
        {
            // A string assigned to Value is parsed by Excel, so "1/2" can become a date and "=A1"
            // a formula.
            MyRange.Value = value;
        }
    }
    /// <summary>
    /// セルの計算式を取得または設定します。
    /// </summary>
    public string 計算式
    {
        get
        {
            // The formula comes back in A1 notation, such as "=SUM(A1:A3)". A cell holding a
            // constant returns that constant as text.
            return Conversions.ToString(MyRange.Formula);
        }
        set
        {
            MyRange.Formula = value;
        }
    }
    /// <summary>
    /// セルの計算式をR1C1形式で取得または設定します。
    /// </summary>
    public string 計算式R1C1
    {
        get
        {
            // This is the same formula in relative R1C1 form. For example, "=SUM(A1:A3)" in cell
            // A4 reads "=SUM(R[-3]C:R[-1]C)".
            return Conversions.ToString(MyRange.FormulaR1C1);
        }
        set
        {
            MyRange.FormulaR1C1 = value;
        }
    }
    /// <summary>
    /// セルが結合セルであるかを取得または設定します。
    /// </summary>
    public bool 結合セル
    {
        get
        {
            return Conversions.ToBoolean(MyRange.MergeCells);
        }
        set
        {
            // Setting true merges the whole range in the same way as 結合. Setting false splits it
            // in the same way as 分割.
            MyRange.MergeCells = value;
        }
    }
    /// <summary>
    /// セルの表示形式を取得または設定します。
    /// </summary>
    public string 表示形式
    {
        get
        {
            // NumberFormatLocal uses format codes in the user's locale language, unlike the
            // NumberFormat property.
            return Conversions.ToString(MyRange.NumberFormatLocal);
        }
        set
        {
            MyRange.NumberFormatLocal = value;
        }
    }
    /// <summary>
    /// セルのフォント名を取得または設定します。
    /// </summary>
    public string フォント名
    {
        get
        {
            return Conversions.ToString(MyRange.Font.Name);
        }
        set
        {
            MyRange.Font.Name = value;
        }
    }
    /// <summary>
    /// セルの文字サイズを取得または設定します。
    /// </summary>
    [設定項目(new string[] { "文字サイズ", "フォントサイズ" })]
    public int 文字サイズ
    {
        get
        {
            // Font sizes can be fractional, and ToInteger rounds half to even. For example, 10.5
            // reads as 10 and 11.5 reads as 12.
            return Conversions.ToInteger(MyRange.Font.Size);
        }
        set
        {
            MyRange.Font.Size = value;
        }
    }
    /// <summary>
    /// セルの背景色を取得または設定します。
    /// </summary>
    public Color 背景色
    {
        get
        {
            // FromOle always yields an opaque colour. ToOle in the setter drops alpha, so
            // Color.FromArgb(128, 255, 0, 0) written here reads back as opaque red.
            return ColorTranslator.FromOle(Conversions.ToInteger(MyRange.Interior.Color));
        }
        set
        {
            MyRange.Interior.Color = ColorTranslator.ToOle(value);
        }
    }
    /// <summary>
    /// セルの文字色を取得または設定します。
    /// </summary>
    public Color 文字色
    {
        get
        {
            // This works the same way as 背景色 but on Font.Color, so transparency is likewise lost
            // on write.
            return ColorTranslator.FromOle(Conversions.ToInteger(MyRange.Font.Color));
        }
        set
        {
            MyRange.Font.Color = ColorTranslator.ToOle(value);
        }
    }
    /// <summary>
    /// セルのフォントの太字属性を取得または設定します。
    /// </summary>
    public bool 太字
    {
        get
        {
            return Conversions.ToBoolean(MyRange.Font.Bold);
        }
        set
        {
            MyRange.Font.Bold = value;
        }
    }
    /// <summary>
    /// セルのフォントの斜体属性を取得または設定します。
    /// </summary>
    public bool 斜体
    {
        get
        {
            return Conversions.ToBoolean(MyRange.Font.Italic);
        }
        set
        {
            MyRange.Font.Italic = value;
        }
    }
    /// <summary>
    /// セルのフォントの下線属性を取得または設定します。
    /// </summary>
    public XlUnderlineStyle 下線
    {
        get
        {
            // The integer from Excel is cast without a range check, so a value outside
            // XlUnderlineStyle passes through unchanged.
            return (XlUnderlineStyle)Conversions.ToInteger(MyRange.Font.Underline);
        }
        set
        {
            MyRange.Font.Underline = value;
        }
    }
    /// <summary>
    /// セルのフォントの取り消し線属性を取得または設定します。
    /// </summary>
    public bool 取り消し線
    {
        get
        {
            return Conversions.ToBoolean(MyRange.Font.Strikethrough);
        }
        set
        {
            MyRange.Font.Strikethrough = value;
        }
    }
    /// <summary>
    /// セルのフォントの影属性を取得または設定します。
    /// </summary>
    public bool 影
    {
        get
        {
            return Conversions.ToBoolean(MyRange.Font.Shadow);
        }
        set
        {
            MyRange.Font.Shadow = value;
        }
    }
    /// <summary>
    /// このメンバーは利用しません。
    /// </summary>
    public string スタート
    {
        get
        {
            return "";
        }
        set
        {

        }
    }
    /// <summary>
    /// セルの範囲の大きさを取得します。
    /// </summary>
    public SizeF 大きさ
    {
        get
        {
            // Width and Height cover the whole range, in points, not just its first cell.
            return new SizeF(Conversions.ToSingle(MyRange.Width), Conversions.ToSingle(MyRange.Height));
        }
    }
    /// <summary>
    /// セルの列幅を取得または設定します。
    /// </summary>
    public int 幅
    {
        get
        {
            return Conversions.ToInteger(MyRange.Width);
        }
        set
        {
            // ColumnWidth is applied to every column in the range.
            MyRange.ColumnWidth = value;
        }
    }
    /// <summary>
    /// セルの行の高さを取得または設定します。
    /// </summary>
    public int 高さ
    {
        get
        {
            return Conversions.ToInteger(MyRange.Height);
        }
        set
        {
            // RowHeight, in points, is applied to every row in the range.
            MyRange.RowHeight = value;
        }
    }
    /// <summary>
    /// セルの左上の座標を取得します。
    /// </summary>
    public PointF 座標
    {
        get
        {
            // Left and Top are measured in points from the top-left corner of the worksheet.
            return new PointF(Conversions.ToSingle(MyRange.Left), Conversions.ToSingle(MyRange.Top));
        }
    }
    /// <summary>
    /// セルの左端の座標を取得します。
    /// </summary>
    public int 横
    {
        get
        {
            // ToInteger rounds half to even here too, so a Left of 48.5 reads as 48.
            return Conversions.ToInteger(MyRange.Left);
        }
    }
    /// <summary>
    /// セルの上端の座標を取得します。
    /// </summary>
    public int 縦
    {
        get
        {
            return Conversions.ToInteger(MyRange.Top);
        }
    }
    /// <summary>
    /// セルの内容の2次元配列を取得または設定します。
    /// </summary>
    public string[][] 一覧
    {
        get
        {
            int i;
            int j;
            var result = default(string[][]);
            var range = MyRange;
            // Rows.Count - 1 + 1 equals Rows.Count, and UBound returns the last index, so the
            // loops run from 0 to Count - 1 while Cells uses 1-based indexes. For a 2x3 range, the
            // result holds 2 arrays of 3, and result[1][2] comes from Cells[2, 3].
            result = new string[(range.Rows.Count - 1) + 1][];
            var lastRow = Information.UBound((Array)result, 1);
            for (i = 0; i <= lastRow; i = (i + 1))
            {
                // Columns.Count is read again for every row, so each row array has the range's
                // full column count.
                var row = new string[(range.Columns.Count - 1) + 1];
                var lastColumn = Information.UBound((Array)row, 1);
                for (j = 0; j <= lastColumn; j = (j + 1))
                {
                    // Cells[i + 1, j + 1] is relative to the range's top-left cell, not to A1.
                    var item = RuntimeHelpers.GetObjectValue(range.Cells[i + 1, j + 1]);
                    if (item is string)
                    {
                        row[j] = Conversions.ToString(item);
                    }
                    else
                    {
                        var cell = (Microsoft.Office.Interop.Excel.Range)item;
                        // The displayed text is taken, so each entry matches what 内容 would return
                        // for that single cell.
                        row[j] = Conversions.ToString(cell.Text);
                    }
                }
                result[i] = row;
            }
            return result;
        }
        set
        {
            checked
            {
                int i;
                int j;
                var range = MyRange;
                var rowCount = range.Rows.Count;
                // value needs at least Rows.Count rows, each with at least Columns.Count items, or
                // indexing throws IndexOutOfRangeException. Extra rows and items are ignored. Each
                // cell is written with its own COM call, so a failure partway leaves the earlier
                // cells already changed.
                for (i = 0; (i < rowCount); i = (i + 1))
                {
                    int columnCount = range.Columns.Count;
                    for (j = 0; (j < columnCount); j = (j + 1))
                        range.Cells[i + 1, j + 1] = value[i][j];
                }
            }
        }
    }
    /// <summary>
    /// セルの値の2次元配列を取得または設定します。
    /// </summary>
    public string[][] 値一覧
    {
        get
        {
            int i;
            int j;
            var result = default(string[][]);
            var range = MyRange;
            result = new string[(range.Rows.Count - 1) + 1][];
            var lastRow = Information.UBound((Array)result, 1);
            for (i = 0; i <= lastRow; i = (i + 1))
            {
                var row = new string[(range.Columns.Count - 1) + 1];
                var lastColumn = Information.UBound((Array)row, 1);
                for (j = 0; j <= lastColumn; j = (j + 1))
                {
                    var item = RuntimeHelpers.GetObjectValue(range.Cells[i + 1, j + 1]);
                    if (item is string)
                    {
                        row[j] = Conversions.ToString(item);
                    }
                    else
                    {
                        var cell = (Microsoft.Office.Interop.Excel.Range)item;
                        // This is the only difference from 一覧: Value is read instead of Text. A
                        // 0.5 formatted as a percentage reads "0.5" rather than "50%".
                        row[j] = Conversions.ToString(cell.get_Value(Missing.Value));
                    }
                }
                result[i] = row;
            }
            return result;
        }
        set
        {
            // Writing goes through 一覧's setter, so both properties write cells the same way.
            一覧 = value;
        }
    }
    /// <summary>
    /// セルの行数を取得します。
    /// </summary>
    public int 行数
    {
        get
        {
            // For a range made of several areas, Rows.Count counts only the first area. The same
            // applies to 列数.
            return MyRange.Rows.Count;
        }
    }
    /// <summary>
    /// セルの列数を取得します。
    /// </summary>
    public int 列数
    {
        get
        {
            return MyRange.Columns.Count;
        }
    }
    /// <summary>
    /// セルの折り返し全体表示属性を取得または設定します。
    /// </summary>
    public bool 折り返し全体表示
    {
        get
        {
            return Conversions.ToBoolean(MyRange.WrapText);
        }
        set
        {
            MyRange.WrapText = value;
        }
    }
    /// <summary>
    /// セルの縮小全体表示属性を取得または設定します。
    /// </summary>
    public bool 縮小全体表示
    {
        get
        {
            return Conversions.ToBoolean(MyRange.ShrinkToFit);
        }
        set
        {
            MyRange.ShrinkToFit = value;
        }
    }
    /// <summary>
    /// セルの文字配置を指定する値の一つを表します。
    /// </summary>
    [列挙体()]
    public enum 文字配置Enum
    {
        /// <summary>
        /// 左上揃えの配置を表します。
        /// </summary>
        左上 = 0,
        /// <summary>
        /// 左中央寄せの配置を表します。
        /// </summary>
        左中央 = 1,
        /// <summary>
        /// 左下揃えの配置を表します。
        /// </summary>
        左下 = 2,
        /// <summary>
        /// 上中央寄せの配置を表します。
        /// </summary>
        中央上 = 3,
        /// <summary>
        /// 中央寄せの配置を表します。
        /// </summary>
        中央 = 4,
        /// <summary>
        /// 下中央寄せの配置を表します。
        /// </summary>
        中央下 = 5,
        /// <summary>
        /// 右上揃えの配置を表します。
        /// </summary>
        右上 = 6,
        /// <summary>
        /// 右中央寄せの配置を表します。
        /// </summary>
        右中央 = 7,
        /// <summary>
        /// 右下揃えの配置を表します。
        /// </summary>
        右下 = 8,
        /// <summary>
        /// 標準の配置を表します。
        /// </summary>
        標準 = 9
    }
    /// <summary>
    /// セルの文字配置を取得または設定します。
    /// </summary>
    public 文字配置Enum 文字配置
    {
        get
        {
            文字配置Enum result = default;
            return result;
        }
        set
        {
            // Each case pairs a horizontal value (va1) with a vertical value (va2). 標準 sends
            // general horizontal and bottom vertical.
            Microsoft.Office.Interop.Excel.Constants va1;
            Microsoft.Office.Interop.Excel.Constants va2;
            switch (value)
            {
                case 文字配置Enum.左上:
                    va1 = Microsoft.Office.Interop.Excel.Constants.xlLeft;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlTop;
                    break;
                case 文字配置Enum.左中央:
                    va1 = Microsoft.Office.Interop.Excel.Constants.xlLeft;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlCenter;
                    break;
                case 文字配置Enum.左下:
                    va1 = Microsoft.Office.Interop.Excel.Constants.xlLeft;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlBottom;
                    break;
                case 文字配置Enum.中央上:
                    va1 = Microsoft.Office.Interop.Excel.Constants.xlCenter;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlTop;
                    break;
                case 文字配置Enum.中央:
                    va1 = Microsoft.Office.Interop.Excel.Constants.xlCenter;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlCenter;
                    break;
                case 文字配置Enum.中央下:
                    va1 = Microsoft.Office.Interop.Excel.Constants.xlCenter;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlBottom;
                    break;
                case 文字配置Enum.右上:
                    va1 = Microsoft.Office.Interop.Excel.Constants.xlRight;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlTop;
                    break;
                case 文字配置Enum.右中央:
                    va1 = Microsoft.Office.Interop.Excel.Constants.xlRight;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlCenter;
                    break;
                case 文字配置Enum.右下:
                    va1 = Microsoft.Office.Interop.Excel.Constants.xlRight;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlBottom;
                    break;
                case 文字配置Enum.標準:
                    // va1 is typed as Constants, so the XlHAlign value is cast to fit it.
                    va1 = (Microsoft.Office.Interop.Excel.Constants)XlHAlign.xlHAlignGeneral;
                    va2 = Microsoft.Office.Interop.Excel.Constants.xlBottom;
                    break;
                default:
                    // An enum can hold any int through a cast, so for example (文字配置Enum)12 reaches
                    // here and the message begins with "12".
                    throw new LanderoException(Conversions.ToString((int)value) + "という設定値はありません。", 2009);
            }
            // Horizontal alignment is written first. If that assignment throws, the vertical
            // alignment is left unchanged.
            MyRange.HorizontalAlignment = va1;
            MyRange.VerticalAlignment = va2;
        }
    }
    /// <summary>
    /// セルの罫線の種類を指定する値の一つを表します。
    /// </summary>
    [列挙体(typeof(XlLineStyle))]
    public enum スタイルEnum
        : int
    {
        /// <summary>
        /// なしを表します。
        /// </summary>
        なし = (int)XlLineStyle.xlLineStyleNone,
        /// <summary>
        /// 実線を表します。
        /// </summary>
        実線 = (int)XlLineStyle.xlContinuous,
        /// <summary>
        /// 破線を表します。
        /// </summary>
        破線 = (int)XlLineStyle.xlDash,
        /// <summary>
        /// 一点鎖線を表します。
        /// </summary>
        一点鎖線 = (int)XlLineStyle.xlDashDot,
        /// <summary>
        /// 二点鎖線を表します。
        /// </summary>
        二点鎖線 = (int)XlLineStyle.xlDashDotDot,
        /// <summary>
        /// 点線を表します。
        /// </summary>
        点線 = (int)XlLineStyle.xlDot,
        /// <summary>
        /// 二重線を表します。
        /// </summary>
        二重線 = (int)XlLineStyle.xlDouble,
        /// <summary>
        /// 斜線を表します。
        /// </summary>
        斜線 = (int)XlLineStyle.xlSlantDashDot
    }
    /// <summary>
    /// セルの下線の種類を指定する値の一つを表します。
    /// </summary>
    [列挙体(typeof(XlUnderlineStyle))]
    public enum 下線enum
        : int
    {
        /// <summary>
        /// なしを表します。
        /// </summary>
        なし = (int)XlUnderlineStyle.xlUnderlineStyleNone,
        /// <summary>
        /// 実線を表します。
        /// </summary>
        実線 = (int)XlUnderlineStyle.xlUnderlineStyleSingle,
        /// <summary>
        /// 二重線を表します。
        /// </summary>
        二重線 = (int)XlUnderlineStyle.xlUnderlineStyleDouble
    }
    /// <summary>
    /// セルの罫線の太さを指定する値の一つを表します。
    /// </summary>
    [列挙体(typeof(XlBorderWeight))]
    public enum 太さEnum
        : int
    {
        /// <summary>
        /// 極細を表します。
        /// </summary>
        極細 = (int)XlBorderWeight.xlHairline,
        /// <summary>
        /// 細いを表します。
        /// </summary>
        細い = (int)XlBorderWeight.xlThin,
        /// <summary>
        /// 中を表します。
        /// </summary>
        中 = (int)XlBorderWeight.xlMedium,
        /// <summary>
        /// 太いを表します。
        /// </summary>
        太い = (int)XlBorderWeight.xlThick
    }
    /// <summary>
    /// セルの罫線の種類を指定する値の一つを表します。
    /// </summary>
    [列挙体(typeof(XlLineStyle))]
    public enum 枠Enum
        : int
    {
        /// <summary>
        /// なしを表します。
        /// </summary>
        なし = (int)XlLineStyle.xlLineStyleNone,
        /// <summary>
        /// 実線を表します。
        /// </summary>
        実線 = (int)XlLineStyle.xlContinuous,
        /// <summary>
        /// 破線を表します。
        /// </summary>
        破線 = (int)XlLineStyle.xlDash,
        /// <summary>
        /// 一点鎖線を表します。
        /// </summary>
        一点鎖線 = (int)XlLineStyle.xlDashDot,
        /// <summary>
        /// 二点鎖線を表します。
        /// </summary>
        二点鎖線 = (int)XlLineStyle.xlDashDotDot,
        /// <summary>
        /// 点線を表します。
        /// </summary>
        点線 = (int)XlLineStyle.xlDot,
        /// <summary>
        /// 二重線を表します。
        /// </summary>
        二重線 = (int)XlLineStyle.xlDouble,
        /// <summary>
        /// 斜線を表します。
        /// </summary>
        斜線 = (int)XlLineStyle.xlSlantDashDot
    }
    /// <summary>
    /// セルの形を指定する値の一つを表します。
    /// </summary>
    [列挙体()]
    public enum 形Enum
    {
        /// <summary>
        /// 四角を表します。
        /// </summary>
        四角 = 0,
        /// <summary>
        /// 上部を表します。
        /// </summary>
        上 = 1,
        /// <summary>
        /// 下部を表します。
        /// </summary>
        下 = 2,
        /// <summary>
        /// 右部を表します。
        /// </summary>
        右 = 3,
        /// <summary>
        /// 左部を表します。
        /// </summary>
        左 = 4,
        /// <summary>
        /// すべてを表します。
        /// </summary>
        すべて = 5,
        /// <summary>
        /// 中の線を表します。
        /// </summary>
        中枠 = 6,
        /// <summary>
        /// なしを表します。
        /// </summary>
        なし = 7
    }
    /// <summary>
    /// セルの罫線の形を設定します。
    /// </summary>
    public 形Enum 罫線の形
    {
        get
        {
            形Enum result = default;
            return result;
        }
        set
        {
            // lines starts from the current state: an entry becomes true only when its edge is
            // currently xlContinuous. The switch then adds lines on top of that state.
            int i;
            var lines = new bool[6];
            var clearAll = false;
            var borders = ar.ad(ref MyRange);
            var last = Information.UBound((Array)borders, 1);
            for (i = 0; i <= last; i = (i + 1))
            {
                if (borders[i] is not null)
                    lines[i] = Operators.ConditionalCompareObjectEqual(borders[i].LineStyle, XlLineStyle.xlContinuous, false);
            }
            switch (value)
            {
                case 形Enum.四角:
                    // The switch treats position 0 as the top edge, 1 as right, 2 as bottom and 3
                    // as left. 上, 右, 下 and 左 each set only their own position, and 四角 sets all
                    // four.
                    lines[0] = true;
                    lines[1] = true;
                    lines[2] = true;
                    lines[3] = true;
                    break;
                case 形Enum.上:
                    lines[0] = true;
                    break;
                case 形Enum.下:
                    lines[2] = true;
                    break;
                case 形Enum.右:
                    lines[1] = true;
                    break;
                case 形Enum.左:
                    lines[3] = true;
                    break;
                case 形Enum.すべて:
                    lines[0] = true;
                    lines[1] = true;
                    lines[2] = true;
                    lines[3] = true;
                    lines[4] = true;
                    lines[5] = true;
                    break;
                case 形Enum.中枠:
                    // The false assignments here do not remove outer edges, because the final loop
                    // writes only where lines[i] or clearAll is true. 中枠 therefore adds positions
                    // 4 and 5 and leaves the outer edges as they were.
                    lines[0] = false;
                    lines[1] = false;
                    lines[2] = false;
                    lines[3] = false;
                    lines[4] = true;
                    lines[5] = true;
                    break;
                case 形Enum.なし:
                    lines[0] = false;
                    lines[1] = false;
                    lines[2] = false;
                    lines[3] = false;
                    lines[4] = false;
                    lines[5] = false;
                    // clearAll makes the final loop write every non-null position, and since all
                    // lines are false, each of those edges becomes xlLineStyleNone.
                    clearAll = true;
                    break;
                default:
                    throw new LanderoException(Conversions.ToString((int)value) + "という設定値はありません。", 2009);
            }
            last = Information.UBound((Array)borders, 1);
            for (i = 0; i <= last; i = (i + 1))
            {
                if (borders[i] is not null)
                {
                    var border = borders[i];
                    // Trace: with the bottom edge dashed and the value 上, lines[0] becomes true
                    // and lines[2] stays false. The top edge is set to continuous and the dashed
                    // bottom edge is not touched.
                    if (lines[i] | clearAll)
                        border.LineStyle = lines[i] ? XlLineStyle.xlContinuous : XlLineStyle.xlLineStyleNone;
                }
            }
        }
    }
    /// <summary>
    /// セルの枠を取得または設定します。
    /// </summary>
    public XlLineStyle 枠
    {
        get
        {
            // The getter reads only the left edge, while the setter writes all four outer edges.
            // Inner lines of a multi-cell range are not changed.
            return (XlLineStyle)Conversions.ToInteger(MyRange.Borders[XlBordersIndex.xlEdgeLeft].LineStyle);
        }
        set
        {
            var @this = MyRange;
            @this.Borders[XlBordersIndex.xlEdgeLeft].LineStyle = value;
            @this.Borders[XlBordersIndex.xlEdgeTop].LineStyle = value;
            @this.Borders[XlBordersIndex.xlEdgeBottom].LineStyle = value;
            @this.Borders[XlBordersIndex.xlEdgeRight].LineStyle = value;
        }
    }
    /// <summary>
    /// セルの枠のスタイルを取得または設定します。
    /// </summary>
    public Microsoft.Office.Interop.Excel.XlLineStyle
        罫線のスタイル
    {
        get
        {
            // Only entry 0 of ad's result is read, the position that 罫線の形 assigns to 上. The
            // setter, by contrast, walks every entry.
            return (Microsoft.Office.Interop.Excel.XlLineStyle)Conversions.ToInteger(ar.ad(ref MyRange)[0].LineStyle);
        }
        set
        {
            int i;
            var borders = ar.ad(ref MyRange);
            var last = Information.UBound((Array)borders, 1);
            for (i = 0; i <= last; i = (i + 1))
            {
                if (borders[i] is not null)
                {
                    var border = borders[i];
                    // Only edges that have a line (of any style) take the new style. Empty edges
                    // are skipped, so the setter cannot draw a new border.
                    if (!Operators.ConditionalCompareObjectEqual(border.LineStyle, XlLineStyle.xlLineStyleNone, false))
                        border.LineStyle = value;
                }
            }
        }
    }
    /// <summary>
    /// セルの枠の太さを取得または設定します。
    /// </summary>
    public Microsoft.Office.Interop.Excel.XlBorderWeight
        罫線の太さ
    {
        get
        {
            // As with the style getter, only entry 0 is read.
            return (Microsoft.Office.Interop.Excel.XlBorderWeight)Conversions.ToInteger(ar.ad(ref MyRange)[0].Weight);
        }
        set
        {
            int i;
            var borders = ar.ad(ref MyRange);
            var last = Information.UBound((Array)borders, 1);
            for (i = 0; i <= last; i = (i + 1))
            {
                if (borders[i] is not null)
                {
                    var border = borders[i];
                    // Like the style setter, this changes only edges that have a line at the
                    // moment of the call.
                    if (!Operators.ConditionalCompareObjectEqual(border.LineStyle, XlLineStyle.xlLineStyleNone, false))
                        border.Weight = value;
                }
            }
        }
    }
    /// <summary>
    /// セルの枠の色を取得または設定します。
    /// </summary>
    public Color
        罫線の色
    {
        get
        {
            // Only entry 0's colour is read, converted back from OLE form to an opaque Color.
            return ColorTranslator.FromOle(Conversions.ToInteger(ar.ad(ref MyRange)[0].Color));
        }
        set
        {
            int i;
            var borders = ar.ad(ref MyRange);
            var last = Information.UBound((Array)borders, 1);
            for (i = 0; i <= last; i = (i + 1))
            {
                if (borders[i] is not null)
                {
                    var border = borders[i];
                    // Changes only edges that have a line. The value is converted to an OLE colour,
                    // which stores the red, green and blue channels in reverse byte order compared
                    // with Color.ToArgb.
                    if (!Operators.ConditionalCompareObjectEqual(border.LineStyle, XlLineStyle.xlLineStyleNone, false))
                        border.Color = ColorTranslator.ToOle(value);
                }
            }
        }
    }
    /// <summary>
    /// セルの枠を取得または設定します。
    /// </summary>
    public bool セルの罫線
    {
        get
        {
            // True whenever the bottom edge has any style other than none; the other edges are not
            // consulted.
            return !(Conversions.ToInteger(MyRange.Borders[XlBordersIndex.xlEdgeBottom].LineStyle) == (int)XlLineStyle.xlLineStyleNone);
        }
        set
        {
            // line starts as none, so assigning false writes none to the edges below.
            var line = XlLineStyle.xlLineStyleNone;
            var @this = MyRange;
            if (value)
                line = (XlLineStyle)Conversions.ToInteger(@this.Borders.LineStyle);
            @this.Borders[XlBordersIndex.xlEdgeBottom].LineStyle = line;
            @this.Borders[XlBordersIndex.xlEdgeLeft].LineStyle = line;
        }
    }
    /// <summary>
    /// セルに付いているコメントを取得します。
    /// </summary>
    public エクセルコメント コメント
    {
        get
        {
            // A new エクセルコメント is built on every read, even when Comment returns null for a cell
            // without a comment.
            var result = new エクセルコメント(ar, MyRange.Comment);
            return result;
        }
    }
    /// <summary>
    /// セルを実体で取得します。
    /// </summary>
    [設定項目("元実体")]
    public Microsoft.Office.Interop.Excel.Range 元実体
    {
        // The same Range object is returned, so changes made through it are seen by every member
        // of this セル.
        get { return MyRange; }
    }
}
