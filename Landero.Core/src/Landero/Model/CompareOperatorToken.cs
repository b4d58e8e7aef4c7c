/*
 * Holds the two comparison keyword tokens, which keep the source text as written for Text. 比較演算子字句
 * takes its OperatorTypes from the constructor. 等価比較演算子字句 always reports Equal and has its own
 * PhraseType, so callers can tell equality apart without reading CompareType.
 */
using Landero.Parser;

namespace Landero.Model
{
    /// <summary>
    /// Comparison keyword whose kind is fixed when it is built; the text is kept as written.
    /// </summary>
    public class 比較演算子字句 : Token, ICompareOperator
    {
        private string values;

        private OperatorTypes compareType;

        /// <summary>
        /// The text and the kind are set independently, so the caller must keep the spelling
        /// consistent with the operator it stands for.
        /// </summary>
        internal 比較演算子字句(string text, OperatorTypes compareType)
        {
            values = text;
            this.compareType = compareType;
        }

        public OperatorTypes CompareType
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
                // Every instance shares this PhraseType whatever its CompareType, so code that
                // needs the exact comparison must read CompareType.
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

        /// <summary>
        /// No kind is passed because CompareType is fixed at Equal.
        /// </summary>
        internal 等価比較演算子字句(string text)
        {
            values = text;
        }

        public OperatorTypes CompareType
        {
            get
            {
                return OperatorTypes.Equal;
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
