namespace Landero.Model
{
    using App.Delegates;

    /// <summary>
    /// 除余算の演算子の字句です。
    /// </summary>
    public class 除余算演算子 : 除余算演算子字句
    {
        internal 除余算演算子(int index) : base(index)
        {
        }

        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return Resources.StringTable.GetString769()[index]; }
        }
    }
}
