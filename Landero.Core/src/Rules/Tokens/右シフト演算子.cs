namespace Landero.Model
{
    using App.Delegates;

    /// <summary>
    /// 右シフトの演算子 (≫) の字句です。
    /// </summary>
    public class 右シフト演算子 : シフト演算子字句
    {
        internal 右シフト演算子(int index) : base(index)
        {
        }

        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return CharacterTables.GreaterGreaterSymbol[index]; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.右シフト演算子; }
        }
    }
}
