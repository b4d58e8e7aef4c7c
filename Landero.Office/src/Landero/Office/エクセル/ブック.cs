/*
 * Wraps an Excel interop workbook so that script-facing members can select, add and list sheets,
 * save, export, print and close the book, and run macros. The constructor captures the workbook,
 * the Application that owns it and the エクセル object. The Application handle is used to toggle
 * alerts and to invoke macros. The エクセル object is passed into every シート wrapper built here, and
 * added worksheets and sheet wrappers are registered through the inherited Use method. Empty file
 * names, unknown sheet names and macro errors are reported as LanderoException.
 */
using System;
using Microsoft.VisualBasic;
using System.Collections.Generic;
using System.Reflection;

namespace Landero.Office.エクセル
{
    [種類(DocUrl = "/office/workbook.htm")]
    public class ブック : DisposableObject, ILanderoClass
    {
        /// <summary>
        /// Taken from the workbook in the constructor; it controls DisplayAlerts during SaveAs and
        /// is the target of the late-bound Run call.
        /// </summary>
        private global::Microsoft.Office.Interop.Excel.Application aj;
        public global::Microsoft.Office.Interop.Excel.Workbook MyBook;
        /// <summary>
        /// Handed to each シート this class creates, so the sheets share the same エクセル object as the
        /// book.
        /// </summary>
        private readonly エクセル ak;


        public ブック(エクセル RdrExcel, global::Microsoft.Office.Interop.Excel.Workbook MyBook)
        {
            aj = MyBook.Application;
            this.MyBook = MyBook;
            this.ak = RdrExcel;
        }

        [自分で]
        public void 選択([を] string SheetName)
        {
            ((global::Microsoft.Office.Interop.Excel.Worksheet)MyBook.Sheets[SheetName]).Activate();
        }

        [動詞("追加", "作成")]
        [自分へ, 補語("シートを")]
        public シート 追加()
        {
            // Worksheets.Add inserts a new worksheet; activating it afterwards makes it the sheet
            // that 選択シート and ワークシート report.
            var oSheet = (global::Microsoft.Office.Interop.Excel.Worksheet)MyBook.Worksheets.Add();
            Use(oSheet);
            oSheet.Activate();
            return new シート(ak, oSheet);

        }
        [自分を]
        public void 保存()
        {
            MyBook.Save();
        }
        [自分を]
        public void 上書き保存()
        {
            // DisplayAlerts is saved, switched off for the argument-less SaveAs so Excel shows no
            // confirmation dialog, then put back to its earlier value.
            bool DispAlrt = aj.DisplayAlerts;
            aj.DisplayAlerts = false;
            MyBook.SaveAs();
            aj.DisplayAlerts = DispAlrt;
        }

