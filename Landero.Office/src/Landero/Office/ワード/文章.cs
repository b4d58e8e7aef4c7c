/*
 * Wraps one Word Document for the script language. It offers save, export, close, print, bookmark,
 * macro and picture actions, along with its path and text. Each COM object it obtains is passed to
 * Use: the document itself, the Bookmarks collection fetched on first use, each Shapes collection
 * and each inserted picture. Macros run through a late-bound call to Application.Run, and Word
 * errors come back as LanderoException.
 */
using Microsoft.Office.Interop.Word;
using Landero.Office.ワード;
using Microsoft.VisualBasic;
using System.Reflection;
using System.Collections.Generic;

namespace Landero.Office.ワード
{
    /// <summary>
    /// ドキュメントに付いています。
    /// </summary>
    [種類(DocUrl = "/office/document.htm")]
    public class 文章 : DisposableObject, ILanderoClass
    {
        private Application mWord;

        public Document MyDoc;

        private readonly ワード mWordApp;

        private Bookmarks mBookmarks;

        public 文章(ワード RdrWord, Document MyDoc)
        {
            mWordApp = RdrWord;
            // The Application is read from the document itself, so プレビュー and Run act on the
            // instance that owns it.
            mWord = MyDoc.Application;
            this.MyDoc = MyDoc;
            this.Use(MyDoc);
        }


        #region イベント処理

        /// <summary>
        /// この文章を上書き保存します。
        /// </summary>
        [自分を()]
        public void 保存()
        {
            MyDoc.Save();
        }

        [自分を()]
        public void 保存([へ()]string ファイル名)
        {
            // Strings.Len returns 0 for both null and an empty string, so both are rejected before
            // SaveAs.
            if (Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }

            MyDoc.SaveAs(ファイル名);
        }

        [自分を()]
        [動詞("保存")]
        [補語("PDFで")]
        public void PDFで保存([へ()] string ファイル名)
        {
            if (Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
                // The file extension is not checked, and the format is fixed by the enum value.
                MyDoc.ExportAsFixedFormat(ファイル名, WdExportFormat.wdExportFormatPDF);          
        }

        [自分を()]
        [動詞("保存")]
        [補語("XPSで")]
        public void XPSで保存([へ()] string ファイル名)
        {
            if (Strings.Len(ファイル名) == 0)
            {
                throw new LanderoException("ファイル名を指定してください。");
            }
            MyDoc.ExportAsFixedFormat(ファイル名, WdExportFormat.wdExportFormatXPS);         
        }

        /// <summary>
        /// Reads the Shapes collection fresh on each call and registers it, so every picture
        /// insertion adds another entry to Use.
        /// </summary>
        private Shapes AddMyShapes()
        {
            Shapes MyShapes = MyDoc.Shapes;
            this.Use(MyShapes);
            return MyShapes;
        }

        /// <summary>
        /// この文章を閉じます。
        /// </summary>
        [自分を()]
        public void 閉じる()
        {
            MyDoc.Close();
        }

        /// <summary>
        /// この文章を、保存せずに閉じます。
        /// </summary>
        [自分を()]
        [動詞("閉じる")]
        [補語("保存せずに")]
        public void 保存せずに閉じる()
        {
            MyDoc.Close(false);
        }

        [自分へ()]
        [動詞("登録")]
        [補語("ブックマークを")]
        public void ブックマークを登録([という()]string Name)
        {
            // The Bookmarks collection is fetched and registered only once. Later calls reuse the
            // cached mBookmarks.
            if (mBookmarks == null)
            {
                mBookmarks = MyDoc.Bookmarks;
                this.Use(mBookmarks);
            }

            mBookmarks.Add(Name);
        }

        /// <summary>
        /// この文章を印刷します。
        /// </summary>
        [自分を()]
        public void 印刷()
        {
            MyDoc.PrintOut();
        }

        /// <summary>
        /// 印刷プレビューモードのオン/オフ
        /// </summary>
        [自分を()]
        public void プレビュー()
        {
            // Reads the current preview state and writes its opposite, so two calls return Word to
            // its starting mode.
            mWord.PrintPreview = !MyDoc.Application.PrintPreview;
        }
        #endregion

        #region スライムメソッド
        [自分に("にある")]
        public object マクロ実行([を()]string マクロ名, [で()] string[] 引数)
        {
            // Application.Run expects the macro name first and its arguments after it, so a call
            // with two arguments passes three values.
            var MyParams = new List<object>();
            MyParams.Add(マクロ名);
            if (引数 != null)
            {
                MyParams.AddRange(引数);
            }
            // The VB Err object is cleared first, so the Number checked afterwards reflects only
            // this call. A nonzero Number becomes a LanderoException with code 2107.
            Information.Err().Clear();
            object Value = Run(MyParams.ToArray());           
            if (Information.Err().Number != 0)
            {
                throw new LanderoException(Information.Err().Description, 2107);
            }
            return Value;
        }
        #endregion
        #region 内部メソッド
        private object Run(object[] Params)
        {
            // nameof(Run) evaluates to "Run", which matches the Word Application method. Calling
            // it through InvokeMember lets an argument array of any length be passed.
            return typeof(Microsoft.Office.Interop.Word.Application).InvokeMember(nameof(Run), BindingFlags.InvokeMethod, null, mWord, Params);
        }
        #endregion
        #region プロパティ処理

        public string ファイル名
        {
            get { return MyDoc.FullName; }
        }

        public string 内容
        {
            get { return MyDoc.Content.Text; }
            set { MyDoc.Content.Text = value; }
        }

        [設定項目("元実体")]
        public Document 元実体
        {
            get { return MyDoc; }
        }
        #endregion
        #region 追加処理
        [自分へ()]
        [手順名("画像として", "追加")]
        public ワード図形 画像として追加する([を()] string Value)
        {
            Shapes MyShapes = AddMyShapes();
            Shape ReturnValue;
            // Passes LinkToFile false, SaveWithDocument true, left 0, top 0 and width and height
            // -1.
            ReturnValue = MyShapes.AddPicture(Value, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue,0,0,-1,-1);
            this.Use(ReturnValue);
            // The new Word shape is registered above and handed to a ワード図形 wrapper that shares
            // this document's ワード owner.
            return new ワード図形(mWordApp, ReturnValue);
        }

        #endregion
    }
}
