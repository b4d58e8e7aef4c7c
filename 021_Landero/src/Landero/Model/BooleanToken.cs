using System;

using Landero.Parser;

using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// And or Or word; the index selects its spelling from Words.Conjunctions.
    /// </summary>
    public abstract class ConjunctionToken : StringsToken, ICompareOperator
    {
        protected ConjunctionToken(int index)
            : base(index)
        {
        }

        /// <summary>
        /// Lets conjunctions sit where comparison operators are accepted.
        /// </summary>
        public abstract CompareTypes CompareType
        {
            get;
        }

        public override string this[int index]
        {
            get
            {
                return Words.Conjunctions[index];
            }
        }
    }

    public sealed class OrConjunctionToken : ConjunctionToken
    {
        internal OrConjunctionToken(int index)
            : base(index)
        {
        }


        public override CompareTypes CompareType
        {
            get
            {
                return CompareTypes.Or;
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

    public sealed class AndConjunctionToken : ConjunctionToken
    {
        internal AndConjunctionToken(int index)
            : base(index)
        {
        }


        public override CompareTypes CompareType
        {
            get
            {
                return CompareTypes.And;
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
    /// True or false literal whose spelling comes from Words.Booleans.
    /// </summary>
    public abstract class BooleanToken : StringsToken, Phrase.IConstantPhrase
    {
        protected BooleanToken(int index)
            : base(index)
        {
        }

        public override string this[int index]
        {
            get
            {
                return Words.Booleans[index];
            }
        }

        public override PType GetPType()
        {
            return PluginManager.ConvertType(WKTypes.Boolean);
        }

        /// <summary>
        /// Index 0 is used for true and 1 for false; these must match the order of Words.Booleans.
        /// </summary>
        internal static BooleanToken Create(bool value)
        {
            if (value)
            {
                return new BooleanTrueToken(0);
            }
            return new BooleanFalseToken(1);
        }
    }

    public class BooleanTrueToken : BooleanToken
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

    public class BooleanFalseToken : BooleanToken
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
