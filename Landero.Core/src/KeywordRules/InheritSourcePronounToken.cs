namespace KeywordRules
{
    using Landero;
    using Landero.Model;

    /// <summary>
    /// 代名詞「継承元」の字句です。
    /// </summary>
    internal class InheritSourcePronounToken : 代名詞字句
    {
        /// <summary>
        /// Index 3 is 継承元 in the pronoun table, as PronounRule's tag 3 is.
        /// </summary>
        internal InheritSourcePronounToken() : base(3)
        {
        }

        /// <summary>
        /// The inherited construct is found when the statement runs, not from the sentence.
        /// </summary>
        internal override void SetSentence(Sentence sentence)
        {
        }

        /// <summary>The 種類 the one being parsed inherits, so 「継承元：…」 is bound to its procedure, not the overriding one.</summary>
        public override Landero.TypeModel.PType GetPType()
        {
            return BoundType?.InheritType;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.継承元代名詞字句; }
        }
    }
}
