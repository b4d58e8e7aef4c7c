namespace Landero.Model
{
    using App.Delegates;

    /// <summary>
    /// 乗算の演算子 (＊) の字句です。
    /// </summary>
    public class 乗算演算子 : 乗算演算子字句
    {
        internal 乗算演算子(int index) : base(index)
        {
        }

        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return CharacterTables.AsteriskChars[index]; }
        }
    }
}
