namespace Landero.Model
{
    using App.Delegates;

    /// <summary>
    /// 論理否定の演算子 (￢) の字句です。
    /// </summary>
    public class 否定論理演算子 : 演算子字句
    {
        internal 否定論理演算子(int index) : base(index)
        {
        }

        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return CharacterTables.NotSymbols[index]; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.否定論理演算子; }
        }
    }
}
