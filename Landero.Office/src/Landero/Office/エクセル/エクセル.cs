using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace Landero.Office.エクセル
{
    /// <summary>
    /// Static entry point for Excel: 起動 starts Excel, リンク attaches to the running one; the
    /// other members need one of them to have run first.
    /// </summary>
    [種類(DocUrl = "/office/excel.htm")]
    public class エクセル : DisposableObject, ILanderoStaticClass, IObjectContainer
    {
        public const int ERRORBASE = 2000;
        Excel.Application xlApp;

        WorkbookCollection Books;

        public エクセル() { }

        [自分を()]
        public void 起動()
        {
            xlApp = new Excel.Application();
            this.Use(xlApp);
            Books = new WorkbookCollection(this, xlApp.Workbooks);
            this.Use(Books);
        }

        [自分を()]
        public void リンク()
        {
            // Attaches to an already running Excel; this never starts a new instance.
            xlApp = (Excel.Application)((object)Interaction.GetObject(null, "Excel.Application"));
            this.Use(xlApp);
            Books = new WorkbookCollection(this, xlApp.Workbooks);
            Books.Refresh();
            this.Use(Books);
        }

        [自分を()]
        public void 表示()
        {
            App.Visible = true;
        }

        [自分を()]
        public void 非表示()
        {
            App.Visible = false;
        }

        [動詞("追加", "作成")]
        [補語("ブックを")]
        [自分へ()]
        public ブック ブックを追加()
        {
            var book = new ブック(this, App.Workbooks.Add());
            // Kept in the collection so the container lookup finds it and it is disposed on exit.
            Books.Add(book);
            return book;
        }

        [自分で()]
        public ブック 開く([を()] string ファイル名)
        {
            var book = new ブック(this, App.Workbooks.Open(ファイル名));
            Books.Add(book);
            return book;
        }

        [自分を()]
        public void 終了()
        {
            App.Quit();
            Books.Clear();
            Books.Dispose();
            this.Dispose();
            xlApp = null;
        }

        public ブック 現在ブック
        {
            get { return new ブック(this, App.ActiveWorkbook); }
        }

        [設定項目(new string[] { "選択シート", "現在シート" })]
        public シート 選択シート
        {
            get { return new シート(this, (Excel.Worksheet)App.ActiveSheet); }
        }

        [設定項目(new string[] { "選択セル", "現在セル" })]
        public セル 選択セル
        {
            get { return new セル(this, (Excel.Range)App.Selection); }
        }

        [設定項目("元実体")]
        public Excel.Application 元実体
        {
            get { return xlApp; }
        }

        object[] IObjectCollection.子部品一覧
        {
            get { return Books == null ? null : Books.ToArray(); }
        }

        bool IObjectCollection.TryGeyValue(string Key, out ILanderoClass Value)
        {
            // The key is the workbook's full path, compared case-sensitively.
            Value = Books == null ? null : Books.Find(book => book.ファイル名 == Key);
            return Value != null;
        }

        string IObjectContainer.Name
        {
            get { return ""; }
        }

        Excel.Application App
        {
            get
            {
                if (xlApp == null)
                {
                    throw new LanderoException("エクセルを起動またはリンクしていません。", ERRORBASE + 2);
                }
                return xlApp;
            }
        }

        /// <summary>
        /// A sheet of the active workbook by name, or by position when the text is a number.
        /// </summary>
        internal object ac(ref string シート名)
        {
            Excel.Sheets sheets = App.ActiveWorkbook.Sheets;
            if (Versioned.IsNumeric(シート名))
            {
                return sheets[Conversions.ToShort(シート名)];
            }
            return sheets[シート名];
        }

        /// <summary>
        /// The borders of a range in the order 罫線の形 uses: 0 top, 1 right, 2 bottom, 3 left,
        /// 4 the inside horizontal lines and 5 the inside vertical ones; a range of one row has no
        /// inside horizontal lines and one of one column no inside vertical ones (null there).
        /// </summary>
        internal Excel.Border[] ad(ref Excel.Range セル範囲)
        {
            Excel.Borders borders = セル範囲.Borders;
            var result = new List<Excel.Border>
            {
                borders[Excel.XlBordersIndex.xlEdgeTop],
                borders[Excel.XlBordersIndex.xlEdgeRight],
                borders[Excel.XlBordersIndex.xlEdgeBottom],
                borders[Excel.XlBordersIndex.xlEdgeLeft],
                セル範囲.Rows.Count > 1 ? borders[Excel.XlBordersIndex.xlInsideHorizontal] : null,
                セル範囲.Columns.Count > 1 ? borders[Excel.XlBordersIndex.xlInsideVertical] : null
            };
            return result.ToArray();
        }
    }
}
