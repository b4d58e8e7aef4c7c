/*
 * Sets up the binding scope and runs the constructor. The constructor builds the controls, creates
 * タイマー１ with 間隔 1 and resets カウンタ to 0. The static constructor makes sure the shared binder exists
 * first.
 */
namespace ストップウォッチ
{
    using Landero;
    using Landero.CoreLibrary;
    using Landero.WinControl;
public partial class メイン画面 : Landero.WinControl.ウィンドウ 
{
    private Landero.ConstructScopeIL _scope;
    static メイン画面() 
    {
        メイン種類.MakeBinder();
    }

    public メイン画面()
    {
        // _scope must exist before 初期化する, which passes it to every control it creates.
        _scope = new Landero.ConstructScopeIL("ストップウォッチ", 広域種類.binder, this);
        初期化する();
        {
            var _p1 = new Landero.PVariableNameIL<Landero.CoreLibrary.タイマー>(_scope, "タイマー１", タイマー１);
            var _p2 = Landero.PConverter.CastTo<Landero.CoreLibrary.タイマー>(作る((Landero.PVariableName)_p1, (Landero.PTypeName)_scope.CreatePTypeName<Landero.CoreLibrary.タイマー>()));
            タイマー１ = _p1.Value;
            var _p3 = _p2;
            タイマー１.間隔 = 1;
        }
        カウンタ = 0;
    }
}
} // end of namespace ストップウォッチ
