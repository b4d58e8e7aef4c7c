/*
 * Conditional verb token: a 動詞字句 whose display text adds the GetString1220 suffix;
 * ConditionalVerbRule creates it, and the negative conditional token derives from it.
 */
using Landero.TypeModel;
using Resources;

namespace Landero.Model
{
    /// <summary>動詞</summary>
    public class 仮定形動詞字句
        : 動詞字句
    {
        #region  コンストラクタ
        /// <summary>動詞</summary>
        public 仮定形動詞字句(string value, Landero.TypeModel.動詞語 verb) : base(value, verb) { }


        /// <summary>動詞</summary>
        public 仮定形動詞字句(string value, Landero.TypeModel.動詞語 verb, CodeRange range) : base(value, verb, range) { }
        #endregion




        public override string DisplayText { get { return base.DisplayText + StringTable.GetString1220(); } }
    }
}
