/*
 * Continuative verb token created by AttendantVerbRule; it shares the base class's text and verb
 * handling and only lengthens the display text.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;
using Resources;

namespace Landero.Model
{
    /// <summary>動詞</summary>
    public class 付帯連用形動詞字句
        : 連用形基底動詞字句
    {
        #region  コンストラクタ
        /// <summary>動詞</summary>
        public 付帯連用形動詞字句(string value, Landero.TypeModel.動詞語 verb) : base(value, verb) { }


        /// <summary>動詞</summary>
        internal 付帯連用形動詞字句(string value, Landero.TypeModel.動詞語 verb, CodeRange range) : base(value, verb, range) { }
        #endregion




        /// <summary>
        /// The base already appended GetString1218, so the suffix appears twice.
        /// </summary>
        public override string DisplayText { get { return base.DisplayText + StringTable.GetString1218(); } }
    }
}
