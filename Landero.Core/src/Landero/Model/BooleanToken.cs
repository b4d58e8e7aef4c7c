/*
 * Defines the tokens for conjunction words and boolean literals. Each abstract base reads its
 * spelling through an indexer into a shared word table, Words.接続詞 or Words.真偽値, using the index
 * given to its constructor. The concrete subclasses fix the CompareType and PhraseType values. The
 * boolean tokens report the Boolean type as mapped by PluginManager, and Create picks the concrete
 * class from a bool.
 */
using System;

using Landero.Parser;

using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// And or Or word; the index selects its spelling from Words.接続詞.
    /// </summary>
    public abstract class 接続詞字句 : StringsToken, ICompareOperator
    {
        protected 接続詞字句(int index)
            : base(index)
        {
        }

        /// <summary>
        /// Lets conjunctions sit where comparison operators are accepted.
        /// </summary>
        public abstract OperatorTypes CompareType
        {
            get;
        }

        /// <summary>
        /// The index must fall within Words.接続詞, since it is used directly as the table position.
        /// </summary>
        public override string this[int index]
        {
            get
            {
                return Words.接続詞[index];
            }
        }
    }

    public sealed class 論理和字句 : 接続詞字句
    {
        /// <summary>
        /// The index is passed through unchanged, so the caller that builds the token decides which
        /// spelling of Or it shows.
        /// </summary>
        internal 論理和字句(int index)
            : base(index)
        {
        }


        /// <summary>
        /// Or and And map one-to-one onto OperatorTypes.Or and OperatorTypes.And, so code that
        /// reads only CompareType handles conjunctions like any other comparison operator.
        /// </summary>
        public override OperatorTypes CompareType
        {
            get
            {
                return OperatorTypes.Or;
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.OrConjunctionToken;
            }
        }
    }

    public sealed class AndConjunctionToken : 接続詞字句
    {
        internal AndConjunctionToken(int index)
            : base(index)
        {
        }


        public override OperatorTypes CompareType
        {
            get
            {
                return OperatorTypes.And;
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.AndConjunctionToken;
            }
        }
    }


    /// <summary>
    /// True or false literal whose spelling comes from Words.真偽値.
    /// </summary>
    public abstract class 真偽値字句 : StringsToken, IConstantPhrase
    {
        protected 真偽値字句(int index)
            : base(index)
        {
        }

        public override string this[int index]
        {
            get
            {
                return Words.真偽値[index];
            }
        }

        /// <summary>
        /// The type is looked up through PluginManager on each call rather than stored, so true and
        /// false both report whatever WKTypes.Boolean maps to.
        /// </summary>
        public override PType GetPType()
        {
            return PluginManager.ConvertType(WKTypes.Boolean);
        }

        /// <summary>
        /// Index 0 is used for true and 1 for false; these must match the order of Words.真偽値.
        /// </summary>
        internal static 真偽値字句 Create(bool value)
        {
            // For example, Create(true) gives a BooleanTrueToken with index 0, whose text is
            // Words.真偽値[0].
            if (value)
            {
                return new BooleanTrueToken(0);
            }
            return new BooleanFalseToken(1);
        }
    }

    public class BooleanTrueToken : 真偽値字句
    {
        internal BooleanTrueToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.BooleanTrueToken;
            }
        }
    }

    public class BooleanFalseToken : 真偽値字句
    {
        internal BooleanFalseToken(int index)
            : base(index)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.BooleanFalseToken;
            }
        }
    }
}
