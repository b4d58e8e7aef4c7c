/*
 * Bundles an escape phrase, a cast keyword and an expression into one container whose children are
 * ordered escape, cast token, expression.
 */
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 型キャスト用のキーワードと式を格納します。
	/// </summary>
	public class CastPhrase : PhraseContainer, IExpressionPhrase
	{
        internal readonly IPhrase Escape;
		internal readonly CastName CastToken;
		internal readonly IPhrase Expression;
		private readonly IPhrase[] phrases;
		internal CastPhrase(IPhrase escape, CastName castToken, IPhrase expression)
		{
			Escape = escape;
			CastToken = castToken;
			Expression = expression;
			phrases = new IPhrase[]
			{
				Escape,
				CastToken,
				Expression,
			};
		}

		/// <summary>
		/// The reported type is the inner expression's type. The cast token does not change it
		/// here.
		/// </summary>
		public override PType GetPType()
		{
			return Expression.GetPType();
		}

		public override IPhrase[] Phrases
		{
			get
			{
				return phrases;
			}
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.CastPhrase;
			}
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", this.Text, GetType().Name);
		}		
	}
}
