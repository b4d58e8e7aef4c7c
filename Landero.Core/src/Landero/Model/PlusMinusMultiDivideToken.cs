/*
 * Single-symbol tokens for arithmetic operators, the ampersand and the sentence-ending 。. Each
 * class maps a character index to its symbol through its indexer and tells itself apart by
 * PhraseType. Abstract groups for plus/minus and multiply/divide let code test for the group
 * interfaces while each concrete token still reports its own kind.
 */
using System;

using Landero.Parser;

namespace Landero.Model
{
    public class アンパサンド字句 : 一文字記号字句
    {
        internal アンパサンド字句(int index)
            : base(index)
        {
        }

        public override char this[int index]
        {
            get
            {
                // Index 0 is the full-width ＆ and index 1 the ASCII &; any other index throws
                // IndexOutOfRangeException.
                return "＆&"[index];
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.AmpersandToken;
            }
        }
    }


    #region operator tokens

    public abstract class OperatorToken : SymbolCharsToken, IOperator
    {
        protected OperatorToken(int index)
            : base(index)
        {
        }

        public override char this[int index]
        {
            get
            {
                // Mostly full-width and ASCII pairs, with × alone at 6 and ÷ alone at 9; for
                // example 0 is ＋, 1 is +, 7 is ／, 8 is / and 15 is %.
                return "＋+－-＊*×／/÷￥\\＾^％%"[index];
            }
        }
    }

    public class バツ字句 : OperatorToken, IMultiDivideOperator
    {
        internal バツ字句(int index)
            : base(index)
        {
        }

        public override char this[int index]
        {
            get
            {
                // Only index 0 is valid here; the shared operator table is not consulted.
                return "×"[index];
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.BatuToken;
            }
        }

        public override TypeModel.PType GetPType()
        {
            return TypeModel.PluginManager.ConvertType(WKTypes.Boolean);
        }
    }

    /// <summary>
    /// Sentence-ending mark; besides being a symbol token it implements IStatement, so it can be
    /// used where a statement type is expected.
    /// </summary>
    public class 句点字句 : SymbolCharsToken, IStatement
    {
        internal 句点字句(int index)
            : base(index)
        {
        }

        public override char this[int index]
        {
            get
            {
                return "。"[index];
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.PunctuationToken;
            }
        }
    }


    /// <summary>
    /// Group type for plus and minus; the concrete subclasses below each override PhraseType, so
    /// code that needs the group has to test for this type or IPlusMinusOperator.
    /// </summary>
    public abstract class PlusMinusOperatorToken : OperatorToken, IPlusMinusOperator
    {
        protected PlusMinusOperatorToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.PlusMinusOperatorToken;
            }
        }
    }

    public class PlusOperatorToken : PlusMinusOperatorToken
    {
        internal PlusOperatorToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.PlusOperatorToken;
            }
        }
    }

    public class MinusOperatorToken : PlusMinusOperatorToken
    {
        internal MinusOperatorToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.MinusOperatorToken;
            }
        }
    }


    /// <summary>
    /// Same arrangement for multiply, divide and DivideRem: each subclass shown here overrides the
    /// group value.
    /// </summary>
    public abstract class MultiDivideOperatorToken : OperatorToken, IMultiDivideOperator
    {
        protected MultiDivideOperatorToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.MultiDivideOperatorToken;
            }
        }
    }

    public class MultiOperatorToken : MultiDivideOperatorToken
    {
        internal MultiOperatorToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.MultiOperatorToken;
            }
        }
    }

    public class DivideOperatorToken : MultiDivideOperatorToken
    {
        internal DivideOperatorToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.DivideOperatorToken;
            }
        }
    }

    public class DivideRemOperatorToken : MultiDivideOperatorToken
    {
        internal DivideRemOperatorToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.DivideRemOperatorToken;
            }
        }
    }

    public class PowerOperatorToken : PowerRemainderOperatorToken
    {
        internal PowerOperatorToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.PowerOperatorToken;
            }
        }
    }

    #endregion
}
