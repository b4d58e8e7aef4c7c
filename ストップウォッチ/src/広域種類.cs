/*
 * Holds the shared binder and library objects. The static constructor builds the binder before
 * fetching 数学関数 and 基本 from it. MainCode shows メイン画面 and then calls 基本.待機.
 */
namespace ストップウォッチ
{
using Landero;

[種類]
internal partial class 広域種類 : ILanderoGlobalClass
{
    internal static RdrCallSite binder;
    internal static 広域種類 Instance;
    private GlobalScopeIL _scope;
    static 広域種類() 
    {
        メイン種類.MakeBinder();
        数学関数 = binder.GetStaticObject<Landero.CoreLibrary.数学関数>();
        基本 = binder.GetStaticObject<Landero.CoreLibrary.基本>();
    }

    public 広域種類()
    {
        binder.AddGlobalObject(this);
        _scope = new GlobalScopeIL("ストップウォッチ", binder, this);
        Instance = this;
    }

    public void MainCode()
    {
        binder.GetStaticObject<メイン画面>().表示(null);
        基本.待機();
    }

}
} // end of namespace ストップウォッチ
