namespace Landero.Model
{
    using TypeModel;

    /// <summary>
    /// コンパイル時の呼出元に呼出の情報を提供するためのインターフェイス。
    /// </summary>
    public interface ICallSite
    {
        /// <summary>
        /// 手続きの評価時に用いられるメソッド情報を取得する。
        /// </summary>
        手順定義 MethodInfo { get; }

        /// <summary>
        /// 手続きの呼出を表す式を取得する。
        /// </summary>
        IPrototypeExpression Expression { get; }
    }
}
