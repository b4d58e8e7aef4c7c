using System;

namespace Landero.Debugger
{
    /// <summary>
    /// A range of a script file handed to the debugger (break requests, compile and run errors):
    /// the file's full path and the line, column and length of the statement.
    /// </summary>
    [Serializable]
    public class BreakRange
    {
        public readonly string FullPath;
        public readonly int LineNo;
        public readonly int Row;
        public readonly int Length;

        public BreakRange(string fullPath, Landero.Model.CodeRange range)
            : this(fullPath, range.Start.LineNo, range.Start.Row, range.Length)
        {
        }

        protected BreakRange(string fullPath, int lineNo, int row, int length)
        {
            FullPath = fullPath;
            LineNo = lineNo;
            Row = row;
            Length = length;
        }
    }
}
