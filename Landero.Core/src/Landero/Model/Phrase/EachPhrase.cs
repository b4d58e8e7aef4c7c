/*
 * Pairs a collection expression with its each-suffix phrase. The type reported is the expression's
 * type.
 */
using Landero.TypeModel;
using Landero.Parser;
using Brirevo.Text;

#pragma warning disable 660,661 // operator == ver

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 「集合Aの要素すべて 要素を用いた処理」フレーズを格納します。
	/// </summary>
	public class EachPhrase : PhraseContainer
	{
		internal readonly IPhrase Expression;
		internal readonly EachSuffixPhrase Suffix;
		internal EachPhrase(IPhrase expression, EachSuffixPhrase sulffix)
		{
			this.Expression = expression;
			this.Suffix = sulffix;
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.EachPhrase;
			}
		}

		public override PType GetPType()
		{
			return Expression.GetPType();
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", this.Text, GetType().Name);
		}

		public override IPhrase[] Phrases
		{
			get
			{
				// Only the expression is listed as a child; the suffix is not included. A new
				// array is built on every read.
				return new IPhrase[] { this.Expression };
			}
		}
	}
}
