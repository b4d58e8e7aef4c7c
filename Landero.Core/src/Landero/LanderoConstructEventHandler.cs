namespace Landero
{
    using Landero.RuntimeModel;

    /// <summary>
    /// ドキュメント作成処理ハンドラを表します。
    /// </summary>
    public delegate void LanderoConstructEventHandler(PObjectConstruct sender, PObjectConstruct e);
}
