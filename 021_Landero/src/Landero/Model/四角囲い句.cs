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

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.四角囲い句; }
        }
    }
}
