/*
 * Wraps one Excel interop worksheet so the Landero layer can select, copy, move, protect, print,
 * export, filter and read or write it, and list its shapes and comments. The constructor keeps the
 * owning エクセル wrapper next to the worksheet and its Application. The wrapper supplies the selected
 * sheet after a copy and the selected cells for filtering, and the Application supplies the
 * current selection. Several interop objects obtained here (the sheet, each Shapes collection,
 * every shape, added picture and comment) are passed to Use from DisposableObject. Optional COM
 * parameters are filled with Missing.Value so Excel applies its own defaults.
 */
using System;
using System.Linq;

using p = Microsoft.Office.Interop.Excel;

namespace Landero.Office.エクセル
{
    [種類(DocUrl = "/office/worksheet.htm")]
    public class シート : DisposableObject, ILanderoClass
    {
        p.Application MyApplication;
        p.Worksheet MyWorksheet;
        エクセル MyExcel;

        public シート(エクセル RdrExcel, p.Worksheet MySheet)
        {
            MyExcel = RdrExcel;
            MyWorksheet = MySheet;
            // The Application is read from the sheet itself, so selection queries go to the Excel
            // instance that owns this worksheet.
            MyApplication = MySheet.Application;
            Use(MySheet);
        }

        [自分を]
        public void 選択する()
        {
            MyWorksheet.Activate();
        }

        /// <summary>
        /// Selects only the sheet's UsedRange through a セル wrapper, so when the used range is B2:D5
        /// just that block is selected, not the whole grid.
        /// </summary>
        [自分を]
        public void すべて選択()
        {
            セル セル = new セル(MyExcel, MyWorksheet.UsedRange);
            セル.選択する();
        }

        [自分を]
        public void 削除()
        {
            MyWorksheet.Delete();
        }

        /// <summary>
        /// Places the copy after the sheet that MyExcel.ac resolves from Value, then returns
        /// MyExcel.選択シート, so the result depends on the new copy being the selected sheet once Copy
        /// returns.
        /// </summary>
        [自分を]
        public シート コピー([へ] string Value)
        {
            MyWorksheet.Copy(System.Reflection.Missing.Value, MyExcel.ac(ref Value));
            return MyExcel.選択シート;
        }

        /// <summary>
        /// Passing this worksheet as the After argument puts the copy directly to its right, e.g. a
        /// copy of Sheet1 lands between Sheet1 and Sheet2.
        /// </summary>
        [自分を]
        public シート コピー()
        {
            MyWorksheet.Copy(System.Reflection.Missing.Value, MyWorksheet);
            return MyExcel.選択シート;
        }

