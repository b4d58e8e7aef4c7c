/*
 * A shift operator token whose text and direction are fixed when it is created; the direction
 * chooses its phrase type.
 */
namespace Landero.Model
{
    /// <summary>
    /// 二文字の記号 (「&lt;&lt;」「&gt;&gt;」) で書いたシフト演算子の字句です。向きは字句の種類で表します。
    /// </summary>
    public class シフト演算子句 : Token, IOperator
    {
        private readonly string text;
        private readonly OperatorTypes shiftType;

        internal シフト演算子句(string text, OperatorTypes shiftType)
        {
            this.text = text;
            this.shiftType = shiftType;
        }

        public override string Text
        {
            get { return text; }
        }

        public override PhraseTypes PhraseType
        {
            // LeftShift gives 左シフト演算子句; any other OperatorTypes value, not only RightShift, gives
            // 右シフト演算子句.
            get { return shiftType == OperatorTypes.LeftShift ? PhraseTypes.左シフト演算子句 : PhraseTypes.右シフト演算子句; }
        }
    }
}
