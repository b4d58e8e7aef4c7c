/*
 * A static variable: an inner phrase followed by its exclamation operator token. Text and Range
 * span both, and the type is the inner phrase's type.
 */
using Landero.TypeModel;
using Landero.CoreLibrary;

namespace Landero.Model
{

	/// <summary>
    /// 静的変数を表す式
	/// </summary>
	public class 静的変数式 :
        PhraseContainer,
        IPhrase,
		IStatement
    {
        /// <summary>
		/// 空白を取ったトークン
		/// </summary>
        public readonly IPhrase Inner;

        internal readonly KeywordRules.ExclamationToken StaticOperator;

        internal 静的変数式(IPhrase left, KeywordRules.ExclamationToken op)
        {
            this.StaticOperator = op;
            this.Inner = left;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.静的変数式; }
        }

        public override PType GetPType()
        {
            return this.Inner.GetPType();
        }

        public override string ToString()
        {
            return string.Format(Strings.Properties.Plus, Text, GetType().Name);
        }

        public override IPhrase[] Phrases
        {
            // Built afresh on each read in source order, inner phrase then operator.
            get { return new IPhrase[] { this.Inner, StaticOperator }; }
        }
    }
}
