/*
 * Collects generated code into a text buffer and indents each line with one tab per nesting level,
 * dropping parts typed as ProcessingResult. The indent is deferred: a line break only raises a
 * flag, and the tabs are written just before the next non-break part, so blank lines carry no
 * trailing tabs. StartBuild empties the buffer but keeps the level, and ToString returns what has
 * been written so far.
 */
using System.Linq;
using System.Text;

namespace Landero.Designer
{
	/// <summary>不要な空白行を取り除くためのクラスです。</summary>
	public class CleanupCodeBuilder : Model.IAutoIndentCodeBuilder
	{
		int level;
		/// <summary>
		/// Starts false, so the first line written after construction gets no indent until a line
		/// break has been written.
		/// </summary>
		bool doFirstIndent;
		StringBuilder b = new StringBuilder();

		public CleanupCodeBuilder()
		{
		}

		#region ICodeBuilder メンバー

		public void WriteLine()
		{
			Write(null, Landero.Model.CodePartsType.BreakLine);
		}

		public void Write(string text)
		{
			Write(text, Landero.Model.CodePartsType.Keyword);
		}

		public void Write(string text, Landero.Model.CodePartsType type)
		{
			// Dropped parts write nothing and leave a pending indent in place for the next real
			// part.
			if (type == Landero.Model.CodePartsType.ProcessingResult)
			{
				return;
			}
			if (doFirstIndent && type != Landero.Model.CodePartsType.BreakLine)
			{
				b.Append(new string('\t', level));
				doFirstIndent = false;
			}
			if (type == Landero.Model.CodePartsType.BreakLine)
			{
				doFirstIndent = true;
				b.AppendLine();
				return;
			}
			b.Append(text);
		}

		#endregion

		public void StartBuild()
		{
			// Only the buffer is reset; level and the pending-indent flag keep their values from
			// any earlier build.
			b = new StringBuilder();
		}

		public void FinishBuild()
		{
		}

		public void IncreaseLevel()
		{
			level++;
		}

		public void DecreaseLevel()
		{
			level--;
		}

		public override string ToString()
		{
			return b.ToString();
		}
	}
}
