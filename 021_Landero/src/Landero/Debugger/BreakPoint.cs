using System;
using Landero.Model;

namespace Landero.Debugger
{
    /// <summary>
    /// A place in a script file where the debugger stops: the file's full path and the range of
    /// the statement (stored breakpoints match on the line only).
    /// </summary>
    [Serializable]
    public class BreakPoint
    {
        public readonly string FullPath;
        public readonly int LineNo;
        public readonly int Row;
        public readonly int Length;

        public BreakPoint(string fullPath, int lineNo)
        {
            FullPath = fullPath;
            LineNo = lineNo;
        }

        internal BreakPoint(App.Delegates.IProcedureLookup context, Landero.Model.CodeRange range)
        {
            FullPath = context.DefaultConstruct.LanderoFile.FullPath;
            LineNo = range.Start.LineNo;
            Row = range.Start.Row;
            Length = range.Length;
        }

        public bool IsMatchLineNo(int lineNo)
        {
            return LineNo == lineNo;
        }
    }
}
