/*
 * Wraps one expression phrase as the start of a judgement. That expression is its only child
 * phrase and also gives it its type.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 仮定形の動詞で終わる比較 (「AがBならば」の前半など) から始まる、判断の冒頭となる式を表します。
    /// </summary>
    public class 判断冒頭句 : PhraseContainer, IExpressionPhrase
    {
        private readonly IPhrase expression;

        internal 判断冒頭句(IPhrase expression)
        {
            this.expression = expression;
        }

        /// <summary>
        /// 判断の式を取得します。
        /// </summary>
        public IPhrase Expression
        {
            get { return expression; }
        }

        public override IPhrase[] Phrases
        {
            // A new one-element array is built on every read, so callers cannot replace the stored
            // expression through it.
            get { return new IPhrase[] { expression }; }
        }

        public override PType GetPType()
        {
            return expression.GetPType();
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.判断冒頭句; }
        }
    }
}
