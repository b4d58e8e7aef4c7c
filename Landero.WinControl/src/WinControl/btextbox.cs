/*
 * Wraps a Windows Forms TextBoxBase held in baseObject and exposes it to scripts as commands for
 * editing, selecting, searching, inserting, saving and printing, plus properties. 文章テキスト at the
 * end adds only designer attributes on top of テキスト領域. Most members forward straight to baseObject.
 * The insert and search commands read the current SelectionStart and SelectionLength, move them,
 * and then restore or advance them. Positions follow two conventions: 選択 and 移動 take zero-based
 * indexes, while 選択する, 挿入する, 行番号 and 桁 are one-based. Printing shares _Printer, prnText and
 * prnScENum between 印刷P, which snapshots the text and starts the job, and ProcessPagePrint, which
 * is called once per page and resumes from prnScENum.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.IO;

namespace Landero.WinControl
{
    /// <summary>
    /// テキストボックスやリッチテキストボックスの共通部分
    /// </summary>
    [種類]
    [ToolboxItem(false)]
    [メインスレッド]
    public class テキストベース : ClassWarpper<TextBoxBase>
    {
        /// <summary>
        /// Win32 edit-control message that asks a control for the character index of the first
        /// character of a given line.
        /// </summary>
        private const int EM_LINEINDEX = 0xBB;

        /// <summary>
        /// Platform invoke of user32's SendMessage, which sends a window message such as
        /// EM_LINEINDEX to a control handle and returns the control's integer reply.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int 　lParam); // SendMessage関数

        /// <summary>
        /// すべて消す命令
        /// </summary>
        [説明("テキストの内容をすべて削除します")]
        [自分を]
        [動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            this.baseObject.Clear();
        }

        /// <summary>
        /// 元に戻す命令
        /// </summary>
        [説明("テキストの内容を一つ前に戻します")]
        [自分を]
        [動詞("元に戻す")]
        public void 元に戻す()
        {
            this.baseObject.Undo();
        }

        /// <summary>
        /// 戻す命令
        /// </summary>
        [説明("テキストの内容を一つ前に戻します")]
        [自分を]
        public void 戻す()
        {
            this.baseObject.Undo();
        }

        /// <summary>
        /// コピー命令
        /// </summary>
        [説明("選択している文字をクリップボードへコピーします")]
        [自分を]
        public void コピー()
        {
            this.baseObject.Copy();
        }

        /// <summary>
        /// 貼り付け命令
        /// </summary>
        [説明("クリップボードにある内容をテキストへ貼り付けます")]
        [自分へ]
        public void 貼り付け()
        {
            this.baseObject.Paste();
        }

        /// <summary>
        /// 切り取る命令
        /// </summary>
        [説明("選択している文字を切り取り、クリップボードへ移します")]
        [自分を]
        public void 切り取る()
        {
            this.baseObject.Cut();
        }

        /// <summary>
        /// すべて選択命令
        /// </summary>
        [説明("テキストをすべて選択します")]
        [自分を]
        public void すべて選択()
        {
            this.baseObject.SelectAll();
        }

        /// <summary>
        /// 移動命令
        /// </summary>
        [自分を]
        public void 移動()
        {
            // Scrolls the view so the caret is visible without changing the selection, whereas the
            // overload below only sets the caret index.
            this.baseObject.ScrollToCaret();
        }

        /// <summary>
        /// 移動命令
        /// </summary>
        [自分を]
        public void 移動([へ]int start)
        {
            // start is a zero-based character index, unlike the one-based positions taken by 選択する
            // and 挿入する.
            this.baseObject.SelectionStart = start;
        }

        /// <summary>
        /// 選択命令
        /// </summary>
        [説明("テキストの指定した部分を選択します")]
        [自分で]
        public void 選択([から]int 開始位置, [文字]int 文字数)
        {
            // 開始位置 is zero-based here; for example, 選択(0, 3) selects the first three characters.
            this.baseObject.Select(開始位置, 文字数);
        }

        /// <summary>
        /// 選択命令
        /// </summary>
        [動詞("選択")]
        public void 選択する([自分序数詞("文字", "から")]int 開始位置, [文字]int 文字数)
        {
            // Converts the one-based position to the zero-based index that Select expects: 選択する(3,
            // 2) selects the third and fourth characters, indices 2 and 3.
            this.baseObject.Select(開始位置 - 1, 文字数);
        }
        /// <summary>
        /// 入力命令
        /// </summary>
        [説明("テキストへ文字列を入力します")]
        [自分へ][動詞("入力")]
        public void 入力([をと]string 内容)
        {
            // Collapsing the selection first makes the assignment to SelectedText insert at the
            // caret instead of replacing the selected text.
            this.baseObject.SelectionLength = 0;
            this.baseObject.SelectedText = 内容;
        }

        /// <summary>
        /// 追加命令
        /// </summary>
        [説明("テキストへ文字を加える")]
        [自分へ][動詞("加える")]
        public void 加える([を]string 内容)
        {
            baseObject.AppendText(内容);
        }

        /// <summary>
        /// 挿入命令
        /// </summary>
        [説明("テキストへ文字を挿入します")]
        [動詞("挿入")]
        public void 挿入する([自分序数詞("文字","へ")]int 文字位置, [を]string 内容)
        {
            // The caller's selection is saved so it can be put back after the temporary caret move
            // below.
            int start = baseObject.SelectionStart;
            int len = baseObject.SelectionLength;

            // 文字位置 is one-based. Example: in "abcdef" with a selection at index 4 of length 1,
            // 挿入する(3, "XY") inserts at index 2; because 4 ≥ 2, the selection is restored at 6 with
            // length 1, still on the same character.
            baseObject.SelectionStart = 文字位置 - 1;
            baseObject.SelectionLength = 0;

            baseObject.SelectedText = 内容;
            // A selection that starts at or after the insert point keeps its place in the text by
            // moving right by the inserted length. A selection before it keeps its old start
            // index.
            if (start >= 文字位置 - 1)
            {
                baseObject.SelectionStart = start + 内容.Length;
            }
            else {
                baseObject.SelectionStart = start;
            }
            baseObject.SelectionLength = len; 
        }

        /// <summary>
        /// 挿入命令
        /// </summary>
        [説明("テキストへ文字を挿入します(廃止予定)")][動詞("挿入")]
        public void 挿入([へ]int 文字位置, [を]string 内容)
        {
            // Forwards to 挿入する, so this overload also takes a one-based position.
            挿入する(文字位置,内容);
        }


        /// <summary>
        /// 挿入命令
        /// </summary>
        [説明("テキストへ文字を挿入します(廃止予定)")]
        [自分へ][動詞("挿入")]
        public void 挿入([を]string 内容)
        {
            // Despite the insert name, this overload appends at the end, like 加える.
            baseObject.AppendText(内容);
        }

        

        /// <summary>
        /// 先頭へ挿入命令
        /// </summary>
        [説明("テキストへ文字を挿入します")]
        [自分へ][手順名("先頭へ","挿入")]
        public void 先頭へ挿入([を]string 内容)
        {
            this.挿入P(内容);
        }

        /// <summary>
        /// 先頭へ改行して挿入命令
        /// </summary>
        [説明("テキストへ文字を挿入します")]
        [自分へ][手順名("先頭へ","改行して","挿入")]
        public void 先頭へ改行して挿入([を]string 内容)
        {
            // The line break goes after 内容, so the new text becomes its own first line ahead of
            // the old content.
            this.挿入P(内容 + Environment.NewLine);
        }

        /// <summary>
        /// 挿入P命令
        /// </summary>
        private void 挿入P(string inStr)
        {
            int start = baseObject.SelectionStart;
            int len = baseObject.SelectionLength;

            baseObject.SelectionStart = 0;
            baseObject.SelectionLength = 0;

            baseObject.SelectedText = inStr; 
            // The insertion is always at index 0, so all the old text shifts right by inStr.Length
            // and the saved selection start moves by that amount unconditionally.
            baseObject.SelectionStart = start + inStr.Length;
            baseObject.SelectionLength = len; 
        }

        /// <summary>
        /// 改行して挿入命令
        /// </summary>
        [説明("テキストへ文字を挿入します")]
        [自分へ][手順名("改行して","挿入")]
        public void 改行して挿入([を]string 内容)
        {
            // The text is appended before the line break, so the next append starts on a new line.
            baseObject.AppendText(内容);
            baseObject.AppendText(Environment.NewLine);
        }

                /// <summary>
        /// 検索命令
        /// </summary>
        [説明("指定した文字の場所を探して移動します")]
        [自分から][動詞("検索")]
        public void 検索([を]string 内容)
        {
            // The search starts just after the current selection, so repeated calls step through
            // successive matches; string.IndexOf with a string argument compares
            // culture-sensitively.
            int startIndex = baseObject.SelectionStart + baseObject.SelectionLength;
            int				findIndex		=	baseObject.Text.IndexOf(内容, startIndex);						// 現在のカーソル位置より後から、検索文字列を検索する

            if (findIndex != -1)
            {
                baseObject.Select(findIndex, 内容.Length);													// 見つけた場所を選択する
                // Focus goes to the control so the selected match is shown highlighted.
                baseObject.Focus();
            }
            else if (startIndex == baseObject.TextLength)
            {
                // When nothing is found and the search already began at the very end of the text,
                // the caret returns to the start, so the next call searches from the top. A miss
                // from any other position leaves the selection as it was.
                baseObject.Select(0, 0);
            }
        }
        
        #region 保存系
        /// <summary>
        /// 保存画面から保存する命令
        /// </summary>
        [説明("テキストの内容をテキストファイルとして保存します")]
        [自分を][動詞("保存")]
        public void 保存(
            [で][省略]Encoding 文字コード,
            Landero.IreHost host
            )
        {
            // The save dialog is obtained through the host's IStaticPObjectService rather than
            // constructed here.
            保存画面 dlg = host.GetSerivce<IStaticPObjectService>().GetStaticObject<保存画面>();
            try{
                // The text is written only when 表示 returns true; otherwise the method returns
                // without saving.
                if (dlg.表示())
                {
                    brirevo.FileUtils.SaveText(
                        this.baseObject.Text,
                        dlg.ファイル名,
                        文字コード,
                        false);
                }
            }catch(Exception e){
                // Any failure during the save is wrapped in LanderoException, so scripts see a
                // single exception type.
                throw new LanderoException(e);
            }
        }
        /// <summary>
        /// 指定ファイル名で保存する命令
        /// </summary>
        [説明("テキストの内容をテキストファイルとして保存します")]
        [自分を][動詞("保存")]
        public void 保存(
            [へ]string ファイル名,
            [で][省略]Encoding 文字コード,
            Landero.IreHost host
            )
        {
            // The security demand runs before the try block, so a refusal from it reaches the
            // caller as-is rather than being wrapped in LanderoException.
            host.GetSerivce<IPSecurityService>().Demand(ファイル名, FileAccess.Write);
            try
            {
                brirevo.FileUtils.SaveText(
                    this.baseObject.Text,
                    ファイル名,
                    文字コード,
                    false);
            }
            catch (Exception e)
            {
                throw new LanderoException(e);
            }
        }
        #endregion

        #region 印刷系

        /// <summary>
        /// Created on first print and then kept. Printer settings applied by プリンタ or chosen in the
        /// dialog therefore carry over to later print calls on this control.
        /// </summary>
        PrintDocument _Printer;
        /// <summary>
        /// Snapshot of the text taken when printing starts; the page handler reads only this copy.
        /// </summary>
        string prnText;
        /// <summary>
        /// Index of the next character of prnText to print. It persists across PrintPage calls so
        /// that each page resumes where the previous one stopped.
        /// </summary>
        int prnScENum=0;

        /// <summary>
        /// 確認して印刷命令
        /// </summary>
        [自分を]
        [手順名("確認して", "印刷")]
        public void 確認して印刷([へ][省略]プリンタ 印刷先
            )
        {
            if (_Printer == null) _Printer = new PrintDocument();

            // 印刷先 is optional; when given, its settings are applied to the document before the
            // dialog opens, so the dialog starts from them.
            if (印刷先 != null)
                印刷先.ApplySetting(_Printer);

            PrintDialog dlg = new PrintDialog();
            dlg.UseEXDialog = true;
            dlg.Document = _Printer;
            // Cancel ends the command without printing; any other result prints with the settings
            // the dialog left on _Printer.
            if (dlg.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            印刷P();
        }

        /// <summary>
        /// 印刷命令
        /// </summary>
        [動詞("印刷")]
        [自分を]
        public void 印刷([へ][省略]プリンタ 印刷先
            )
        {
            if (_Printer == null) _Printer = new PrintDocument();
            if (印刷先 != null)
                印刷先.ApplySetting(_Printer);

            印刷P();
        }

        /// <summary>
        /// 印刷P命令
        /// </summary>
        private void 印刷P()
        {
                prnText = this.baseObject.Text;
                //プレーンテキストでLFだけの場合も改行と扱うため
                prnText = prnText.Replace("\r\n", Environment.NewLine);
                prnText = prnText.Replace("\n", Environment.NewLine);

                //印刷位置をクリア
                prnScENum = 0;

                // The caption of the owning form, when there is one, becomes the print job's
                // document name.
                Form f = this.baseObject.FindForm();

                if (f != null)
                    _Printer.DocumentName = f.Text;

                //PrintPageイベント・ハンドラを追加
                _Printer.PrintPage -=
                    new PrintPageEventHandler(ProcessPagePrint);
                // _Printer is reused across print calls, so removing the handler before adding it
                // keeps exactly one subscription. Removal with a new delegate matches by target
                // and method.
                _Printer.PrintPage +=
                    new PrintPageEventHandler(ProcessPagePrint);

                //印刷開始
                _Printer.Print();
        }


        /// <summary>
        /// 印刷イベント命令
        /// </summary>
        private void ProcessPagePrint(
            Object sender, PrintPageEventArgs ev)
        {
            // Drawing starts at the top-left corner of the margin area on every page.
            int x = ev.MarginBounds.Left, y = ev.MarginBounds.Top;
            Brush brs = new SolidBrush(this.baseObject.ForeColor);
            Font fnt = this.baseObject.Font;

            // Lines are emitted while another line of the font's height still fits above the
            // bottom margin and characters remain.
            Graphics g = ev.Graphics;

            //テキストの最後まで行ったらループをでる（MarginBoundsを超えてもでる。
            while (ev.MarginBounds.Bottom > y + fnt.Height && prnScENum < prnText.Length)
            {
                // Each pass of the inner loop builds one printed line. It adds characters until it
                // reaches a line break, the end of the text, or the margin width.
                string prn_text = ""; //次に印刷する文字列（置く）

                while (true)
                {

                    if (prnScENum >= prnText.Length)
                    {//印刷終了
                        break;
                    }
                    //文字列を1文字ずつ追加して
                    if (prnText[prnScENum] == '\n')
                    {
                        //改行処理
                        prnScENum++;
                        // The '\n' is consumed but not drawn, ending the current line.
                        break;
                    }
                    prn_text += prnText[prnScENum];

                    // The width is measured again after each added character, so wrapping happens
                    // at a character boundary rather than at a word boundary.
                    float strWidth = g.MeasureString(prn_text, fnt).Width;

                    if (strWidth > ev.MarginBounds.Width)
                    {//印刷の右端のところで次の行にする
                        // The character that overflowed is dropped from this line. Because
                        // prnScENum is not advanced, it becomes the first character of the next
                        // line.
                        prn_text = prn_text.Substring(0, prn_text.Length - 1);
                        break;
                    }
                    prnScENum++;
                }

                //文字列の印刷
                g.DrawString(
                    prn_text,
                    fnt,
                    brs,
                    x,
                    y);
                // Lines advance by the font height measured for this Graphics. When the loop
                // stops, HasMorePages asks for another page while characters remain, and the next
                // call resumes at prnScENum.
                y = y + (int)fnt.GetHeight(g);

            }
            //印刷するデータがあるか確認
            ev.HasMorePages = (prnScENum < prnText.Length);
        }
        #endregion

        /// <summary>
        /// 内容プロパティ
        /// </summary>
        [説明("テキストの内容")]
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string 内容
        {
            get
            {
                return this.baseObject.Text;
            }
            set
            {
                this.baseObject.Text = value;
                this.baseObject.SelectionStart = this.baseObject.SelectionStart;
            }
        }

        /// <summary>
        /// 読み取り専用プロパティ
        /// </summary>
        [説明("テキストを読み取り専用にするかどうか")]
        [Category("Behavior")]
        public bool 読み取り専用
        {
            get
            {
                return this.baseObject.ReadOnly;
            }
            set
            {
                this.baseObject.ReadOnly = value;
            }
        }

        /// <summary>
        /// 文字数プロパティ
        /// </summary>
        /// <value>数値</value>
        [説明("テキストの内容の文字数を表します")]
        [非生成]
        public int 文字数
        {
            get
            {
                return baseObject.TextLength;
            }
        }

        /// <summary>
        /// 文字高さプロパティ
        /// </summary>
        /// <value>数値</value>
        [説明("テキストボックスの推奨される高さを表します")]
        [非生成]
        public int 文字高さ
        {
            get
            {
                return baseObject.PreferredHeight;
            }
        }

        /// <summary>
        /// 変更済みプロパティ
        /// </summary>
        /// <value>論理値</value>
        [説明("テキストを変更したかどうか")]
        [非生成]
        public bool 変更済み
        {
            get
            {
                return baseObject.Modified;
            }
            set
            {
                baseObject.Modified = value;
            }
        }

        /// <summary>
        /// 最大文字数プロパティ
        /// </summary>
        /// <value>数値</value>
        [説明("テキストに入力できる最大文字数")]
        [Category("Behavior")]
        public int 最大文字数
        {
            get
            {
                return baseObject.MaxLength;
            }
            set
            {
                baseObject.MaxLength = value;
            }
        }


        /// <summary>
        /// 文字色プロパティ
        /// </summary>
        /// <value>色</value>
        [説明("テキストの文字の色")]
        [Category("Appearance")]
        public System.Drawing.Color 文字色
        {
            get
            {
                return baseObject.ForeColor;
            }
            set
            {
                baseObject.ForeColor = value;
            }
        }

        /// <summary>
        /// 戻せるプロパティ
        /// </summary>
        /// <value>論理値</value>
        [説明("入力した内容を元に戻せるかどうか")]
        [非生成]
        public bool 戻せる
        {
            get
            {
                return baseObject.CanUndo;
            }
        }

        /// <summary>
        /// 選択内容プロパティ
        /// </summary>
        [説明("テキストの範囲選択した内容")]
        [非生成]
        public string 選択内容
        {
            get
            {
                return baseObject.SelectedText;
            }
            set
            {
                baseObject.SelectedText = value;
            }
        }

        /// <summary>
        /// 選択開始位置プロパティ
        /// </summary>
        [説明("選択範囲の開始文字数")]
        [非生成]
        public int 選択開始位置
        {
            get
            {
                return baseObject.SelectionStart;
            }
            set
            {
                baseObject.SelectionStart = value;
            }
        }


        /// <summary>
        /// 選択長さプロパティ
        /// </summary>
        [説明("選択範囲の文字数")]
        [非生成]
        public int 選択長さ
        {
            get
            {
                return baseObject.SelectionLength;
            }
            set
            {
                baseObject.SelectionLength = value;
            }
        }


        /// <summary>
        /// 選択表示維持プロパティ
        /// </summary>
        /// <value>論理値</value>
        [説明("フォーカスが離れても選択状態を表示し続けるかどうか")]
        [Category("Behavior")]
        public bool 選択表示維持
        {
            get
            {
                // The script-facing flag is the inverse of HideSelection: true keeps the selection
                // highlighted after focus leaves.
                return !baseObject.HideSelection;
            }
            set
            {
                baseObject.HideSelection = !value;
            }
        }

        /// <summary>
        /// 現在選択されている位置の行
        /// </summary>
        /// <value>数値</value>
        [非生成]
        public int 行番号
        {
            get
            {
                // Counted from the line of the first character: Mono numbers its lines from 1, .NET from 0.
                return this.baseObject.GetLineFromCharIndex(this.baseObject.SelectionStart) - this.baseObject.GetLineFromCharIndex(0) + 1;
            }
            set
            {
                // Takes a one-based line number, skips value - 1 occurrences of
                // Environment.NewLine, and puts the caret at the start of the line reached. For
                // example, value 3 on "a\r\nb\r\nc" skips two breaks and lands at index 6. A value
                // of 1 or less leaves the caret at 0, and a value past the last line stops at the
                // last line's start.
                string prn_text = this.baseObject.Text;
                int pos = 0;
                for (int i = 1; i < value; i++)
                {
                    int ii = prn_text.IndexOf(Environment.NewLine, pos);
                    if (ii == -1) break;
                    pos = ii + Environment.NewLine.Length;
                }
                this.baseObject.Select(pos, 0);
            }
        }

        /// <summary>
        /// 現在選択されている位置の桁
        /// </summary>
        /// <value>数値</value>
        [非生成]
        public int 桁
        {
            get
            {
                // Subtracting the index of the first character on the caret's line from the caret
                // gives a one-based column; for example, a caret at 12 on a line starting at 10
                // gives column 3.
                int lineCharIndex = this.baseObject.GetFirstCharIndexOfCurrentLine();
                return this.baseObject.SelectionStart - lineCharIndex + 1;
            }
            set
            {
                int lineCharIndex = this.baseObject.GetFirstCharIndexOfCurrentLine();
                // Relative to the line the caret is on now: if that line starts at index 10, 桁 = 3
                // puts the caret at 12.
                this.baseObject.SelectionStart = lineCharIndex + value - 1;
            }
        }

        /// <summary>
        /// 現在の行プロパティ
        /// </summary>
        /// <value>文字列</value>
        [非生成]
        public string 行内容
        {
            get
            {
                // 行番号 is one-based while 行取得 takes the control's zero-based line index, hence the
                // subtraction.
                return this.行取得(this.行番号 - 1);
            }
        }


        /// <summary>
        /// 行数
        /// </summary>
        /// <value>数値</value>
        [非生成]
        public int 行数
        {
            get
            {
                // Counts lines from the first character to the position just past the last one, so
                // empty text still reports 1 line.
                return baseObject.GetLineFromCharIndex(baseObject.TextLength) - baseObject.GetLineFromCharIndex(0) + 1;
            }
        }

        /// <summary>
        /// タブ文字受付プロパティ
        /// </summary>
        /// <value>論理値</value>
        [説明("タブキーでタブ文字を入力できるかどうか")]
        [Category("Behavior")]
        public bool タブ文字受付
        {
            get
            {
                return baseObject.AcceptsTab;
            }
            set
            {
                baseObject.AcceptsTab = value;
            }
        }

        /// <summary>
        /// Returns the text of the zero-based line 行番号 without its trailing line break.
        /// </summary>
        private string 行取得(int 行番号)
        {
            int stP = baseObject.GetFirstCharIndexFromLine(行番号);
            // When the next line does not exist, GetFirstCharIndexFromLine returns -1, so the line
            // runs to the end of the text; otherwise it ends before the next line, without its line break.
            int enP = baseObject.GetFirstCharIndexFromLine(行番号 + 1);
            if (enP == -1)
            {
                enP = baseObject.TextLength;
            }
            else
            {
                string text = baseObject.Text;
                if (enP > stP && text[enP - 1] == '\n') enP--;
                if (enP > stP && text[enP - 1] == '\r') enP--;
            }
            return baseObject.Text.Substring(stP, enP - stP);
        }
    }
    /// <summary>
    /// 文章テキスト部品
    /// </summary>
    [種類(typeof(テキストベース), DocUrl = "/wincontrol/btextbox.htm")]
    [非表示]
    [説明("複数行の文章を入力することができる部品です。\r\n\tメモ帳と同等の機能を持っています。")]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Drawing.ToolboxBitmap(typeof(TextBox))]
    [DefaultEvent("内容が変化した")]
    public class 文章テキスト : テキスト領域
    {
    }
}
