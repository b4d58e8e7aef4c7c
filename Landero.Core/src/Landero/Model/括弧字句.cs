/*
 * Base for bracket tokens that maps a bracket's integer index to a NodeKind and back. GetKind
 * reads the index inherited from the single-character symbol token. GetIndex gives the index of
 * the opening or closing bracket for a kind, and GetSymbol returns that kind's bracket text from
 * StringTable. Subclasses report through IsOpen whether they open or close.
 */
using App.Delegates;
using Landero.Model.Phrase;
using Resources;

using Landero;

namespace Landero.Model
{
    /// <summary>
    /// 組み込みキイワード字句
    /// 括弧字句
    /// </summary>
    public abstract class 括弧字句 : 一文字記号字句
    {
        public abstract bool IsOpen { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="index">識別子</param>
        protected 括弧字句(int index)
            : base(index)
        {
        }

        internal NodeKind GetKind()
        {
            // The ranges mostly step in pairs. Indexes 0–1 are Unknown, 2–3 Group, 4–5 Token and
            // 6–7 Chain; 8 is Literal and 9 is Block on their own; 10–12 are Marker, 13 is
            // Complete, and 14 or above is Empty. A negative index falls into Unknown.
            if (index < 2)
            {
                return NodeKind.Unknown;
            }
            if (index < 4)
            {
                return NodeKind.Group;
            }
            if (index < 6)
            {
                return NodeKind.Token;
            }
            if (index < 8)
            {
                return NodeKind.Chain;
            }
            if (index < 9)
            {
                return NodeKind.Literal;
            }
            if (index < 10)
            {
                return NodeKind.Block;
            }
            if (index < 13)
            {
                return NodeKind.Marker;
            }
            if (index < 14)
            {
                return NodeKind.Complete;
            }
            return NodeKind.Empty;
        }

        /// <summary>
        /// For paired kinds, d picks the first index of the pair; for example, Group gives 2 when d
        /// is true and 3 when it is false. Literal, Block and Complete ignore d. Marker gives 10 or
        /// 12, so index 11 maps to Marker in GetKind but is never returned here. Empty and any
        /// unlisted kind give -1.
        /// </summary>
        internal static int GetIndex(NodeKind c, bool d)
        {
            switch (c)
            {
                case NodeKind.Unknown:
                    if (d)
                    {
                        return 0;
                    }
                    return 1;
                case NodeKind.Group:
                    if (d)
                    {
                        return 2;
                    }
                    return 3;
                case NodeKind.Token:
                    if (d)
                    {
                        return 4;
                    }
                    return 5;
                case NodeKind.Chain:
                    if (d)
                    {
                        return 6;
                    }
                    return 7;
                case NodeKind.Literal:
                    return 8;
                case NodeKind.Block:
                    return 9;
                case NodeKind.Marker:
                    if (d)
                    {
                        return 10;
                    }
                    return 12;
                case NodeKind.Complete:
                    return 13;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Marker and the default case, which includes Empty, read numbered StringTable entries
        /// instead of named bracket texts.
        /// </summary>
        internal static string GetSymbol(NodeKind c)
        {
            switch (c)
            {
                case NodeKind.Unknown:
                    return StringTable.GetUnknownBracketText();
                case NodeKind.Literal:
                    return StringTable.GetLiteralBracketText();
                case NodeKind.Token:
                    return StringTable.GetTokenBracketText();
                case NodeKind.Group:
                    return StringTable.GetGroupBracketText();
                case NodeKind.Chain:
                    return StringTable.GetChainBracketText();
                case NodeKind.Block:
                    return StringTable.GetBlockBracketText();
                case NodeKind.Marker:
                    return StringTable.GetString292();
                case NodeKind.Complete:
                    return StringTable.GetCompleteBracketText();
                default:
                    return StringTable.GetString77();
            }
        }
    }
}
