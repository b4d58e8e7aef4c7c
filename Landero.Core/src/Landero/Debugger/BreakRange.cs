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
        // Settable, with the parameterless constructor, so that the pipe's XmlSerializer carries them (PipeRemoteDebugger.Break).
        public string FullPath;
        public int LineNo;
        public int Row;
        public int Length;

        public BreakRange()
        {
        }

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
