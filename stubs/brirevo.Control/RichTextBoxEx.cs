// Stand-in for brirevo.Controls.RichTextBoxEx of the brirevo.Control library (not in the repo).
// Written from its callers (018 書式付きテキスト, 016 CodeEditBox) over WinForms' own RichTextBox.
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace brirevo.Controls
{
	/// <summary>
	/// RichTextBox with line/column access, ranges and suspendable painting.
	/// </summary>
	public class RichTextBoxEx : RichTextBox
	{
		int suspendCount;

		/// <summary>True while painting is suspended (between SuspendPaint and ResumePaint).</summary>
		protected bool isSuspendPaint;

		/// <summary>Stops repainting; calls nest, the last ResumePaint paints again.</summary>
		public void SuspendPaint()
		{
			suspendCount++;
			isSuspendPaint = true;
		}

		public void ResumePaint()
		{
			if (suspendCount > 0)
			{
				suspendCount--;
			}
			if (suspendCount == 0 && isSuspendPaint)
			{
				isSuspendPaint = false;
				Invalidate();
			}
		}

		/// <summary>
		/// Whether the box may switch to another font for Asian characters. Kept as a setting:
		/// WinForms' RichTextBox here draws with the font it is given.
		/// </summary>
		public bool DualFont { get; set; }

		/// <summary>Number of lines; an empty box has one.</summary>
		public int LineCount
		{
			get { return GetLineFromCharIndex(TextLength) + 1; }
		}

		/// <summary>The caret's line, counted from 1.</summary>
		public int LineNumber
		{
			get { return GetLineFromCharIndex(SelectionStart) + 1; }
			set
			{
				int line = System.Math.Max(0, System.Math.Min(value - 1, LineCount - 1));
				Select(GetFirstCharIndexFromLine(line), 0);
			}
		}

		/// <summary>The caret's column within its line, counted from 1.</summary>
		public int RowPosition
		{
			get { return SelectionStart - GetFirstCharIndexOfCurrentLine() + 1; }
			set
			{
				int line = GetLineFromCharIndex(SelectionStart);
				int column = System.Math.Max(0, System.Math.Min(value - 1, GetLineLength(line)));
				Select(GetFirstCharIndexFromLine(line) + column, 0);
			}
		}

		/// <summary>Text of a line (index from 0) without its line break.</summary>
		public string GetLine(int index)
		{
			int start = GetFirstCharIndexFromLine(index);
			if (start < 0)
			{
				return string.Empty;
			}
			string text = Text;
			int end = text.IndexOf('\n', start);
			if (end < 0)
			{
				end = text.Length;
			}
			return text.Substring(start, end - start).TrimEnd('\r');
		}

		/// <summary>Length of a line (index from 0) without its line break.</summary>
		public int GetLineLength(int index)
		{
			return GetLine(index).Length;
		}

		public void Select(TextBoxRange range)
		{
			Select(range.Start, range.Length);
		}

		/// <summary>Marks the selection as a link (shown underlined) or back as plain text.</summary>
		public void SetSelectionLink(bool link)
		{
			Font font = SelectionFont ?? Font;
			FontStyle style = link ? font.Style | FontStyle.Underline : font.Style & ~FontStyle.Underline;
			SelectionFont = new Font(font, style);
		}

		/// <summary>Scroll offset of the content in pixels.</summary>
		public Point ScrollPosition
		{
			get
			{
				if (TextLength == 0)
				{
					return Point.Empty;
				}
				Point origin = GetPositionFromCharIndex(0);
				return new Point(-origin.X, -origin.Y);
			}
			set
			{
				Point current = ScrollPosition;
				if (current == value)
				{
					return;
				}
				// Brings the character that sits at the wanted offset to the top, then puts the
				// selection back.
				int start = SelectionStart, length = SelectionLength;
				int index = GetCharIndexFromPosition(new Point(0, value.Y - current.Y));
				Select(GetFirstCharIndexFromLine(GetLineFromCharIndex(index)), 0);
				ScrollToCaret();
				Select(start, length);
			}
		}

		/// <summary>
		/// Line spacing of the selected paragraphs in pixels. Kept as a setting: WinForms'
		/// RichTextBox here has no paragraph line spacing.
		/// </summary>
		public int SelectionLineHeight { get; set; }

		/// <summary>
		/// Draws the characters from charFrom up to charTo into the page's margin bounds, in the
		/// box's font, and returns the index after the last character that fit on the page.
		/// </summary>
		public int Print(int charFrom, int charTo, PrintPageEventArgs e)
		{
			if (charFrom >= charTo)
			{
				return charTo;
			}
			string text = Text.Substring(charFrom, charTo - charFrom);
			RectangleF bounds = e.MarginBounds;
			using (StringFormat format = new StringFormat(StringFormat.GenericTypographic))
			{
				format.Trimming = StringTrimming.Word;
				int fitted, lines;
				e.Graphics.MeasureString(text, Font, bounds.Size, format, out fitted, out lines);
				if (fitted == 0)
				{
					fitted = 1;
				}
				using (Brush brush = new SolidBrush(ForeColor))
				{
					e.Graphics.DrawString(text.Substring(0, fitted), Font, brush, bounds, format);
				}
				return charFrom + fitted;
			}
		}
	}
}
