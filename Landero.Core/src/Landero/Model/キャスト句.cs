/*
 * Represents a cast of an expression to a type written with an arrow operator token. The
 * constructor resolves the target type once from the cast-type phrase. It rebuilds the child
 * phrases as expression, operator, then type phrase. GetPType returns that stored target type.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// キャスト句を扱います
    /// </summary>
    public class キャスト句 : PhraseContainer, IExpressionPhrase
    {
        /// <summary>
        /// キャスト対象の式
        /// </summary>
        public readonly IPhrase Expression;

        /// <summary>
        /// キャスト演算子
        /// </summary>
        internal readonly KeywordRules.ArrowToken 目名キャスト演算子;

        /// <summary>
        /// キャストする型
        /// </summary>
        public readonly PType CastPType;

        private readonly IPhrase[] _Phrases;

        internal キャスト句(IPhrase expression, KeywordRules.ArrowToken symbol, IPhrase castType)
        {
            Expression = expression;
            this.目名キャスト演算子 = symbol;
            // The target type is read once here and stored, so GetPType does not consult castType
            // again.
            CastPType = castType.GetPType();
            // The child phrases are always these three, in source order, whatever phrases
            // surrounded the cast.
            _Phrases = new IPhrase[] { Expression, this.目名キャスト演算子,castType };
        }

        #region IPhrase メンバ

        public override PType GetPType()
        {
            return CastPType;
        }

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.キャスト句; }
        }

        #endregion

        public override string ToString()
        {
            return string.Format(oa.ph.bz(), Text, this.GetType().Name);
        }
    }
}
