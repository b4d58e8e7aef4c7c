/*
 * Records where a token sits in the scanned text as a 1-based line, a column and a length, with a
 * shared sentinel for positions that cannot be placed.
 */
namespace Internals
{
	using System;
	using Resources.Text;

	internal class SourceSpan
	{
		public readonly int Line;
		public readonly int Column;
		public readonly int Length;
		public static SourceSpan Unknown = new SourceSpan(-1, -1, -1);

		internal SourceSpan(ScanCursor cursor, int column, int length)
		{
			Line = cursor.LineNumber + 1;
			Column = cursor.ColumnNumber;
			Length = cursor.Offset - cursor.LineStart + 1 - cursor.ColumnNumber;
		}

		/// <summary>
		/// A negative length is rejected unless line or column is -1, which lets Unknown hold -1 in
		/// all three fields.
		/// </summary>
		public SourceSpan(int line, int column, int length)
		{
			if (length < 0 && line != -1 && column != -1)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString165());
			}
			Line = line;
			Column = column;
			Length = length;
		}

		public override string ToString()
		{
			return string.Format(StringTable.GetString166(), Line, Column, Length);
		}
	}
}
