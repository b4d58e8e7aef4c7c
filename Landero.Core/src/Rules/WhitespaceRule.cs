/*
 * Reads a run of whitespace at the cursor into a 空白字句, using CharacterTables.WhitespaceChars as
 * the set of whitespace characters. Accepts builds the token and stores it on the cursor, while
 * IndexOfOperand only counts the run. Both stop at the first character outside the set or at the
 * end of the text.
 */
using System;

using Landero.Model;
using App.Delegates;

using キイワード = App.Delegates.CharacterTables;

namespace Rules
{
    /// <summary>
    /// 空白字句
    /// </summary>
    class WhitespaceRule : IOperandMatcher
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private WhitespaceRule()
        {
        }

        /// <summary>
        /// 指定字句型を受け入れるかどうか判定
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool CanAccept(ParseCursor d, Type e)
        {
            // Accepts a requested type only if 空白字句 can be assigned to it, which means 空白字句 itself
            // or one of its base types.
            return e.IsAssignableFrom(typeof(空白字句));
        }

        /// <summary>
        /// 解析位置から続く空白を読み取り、字句を設定
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public bool Accepts(ParseCursor d)
        {
            string e = d.Source;
            int g = d.Position();
            int h = 0;
            // The loop may stop at once, so a position at a non-whitespace character or at the end
            // yields an empty-text token, and Accepts still returns true. For example, two table
            // characters followed by one outside the table give h = 2 and the text
            // Source.Substring(g, 2).
            while (g + h < e.Length)
            {
                if (Array.IndexOf(キイワード.WhitespaceChars, e[g + h]) == -1)
                {
                    break;
                }
                h++;
            }
            Token i = new 空白字句(e.Substring(g, h));
            d.SetCurrentToken(i);
            return true;
        }

        /// <summary>
        /// 解析位置から続く空白を読み取り、字句を設定
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool CanAcceptAs(ParseCursor d, Type e)
        {
            // The requested type is ignored.
            return this.Accepts(d);
        }

        /// <summary>
        /// 文字列の解析位置から続く空白文字の数を返します
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <param name="g"></param>
        /// <returns></returns>
        public int IndexOfOperand(string d, int e, Type g)
        {
            int h = 0;
            while (e + h < d.Length)
            {
                if (Array.IndexOf(キイワード.WhitespaceChars, d[e + h]) == -1)
                {
                    break;
                }
                h++;
            }
            // Returns 0 when no whitespace starts at e, including when e is at the end of the
            // text.
            return h;
        }

        internal static readonly WhitespaceRule Instance = new WhitespaceRule();
    }
}
