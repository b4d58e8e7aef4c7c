namespace Landero.Model
{
    using App.Delegates;

    /// <summary>
    /// 左シフトの演算子 (≪) の字句です。
    /// </summary>
    public class 左シフト演算子 : シフト演算子字句
    {
        internal 左シフト演算子(int index) : base(index)
        {
        }

        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return CharacterTables.LessLessSymbol[index]; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.左シフト演算子; }
        }
    }
}
