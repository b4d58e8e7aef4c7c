namespace Landero.Model
{
    using Landero;
    using Landero.Model.Phrase;
    using Landero.TypeModel;
    using Resources;

    //     続き呼出式
    //     部分メソッドの全ての引数が指定されていない不完全な呼出式。
    public sealed class ParticalCallExpression : DynamicCallExpression
    {
        //     <see cref="T:Landero.Model.ParticalCallExpression" />クラスの新しいインスタンスを初期化します。
        //     <param name="baseExpr">型演算式。</param>
        //     <param name="overloads">多重定義集合。</param>
        internal ParticalCallExpression(IPrototypeExpression baseExpr, OverloadCollection overloads) : base(baseExpr, overloads)
        {
        }

        //     句の種類を取得します。
        //     句の種類。既定値はLandero.PhraseTypes.None。
        public override PhraseTypes PhraseType => PhraseTypes.ParticalCallExpression;

        //     呼び出す前文を取得します。
        //     呼び出す前文。存在しない場合はnull。
        internal IPhrase GetFormerPhrase() => protoExpr.BaseSentence?.Former;

        //     このインスタンスの文字列による表記を返します。
        //     String型の値。
        public override string ToString() => string.Format(StringTable.GetString194(), Text, GetType().Name);
    }
}
