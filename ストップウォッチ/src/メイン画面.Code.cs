/*
 * Builds a window with one label and one button, and counts timer events into it. 初期化する creates
 * both controls through 作る, then sets their layout and text, and the window's, between 初期化開始 and
 * 初期化終了. A click calls 停止 or 開始 on タイマー１. Each timer event passes カウンタ through 増やす and shows the
 * result in ラベル1.
 */
namespace ストップウォッチ
{
using System;
using Landero;
using Landero.CoreLibrary;
using Landero.WinControl;
using System.Drawing;

public partial class メイン画面 : ウィンドウ
{
    public タイマー タイマー１;
    public Int32 カウンタ;
    public ラベル ラベル1;
    public ボタン ボタン1;
    public virtual void 初期化する()
    {
        初期化開始();
        {
            // 作る fills the wrapper rather than the field, so ラベル1 is read back from _p4.Value. The
            // SetValue calls below need that value assigned first.
            var _p4 = new Landero.PVariableNameIL<Landero.WinControl.ラベル>(_scope, "ラベル1", ラベル1);
            var _p5 = Landero.PConverter.CastTo<Landero.WinControl.ラベル>(作る((Landero.PVariableName)_p4, (Landero.PTypeName)_scope.CreatePTypeName<Landero.WinControl.ラベル>()));
            ラベル1 = _p4.Value;
            var _p6 = _p5;
        }
        {
            var _p7 = new Landero.PVariableNameIL<Landero.WinControl.ボタン>(_scope, "ボタン1", ボタン1);
            var _p8 = Landero.PConverter.CastTo<Landero.WinControl.ボタン>(作る((Landero.PVariableName)_p7, (Landero.PTypeName)_scope.CreatePTypeName<Landero.WinControl.ボタン>()));
            ボタン1 = _p7.Value;
            var _p9 = _p8;
        }
        実質大きさ = Landero.PConverter.ConvertTo<Size>(new 配列(296, 232));
        広域種類.binder.SetValue(this, "内容", "カウントタイマー");
        広域種類.binder.SetValue(this, "移動順", 0);
        広域種類.binder.SetValue(this, "間隔", new Landero.CoreLibrary.配列(4));
        広域種類.binder.SetValue(ラベル1, "位置と大きさ", new Landero.CoreLibrary.配列(62, 102, 176, 60));
        ラベル1.内容 = "0";
        ラベル1.フォント = Landero.PConverter.ConvertTo<Font>("MS UI Gothic,18");
        ラベル1.文字配置 = ContentAlignment.MiddleCenter;
        広域種類.binder.SetValue(ラベル1, "移動順", 3);
        広域種類.binder.SetValue(ラベル1, "間隔", new Landero.CoreLibrary.配列(4, 0, 4, 0));
        広域種類.binder.SetValue(ボタン1, "位置と大きさ", new Landero.CoreLibrary.配列(62, 36, 176, 34));
        広域種類.binder.SetValue(ボタン1, "内容", "開始/停止ボタン");
        広域種類.binder.SetValue(ボタン1, "移動順", 2);
        広域種類.binder.SetValue(ボタン1, "間隔", new Landero.CoreLibrary.配列(4));
        初期化終了();
        設計スケール比率 = Landero.PConverter.ConvertTo<SizeF>(new 配列(144, 144));
    }

    public virtual void ボタン1がクリックされた時(System.Object 発生元, System.EventArgs この時)
    {
        // Each click flips the state: 停止 when 動作中 reports true, 開始 otherwise.
        if (タイマー１.動作中())
        {
            タイマー１.停止();
        }
        else
        {
            タイマー１.開始();
        }
    }

    public virtual void タイマー１が時間になった時(System.Object 発生元, System.EventArgs この時)
    {
        // カウンタ is wrapped as 整数 and passed by ref so 増やす can replace it. ToInt reads the new value
        // back before the label text is set.
        Landero.CoreLibrary.数値 _g_t1 = (Landero.CoreLibrary.数値)(new Landero.CoreLibrary.整数(カウンタ));
        広域種類.数学関数.増やす(ref _g_t1);
        カウンタ = _g_t1.ToInt();
        ラベル1.内容 = Landero.PConverter.ToString(カウンタ);
    }
}
} // end of namespace ストップウォッチ
