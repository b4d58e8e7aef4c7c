using App.Delegates;
using Rules;
using Resources;
using Landero.Model;
using Landero.TypeModel;
using Landero;

namespace KeywordRules
{
    /// <summary>助詞</summary>
    internal class DeAriKeywordToken
        : 助詞字句, IKeywordToken
    {
        #region  コンストラクタ
        /// <summary>
        /// Takes its fixed text from the spelling of its keyword, so instances carry no text of
        /// their own and differ only by type.
        /// </summary>
        public DeAriKeywordToken()
            : base(KeywordSpellings.Of(Keywords.であり)[0])
        {
        }
        #endregion


        #region IToken メンバ

        /// <summary>
        /// Formats the token's text together with its runtime type name, which helps tell particle
        /// subclasses apart when debugging.
        /// </summary>
        public override string ToString() { return string.Format(StringTable.GetString194(), Text, GetType().Name); }

        #endregion




        #region IKeywordToken メンバ

        /// <summary>
        /// Reports a fixed keyword whatever the text, so callers can switch on the keyword instead
        /// of comparing strings.
        /// </summary>
        public Keywords Keyword { get { return Keywords.であり; } }
        #endregion
    }
}