        /// <summary>
        /// Strings.Len returns 0 for both null and "", so either input takes the else branch; with
        /// Before and After both Missing, Excel moves the sheet into a new workbook instead of
        /// reordering it within this one.
        /// </summary>
        [自分を]
        public void 移動([へ] string Value)
        {
            if (Microsoft.VisualBasic.Strings.Len(Value) != 0)
            {
                ((p._Worksheet)MyWorksheet).Move(System.Reflection.Missing.Value, MyExcel.ac(ref Value));
            }
            else
            {
                ((p._Worksheet)MyWorksheet).Move(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            }
        }

        /// <summary>
        /// Behaves like 移動(string) given an empty target: both positions are Missing, so Excel
        /// moves the sheet out into a new workbook.
        /// </summary>
        [自分を]
        public void 移動()
        {
            ((p._Worksheet)MyWorksheet).Move(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
        }

        /// <summary>
        /// Sheet is the reference point: this sheet goes into the After slot and lands just right
        /// of Sheet; a null Sheet fails when its MyWorksheet is read.
        /// </summary>
        [自分を()]
        [動詞("移動"), 補語("後へ")]
        public void 後へ移動([助詞("より")] シート Sheet)
        {
            MyWorksheet.Move(System.Reflection.Missing.Value, Sheet.MyWorksheet);
        }

        /// <summary>
        /// Mirror of 後へ移動: Sheet fills the Before slot, so this sheet lands just left of it.
        /// </summary>
        [動詞("移動"), 補語("前へ"), 自分を]
        public void 前へ移動([助詞("より")] シート Sheet)
        {
            MyWorksheet.Move(Sheet.MyWorksheet, System.Reflection.Missing.Value);
        }

        /// <summary>
        /// The cast to _Worksheet exposes Protect with sixteen optional parameters; all of them are
        /// Missing, so the sheet is protected without a password and with Excel's default
        /// protection options.
        /// </summary>
        [自分を]
        public void 保護する()
        {
            ((p._Worksheet)MyWorksheet).Protect(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
        }

        /// <summary>
        /// Only the first Protect argument, the password, is set; every other option keeps Excel's
        /// default, as in the parameterless overload.
        /// </summary>
        [自分を]
        public void 保護する([で()] string パスワード)
        {
            ((p._Worksheet)MyWorksheet).Protect(パスワード, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
        }

        [自分を]
        public void 解除する()
        {
            ((p._Worksheet)MyWorksheet).Unprotect(System.Reflection.Missing.Value);
        }

        /// <summary>
        /// Passes the password that 保護する(string) set; the parameterless overload sends Missing
        /// instead.
        /// </summary>
        [自分を]
        public void 解除する([で()] string パスワード)
        {
            ((p._Worksheet)MyWorksheet).Unprotect(パスワード);
        }

        [自分を]
        public void 計算()
        {
            MyWorksheet.Calculate();
        }

        /// <summary>
        /// All eight PrintOut arguments are Missing, so pages, copies and printer follow Excel's
        /// defaults.
        /// </summary>
        [自分を]
        public void 印刷()
        {
            ((p._Worksheet)MyWorksheet).PrintOut(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
        }

        [自分を]
        public void プレビュー()
        {
            ((p._Worksheet)MyWorksheet).PrintPreview(System.Reflection.Missing.Value);
        }

        /// <summary>
        /// Null or empty file names are rejected before Excel is called, so ExportAsFixedFormat
        /// never receives an empty path; the remaining export options stay at their defaults.
        /// </summary>
        [自分を]
        [動詞("保存"), 補語("PDFで")]
        public void PDFで保存([へ] string ファイル名)
        {
            if (Microsoft.VisualBasic.Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
            MyWorksheet.ExportAsFixedFormat(p.XlFixedFormatType.xlTypePDF, ファイル名, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
        }

        /// <summary>
        /// Same guard as PDFで保存; only the fixed format type differs.
        /// </summary>
        [動詞("保存"), 補語("XPSで"), 自分を]
        public void XPSで保存([へ] string ファイル名)
        {
            if (Microsoft.VisualBasic.Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
            MyWorksheet.ExportAsFixedFormat(p.XlFixedFormatType.xlTypeXPS, ファイル名, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
        }


        /// <summary>
        /// The filter goes on MyExcel.選択セル's range, not on this worksheet object, so cells must be
        /// selected first; 列番号 counts from that range's left edge, e.g. 2 on a selection starting
        /// at column C filters column D, and with Criteria2 Missing only 条件1 applies.
        /// </summary>
        public void フィルタ([を()] int 列番号, [で()] string 条件1)
        {
            MyExcel.選択セル.MyRange.AutoFilter(列番号, 条件1, p.XlAutoFilterOperator.xlAnd, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
        }

        /// <summary>
        /// Value is the picture file path; the picture is embedded (LinkToFile false,
        /// SaveWithDocument true) at the top-left corner (0, 0 points), and -1 for width and height
        /// keeps the image's own size.
        /// </summary>
        [自分へ, 手順名("画像として", "追加")]
        public エクセル図形 画像として追加する([を()] string Value)
        {
            var ShpPicture = GetShapes().AddPicture(Value, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, 0f, 0f, -1f, -1f);
            Use(ShpPicture);
            return new エクセル図形(MyExcel, ShpPicture);
        }

        /// <summary>
        /// Each call reads Shapes again and hands it to Use, so 図形一覧, 画像として追加する and aq each work on
        /// their own collection reference.
        /// </summary>
        p.Shapes GetShapes()
        {
            p.Shapes Shps = MyWorksheet.Shapes;
            Use(Shps);
            return Shps;
        }
        public string 名前
        {
            get
            {
                return MyWorksheet.Name;
            }
            set
            {
                MyWorksheet.Name = (string)value;
            }
        }

        /// <summary>
        /// Turns the 1-based Shapes collection into a 0-based array: Count - 1 + 1 equals Count, so
        /// 3 shapes at indexes 1..3 are stored in Result[0..2], and a sheet with no shapes yields
        /// an empty array.
        /// </summary>
        public string[] 図形一覧
        {
            get
            {
                int Index;
                p.Shapes Shps = GetShapes();
                p.Shape Shp;
                var Result = new string[Shps.Count - 1 + 1];
                {
                    var loopTo = Shps.Count;
                    for (Index = 1; Index <= loopTo; Index++)
                    {
                        Shp = Shps.Item(Index);
                        Result[Index - 1] = Shp.Name;
                        Use(Shp);
                    }
                }
                return Result;
            }
        }

        /// <summary>
        /// Same 1-based to 0-based mapping as 図形一覧, wrapping each Comment in an エクセルコメント that
        /// shares MyExcel.
        /// </summary>
        public エクセルコメント[] コメント一覧
        {
            get
            {
                int Index;
                p.Comments Comms = MyWorksheet.Comments;
                Use(Comms);
                p.Comment Comm;
                var Result = new エクセルコメント[Comms.Count - 1 + 1];
                {
                    var loopTo = Comms.Count;
                    for (Index = 1; Index <= loopTo; Index++)
                    {
                        Comm = Comms.Item(Index);
                        Result[Index - 1] = new エクセルコメント(MyExcel, Comm);
                        Use(Comm);
                    }
                }
                return Result;
            }
        }

        // セルのrangeを頭から走査して、値を配列にして返す（値が入ってないセルは Empty となる）
        public string[][] 一覧
        {
            get
            {
                string[][] Result;
                int Row, Col;
                // Positions are relative to UsedRange, not to A1: if the used range is B3:D4 the
                // result has 2 rows of 3 columns and Result[0][0] holds B3.
                p.Range Rng = MyWorksheet.UsedRange;
                int MaxCols = Rng.Columns.Count;
                int MaxRows = Rng.Rows.Count;
                Result = new string[MaxRows - 1 + 1][];
                {
                    var loopTo = MaxRows;
                    for (Row = 1; Row <= loopTo; Row++)
                    {
                        Result[Row - 1] = new string[MaxCols - 1 + 1];
                        {
                            var loopTo1 = MaxCols;
                            for (Col = 1; Col <= loopTo1; Col++)
                            {
                                object MyCell = Rng[Row, Col];
                                // The indexer returns object; a string is taken as is, and
                                // anything else is treated as a Range whose Text, the formatted
                                // display string such as "1,234", is stored.
                                if (MyCell is string)
                                {
                                    Result[Row - 1][Col - 1] = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(MyCell);
                                }
                                else
                                {
                                    var MyRange = (p.Range)MyCell;
                                    Result[Row - 1][Col - 1] = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(MyRange.Text);
                                }
                            }
                        }
                    }
                }
                Rng = null;
                return Result;
            }

            set
            {
                int i, j;
                string[] rcds;
                // Writing always starts at A1 wherever the used range begins; each row writes only
                // as many cells as its own array holds, so jagged input is accepted, and an empty
                // outer array writes nothing because GetUpperBound(0) is -1.
                var loopRows = value.GetUpperBound(0);
                for (i = 0; i <= loopRows; i++)
                {
                    rcds = value[i];
                    var loopTo = Microsoft.VisualBasic.Information.UBound(rcds, 1);
                    for (j = 0; j <= loopTo; j++)
                        MyWorksheet.Cells[i + 1, j + 1] = rcds[j];
                }
            }
        }

        // セルのrangeを頭から走査して、セルの値だけを配列にして返す
        public string[][] 値一覧
        {
            get
            {
                string[][] Result;
                int Row, Col;
                p.Range Rng = MyWorksheet.UsedRange;
                int MaxCols = Rng.Columns.Count;
                int MaxRows = Rng.Rows.Count;
                Result = new string[MaxRows - 1 + 1][];
                {
                    var loopTo = MaxRows;
                    for (Row = 1; Row <= loopTo; Row++)
                    {
                        Result[Row - 1] = new string[MaxCols - 1 + 1];
                        {
                            var loopTo1 = MaxCols;
                            for (Col = 1; Col <= loopTo1; Col++)
                            {
                                object MyCell = Rng[Row, Col];
                                if (MyCell is string)
                                {
                                    Result[Row - 1][Col - 1] = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(MyCell);
                                }
                                else
                                {
                                    // Unlike 一覧 this reads the cell's Value rather than its Text,
                                    // so a cell displayed as "1,234" is returned as "1234".
                                    var MyRange = (p.Range)MyCell;
                                    Result[Row - 1][Col - 1] = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(MyRange.get_Value(System.Reflection.Missing.Value));
                                }
                            }
                        }
                    }
                }
                Rng = null;
                return Result;
            }

            // Writing delegates to 一覧's setter, so both properties put the same strings into the
            // same cells.
            set
{ 一覧 = value; }}

        public セル 選択
        {
            get
            {
                セル Result;
                // Selection can also be a shape, chart or another non-Range object, and in that
                // case 選択 returns null.
                if (MyApplication.Selection is p.Range)
                {
                    Result = new セル(MyExcel, (p.Range)MyApplication.Selection);
                }
                else
                {
                    Result = null;
                }
                return Result;
            }
        }

        [設定項目("選択範囲", "範囲選択")]
        public string 選択範囲
        {
            get
            {
                // Casts Selection to Range directly, so a non-range selection throws here instead
                // of giving null as 選択 does; the address uses A1 style with absolute markers by
                // default, e.g. "$B$2:$D$5".
                return ((p.Range)MyApplication.Selection).get_Address(System.Reflection.Missing.Value, System.Reflection.Missing.Value, p.XlReferenceStyle.xlA1, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            }
            set
            {
                try
                {
                    // Excel parses value as an address on this sheet, e.g. "B2:D5"; a malformed
                    // one raises the COM error caught below and becomes LanderoException 2008 with
                    // the address appended, while other COM errors pass through unchanged.
                    MyWorksheet.Range[value, System.Reflection.Missing.Value].Select();
                }
                catch (System.Runtime.InteropServices.COMException ex) when (ex.ErrorCode == unchecked((int)0x800A03EC))
                {
                    // 0x800A03EC is Excel's error 1004.
                    throw new LanderoException("セルの範囲指定が正しくありません。\\n" + value, 2008);
                }
            }
        }

        public セル 使用範囲
        {
            get
            {
                // Each read wraps the current UsedRange in a new セル, so the result reflects the
                // used range at the time of the call.
                p.Range MyRange = MyWorksheet.UsedRange;
                var Result = new セル(MyExcel, MyRange);
                return Result;
            }
        }

        public bool オートフィルタ
        {
            get
            {
                return MyWorksheet.AutoFilterMode;
            }
            set
            {
                // Setting false removes the AutoFilter drop-downs from the sheet.
                MyWorksheet.AutoFilterMode = value;
            }
        }

        /// <summary>
        /// Gives callers the raw interop worksheet for members this wrapper does not cover; it is
        /// the same object passed to Use in the constructor.
        /// </summary>
        [設定項目("元実体")]
        public p.Worksheet 元実体
        {
            get
            {
                return MyWorksheet;
            }
        }

        /// <summary>
        /// Looks up a shape by name through a fresh Shapes collection; the ref parameter is only
        /// read, never assigned.
        /// </summary>
        internal p.Shape aq(ref string 名前)
        {
            return GetShapes().Item(名前);
        }

    }
}
