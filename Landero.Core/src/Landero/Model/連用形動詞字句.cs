/*
 * Defines the continuative verb tokens: an abstract base that adds the GetString1218 suffix to the
 * verb's display text, and the plain 連用形動詞字句 that takes it unchanged. The shortened and attendant
 * continuative tokens derive from the same base, so a check against the base type covers all
 * three.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;
using Resources;

namespace Landero.Model
{
    /// <summary>動詞</summary>
    public abstract class 連用形基底動詞字句
        : 動詞字句
    {
        /*--------------------------------------------------
         * 	連用形動詞
         *-------------------------------------------------*/
        #region  コンストラクタ
        /// <summary>動詞</summary>
        public 連用形基底動詞字句(string value, Landero.TypeModel.動詞語 verb) : base(value, verb) { }


        /// <summary>動詞</summary>
        internal 連用形基底動詞字句(string value, Landero.TypeModel.動詞語 verb, CodeRange range) : base(value, verb, range) { }
        #endregion


        /// <summary>
        /// Every derived token inherits this suffix unless it overrides DisplayText.
        /// </summary>
        public override string DisplayText{ get { return base.DisplayText + StringTable.GetString1218(); } }
    }


    /// <summary>連用形の動詞</summary>
    public class 連用形動詞字句
        : 連用形基底動詞字句
    {
        #region  コンストラクタ
        /// <summary>連用形の動詞</summary>
        public 連用形動詞字句(string value, Landero.TypeModel.動詞語 verb) : base(value, verb) { }


        /// <summary>連用形の動詞</summary>
        internal 連用形動詞字句(string value, Landero.TypeModel.動詞語 verb, CodeRange range) : base(value, verb, range) { }
        #endregion
    }
}
