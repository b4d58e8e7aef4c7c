using Resources;

namespace Landero.Model
{
    /// <summary>それらに対する代名詞</summary>
    public class それら代名詞字句
        : それ代名詞字句
    {
        #region  コンストラクタ
        /// <summary>代名詞</summary>
        public それら代名詞字句() : base(4) { }
        #endregion
    }
}
