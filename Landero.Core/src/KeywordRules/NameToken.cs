namespace KeywordRules
{
    using Landero;
    using Landero.Model;

    /// <summary>
    /// 引数の名前の前に置く一文字記号の字句です。
    /// </summary>
    internal class NameToken : 一文字記号字句
    {
        internal NameToken(int index) : base(index)
        {
        }
        /// <summary>
        /// The spellings are the ones TokenMatcher registers for this token.
        /// </summary>
        public override char this[int index]
        {
            get { return Resources.StringTable.GetString756()[index]; }
        }
    }
}
