/*
 * Reads comparison, equality and shift operators at the cursor. Accepts finds the current
 * character's position in StringTable.GetComparisonChars and may consume one more character
 * depending on that position. It maps the pair to an OperatorTypes value, lets CreateToken pick
 * the token class, and stores the result with SetCurrentToken. IndexOfOperand measures the
 * operator length (0, 1 or 2) without building a token, and CanAccept filters by requested type.
 */
using System;

using Landero;
using Landero.Model;
using App.Delegates;
using Resources;

namespace Rules
{
    /// <summary>
    /// 比較演算子字句・等価比較演算子字句・シフト演算子字句の解析規則
    /// </summary>
    class ComparisonOperatorRule : IOperandMatcher
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private ComparisonOperatorRule()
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
            // Accepts a requested type that is a base or subclass of either 比較演算子字句 or 等価比較演算子字句.
            return e.IsAssignableFrom(typeof(比較演算子字句)) || typeof(比較演算子字句).IsAssignableFrom(e) || e.IsAssignableFrom(typeof(等価比較演算子字句)) || typeof(等価比較演算子字句).IsAssignableFrom(e);
        }

        /// <summary>
        /// 解析位置の比較記号を読み取り、字句を設定
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public bool Accepts(ParseCursor d)
        {
            // The cursor's position must index into Source, because e[g] is read without a bounds
            // check.
            string e = d.Source;
            int g = d.Position();
            int h = g;
            // i is the current character's position in the comparison table, or -1 if the
            // character is absent. The cases below test table positions, not characters.
            int i = StringTable.GetComparisonChars().IndexOf(e[g]);
            // g now points at the possible second character, and h keeps the start, so the token
            // text runs from h to g.
            g++;
            OperatorTypes z;
            Token aa;
            switch (i)
            {
                // When position 0 or 1 is followed by 6 or 7, the result is SmallEqual; by 3 or 4,
                // NotEqual; by 0 or 1, LeftShift. Anything else, or the end of the text, gives a
                // one-character SmallerThan.
                case 0:
                case 1:
                    if (g < e.Length)
                    {
                        int ab = StringTable.GetComparisonChars().IndexOf(e[g]);
                        if (ab == 6 || ab == 7)
                        {
                            g++;
                            z = OperatorTypes.SmallEqual;
                        }
                        else
                        {
                            if (ab == 3 || ab == 4)
                            {
                                g++;
                                z = OperatorTypes.NotEqual;
                            }
                            else
                            {
                                if (ab == 0 || ab == 1)
                                {
                                    g++;
                                    z = OperatorTypes.LeftShift;
                                }
                                else
                                {
                                    z = OperatorTypes.SmallerThan;
                                }
                            }
                        }
                    }
                    else
                    {
                        z = OperatorTypes.SmallerThan;
                    }
                    break;
                case 2:
                    z = OperatorTypes.SmallEqual;
                    break;
                // When position 3 or 4 is followed by 6 or 7, the result is LargerEqual; by 3 or
                // 4, RightShift; otherwise a one-character LargerThan.
                case 3:
                case 4:
                    if (g < e.Length)
                    {
                        int ac = StringTable.GetComparisonChars().IndexOf(e[g]);
                        if (ac == 6 || ac == 7)
                        {
                            g++;
                            z = OperatorTypes.LargerEqual;
                        }
                        else
                        {
                            if (ac == 3 || ac == 4)
                            {
                                g++;
                                z = OperatorTypes.RightShift;
                            }
                            else
                            {
                                z = OperatorTypes.LargerThan;
                            }
                        }
                    }
                    else
                    {
                        z = OperatorTypes.LargerThan;
                    }
                    break;
                case 5:
                    z = OperatorTypes.LargerEqual;
                    break;
                // When position 6 or 7 is followed by 0 or 1, the result is SmallEqual; by 3 or 4,
                // LargerEqual; otherwise a one-character Equal.
                case 6:
                case 7:
                    if (g < e.Length)
                    {
                        int ad = StringTable.GetComparisonChars().IndexOf(e[g]);
                        if (ad == 0 || ad == 1)
                        {
                            g++;
                            z = OperatorTypes.SmallEqual;
                        }
                        else
                        {
                            if (ad == 3 || ad == 4)
                            {
                                g++;
                                z = OperatorTypes.LargerEqual;
                            }
                            else
                            {
                                z = OperatorTypes.Equal;
                            }
                        }
                    }
                    else
                    {
                        z = OperatorTypes.Equal;
                    }
                    break;
                case 8:
                    z = OperatorTypes.NotEqual;
                    break;
                case 13:
                case 14:
                    z = OperatorTypes.Not;
                    break;
                // Positions 9 to 12 and an absent character (-1) give None, yet a one-character
                // token is still built and stored.
                default:
                    z = OperatorTypes.None;
                    break;
            }
            // Example: position 3 followed by position 3 consumes two characters, so the text is
            // Source.Substring(h, 2), and CreateToken builds a shift token with RightShift.
            aa = CreateToken(e.Substring(h, g - h), z);
            d.SetCurrentToken(aa);
            // Accepts returns true in every case, so the caller must inspect the stored token to
            // see what was read.
            return true;
        }

        /// <summary>
        /// 解析位置の比較記号を読み取り、字句を設定
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool CanAcceptAs(ParseCursor d, Type e)
        {
            // Ignores the requested type e and reads whatever comparison operator is at the
            // cursor.
            return this.Accepts(d);
        }

        private static Token CreateToken(string d, Landero.OperatorTypes e)
        {
            // Equal gets its own equality token class, both shifts get a shift token, and every
            // other value, including Not and None, gets a 比較演算子字句 that carries the operator type.
            switch (e)
            {
                case OperatorTypes.Equal:
                    return new 等価比較演算子字句(d);
                case OperatorTypes.LeftShift:
                case OperatorTypes.RightShift:
                    return new シフト演算子句(d, e);
                default:
                    return new 比較演算子字句(d, e);
            }
        }

        /// <summary>
        /// 文字列の解析位置直後にある比較記号の文字数を返します
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <param name="g"></param>
        /// <returns></returns>
        public int IndexOfOperand(string d, int e, Type g)
        {
            int h;
            // d[e] must be in range. The result is 0 when that character is not in the comparison
            // table, otherwise 1, or 2 when the next character completes a two-character operator.
            int i = StringTable.GetComparisonChars().IndexOf(d[e]);
            if (i != -1)
            {
                e++;
                h = 1;
                if (e < d.Length)
                {
                    int z = StringTable.GetComparisonChars().IndexOf(d[e]);
                    // After positions 0, 1, 3 or 4, any character found in GetEqualChars makes the
                    // operator two characters long.
                    if (i == 0 || i == 1 || i == 3 || i == 4)
                    {
                        if (StringTable.GetEqualChars().IndexOf(d[e]) != -1)
                        {
                            e++;
                            h = 2;
                            return h;
                        }
                    }
                    // "Less than" or an equals form followed by a less or greater form, and a
                    // double "greater than", make two characters here, as Accepts reads them.
                    if (i == 0 || i == 1 || i == 3 || i == 4 || i == 6 || i == 7)
                    {
                        // Example: position 6 followed by 3 gives 2, matching the LargerEqual that
                        // Accepts reads. Position 3 followed by 0 gives 1, because Accepts reads a
                        // single LargerThan there.
                        if (z == 3 || z == 4 || ((i == 0 || i == 1 || i == 6 || i == 7) && (z == 0 || z == 1)))
                        {
                            e++;
                            h = 2;
                        }
                    }
                }
                return h;
            }
            // 0 tells the caller that no comparison operator starts at e.
            return 0;
        }

        internal static readonly ComparisonOperatorRule Instance = new ComparisonOperatorRule();
    }
}
