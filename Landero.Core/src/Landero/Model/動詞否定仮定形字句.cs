/*
 * Negative conditional verb token that reports IsNegative as true for every instance and shows the
 * verb's text followed by the parent's conditional suffix and then GetString1221.
 */
using Landero.TypeModel;
using Resources;

namespace Landero.Model
{
    /// <summary>動詞</summary>
    public class 動詞否定仮定形字句
        : 仮定形動詞字句
    {
        #region  コンストラクタ
        /// <summary>動詞</summary>
        public 動詞否定仮定形字句(string value, Landero.TypeModel.動詞語 verb) : base(value, verb) { }


        /// <summary>動詞</summary>
        public 動詞否定仮定形字句(string value, Landero.TypeModel.動詞語 verb, CodeRange range) : base(value, verb, range) { }
        #endregion


        public override bool IsNegative { get { return true; } }
        public override string DisplayText { get { return base.DisplayText + StringTable.GetString1221(); } }
    }
}
