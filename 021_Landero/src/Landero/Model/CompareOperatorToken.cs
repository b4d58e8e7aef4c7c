using Landero.Parser;

namespace Landero.Model
{
    /// <summary>
    /// Comparison keyword whose kind is fixed when it is built; the text is kept as written.
    /// </summary>
    public class CompareOperatorToken : Token, ICompareOperator
    {
        private string values;

        private CompareTypes compareType;

        internal CompareOperatorToken(string text, CompareTypes compareType)
        {
            values = text;
            this.compareType = compareType;
        }

        public CompareTypes CompareType
        {
            get
            {
                return compareType;
            }
        }

        #region IPhraseUnit members

        public override string Text
        {
            get
            {
                return values;
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.CompareOperatorToken;
            }
        }
        #endregion
    }


    /// <summary>
    /// Equality comparison; CompareType is always Equal, whatever the text.
    /// </summary>
    public class 等価比較演算子字句 : Token, ICompareOperator
    {
        private string values;

        internal 等価比較演算子字句(string text)
        {
            values = text;
        }

        public CompareTypes CompareType
        {
            get
            {
                return CompareTypes.Equal;
            }
        }

        #region IPhraseUnit members

        public override string Text
        {
            get
            {
                return values;
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.EqualCompareOperatorToken;
            }
        }
        #endregion
    }
}
