namespace Landero.Model
{
    using App.Delegates;

    /// <summary>
    /// 冪乗算の演算子 (＾) の字句です。
    /// </summary>
    public class 冪乗算演算子 : PowerOperatorToken, IRemainPowerOperator
    {
        internal 冪乗算演算子(int index) : base(index)
        {
        }

        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return CharacterTables.CaretChars[index]; }
        }
    }
}
