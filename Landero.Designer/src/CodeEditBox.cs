/*
 * Code-editing rich text box that adds its own snapshot undo/redo, caret-position history,
 * line-aware copy and cut, auto-indent on Enter, block indent and outdent with Tab, comment
 * toggling, word jumps at Japanese and ASCII delimiters, and search highlighting. Each text change
 * reaches UndoRedoManager.WriteDone, which stores a full RTF snapshot. OnTextChanged is ignored
 * while painting is suspended, so a multi-step edit such as SetIndent raises it once at the end
 * and produces one undo step. BeginUpdate and EndUpdate save and restore the selection, scroll
 * position and Modified flag around formatting work, and the undo snapshots use them when
 * rewriting the RTF. Mouse clicks and Alt+arrow keys drive CursorHistoryManager.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Landero.Designer
{
	/// <summary>
	/// コードの編集機能を拡張したRichTextBoxです。
	/// </summary>
	public class CodeEditBox : brirevo.Controls.RichTextBoxEx
	{
		public CodeEditBox()
		{
			this.DetectUrls = false;
			this.AcceptsTab = true;
			// The undo manager is created here and its StatusChanged is forwarded through
			// OnUndoRedo as UndoRedoStatusChanged.
			undoStack = new UndoRedoManager(this);
			undoStack.StatusChanged += OnUndoRedo;
			cursorManager = new CursorHistoryManager(this);
		}

		/// <summary>コメント区切り文字列の配列です</summary>
		static string[] commentLineMarks = new string[] { "ーー", "//", "／／", "’", "'" };

		/// <summary>文の区切り文字の配列です</summary>
		static char[] tagChars = new char[] {
			'\t', 
			'\n', 
			' ', 
			'\u3000', 
			'、', 
			'，', 
			',', 
			'"', 
			'”', 
			'(', 
			'（', 
			'）', 
			')', 
			'[', 
			'［', 
			']', 
			'］', 
			'{', 
			'｛', 
			'}', 
			'｝', 
			'「', 
			'」', 
			'【', 
			'】', 
			'<', 
			'＜', 
			'>', 
			'＞', 
			':', 
			'：', 
			'=', 
			'＝', 
			'+', 
			'＋', 
			'-', 
			'－', 
			'/', 
			'／', 
			'*', 
			'＊',
			'×', 
			'を', 
			'へ', 
			'の', 
			'で', 
			'が'
		};

		/// <summary>自動区切り文字列の配列です</summary>
		static string[] tagStrings = new string[] { 
			"として", 
			"という", 
			"から", 
			"まで", 
			"は、", 
			"もし",
			"なら",
			"して",
			"って",
			"て",
			"だけ",
			"へ",
			"に",
			"から",
			"とする"
		};

		/// <summary>スペルチェック機能です</summary>
		ITypingAssistant spellChecker;

		/// <summary>
		/// Hidden from the property grid and from designer serialization, so it can only be set in
		/// code.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>スペルチェック機能を設定します。</summary>
		public ITypingAssistant TypeAssistant
		{
			get { return spellChecker; }
			set { spellChecker = value; }
		}

		/// <summary>DetectUrlsを取得、設定します。</summary>
		[DefaultValue(false)]
		public bool DetectUrls
		{
			get { return base.DetectUrls; }
			set { base.DetectUrls = value; }
		}

		#region 元に戻す・やり直す

		/// <summary>より前の状態に戻すための情報を持つクラスです。</summary>
		private class TextStatus
		{
			internal brirevo.Controls.TextBoxRange selectionRange;
			internal Point scrollPosition;
			internal bool wasModified;
		}

		UndoRedoManager undoStack;

		/// <summary>戻す、が可能かどうかを取得します。</summary>
		public bool CanUndo
		{
			get { return undoStack.CanUndo; }
		}

		/// <summary>やり直す、が可能かどうかを取得します。</summary>
		public bool CanRedo
		{
			get { return undoStack.CanRedo; }
		}

		/// <summary>より前の状態に戻すバッファの容量を取得、設定します。</summary>
		[Category("Behavior")]
		[DefaultValue(50)]
		public int MaxUndoBuffer
		{
			get { return undoStack.MaxBuffer; }
			set { undoStack.MaxBuffer = value; }
		}

		/// <summary>より前の状態に戻すバッファを消去します。</summary>
		new public void ClearUndo()
		{
			// Clears the custom stack and the base control's native undo; Clear then calls
			// WriteDone, so the current text becomes a fresh baseline with nothing to undo.
			undoStack.Clear();
			base.ClearUndo();
		}

		/// <summary>直前の操作(編集内容またはやり直す操作)を取り消します。</summary>
		public void Undo()
		{
			// Modified is set only when a snapshot was actually restored.
			if (undoStack.Undo())
			{
				this.Modified = true;
			}
		}

		/// <summary>直前の操作(戻す操作)を取り消します。</summary>
		public void Redo()
		{
			if (undoStack.Redo())
			{
				this.Modified = true;
			}
		}

		/// <summary>現在の状態をより前の状態に戻すバッファに追加します。</summary>
		public void AddBuffer()
		{
			// Records the current text as an undo step; it has no effect while the manager is
			// restoring a snapshot.
			undoStack.WriteDone();
		}

		#endregion

		#region コードの編集

		/// <summary>元に戻す・やり直すの状態が変化したときに呼び出されます。</summary>
		void OnUndoRedo(object sender, EventArgs e)
		{
			if (UndoRedoStatusChanged != null)
			{
				UndoRedoStatusChanged(sender, e);
			}
		}
		/// <summary>元に戻す・やり直すの状態が変化したときに発生するイベントです。</summary>
		public event EventHandler UndoRedoStatusChanged;

		/// <summary>プロパティの情報</summary>
		TextStatus status;

		bool isUpdating;

		/// <summary>
		/// コードが変更されたときに反映します。
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			// While painting is suspended, change handlers are not raised and no snapshot is
			// taken, so callers that edit in that state must call OnTextChanged themselves after
			// ResumePaint.
			if (this.isSuspendPaint) return;
			base.OnTextChanged(e);

			this.undoStack.WriteDone();
		}
		public const int WM_PAINT = 0x000F; // 15: WinUser.h (c:/program files/Microsoft sdk/include)

		/// <summary>テキストを取得、または設定します。</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				// On a live handle outside design mode a non-empty value is set after clearing the
				// box; null, empty text, design mode or a missing handle go straight to the base
				// setter.
				if (!string.IsNullOrEmpty(value) && !DesignMode && IsHandleCreated)
				{
					base.Clear();
					base.Text = value;
				}
				else
				{
					base.Text = value;
				}
			}
		}

		/// <summary>選択文字列を取得、または設定します。</summary>
		public override string SelectedText
		{
			get { return base.SelectedText; }
			set
			{
				// Carriage returns are stripped, so "\r\n" from the clipboard or from
				// Environment.NewLine becomes a single '\n' break.
				value = value.Replace("\r", "");
				base.SelectedText = value;
			}
		}

		public void Copy()
		{
			if (this.SelectionLength == 0 && this.TextLength != 0)
			{
				var line = this.LineNumber;
				var t = GetLine(line - 1);
				if (line < LineCount)
				{
					t += "\r\n";
				}
				Clipboard.Clear();
				if (t.Length > 0)
				{
					Clipboard.SetText(t);
				}
			}
			else
			{
				base.Copy();
			}
		}

		public void Cut()
		{
			// With no selection the whole caret line plus one character for its break is selected
			// and cut; start is computed as index - 1 and then +1 is added back, so the selection
			// begins at the line's first character.
			if (this.SelectionLength == 0)
			{
				if (this.TextLength == 0)
				{
					return;
				}
				int length = this.GetLineLength(GetLineFromCharIndex(this.SelectionStart));
				int start = this.GetFirstCharIndexOfCurrentLine() - 1;
				this.Select(start + 1, length + 1);
			}
			base.Cut();
		}

		public void Paste()
		{
			// Only text content is pasted; resetting SelectionColor first makes the inserted text
			// take the default fore color instead of the color at the caret.
			if (Clipboard.ContainsText())
			{
				this.SelectionColor = this.ForeColor;
				this.SelectedText = Clipboard.GetText();
			}
		}

		/// <summary>現在の位置にリンクを挿入します。</summary>
		public void InsertLink(string text)
		{
			InsertLink(text, this.SelectionStart);
		}

		/// <summary>指定した位置にリンクを挿入します。</summary>
		public void InsertLink(string text, int position)
		{
			// position may equal TextLength, which appends the link at the end.
			if (position < 0 || position > this.TextLength)
			{
				throw new ArgumentOutOfRangeException("position");
			}
			this.SelectionStart = position;
			this.SelectedText = text;
			// The inserted text is selected, marked as a link, and then the caret is placed just
			// after it with nothing selected.
			this.Select(position, text.Length);
			this.SetSelectionLink(true);
			this.Select(position + text.Length, 0);
		}

		/// <summary>現在の位置にリンク先を持つリンクを挿入します。</summary>
		public void InsertLink(string text, string hyperlink)
		{
			InsertLink(text, hyperlink, this.SelectionStart);
		}

		/// <summary>指定した位置にリンク先を持つリンクを挿入します。</summary>
		public void InsertLink(string text, string hyperlink, int position)
		{
			if (position < 0 || position > this.TextLength)
			{
				throw new ArgumentOutOfRangeException("position");
			}
			this.SelectionStart = position;
			// The RTF group holds the visible text followed by "#" and the target as hidden text,
			// so the link spans text, '#' and target; with text "abc" and hyperlink "x" five
			// characters are selected.
			this.SelectedRtf = "{\\rtf1\\ansi\\fcharset128 " + text + "\\v #" + hyperlink + "\\v0}";
			this.Select(position, text.Length + hyperlink.Length + 1);
			this.SetSelectionLink(true);
			this.Select(position + text.Length + hyperlink.Length + 1, 0);
		}

		#region キーの処理

		/// <summary>マウスをクリックしたときを処理します。</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The assistant popup closes on any click. AddHistory runs before the base handler
			// moves the caret, so it records the position being left; the extra mouse buttons step
			// back and forward through that history.
			if (spellChecker != null && spellChecker.Visible)
			{
				spellChecker.Hide();
			}
			cursorManager.AddHistory();
			switch (e.Button)
			{
				case MouseButtons.XButton1:
					cursorManager.GoBackPosition();
					break;

				case MouseButtons.XButton2:
					cursorManager.GoForwardPosition();
					break;
			}
			base.OnMouseDown(e);
		}

		/// <summary>コマンドキーを押したときに処理します。</summary>
		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
		{
			// While the assistant is visible it gets the first chance at each key, and a key it
			// consumes goes no further.
			if (spellChecker != null && spellChecker.Visible)
			{
				if (spellChecker.DoProcessCmdKey(ref m, keyData))
				{
					return true;
				}
			}

			switch (keyData)
			{

				// Undo
				case Keys.Control | Keys.Z:
					this.Undo();
					return true;

				// Redo
				case Keys.Control | Keys.Y:
					this.Redo();
					return true;

				case Keys.Control | Keys.X:
					this.Cut();
					return true;

				case Keys.Control | Keys.C:
					this.Copy();
					return true;

				case Keys.Control | Keys.V:
					this.Paste();
					return true;

				case Keys.Control | Keys.Left:
					this.SelectTagBackward(false, true);
					return true;
				case Keys.Control | Keys.Shift | Keys.Left:
					this.SelectTagBackward(true, true);
					return true;
				case Keys.Control | Keys.Right:
					this.SelectTagForward(false, true);
					return true;
				case Keys.Control | Keys.Shift | Keys.Right:
					this.SelectTagForward(true, true);
					return true;

				case Keys.Alt | Keys.Left:
					this.cursorManager.GoBackPosition();
					return true;
				case Keys.Alt | Keys.Right:
					this.cursorManager.GoForwardPosition();
					return true;

				case Keys.Control | Keys.Space:
					if (spellChecker != null)
					{
						spellChecker.Show();
					}
					return true;

				// Auto-indent: the leading spaces, ideographic spaces and tabs before the caret on
				// its line are repeated after the new break. With "\t\tfoo" before the caret,
				// "\n\t\t" is inserted. An empty box or a caret at column 0 falls through to the
				// base handling.
				case Keys.Return:
					if (this.TextLength != 0)
					{
						// Sets the insertion format to black regular, so the new line does not
						// take on the color or style of the text around it.
						ResetColor();
						int position = this.SelectionStart;
						int lineStart = GetLineFromCharIndex(position);
						int charIndex = GetFirstCharIndexFromLine(lineStart);
						if (position - charIndex >= 1)
						{
							var before = Text.Substring(charIndex, position - charIndex);
							StringBuilder tabs = new StringBuilder(Environment.NewLine);
							for (int i = 0; i < before.Length; ++i)
							{
								char c = before[i];
								if (" \u3000\t".IndexOf(c) == -1)
								{
									break;
								}
								tabs.Append(c);
							}

							this.SelectedText = tabs.ToString();

							ResetColor();

							return true;
						}
					}
					break;

				// Tab and Shift+Tab are taken over by SetIndent, so the base control never inserts
				// its own tab for them.
				case Keys.Tab:
					this.SetIndent(false);
					return true;
				case Keys.Shift | Keys.Tab:
					this.SetIndent(true);
					return true;
			}

			return base.ProcessCmdKey(ref m, keyData);
		}

		[DebuggerStepThrough()]
		/// <summary>Windowsメッセージを処理します。</summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			switch (m.Msg)
			{
				// Paint messages are dropped while painting is suspended, which hides the
				// intermediate selections made by multi-step edits.
				case WM_PAINT:
					if (isSuspendPaint)
					{
						return;
					}
					break;
			}
			base.WndProc(ref m);
		}

		#endregion

		#region タブ

		/// <summary>タブの処理をします。</summary>
		public void SetIndent(bool backward)
		{
			// Indents or outdents. Forward with a selection adds a tab at the start and after each
			// '\n' unless the break ends the selection or the next line is empty: "a\n\nb" becomes
			// "\ta\n\n\tb". Backward removes at most one leading tab per line: "\ta\n\tb" becomes
			// "a\nb".
			int position = this.SelectionStart;
			string text = this.SelectedText;
			bool hasSelection = this.SelectionLength != 0;

			this.SuspendPaint();

			if (!backward)
			{
				int formed = 0;
				if (hasSelection)
				{
					var buf = new StringBuilder();
					buf.Append('\t');
					for (int i = 0; i < text.Length; i++)
					{
						buf.Append(text[i]);
						if (text[i] == '\n')
						{
							formed = i + 1;
							if (formed == text.Length)
							{
								break;
							}
							if (text[formed] != '\n')
							{
								buf.Append('\t');
							}
						}
					}
					if (formed > 0)
					{
						this.SelectedText = buf.ToString();
						this.Select(position, buf.Length);
					}
				}
				// formed stays 0 when the selection has no line break, so a selection inside one
				// line, or no selection, is replaced by a single tab.
				if (formed == 0)
				{
					this.SelectedText = "\t";
				}
			}
			else
			{
				if (hasSelection)
				{
					var buf = new StringBuilder();
					int i = 0;
					if (text[0] == '\t')
					{
						i++;
					}
					for (; i < text.Length; ++i)
					{
						buf.Append(text[i]);
						if (text[i] == '\n')
						{
							int o = i + 1;
							if (o == text.Length)
							{
								break;
							}
							else if (text[o] != '\n')
							{
								if (text[o] == '\t')
								{
									i++;
								}
								else
								{
									buf.Append(text[o]);
									i++;
								}
							}
						}
					}
					this.SelectedText = buf.ToString();
					this.Select(position, buf.Length);
				}
				else
				{
					// Without a selection, Shift+Tab deletes the tab just before the caret, or
					// else the one just after it, and does nothing if neither side is a tab.
					bool nodata = false;
					text = this.Text;

					if (position == 0)
					{
						if (position < text.Length && text.Substring(position, 1) == "\t")
						{
							this.SelectionStart = position;
						}
						else
						{
							nodata = true;
						}
					}
					else if (text.Substring(position - 1, 1) == "\t")
					{
						this.SelectionStart = position - 1;
					}
					else if (position < text.Length && text.Substring(position, 1) == "\t")
					{
						this.SelectionStart = position;
					}
					else
					{
						nodata = true;
					}

					if (!nodata)
					{
						this.SelectionLength = 1;
						this.SelectedText = "";
					}
				}
			}
			this.ResumePaint();

			// Raised once after painting resumes, so the whole indent change becomes one undo
			// step.
			this.OnTextChanged(EventArgs.Empty);
		}

		#endregion

		#region 編集用コメント

		/// <summary>コメント行のマークを取得、設定します。</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CommentType       // コメント行マーク
		{
			get { return commentMark; }
			set { this.commentMark = value; }
		}

		// コメント行マーク
		string commentMark = "ーー";

		/// <summary>コメント行のマークを張ります。</summary>
		public void SetComment()
		{
			// Toggles comment marks over the selected lines; the first line decides the mode. If
			// its first non-whitespace text is any known mark followed by at least one more
			// character, marks are removed; otherwise commentMark is inserted. For example "a\n
			// b" becomes "ーーa\nーー  b", and "//a\n//b" becomes "a\nb".
			if (this.SelectionLength != 0)
			{
				int start = this.SelectionStart;
				string text = this.SelectedText;
				StringBuilder buf = new StringBuilder();

				int j = 0;
				int k = commentMark.Length;
				int column = 0;
				bool insertMode;

				if (text.Length > k)
				{
					bool same = false;
					for (; j < text.Length; j++)
					{
						if (char.IsWhiteSpace(text[j]))
						{
							buf.Append(text[j]);
						}
						else
						{
							break;
						}
					}
					// column is the first line's leading whitespace width; on later lines up to
					// that many whitespace characters are copied before the mark is checked or
					// inserted.
					column = j;
					for (int n = 0; n < commentLineMarks.Length; ++n)
					{
						if (text.Length - j > commentLineMarks[n].Length
							&& text.Substring(j, commentLineMarks[n].Length) == commentLineMarks[n])
						{
							k = commentLineMarks[n].Length;
							same = true;
							break;
						}
					}
					if (same)
					{
						j += k;
						insertMode = false;
					}
					else
					{
						buf.Append(commentMark);
						insertMode = true;
					}
				}
				else
				{
					insertMode = true;
				}
				while (j < text.Length)
				{
					buf.Append(text[j]);

					if (text[j] == '\n')
					{
						++j;
						int lineStart = j;
						for (; j < lineStart + column && j < text.Length; j++)
						{
							if (char.IsWhiteSpace(text[j]))
							{
								buf.Append(text[j]);
							}
							else
							{
								break;
							}
						}
						if (j == text.Length)
						{
							break;
						}
						bool same = false;
						for (int n = 0; n < commentLineMarks.Length; ++n)
						{
							if (text.Length - j > commentLineMarks[n].Length
								&& text.Substring(j, commentLineMarks[n].Length) == commentLineMarks[n])
							{
								k = commentLineMarks[n].Length;
								same = true;
								break;
							}
						}
						// In remove mode lines without a mark are copied unchanged; in insert mode
						// a mark is added even to lines that already have one.
						if (same && !insertMode)
						{
							j += k - 1;
						}
						else if (insertMode)
						{
							buf.Append(commentMark);
							j--;
						}
						else
						{
							j--;
						}
					}
					j++;
				}
				this.SelectedText = buf.ToString();
				this.Select(start, buf.Length);
			}
			else
			{
				// With no selection the mark is simply inserted at the caret.
				this.SelectedText = commentMark;
			}
		}

		/// <summary>行の範囲を取得します。</summary>
		public brirevo.Controls.TextBoxRange
			GetLineRange(int lineno)
		{
			// Returns the span of a line without its leading and trailing whitespace. -1 means the
			// caret line, and other values are 1-based. A line "\t foo " starting at index 10
			// gives start 12, length 3.
			if (this.TextLength == 0)
			{
				return brirevo.Controls.TextBoxRange.Empty;
			}

			int line;
			if (lineno == -1)
			{
				line = GetLineFromCharIndex(this.SelectionStart);
			}
			else
			{
				if (lineno <= 0 || LineCount + 1 < lineno)
				{
					return brirevo.Controls.TextBoxRange.Empty;
				}
				line = lineno - 1;
			}

			string lineText = GetLine(line);
			int charIndex = GetFirstCharIndexFromLine(line);

			int posStart = lineText.Length - lineText.TrimStart().Length;
			int len = lineText.TrimEnd().Length - posStart;

			return new brirevo.Controls.TextBoxRange(charIndex + posStart, len);
		}

		/// <summary>選択している文字列の色とフォントをデフォルトのものに設定します。</summary>
		public void ResetColor()
		{
			// The update bracket puts the user's selection and Modified flag back, so only the
			// insertion format at the selection changes visibly.
			this.BeginUpdate();
			this.SuspendPaint();

			this.SelectionColor = Color.Black;
			this.SelectionFont = new Font(this.SelectionFont, FontStyle.Regular);

			this.ResumePaint();
			this.EndUpdate();
		}

		/// <summary>選択範囲にrtfを設定します。</summary>
		public void SetSelectedRtf(brirevo.Controls.TextBoxRange range, string rtf)
		{
			// Used with the RTF returned by SetColor to put a range back to its earlier
			// formatting.
			this.SuspendPaint();
			this.Select(range);
			this.SelectedRtf = rtf;
			this.ResumePaint();
		}

		/// <summary>指定された行の一部の範囲を取得します。</summary>
		public brirevo.Controls.TextBoxRange GetRange(int lineNo, int start, int length)
		{
			if (LineCount + 1 < lineNo)
			{
				return brirevo.Controls.TextBoxRange.Empty;
			}

			if (lineNo <= 0)
			{
				lineNo = LineNumber;
			}
			if (length < 1)
			{
				length = this.GetLineLength(lineNo - 1) - start;
			}

			if (length < 0)
			{
				throw new ArgumentOutOfRangeException(length.ToString());
			}
			if (lineNo == 0)
			{
				throw new ArgumentOutOfRangeException("0は指定できません");
			}

			start += GetFirstCharIndexFromLine(lineNo - 1);
			if (start < 0)
			{
				return brirevo.Controls.TextBoxRange.Empty;
			}

			return new brirevo.Controls.TextBoxRange(start, length);
		}

		/// <summary>指定された範囲の色を設定します。</summary>
		/// <returns>もとのrtfを返す</returns>
		public string SetColor(brirevo.Controls.TextBoxRange range, Color foreColor, Color backColor)
		{
			// Returns the range's RTF before the change so callers can restore it with
			// SetSelectedRtf.
			this.SuspendPaint();

			this.Select(range);
			string org = this.SelectedRtf;
			// Color.Empty means default styling: default color and font are applied and the text
			// is written back over itself, which collapses the selection, so the range is selected
			// again before the back color is set.
			if (foreColor == Color.Empty)
			{
				SelectionColor = ForeColor;
				SelectionFont = Font;
				SelectedText = SelectedText;
				this.Select(range);
			}
			else
			{
				SelectionColor = foreColor;
			}
			SelectionBackColor = backColor;

			ResumePaint();
			return org;
		}

		/// <summary>選択を広げている方向(正:前方、負:後方)</summary>
		short lastDirection;

		/// <summary>前方のタグを選択します</summary>
		/// <param name="shift">シフトキーが押されているかどうか</param>
		/// <param name="wordBlock">単語単位で選択するかどうか</param>
		/// <remarks>
		/// とする、|という(|＋文字列)
		/// 、|＋文字列、を|＋文字列、と、|＋文字列等を選択します。
		/// </remarks>
		public void SelectTagForward(bool shift, bool wordBlock)
		{
			// Without wordBlock the caret or selection grows by one character. With wordBlock,
			// whitespace after the caret is skipped first, and the jump stops right after it.
			// Otherwise the jump goes to the nearest delimiter, '》' or tag phrase after the
			// anchor, or to the line end if none is found. A '》' that has a '《' on the same line
			// selects the whole 《…》 block.
			int selectStart = this.SelectionStart;
			int selectLength = this.SelectionLength;
			var anchor = selectStart + selectLength;

			if (shift)
			{
				if (selectLength == 0 || lastDirection == 0)
				{
					lastDirection = 1;
				}
				if (lastDirection > 0)
				{
					selectStart += selectLength;
				}
				anchor = selectStart;
			}

			if (!wordBlock)
			{
				if (lastDirection < 0)
				{
					SelectBlock(selectStart + 1, selectLength - 1, shift, false);
					return;
				}
				SelectBlock(selectStart, selectLength + 1, shift, false);
			}
			else
			{
				int currentLine = this.GetLineFromCharIndex(selectStart);
				int first = GetFirstCharIndexFromLine(currentLine);
				string text = this.Text;
				string line = GetLine(currentLine);
				bool hasSpaceTop = false;
				while (selectStart < text.Length)
				{
					if ("\t \u3000".IndexOf(text[selectStart]) == -1)
					{
						break;
					}
					else
					{
						selectStart++;
						hasSpaceTop = true;
					}
				}
				if (selectStart == text.Length)
				{
					Select(selectStart, 0);
				}
				else if (hasSpaceTop)
				{
					SelectBlock(selectStart, 0, shift, lastDirection < 0);
				}
				else
				{
					int n = text.IndexOfAny(tagChars, anchor);

					// 強制区切り文字
					int kankaku = text.IndexOf('》', anchor);
					if (kankaku != -1 && kankaku < n)
					{
						n = kankaku;
					}

					// 検索文言
					foreach (string tagString in tagStrings)
					{
						int j = text.IndexOf(tagString, anchor);
						if (j != -1)
						{
							if (n == -1 || j < n)
							{
								if (j == anchor)
								{
									j += tagString.Length;
								}
								n = j;
							}
						}
					}

					if (n > -1)
					{
						if (n < text.Length && text[n] == '》')
						{
							int m = text.LastIndexOf('《', n);
							if (m > -1 && first <= m)
							{
								SelectBlock(m, n - m + 1, shift, lastDirection < 0);
							}
							else
							{
								SelectBlock(n + 1, 0, shift, lastDirection < 0);
							}
						}
						else if (n == selectStart)
						{
							SelectBlock(n + 1, 0, shift, lastDirection < 0);
						}
						else
						{
							SelectBlock(n, 0, shift, lastDirection < 0);
						}
					}
					else
					{
						SelectBlock(first + line.Length, 0, shift, lastDirection < 0);
					}
				}
			}
		}

		/// <summary>後方のタグを選択します</summary>
		/// <param name="shift">シフトキーが押されているかどうか</param>
		/// <param name="wordBlock">単語単位で選択するかどうか</param>
		public void SelectTagBackward(bool shift, bool wordBlock)
		{
			// Mirrors SelectTagForward. In "AをB" with the caret at the end, 'B' is not a
			// delimiter, the search from index 2 finds 'を' at 1, and the caret lands at 2, before
			// 'B'. A delimiter directly before the caret is stepped over on its own.
			int selectStart = this.SelectionStart;
			int selectLength = this.SelectionLength;

			int negativeSelectLength = 0;
			if (shift)
			{
				if (selectLength == 0 || lastDirection == 0)
				{
					lastDirection = -1;
				}
				if (lastDirection < 0)
				{
					negativeSelectLength = selectLength;
				}
				else if (lastDirection > 0)
				{
					selectStart += selectLength;
				}
				selectLength = 0;
			}

			if (!wordBlock)
			{
				SelectBlock(selectStart - 1, negativeSelectLength, shift, false);
				return;
			}

			string text = this.Text;
			int currentLine = this.GetLineFromCharIndex(selectStart);
			int first = GetFirstCharIndexFromLine(currentLine);
			bool hasSpaceBehind = false;
			while (selectStart > 0)
			{
				if ("\t \u3000".IndexOf(text[selectStart - 1]) == -1)
				{
					break;
				}
				else
				{
					--selectStart;
					hasSpaceBehind = true;
				}
			}
			if (selectStart == 0)
			{
				Select(0, 0);
			}
			else if (hasSpaceBehind)
			{
				SelectBlock(selectStart, negativeSelectLength, shift, false);
			}
			else if (selectStart > 0 && Array.IndexOf(tagChars, text[selectStart - 1]) != -1)
			{
				if (selectLength == 0)
				{
					SelectBlock(selectStart - 1, negativeSelectLength, shift, false);
				}
				else
				{
					SelectBlock(selectStart, negativeSelectLength, shift, false);
				}
			}
			else
			{
				--selectStart;
				int n = text.LastIndexOfAny(tagChars, selectStart);

				// 強制区切り文字
				int kankaku = text.LastIndexOf('《', selectStart);
				if (kankaku != -1 && n < kankaku)
				{
					n = kankaku;
				}

				// 検索文言
				foreach (string tagString in tagStrings)
				{
					int j = text.LastIndexOf(tagString, selectStart + selectLength);
					if (j != -1)
					{
						if (n == -1 || j > n)
						{
							// n becomes the phrase's last index; if that is the character just
							// before the caret, the caret moves to the phrase start instead.
							n = j + tagString.Length - 1;
							if (n == selectStart + selectLength)
							{
								n = j - 1;
							}
						}
					}
				}

				if (n > -1)
				{
					// A '《' found backward selects through the next '》' directly, without the
					// Shift anchoring that SelectBlock applies.
					if (text[n] == '《')
					{
						int m = text.IndexOf('》', n);
						if (m > -1)
						{
							this.Select(n, m - n + 1);
						}
					}
					else
					{
						SelectBlock(n + 1, negativeSelectLength, shift, false);
					}
				}
				else
				{
					SelectBlock(first, negativeSelectLength, shift, false);
				}
			}
		}

		/// <summary>
		/// With shift, the selection spans from the anchor (selection start, or its end when
		/// reversed) to cursor, plus length. SelectionStart 5, no selection and cursor 9 give
		/// Select(5, 4). Without shift the caret simply moves to cursor.
		/// </summary>
		void SelectBlock(int cursor, int length, bool shift, bool reversed)
		{
			if (shift)
			{
				var anker = this.SelectionStart;
				if (reversed)
				{
					anker += this.SelectionLength;
				}
				if (anker < cursor)
				{
					Select(anker, cursor - anker + length);
				}
				else
				{
					Select(cursor, anker - cursor + length);
				}
			}
			else
			{
				Select(cursor, length);
			}
		}

		void MoveLength(int position, int length)
		{
			Select(position, this.SelectionStart + this.SelectionLength - position + length);
		}

		#endregion

		#endregion

		#region 描画や再描画を抑止する

		/// <summary>全テキストの再描画を抑止します。</summary>
		public void BeginUpdate()
		{
			// Calls do not nest: while a bracket is open further calls return at once, and the
			// first EndUpdate closes it.
			if (this.isUpdating)
			{
				return;
			}
			if (status != null)
			{
				return;
			}
			this.isUpdating = true;
			this.SuspendPaint();
			status = new TextStatus();
			status.scrollPosition = this.ScrollPosition;
			status.selectionRange = new brirevo.Controls.TextBoxRange(this);
			status.wasModified = this.Modified;
		}

		/// <summary>再描画の抑止を再開します。</summary>
		public void EndUpdate()
		{
			if (status == null)
			{
				return;
			}
			// Restores what BeginUpdate saved, so selection changes made for formatting do not
			// move the caret or scroll, and formatting alone leaves Modified as it was.
			this.Select(status.selectionRange);
			this.ScrollPosition = status.scrollPosition;
			this.ResumePaint();
			this.Modified = status.wasModified;
			status = null;
			this.isUpdating = false;
		}

		#endregion

		#region 検索の強調

		/// <summary>
		/// 指定した文字列をすべて強調表示します。
		/// </summary>
		/// <param name="WholeWords">単語単位にする</param>
		public void FindHighlight(string SearchText, Color HighlightColor, bool MatchCase, bool WholeWords)
		{
			// Clears every background highlight first; a null SearchText only clears. Find selects
			// each match it returns, so the following SelectionBackColor colors that match, and
			// the update bracket restores the user's selection afterwards.
			base.SuspendLayout();
			this.BeginUpdate();

			this.SelectAll();
			this.SelectionBackColor = Color.Empty;
			int SearchIndex = 0;

			if (SearchText != null)
			{
				RichTextBoxFinds SearchFlags;
				if (MatchCase & WholeWords)
				{
					SearchFlags = RichTextBoxFinds.WholeWord | RichTextBoxFinds.MatchCase;
				}
				else if (MatchCase)
				{
					SearchFlags = RichTextBoxFinds.MatchCase;
				}
				else if (WholeWords)
				{
					SearchFlags = RichTextBoxFinds.WholeWord;
				}
				else
				{
					SearchFlags = RichTextBoxFinds.None;
				}

				int SearchTextLength = SearchText.Length;
				int SearchPosition;
				do
				{
					SearchPosition = Find(SearchText, SearchIndex, SearchFlags);
					if (SearchPosition > -1)
					{
						this.SelectionBackColor = HighlightColor;
					}
					SearchIndex += SearchTextLength;
				} while (SearchPosition > -1);
			}

			EndUpdate();
			base.ResumeLayout();
		}
		#endregion

		#region 移動リストの処理

		/// <summary>カーソル移動の履歴を管理します</summary>
		CursorHistoryManager cursorManager;

		/// <summary>
		/// 移動リストの情報
		/// </summary>
		public CursorHistoryManager CursorManager
		{
			get
			{
				return this.cursorManager;
			}
		}

		#endregion
	}

}
