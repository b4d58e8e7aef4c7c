/*
 * Wraps a Word interop Selection and exposes cut, paste, delete, formatting, find and replace
 * operations, plus font, text and range properties. Every member acts on the wrapped selection
 * directly, so reads reflect Word's current selection and writes change the document immediately.
 * All the find and replace methods share the selection's single Find object, so text and
 * formatting left on it by one call carry over into the next. That is why the keyword methods
 * clear formatting and set Text before Execute, and why the parameterless 検索する repeats whatever
 * search was last configured.
 */
using Microsoft.Office.Interop.Word;

using System;

namespace Landero.Office.ワード
{
    [種類(DocUrl = @"/office/wordselection.htm")]
    public class ワード選択範囲 : DisposableObject, ILanderoClass
    {
        private readonly Microsoft.Office.Interop.Word.Application selectionApp;
        private Microsoft.Office.Interop.Word.Selection selectionObj;
        private readonly ワード oWord;
        public ワード選択範囲(ワード RdrWord, Microsoft.Office.Interop.Word.Selection MySelect)
        {
            oWord = RdrWord;
            selectionObj = MySelect;
            Use(MySelect);
        }
#region "メソッド"
        [自分から()]
        [動詞("カット", "切り取り")]
        public void カット()
        {
            selectionObj.Cut();
        }
        [自分へ()]
        public void 貼り付け()
        {
            selectionObj.Paste();
        }
        [自分を()]
        public void 消す()
        {
            object missing = System.Reflection.Missing.Value;
            // Both optional arguments are Missing, so Word uses its default unit and count for the
            // delete.
            selectionObj.Delete(ref missing, ref missing);
        }
        [自分で()]
        public void 書式をクリアする()
        {
            selectionObj.ClearFormatting();
        }

        [自分から()]
        public bool 検索する()
        {
            bool argError = false;
            object missing = System.Reflection.Missing.Value;
            // All fifteen Execute arguments are Missing, so the search runs with the Text, options
            // and formatting already stored on the Find object; the result is true when a match is
            // found.
            argError = selectionObj.Find.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            return argError;
        }
        [自分から()]
        public bool 検索する([を()] string キーワード)
        {
            bool argError = false;
             // Formatting criteria left by an earlier search are cleared, so that only the keyword
             // is matched.
             selectionObj.Find.ClearFormatting();
            selectionObj.Find.Text = キーワード;
            object missing = System.Reflection.Missing.Value;
            argError = selectionObj.Find.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            return argError;
        }
        [自分で()]
        public bool 置換する([を()]string キーワード, [へ()] string 置換後)
        {
            bool argError = false;
            Microsoft.Office.Interop.Word.Find oFind;
            oFind = selectionObj.Find;
            oFind.ClearFormatting();
            oFind.Text = キーワード;
            oFind.Replacement.ClearFormatting();
            oFind.Replacement.Text = 置換後;
            object missing = System.Reflection.Missing.Value;
            // The eleventh Execute argument is Replace; wdReplaceOne replaces only the first match
            // found.
            object oReplaceOne = Microsoft.Office.Interop.Word.WdReplace.wdReplaceOne;
            oFind.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref oReplaceOne, ref missing, ref missing, ref missing, ref missing);
            return argError;
        }
        [自分で()]
        public bool すべて置換する([を()]string キーワード, [へ()] string 置換後)
        {
            bool argError = false;
            Microsoft.Office.Interop.Word.Find oFind;
            oFind = selectionObj.Find;
            oFind.ClearFormatting();
            oFind.Text = キーワード;
            oFind.Replacement.ClearFormatting();
            oFind.Replacement.Text = 置換後;
            object missing = System.Reflection.Missing.Value;
            // wdReplaceAll replaces every match in the searched range instead of only the first.
            object oReplaceAll = Microsoft.Office.Interop.Word.WdReplace.wdReplaceAll;
            oFind.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref oReplaceAll, ref missing, ref missing, ref missing, ref missing);
            return argError;
        }
#endregion
#region "プロパティ"
        public string フォント名
        {
            get { return selectionObj.Font.Name; }
            set { selectionObj.Font.Name = value; }
        }
        [設定項目("文字サイズ", "フォントサイズ")]
        public float 文字サイズ
        {
            get { return selectionObj.Font.Size; }
            set { selectionObj.Font.Size = value; }
        }
        public System.Drawing.Color 文字色
        {
            // Word holds the colour as an OLE integer in BGR order, which FromOle converts; for
            // example 0x0000FF reads as red.
            get { return System.Drawing.ColorTranslator.FromOle((int)selectionObj.Font.Color); }
            // ToOle packs the colour back into BGR order before it is cast to WdColor.
            set { selectionObj.Font.Color = (Microsoft.Office.Interop.Word.WdColor)System.Drawing.ColorTranslator.ToOle(value); }
        }
        public bool 太字
        {
            // Any nonzero value, including Word's -1 for true, reads as bold.
            get { return selectionObj.Font.Bold != 0; }
            // true is written as -1, which is Word's value for true.
            set { selectionObj.Font.Bold = value ? -1 : 0; }
        }
        public bool 斜体
        {
            get { return selectionObj.Font.Italic != 0; }
            set { selectionObj.Font.Italic = value ? -1 : 0; }
        }
        public bool 下線
        {
            // Any underline style other than wdUnderlineNone reads as underlined.
            get { return selectionObj.Font.Underline != Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone; }
            set { selectionObj.Font.Underline = (Microsoft.Office.Interop.Word.WdUnderline)(value ? -1 : 0); }
        }
        public string 内容
        {
            get { return selectionObj.Text; }
            set { selectionObj.Text = value; }
        }
        public int 先頭位置
        {
            get { return this.selectionObj.Start; }
            set { this.selectionObj.SetRange(value, 0); }
        }
        public int 長さ
        {
            get 
            { 
                System.Int32 mySelectionEnd;
                System.Int32 mySelectionStart;
                Microsoft.Office.Interop.Word.Selection var;
                object obj;
                var = this.selectionObj;
                // For example, Start 10 and End 25 give a length of 15; checked makes an overflow
                // throw instead of wrapping around.
                mySelectionEnd = var.End; mySelectionStart = var.Start; obj = checked(mySelectionEnd - mySelectionStart);
                return (int)obj;
            }
            set 
            {
                Microsoft.Office.Interop.Word.Selection var;
                var = this.selectionObj;
                // Keeps Start and moves End to Start plus the new length; for example, Start 10
                // with a value of 5 selects positions 10 to 15.
                var.SetRange(var.Start, var.Start + value);
            }
        }
        [設定項目("元実体")]
        public Microsoft.Office.Interop.Word.Selection 元実体
		{
            // Returns the live Selection object that all the other members act on.
            get { return selectionObj; }
        }
#endregion
    }
}
