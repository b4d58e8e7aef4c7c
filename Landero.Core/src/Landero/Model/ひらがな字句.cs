using Landero.Model;

namespace Landero.Model
{
    /// <summary>
    /// ひらがな字句
    /// </summary>
    [TokenKindAttribute(PhraseTypes.ひらがな字句)]
    public class ひらがな字句 : 未知語字句
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="c">単語</param>
        internal ひらがな字句(string c)
            : base(c)
        {
        }

        /// <summary>
        /// 句の属性を取得
        /// </summary>
        public override PhraseTypes PhraseType
        {
            get
            {
                // A fixed value that overrides the one from the unknown-word base, so these tokens
                // are matched as their own phrase type.
                return PhraseTypes.ひらがな字句;
            }
        }
    }
}
