namespace Landero.Model
{
    using App.Delegates;

    /// <summary>
    /// 剰余算の演算子 (％) の字句です。
    /// </summary>
    public class 剰余算演算子 : 剰演算子字句, IMultiDivideOperator, IRemainPowerOperator
    {
        internal 剰余算演算子(int index) : base(index)
        {
        }

        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return CharacterTables.PercentChars[index]; }
        }
    }
}
