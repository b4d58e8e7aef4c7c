/*
 * Immutable span of script text given as a start position and a character length. The end position
 * is either supplied or computed on first read and then cached. Combine merges two spans and
 * treats null or empty ones as absent. ToString shows the start and the length, for example
 * "3:5(12)".
 */
namespace Landero.Model
{
    /// <summary>
    /// スクリプト上の範囲 (開始位置と長さ) を表します。
    /// </summary>
    public sealed class CodeRange
    {
        /// <summary>
        /// 位置を持たない要素に使う空の範囲です。
        /// </summary>
        public static readonly CodeRange Empty = new CodeRange(CodePosition.Empty, 0);

        /// <summary>
        /// 開始位置です。
        /// </summary>
        public readonly CodePosition Start;

        /// <summary>
        /// 文字数です。
        /// </summary>
        public readonly int Length;

        public CodeRange(CodePosition start, int length)
        {
            // A null start becomes CodePosition.Empty, so Start is never null.
            Start = start ?? CodePosition.Empty;
            Length = length;
        }

        /// <summary>
        /// Length comes from the character indexes, so start index 10 and end index 25 give 15; the
        /// given end is kept, so End keeps its own line and column.
        /// </summary>
        public CodeRange(CodePosition start, CodePosition end)
            : this(start, end.Index - start.Index)
        {
            this.end = end;
        }

        private CodePosition end;

        /// <summary>
        /// 終了位置 (範囲の直後) です。
        /// </summary>
        public CodePosition End
        {
            get
            {
                // Without an end given, it is counted on the start's line.
                if (end == null)
                {
                    // Start 2:4 at index 30 with length 6 gives 2:10 at index 36.
                    end = new CodePosition(Start.LineNo, Start.Row + Length, Start.Index + Length);
                }
                return end;
            }
        }

        /// <summary>
        /// 空の範囲かどうかを取得します。
        /// </summary>
        public bool IsEmpty
        {
            get { return Length == 0 && Start.Index == 0 && Start.LineNo == 0; }
        }

        /// <summary>
        /// 二つの範囲を、先の開始から後の終了までの一つの範囲にします。空の範囲はもう一方を返します。
        /// </summary>
        public static CodeRange Combine(CodeRange first, CodeRange second)
        {
            if (first == null || first.IsEmpty) return second ?? Empty;
            if (second == null || second.IsEmpty) return first;
            // The lower start and the higher end are taken, so any gap is covered: index 5 length
            // 3 and index 20 length 4 combine to 5 through 24, length 19.
            CodePosition start = first.Start.Index <= second.Start.Index ? first.Start : second.Start;
            CodePosition end = first.End.Index >= second.End.Index ? first.End : second.End;
            return new CodeRange(start, end);
        }

        public override string ToString()
        {
            return Start + "(" + Length + ")";
        }
    }
}
