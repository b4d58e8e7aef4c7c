using Microsoft.Office.Core;
using Microsoft.VisualBasic;
using Word = Microsoft.Office.Interop.Word;

namespace Landero.Office.ワード
{
    /// <summary>
    /// Static entry point for Word: 起動 starts Word, リンク attaches to the running one; the other
    /// members need one of them to have run first.
    /// </summary>
    [種類(DocUrl = "/office/word.htm")]
    public class ワード : DisposableObject, ILanderoStaticClass, IObjectContainer
    {
        public const int ERRORBASE = 2100;
        Word.Application wdApp;

        DocumentCollection Documents;

        public ワード() { }

        [自分を()]
        public void 起動()
        {
            wdApp = new Word.Application();
            this.Use(wdApp);
            Documents = new DocumentCollection(this, wdApp.Documents);
        }

        [自分を()]
        public void リンク()
        {
            // Attaches to an already running Word; this never starts a new instance.
            wdApp = (Word.Application)((object)Interaction.GetObject(null, "Word.Application"));
            this.Use(wdApp);
            Documents = new DocumentCollection(this, wdApp.Documents);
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
        [補語("文章を")]
        [自分へ()]
        public 文章 文章を追加()
        {
            var document = new 文章(this, App.Documents.Add());
            // Kept in the collection so the container lookup finds it and it is disposed on exit.
            Documents.Add(document);
            return document;
        }

        [自分で()]
        public 文章 開く([を()] string ファイル名)
        {
            var document = new 文章(this, App.Documents.Open(ファイル名));
            Documents.Add(document);
            return document;
        }

        [自分を()]
        public void 終了()
        {
            App.Quit();
            foreach (var document in Documents)
            {
                document.Dispose();
            }
            Documents.Clear();
            this.Dispose();
            wdApp = null;
        }

        public 文章 現在文章
        {
            get { return new 文章(this, App.ActiveDocument); }
        }

        public ワード選択範囲 選択範囲
        {
            get { return new ワード選択範囲(this, App.Selection); }
        }

        [設定項目("元実体")]
        public Word.Application 元実体
        {
            get { return wdApp; }
        }

        object[] IObjectCollection.子部品一覧
        {
            get { return Documents == null ? null : Documents.ToArray(); }
        }

        bool IObjectCollection.TryGeyValue(string Key, out ILanderoClass Value)
        {
            // The key is the document's full path, compared case-sensitively.
            Value = Documents == null ? null : Documents.Find(document => document.ファイル名 == Key);
            return Value != null;
        }

        string IObjectContainer.Name
        {
            get { return ""; }
        }

        Word.Application App
        {
            get
            {
                if (wdApp == null)
                {
                    throw new LanderoException("ワードを起動またはリンクしていません。", ERRORBASE + 2);
                }
                return wdApp;
            }
        }
    }
}
