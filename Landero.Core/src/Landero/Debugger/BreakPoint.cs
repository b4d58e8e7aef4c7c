using System;

namespace Landero.Debugger
{
    /// <summary>
    /// A break place: a stored breakpoint (file and line) or the statement where the debugger
    /// stopped. Stored breakpoints match on the line only.
    /// </summary>
    [Serializable]
    public class BreakPoint : BreakRange
    {
        public BreakPoint()
        {
        }

        public BreakPoint(string fullPath, int lineNo)
            : base(fullPath, lineNo, 0, 0)
        {
        }

        internal BreakPoint(App.Delegates.IProcedureLookup context, Landero.Model.CodeRange range)
            : base(context.DefaultConstruct().LanderoFile.FullPath, range)
        {
        }

        public bool IsMatchLineNo(int lineNo)
        {
            return LineNo == lineNo;
        }
    }
}
