/*
 * Wraps a Windows Forms text box so script code can edit, select, search, save and print its text.
 * Every member reads or writes the TextBoxBase given to SetBaseObject. Inserts that keep the
 * selection first save SelectionStart and SelectionLength, then write through SelectedText, then
 * restore a shifted selection. Printing has two steps: 印刷 normalizes the text and resets
 * _printOffset, and the PrintPage handler then uses that shared state page by page, wrapping lines
 * at the margin width. Line and column properties are 1-based views over the control's 0-based
 * character indices.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using Landero.RuntimeModel;
using brirevo;

namespace Landero.CoreLibrary
{
	[メインスレッド]
	[種類]
	[ToolboxItem(false)]
	public class テキストベース : ILanderoClass, IExtraTypeInfo
	{
		/// <summary>
		/// Win32 edit-control message that returns the index of the first character on a line; 桁
		/// sends it with wParam -1, which selects the line holding the caret.
		/// </summary>
		const int EM_LINEINDEX = 187;

		System.Windows.Forms.TextBoxBase _baseObject;

		/// <summary>
		/// Created on first use and then reused, so a printer chosen in 確認して印刷's dialog carries
		/// over to the 印刷 call that follows.
		/// </summary>
		PrintDocument _pd;
		/// <summary>
		/// Text being printed, with every line break reduced to '\n'.
		/// </summary>
		string _printdata;
		/// <summary>
		/// Index of the next character still to print; it persists between PrintPage events so each
		/// page continues where the last one stopped.
		/// </summary>
		int _printOffset = 0;

		[DllImport("user32.dll")]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		public テキストベース()
		{
		}

		[動詞("すべて消す", "クリア"), 自分("を")]
		public void すべて消す()
		{
			_baseObject.Clear();
		}

		[自分("を"), 動詞("元に戻す")]
		public void 元に戻す()
		{
			_baseObject.Undo();
		}

		[自分("を")]
		public void 戻す()
		{
			_baseObject.Undo();
		}

		[自分("を")]
		public void コピー()
		{
			_baseObject.Copy();
		}

		[自分("へ")]
		public void 貼り付け()
		{
			_baseObject.Paste();
		}

		[自分("を")]
		public void 切り取る()
		{
			_baseObject.Cut();
		}

		[自分("を")]
		public void すべて選択() 
		{
			_baseObject.SelectAll();
		}

		[自分("を")]
		public void 移動()
		{
			_baseObject.ScrollToCaret();
		}

		[自分("を")]
		public void 移動([へ] int start)
		{
			_baseObject.SelectionStart = start;
		}

		[自分("で")]
		public void 選択([から] int 開始位置, [文字] int 文字数)
		{
			_baseObject.Select(開始位置, 文字数);
		}

		[動詞("選択")]
		public void 選択する([自分序数詞("文字", "から")] int 開始位置, [文字] int 文字数)
		{
			_baseObject.Select(開始位置, 文字数);
		}

		[自分("へ"), 手順("入力")]
		public void 入力([を] string 内容)
		{
			// Collapsing the selection first makes the assignment below insert at the caret
			// instead of replacing selected text.
			_baseObject.SelectionLength = 0;
			_baseObject.SelectedText = 内容;
		}

		[自分("へ"), 手順("加える")]
		public void 加える([を] string 内容)
		{
			_baseObject.AppendText(内容);
		}

		[動詞("挿入")]
		public void 挿入する([自分序数詞("文字", "へ")] int 文字位置, [を] string 内容)
		{
			// 文字位置 is 1-based, so position 1 inserts before the first character; the current
			// selection is saved so it can be restored afterwards.
			int selectedStart = _baseObject.SelectionStart;
			int selectedLength = _baseObject.SelectionLength;

			_baseObject.SelectionStart = 文字位置 - 1;
			_baseObject.SelectionLength = 0;
			_baseObject.SelectedText = 内容;

			// A selection starting at or after the insertion point is shifted by the inserted
			// length. Example: a selection at index 5, 文字位置 3 (index 2) and 内容 "ab" give a
			// selection at index 7 with its old length.
			if (selectedStart >= 文字位置 - 1)
				_baseObject.SelectionStart = selectedStart + 内容.Length;
			else
				_baseObject.SelectionStart = selectedStart;

			_baseObject.SelectionLength = selectedLength;
		}

		[手順("挿入")]
		public void 挿入([へ] int 文字位置, [を] string 内容)
		{
			挿入する(文字位置, 内容);
		}

		[手順("挿入"), 自分("へ")]
		public void 挿入([を] string 内容)
		{
			_baseObject.AppendText(内容);

		}

		[自分("へ"), 手順名("先頭へ", "挿入")]
		public void 先頭へ挿入([を] string 内容)
		{
			_先頭へ挿入(内容);
		}

		[手順名("先頭へ", "改行して", "挿入"), 自分("へ")]
		public void 先頭へ改行して挿入([を] string 内容)
		{
			_先頭へ挿入(内容 + Environment.NewLine);
		}

		/// <summary>
		/// Inserts at index 0 and shifts the saved selection right by text.Length; for example, a
		/// selection at 4 of length 2 becomes 4 + text.Length, still of length 2.
		/// </summary>
		private void _先頭へ挿入(string text)
		{
			int selectedStart = _baseObject.SelectionStart;
			int selectedLength = _baseObject.SelectionLength;

			_baseObject.SelectionStart = 0;
			_baseObject.SelectionLength = 0;
			_baseObject.SelectedText = text;

			_baseObject.SelectionStart = selectedStart + text.Length;
			_baseObject.SelectionLength = selectedLength;
		}

		[自分("へ"), 手順名("改行して", "挿入")]
		public void 改行して挿入([を] string 内容)
		{
			_baseObject.AppendText(内容);
			_baseObject.AppendText(Environment.NewLine);
		}

		[自分("から"), 手順("検索")]
		public void 検索([を] string 内容)
		{
			// The search starts just past the current selection, so repeated calls step to
			// successive matches; when nothing further is found the selection stays as it was.
			int from = _baseObject.SelectionStart + _baseObject.SelectionLength;

			int index = _baseObject.Text.IndexOf(内容, from);

			if (index != -1)
				_baseObject.Select(index, 内容.Length);
		}

		[自分("を"), 手順("保存")]
		internal void 保存([で][省略] Encoding 文字コード, RuntimeScope scope)
		{
			// The save dialog is looked up in the script scope by name, and the text is written
			// only when the dialog returns true.
			ILanderoDialog dlg = (ILanderoDialog)scope.Find("保存画面");

			try
			{
				if (dlg.表示())
				{
					FileUtils.SaveText(_baseObject.Text, dlg.結果, 文字コード, false);
				}
			}
			catch (Exception ex)
			{
				// Any failure while showing the dialog or writing is rethrown wrapped in a
				// LanderoException.
				throw new Landero.LanderoException(ex);
			}
		}

		[自分("を"), 手順("保存")]
		public void 保存([へ] string ファイル名, [省略][で] Encoding 文字コード, IScope scope)
		{
			// scope.Demand receives the file name and write access before anything is written; it
			// sits outside the try, so its exceptions are not wrapped.
			scope.Demand(ファイル名, FileAccess.Write);

			try
			{
				FileUtils.SaveText(_baseObject.Text, ファイル名, 文字コード, false);
			}
			catch (Exception ex)
			{
				throw new Landero.LanderoException(ex);
			}
		}

		[自分("を")]
		[手順名("確認して", "印刷")]
		public void 確認して印刷([省略][へ] プリンタ 印刷先)
		{
			if (_pd == null)
				_pd = new PrintDocument();

			if (印刷先 != null)
				印刷先.SetSetting(_pd);

			PrintDialog dlg = new PrintDialog();
			dlg.Document = _pd;
			if (dlg.ShowDialog() == DialogResult.Cancel)
				return;

			印刷(印刷先);
		}

		[動詞("印刷"), 自分("を")]
		public void 印刷([へ][省略] プリンタ 印刷先)
		{
			// Converting "\r\n" first and then any lone "\r" leaves '\n' as the only break
			// character, which is the only one _pd_PrintPage checks for.
			_printdata = _baseObject.Text.Replace("\r\n", "\n");
			_printdata = _printdata.Replace("\r", "\n");

			_printOffset = 0;

			if (_pd == null)
				_pd = new PrintDocument();

			if (印刷先 != null)
				印刷先.SetSetting(_pd);

			// Removing the handler before adding it keeps exactly one subscription when 印刷 is
			// called more than once on the same PrintDocument.
			_pd.PrintPage -= new PrintPageEventHandler(_pd_PrintPage);
			_pd.PrintPage += new PrintPageEventHandler(_pd_PrintPage);
			_pd.Print();
		}

		void _pd_PrintPage(object sender, PrintPageEventArgs ev)
		{
			// Draws lines from _printOffset until the next line would cross the bottom margin or
			// the text runs out, then sets HasMorePages so another page is requested for the rest.
			int penx = ev.MarginBounds.Left;
			int peny = ev.MarginBounds.Top;
			Font printFont = _baseObject.Font;

			while (ev.MarginBounds.Bottom > peny + printFont.Height && _printOffset < _printdata.Length)
			{
				string line = "";

				for (;;)
				{
					// A '\n' or the end of the text ends the line, and the offset moves past the
					// break so the break is not carried into the next line.
					if (_printOffset >= _printdata.Length || _printdata[_printOffset] == '\n')
					{
						_printOffset++;
						break;
					}

					line += _printdata[_printOffset];

					// When the added character makes the line wider than the margin, that
					// character is removed and _printOffset is not advanced, so it starts the next
					// printed line. Example: with room for 10 characters, a 15-character line
					// prints as 10 and then 5.
					if (ev.Graphics.MeasureString(line, printFont).Width > ev.MarginBounds.Width)
					{
						line = line.Substring(0, line.Length - 1);
						break;
					}

					_printOffset++;
				}

				ev.Graphics.DrawString(line, printFont, Brushes.Black,
					penx, peny);

				peny += (int)printFont.GetHeight(ev.Graphics);
			}

			if (_printOffset >= _printdata.Length)
			{
				ev.HasMorePages = false;
			}
			else
			{
				ev.HasMorePages = true;
			}
		}

		[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		public string 内容
		{
			get
			{
				return _baseObject.Text;
			}
			set
			{
				_baseObject.Text = value;
				_baseObject.SelectionStart = _baseObject.SelectionStart;
			}
		}

		public bool 読み取り専用
		{
			get
			{
				return _baseObject.ReadOnly;
			}
			set
			{
				_baseObject.ReadOnly = value;
			}
		}

		[非生成]
		public int 文字数
		{
			get
			{
				return _baseObject.TextLength;
			}
		}

		[非生成]
		public int 文字高さ
		{
			get
			{
				return _baseObject.PreferredHeight;
			}
		}

		[非生成]
		public bool 変更済み
		{
			get
			{
				return _baseObject.Modified;
			}
			set
			{
				_baseObject.Modified = value;
			}
		}

		public int 最大文字数 
		{
			get
			{
				return _baseObject.MaxLength;
			}
			set
			{
				_baseObject.MaxLength = value;
			}
		}

		public Color 文字色
		{
			get
			{
				return _baseObject.ForeColor;
			}
			set
			{
				_baseObject.ForeColor = value;
			}
		}

		[非生成]
		public bool 戻せる
		{
			get
			{
				return _baseObject.CanUndo;
			}
		}

		[非生成]
		public string 選択内容
		{
			get
			{
				return _baseObject.SelectedText;
			}
			set
			{
				_baseObject.SelectedText = value;
			}
		}

		[非生成]
		public int 選択開始位置
		{
			get
			{
				return _baseObject.SelectionStart;
			}
			set
			{
				_baseObject.SelectionStart = value;
			}
		}

		[非生成]
		public int 選択長さ
		{
			get
			{
				return _baseObject.SelectionLength;
			}
			set
			{
				_baseObject.SelectionLength = value;
			}
		}

		public bool 選択表示維持
		{
			get
			{
				// Inverts HideSelection, so true keeps the selection visible while the control
				// does not have focus.
				return !_baseObject.HideSelection;
			}
			set
			{
				_baseObject.HideSelection = !value;
			}
		}

		[非生成]
		public int 行番号
		{
			get
			{
				// GetLineFromCharIndex is 0-based; adding 1 makes the first line number 1.
				return _baseObject.GetLineFromCharIndex(_baseObject.SelectionStart) + 1;
			}
			set
			{
				// Walks past value - 1 '\n' characters to find the line's first index, then places
				// the caret there with no selection. Values of 1 or less go to index 0, and a
				// value past the last line stops at the start of the last line. Example:
				// "ab\ncd\nef" with value 3 puts the caret at index 6.
				string content = _baseObject.Text;
				int offset = 0;

				for (int i = 1; i < value; i++)
				{
					int index = content.IndexOf("\n", offset);

					if (index == -1)
						break;

					offset = index + 1;
				}

				_baseObject.Select(offset, 0);
			}
		}

		[非生成]
		public int 桁
		{
			get
			{
				// The column is the caret index minus the first index of its line, plus 1; for
				// example, a line starting at 10 with the caret at 13 gives column 4.
				int current = SendMessage(_baseObject.Handle, EM_LINEINDEX, -1, 0);
				return _baseObject.SelectionStart - current + 1;
			}
			set
			{
				int current = SendMessage(_baseObject.Handle, EM_LINEINDEX, -1, 0);
				// Values below 1 are clamped, so they move the caret to the start of the current
				// line.
				_baseObject.SelectionStart = current + Math.Max(value - 1, 0);
			}
		}

		[非生成]
		public string 行内容
		{
			get
			{
				// _GetTextLine takes a 0-based line number.
				return _GetTextLine(行番号 - 1);
			}
		}

		[非生成]
		public int 行数
		{
			get
			{
				// The count comes from the line holding the position just past the last character,
				// so empty text reports 1 line.
				return _baseObject.GetLineFromCharIndex(_baseObject.TextLength) + 1;
			}
		}

		private string _GetTextLine(int nLineNum)
		{
			int nStartPos, nEndPos;

			nStartPos = _baseObject.GetFirstCharIndexFromLine(nLineNum);
			// When the next line exists, its start index is used as the end, without any trailing
			// line break. When there is no next line (-1), the text length is the end.
			nEndPos = _baseObject.GetFirstCharIndexFromLine(nLineNum + 1);
			if (nEndPos == -1)
				nEndPos = _baseObject.TextLength;
			else
			{
				string text = _baseObject.Text;
				if (nEndPos > nStartPos && text[nEndPos - 1] == '\n')
					nEndPos--;
				if (nEndPos > nStartPos && text[nEndPos - 1] == '\r')
					nEndPos--;
			}

			return _baseObject.Text.Substring(nStartPos, nEndPos - nStartPos);
		}

		[除外]
		public void SetBaseObject(object baseObject)
		{
			// Every other member uses _baseObject, so this must be called first; an object that is
			// not a TextBoxBase leaves the field null.
			_baseObject = baseObject as System.Windows.Forms.TextBoxBase;
		}
	}
}
