/*
 * A parenthesised enclosure whose behaviour all comes from 囲い句; this class only fixes the kind and
 * marks it as an expression.
 */
namespace Landero.Model
{

	/// <summary>
	/// 丸括弧を表すもの
	/// 例：（丸括弧部分など）
	/// "(true)"：丸囲い句(Inner="true",Open="(")
	/// </summary>
	public class 丸囲い句 :
        囲い句, IExpressionPhrase
    {

        /// <summary>
        /// With no inner phrases the actual phrase is null, so ActualText and DisplayText give the
        /// empty string.
        /// </summary>
        public 丸囲い句(IPhrase start, IPhrase end)
            : base(start, new IPhrase[0], end)
        {
        }

        public 丸囲い句(IPhrase start, IPhrase[] innerPhrases, IPhrase end)
            : base(start, innerPhrases, end)
        {
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.丸囲い句; }
        }
    }
}
