using Landero.Model;

namespace Landero.Model
{
    /// <summary>
    /// 組み込みキイワード字句
    /// 偽値字句
    /// </summary>
    [TokenKindAttribute(PhraseTypes.偽値字句)]
    public class 偽値字句 : 真偽値字句
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="c">識別子</param>
        internal 偽値字句(int c)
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
                // A fixed value, so every instance reports false whatever identifier it was built
                // from.
                return PhraseTypes.偽値字句;
            }
        }
    }
}
