using Landero.TypeModel;
using Landero.Model.Phrase;
using Resources;

namespace Landero.Model
{
    /// <summary>動詞</summary>
    public class 短縮連用形動詞字句
        : 連用形基底動詞字句
    {
        #region  コンストラクタ
        /// <summary>動詞</summary>
        public 短縮連用形動詞字句(string value, Landero.TypeModel.動詞語 verb) : base(value, verb) { }


        /// <summary>動詞</summary>
        internal 短縮連用形動詞字句(string value, Landero.TypeModel.動詞語 verb, CodeRange range) : base(value, verb, range) { }
        #endregion
    }
}