        [自分を]
        public void 保存([へ] string ファイル名)
        {
            // Strings.Len returns 0 for both null and an empty string, so either one is rejected
            // before Excel is called.
            if (Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
            MyBook.SaveAs(ファイル名);
        }
        [動詞("保存")]
        [自分を, 補語("PDFで")]
        public void PDFで保存([へ] string ファイル名)
        {
            if (Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
            // Exports the whole workbook as one PDF file at the given path.
            MyBook.ExportAsFixedFormat(global::Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF, ファイル名);
        }
        [動詞("保存")]
        [自分を, 補語("XPSで")]
        public void XPSで保存([へ] string ファイル名)
        {
            if (Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
            MyBook.ExportAsFixedFormat(global::Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypeXPS, ファイル名);
        }
        [自分を]
        public void 閉じる()
        {
            MyBook.Close();
        }
        [動詞("閉じる"), 補語("保存せずに"), 自分を]
        public void 保存せずに閉じる()
        {
            // Closes with SaveChanges false, so unsaved edits are dropped without a prompt.
            MyBook.Close(SaveChanges: false);
        }
        [自分を]
        public void 印刷()
        {
            MyBook.PrintOut();
        }
        [自分を]
        public void プレビュー()
        {
            MyBook.Sheets.PrintPreview();
        }

        [自分("にある")]
        public object マクロ実行([を] string MacroName, [で, 省略] string[] Paramater)
        {
            // Application.Run expects the macro name first and then its arguments, so for example
            // "Mac" with ["a","b"] becomes ["Mac","a","b"]; a null parameter array sends only the
            // name.
            var arr = new List<object>();
            arr.Add(MacroName);
            if (Paramater != null)
                arr.AddRange(Paramater);

            // Clearing Err first stops an error number left over from an earlier call from being
            // reported as this macro's failure.
            Information.Err().Clear();
            var result = Run(arr.ToArray());
            // Reads the VB runtime Err state after the call and rethrows it with code 2007, so a
            // macro failure recorded there reaches the script as a LanderoException.
            if (Information.Err().Number != 0)
            {
                throw new LanderoException(Information.Err().Description, 2007);
            }
            return result;
        }
        private object Run(object[] args)
        {
            // Run is invoked late-bound with the array spread as positional arguments, so any
            // number of macro parameters can be passed.
            return typeof(global::Microsoft.Office.Interop.Excel.Application).InvokeMember("Run", BindingFlags.InvokeMethod, null, aj, args);
        }

        public string ファイル名
        {
            get
            {
                return MyBook.FullName;
            }
        }
        public string ワークシート
        {
            get
            {
                return ((global::Microsoft.Office.Interop.Excel.Worksheet)(MyBook.ActiveSheet)).Name;
            }
            set
            {
                var sheets = MyBook.Sheets;
                global::Microsoft.Office.Interop.Excel.Worksheet os;
                try
                {
                    // An unknown sheet name makes the Sheets indexer throw; it is wrapped so the
                    // script sees a LanderoException.
                    os = (global::Microsoft.Office.Interop.Excel.Worksheet)sheets[value];
                }
                catch (Exception ex)
                {
                    throw new LanderoException(ex);
                }
                os.Activate();
            }
        }
        public string[] ワークシート一覧
        {
            get
            {
                string[] name;
                {
                    var sheets = MyBook.Sheets;
                    // Count - 1 + 1 is just Count. The array is zero-based while Sheets is
                    // one-based, hence name[i - 1]; with 3 sheets, Sheets[1..3] fill name[0..2].
                    name = new string[sheets.Count - 1 + 1];
                    {
                        global::Microsoft.Office.Interop.Excel.Worksheet os;
                        var loopTo = sheets.Count;
                        for (int i = 1; i <= loopTo; i++)
                        {
                            os = (global::Microsoft.Office.Interop.Excel.Worksheet)sheets[i];
                            name[i - 1] = os.Name;
                        }
                    }
                }
                return name;
            }
        }

        public int ワークシート数
        {
            get
            {
                return MyBook.Sheets.Count;
            }
        }
        [設定項目(new string[] { "選択シート", "現在シート" })]
        public シート 選択シート
        {
            get
            {
                var v = (global::Microsoft.Office.Interop.Excel.Worksheet)MyBook.ActiveSheet;
                // ActiveSheet can be null, for example when no sheet is active; in that case null
                // is returned and no wrapper is created.
                if (v is null)
                {
                    return null;
                }

                var t = new シート(ak, v);
                this.Use(t);

                return t;
            }
        }
        [設定項目("末尾シート")]
        public シート 末尾シート
        {
            get
            {
                // Worksheets is one-based, so indexing it by its Count gives the last worksheet;
                // with 4 worksheets this is Worksheets[4].
                var v = (global::Microsoft.Office.Interop.Excel.Worksheet)MyBook.Worksheets[MyBook.Worksheets.Count];
                if (v is null)
                {
                    return null;
                }

                var t = new シート(ak, v);
                this.Use(t);

                return t;
            }
        }
        [設定項目("先頭シート")]
        public シート 先頭シート
        {
            get
            {
                // Index 1 is the first worksheet, because interop collections start at 1.
                var v = (global::Microsoft.Office.Interop.Excel.Worksheet)MyBook.Worksheets[1];
                if (v is null)
                {
                    return null;
                }

                var t = new シート(ak, v);
                this.Use(t);

                return t;
            }
        }


        #region デバッグ用
        [設定項目("元実体")]
        public Microsoft.Office.Interop.Excel.Workbook 元実体
        {
            // Returns the same interop workbook as the MyBook field, giving scripts direct access
            // to it.
            get => MyBook;
        }

        #endregion

    }
}
