/*
 * A negation condition that stores an expression and its negating token. Its type is always the
 * plugin Boolean type, and Formula and Phrases return the same array.
 */
using System;

using Landero.Parser;
using Landero.TypeModel;

#pragma warning disable 660,661 // operator == ver

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 条件フレーズを否定する条件文「（条件）でない」フレーズを格納します。
	/// </summary>
	public class NotCondition : PhraseContainer, IConditionPhrase
	{
		public readonly IPhrase Expression;
		internal readonly IPhrase NotToken;
		private IPhrase[] phrases;
		
		internal NotCondition(IPhrase expression, IPhrase notToken)
		{
			this.Expression = expression;
			NotToken = notToken;
			// By default the children are the expression, then the not token. The second
			// constructor instead takes an array built by the caller and uses it as is.
			phrases = new IPhrase[]
			{
				this.Expression,
				NotToken,
			};
		}
		
		internal NotCondition(IPhrase expression, IPhrase notToken, IPhrase[] phrases)
		{
			this.Expression = expression;
			NotToken = notToken;
			this.phrases = phrases;
		}

		public IPhrase[] Formula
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
				return PhraseTypes.NotCondition;
			}
		}

		public override IPhrase[] Phrases
		{
			get { return phrases; }
		}

		public override PType GetPType()
		{
			return PluginManager.ConvertType(WKTypes.Boolean);
		}
	}
}
