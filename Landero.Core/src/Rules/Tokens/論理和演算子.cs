namespace Landero.Model
{
    using App.Delegates;

    /// <summary>
    /// 論理和の演算子 (∨) の字句です。
    /// </summary>
    public class 論理和演算子 : 演算子字句
    {
        internal 論理和演算子(int index) : base(index)
        {
        }

        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return CharacterTables.OrSymbols[index]; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.論理和演算子; }
        }
    }
}
