namespace Landero.Model
{
    using App.Delegates;

    /// <summary>
    /// 排他的論理和の演算子 (⊕) の字句です。
    /// </summary>
    public class 排他的論理和演算子 : 演算子字句
    {
        internal 排他的論理和演算子(int index) : base(index)
        {
        }

        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return CharacterTables.XorSymbols[index]; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.排他的論理和演算子; }
        }
    }
}
