/*
 * Holds an expression together with the keyword token that ends an each construct. Its type comes
 * from the expression.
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
	public class EachSuffixPhrase : PhraseContainer
	{
		internal readonly KeywordToken Suffix;
		internal readonly IPhrase Expression;
        internal EachSuffixPhrase(IPhrase expression, KeywordToken suffix)
		{
			this.Suffix = suffix;
			this.Expression = expression;
		}

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.EachSuffixPhrase;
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
				// The children are the expression followed by the suffix keyword, returned in a
				// new array on every read.
				return new IPhrase[] { this.Expression, this.Suffix };
			}
		}
	}
}
