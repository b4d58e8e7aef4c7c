/*
 * Conjunction token for logical and, which ConjunctionRule creates for tag 0. It reports
 * OperatorTypes.And as its compare type and 論理積字句 as its phrase kind, and the class is sealed so
 * these answers stay fixed.
 */
using Landero.Model;

namespace Landero.Model
{
    /// <summary>
    /// 組み込みキイワード字句
    /// 論理積（And）を表す接続詞字句
    /// </summary>
    [TokenKindAttribute(PhraseTypes.論理積字句)]
    public sealed class 論理積字句 : 接続詞字句
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="c">識別子</param>
        internal 論理積字句(int c)
            : base(c)
        {
        }

        /// <summary>
        /// 比較演算タイプを取得
        /// </summary>
        public override OperatorTypes CompareType
        {
            get
            {
                return OperatorTypes.And;
            }
        }

        /// <summary>
        /// 句の属性を取得
        /// </summary>
        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.論理積字句;
            }
        }
    }
}
