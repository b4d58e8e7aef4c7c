/*
 * Holds a serializable source location for the debugger: file path, line number, position within
 * the line and statement length. ToString prints the path, line and position.
 */
using System;
using Landero.Model;

namespace Landero.Debugger {

    [Serializable]
    public class CodeRange {
        public readonly string FullPath;
        public readonly int LineNo;
        public readonly int Row;
        public readonly int StatementLength;

        public CodeRange(string fullPath, int lineNo, int row, int statementLength) {
            FullPath = fullPath;
            LineNo = lineNo;
            Row = row;
            StatementLength = statementLength;
        }

        /// <summary>
        /// Row is stored as one less than position.Row, so a CodePosition with Row 1 gives a
        /// CodeRange with Row 0.
        /// </summary>
        public CodeRange(string fullPath, CodePosition position, int length)
            : this(fullPath, position.LineNo, position.Row - 1, length) {
        }

        public override string ToString() {
            return string.Format("{0} {1}行目の{2}番", FullPath, LineNo, Row);
        }
    }
}
