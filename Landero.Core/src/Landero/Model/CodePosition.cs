/*
 * Immutable position in script text made of a line number, a column and an absolute character
 * index, built directly or from a parse cursor. ToString shows only the line and column, for
 * example "3:5".
 */
using App.Delegates;

namespace Landero.Model
{
    /// <summary>
    /// スクリプト上の位置 (行番号・桁・先頭からの文字位置) を表します。
    /// </summary>
    public sealed class CodePosition
    {
        /// <summary>
        /// 位置を持たない要素に使う空の位置です。
        /// </summary>
        public static readonly CodePosition Empty = new CodePosition(0, 0, 0);

        /// <summary>
        /// 1から数える行番号です。
        /// </summary>
        public readonly int LineNo;

        /// <summary>
        /// 行の中の桁位置です。
        /// </summary>
        public readonly int Row;

        /// <summary>
        /// ソース先頭からの文字位置です。
        /// </summary>
        public readonly int Index;

        /// <summary>
        /// No range checks are made on the three values.
        /// </summary>
        public CodePosition(int lineNo, int row, int index)
        {
            LineNo = lineNo;
            Row = row;
            Index = index;
        }

        /// <summary>
        /// 解析カーソルの現在位置から作ります。
        /// </summary>
        internal CodePosition(ParseCursor cursor)
            : this(cursor.Line() + 1, cursor.ColumnInLine(), cursor.Position())
        {
        }

        public override string ToString()
        {
            return LineNo + ":" + Row;
        }
    }
}
