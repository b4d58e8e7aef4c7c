/*
 * Models a square-bracketed phrase. Every constructor passes a start, a contents array and an end
 * to the bracket base, wrapping a single inner phrase in a one-element array.
 */
namespace Landero.Model
{
    /// <summary>
    /// 角括弧で囲まれた句を表します。
    /// 例: "[名前]"：四角囲い句(Inner="名前",Open="[")
    /// </summary>
    public class 四角囲い句 : 囲い句, IExpressionPhrase
    {
        public 四角囲い句(IPhrase start, IPhrase inner, IPhrase end)
            : base(start, new IPhrase[] { inner }, end)
        {
        }

        /// <summary>
        /// Takes the contents array as given, for brackets that hold several phrases.
        /// </summary>
        public 四角囲い句(IPhrase start, IPhrase[] contents, IPhrase end)
            : base(start, contents, end)
        {
        }

        /// <summary>
        /// 閉じられていない角括弧 (開き括弧と中身だけ) から作ります。閉じ括弧はありません。
        /// </summary>
        public 四角囲い句(IPhrase start, IPhrase inner)
            : base(start, new IPhrase[] { inner }, null)
        {
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.四角囲い句; }
        }
    }
}
