/*
 * Starts a simple analog clock. Library assemblies embedded in the application's resource set are
 * loaded, a Landero binder is built once, and the main window draws a dial whose three hands it
 * turns from the current time. The static constructors of 広域種類 and メイン画面 both call MakeBinder, so
 * whichever type is touched first builds the binder. 起動 creates the global object, whose MainCode
 * shows the window, and binder objects are disposed only after MainCode returns. A timer in the
 * window calls 描画する時 each second to set each hand canvas's 角度 and repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
namespace アナログ時計
{
internal class メイン種類
{
/// <summary>
/// Loaded assemblies keyed by full name; Resolve also stores requested names here, with null for
/// any it could not load.
/// </summary>
public static Dictionary<string,Assembly> list;

private static ResourceManager rm;

private static Assembly Resolve(object a, ResolveEventArgs b)
{
var c = b.Name;
if (!list.ContainsKey(c))
 {
// The null entry is stored before loading, so a repeated or nested request for the same name
// returns null instead of loading again; a failed load leaves that null in place.
list[c] = null;
try
{
var d = Assembly.Load((byte[])rm.GetObject(c));
// The return below reads the requested name, so the loaded assembly reaches the caller only when
// the requested name equals this full name.
list[d.FullName] = d;
}
catch {}
}
return list[c];
}

/// <summary>
/// Passes the unhandled exception object, cast to Exception, to the Landero runtime.
/// </summary>
private static void HandleException(object a, UnhandledExceptionEventArgs b)
{
var c = (Exception)b.ExceptionObject;
Landero.RuntimeHelper.SetHandlerException(c);
}

public static void MakeBinder()
{
// Both static constructors call here, so this guard makes the setup run once and later calls
// return at once.
if (広域種類.binder != null) return;

list = Landero.TypeModel.PluginManager.GetResourceAssemblies(list);
// From here the plugin manager is given the assemblies; each of the four keys below must be in the
// returned list, or the dictionary indexer throws.
AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
var pm = new Landero.TypeModel.PluginManager();
pm.LoadAsStandard(list["brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],"brirevo.Host.dll");
pm.LoadAsStandard(list["Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.Core.dll");
pm.LoadAsStandard(list["Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.WinControl.dll");
pm.LoadAsStandard(list["Landero.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.PGraphics.dll");
Landero.ScriptEngine.SetEngineEnvironmentName("Landero.WinFormAppEnvironment, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
広域種類.binder = new Landero.RdrCallSite();
広域種類.binder.ImportSelf();
広域種類.binder.SetRemoteDebugger();
広域種類.binder.SetMessageNotifierName("Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
広域種類.binder.LoadAppResource("アナログ時計.PApplication");
広域種類.binder.SetUnhandledException();
広域種類.binder.IreRevision = 1388;
}

static メイン種類()
{
list = new Dictionary<string,Assembly>();
rm = new ResourceManager("アナログ時計.PApplication", typeof(メイン種類).Assembly);
var temp = Assembly.Load((byte[])rm.GetObject("brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
list[temp.FullName] = temp;
temp = Assembly.Load((byte[])rm.GetObject("Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
list[temp.FullName] = temp;
// Resolve is hooked only after the first two are loaded, so references the later assemblies make
// to those two can be answered from list.
AppDomain.CurrentDomain.AssemblyResolve += Resolve;
temp = Assembly.Load((byte[])rm.GetObject("Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
list[temp.FullName] = temp;
temp = Assembly.Load((byte[])rm.GetObject("Landero.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
list[temp.FullName] = temp;
}

public static void 起動()
{Application.EnableVisualStyles();
Application.SetCompatibleTextRenderingDefault(false);
Landero.RuntimeHelper.InitApp();
// Creating this first runs 広域種類's static constructor, which builds the binder that the instance
// constructor uses.
var 応用処理 = new 広域種類();
応用処理.MainCode();
広域種類.binder.DisposeObjects();
}

[STAThread]
public static void Main()
{
起動();
}
}
[Landero.種類]
internal class 広域種類 : Landero.ILanderoGlobalClass
{
internal static Landero.RdrCallSite binder;
internal static 広域種類 Instance;
private Landero.GlobalScopeIL _scope;
internal static Landero.CoreLibrary.日付時刻関連操作 日付時刻関連操作;
internal static Landero.CoreLibrary.基本 基本;
public 広域種類()
{
binder.AddGlobalObject(this);
_scope = new Landero.GlobalScopeIL(@"アナログ時計",binder,this);
Instance = this;
}

static 広域種類()
{
メイン種類.MakeBinder();
日付時刻関連操作 = binder.GetStaticObject<Landero.CoreLibrary.日付時刻関連操作>();
基本 = binder.GetStaticObject<Landero.CoreLibrary.基本>();
}

public void MainCode()
{binder.GetStaticObject<メイン画面>().表示(null);
// 起動 calls DisposeObjects only after this returns.
基本.待機();
}

}
public class メイン画面 : Landero.WinControl.ウィンドウ
{
private Landero.ConstructScopeIL _scope;
public object 子キャンバス4;
public object 円盤;
public object 子キャンバス1;
public object 秒針図形;
public object 子キャンバス2;
public object 分針図形;
public object 子キャンバス3;
public object 時針図形;
public Landero.CoreLibrary.タイマー タイマー１;
public Landero.PGraphics.キャンバス キャンバス1;

public virtual void 初期化する()
{
初期化開始();
var キャンバス1変数 = new Landero.PVariableNameIL<Landero.PGraphics.キャンバス>(_scope, "キャンバス1", キャンバス1);
Landero.PConverter.CastTo<Landero.PGraphics.キャンバス>(作る(キャンバス1変数, _scope.CreatePTypeName<Landero.PGraphics.キャンバス>(null)));
キャンバス1 = キャンバス1変数.Value;
// Client size 493 by 402, matching the canvas rectangle set below.
実質大きさ = Landero.PConverter.ConvertTo<Size>(new Landero.CoreLibrary.配列(new object[]{493, 402}));
広域種類.binder.SetValue(this, "内容", "シンプルアナログ時計");
広域種類.binder.SetValue(this, "移動順", 0);
広域種類.binder.SetValue(キャンバス1, "位置と大きさ", new Landero.CoreLibrary.配列(new object[]{0, 0, 493, 402}));
広域種類.binder.SetValue(キャンバス1, "移動順", 1);
広域種類.binder.SetValue(キャンバス1, "ドッキング方向", "全体");
初期化終了();
設計スケール比率 = Landero.PConverter.ConvertTo<SizeF>(new Landero.CoreLibrary.配列(new object[]{144, 144}));
}

public virtual void 描画する時(object 発生元, EventArgs この時)
{
// Seconds times 6 degrees, so at 15 s the second hand is at 90 and points to 3.
広域種類.binder.SetValue(子キャンバス1, "角度", Landero.PConverter.CastTo<Landero.CoreLibrary.日時形式>(Landero.CoreLibrary.日付時刻関連操作.今日).秒 * 360 / 60d);
広域種類.binder.SetValue(子キャンバス2, "角度", Landero.PConverter.CastTo<Landero.CoreLibrary.日時形式>(Landero.CoreLibrary.日付時刻関連操作.今日).分 * 360 / 60d);
// The hour hand moves 30 degrees per hour of a 12-hour dial plus half a degree per minute. At
// 15:30 this gives 3 × 30 + 30 × 360 / 12 / 60 = 90 + 15 = 105.
広域種類.binder.SetValue(子キャンバス3, "角度", Landero.PConverter.CastTo<Landero.CoreLibrary.日時形式>(Landero.CoreLibrary.日付時刻関連操作.今日).時 % 12 * 360 / 12d + Landero.PConverter.CastTo<Landero.CoreLibrary.日時形式>(Landero.CoreLibrary.日付時刻関連操作.今日).分 * 360 / 12d / 60d);
// Repaints so the new angles show.
キャンバス1.更新();
}

public virtual void キャンバス1の大きさが変化した時(object 発生元, EventArgs この時)
{
広域種類.binder.SetValue(this, "余白", 3);
// Centre of キャンバス1, halved as doubles: 493 by 402 gives (246.5, 201).
var 中心引数 = new object[]{(int)広域種類.binder.GetValue(キャンバス1, "幅") / 2d, (int)広域種類.binder.GetValue(キャンバス1, "高さ") / 2d};
var 中心 = Landero.PConverter.CastTo<Landero.WinControl.座標>(作る((Landero.PVariableName)null, _scope.CreatePTypeName<Landero.WinControl.座標>(中心引数)));
広域種類.binder.SetValue(子キャンバス4, "位置", new Landero.CoreLibrary.配列(new object[]{中心.横, 中心.縦}));
}

static メイン画面()
{
メイン種類.MakeBinder();
}

public メイン画面()
{
_scope = new Landero.ConstructScopeIL(@"アナログ時計",広域種類.binder,this);
// Controls first: the dial is built on キャンバス1, which 初期化する makes.
初期化する();
// 子キャンバス4 is the dial's centre (placed by キャンバス1の大きさが変化した時). Each hand stands on a
// child canvas of size 0 at that centre, so the 角度 set in 描画する時 turns the hand about the centre;
// 角度 0 points to 12.
子キャンバス4 = キャンバス1.子キャンバスを作る();
円盤 = ((Landero.PGraphics.子キャンバス)子キャンバス4).円を描く();
// Disc 240 across, placed at -120 so that its centre sits on 子キャンバス4's origin.
広域種類.binder.SetValue(円盤, "位置と大きさ", new Landero.CoreLibrary.配列(new object[]{-120, -120, 240, 240}));
子キャンバス3 = ((Landero.PGraphics.子キャンバス)子キャンバス4).子キャンバスを作る();
時針図形 = ((Landero.PGraphics.子キャンバス)子キャンバス3).線を描く();
// Hand lengths are 65 for hours, 95 for minutes and 110 for seconds. All are measured upward from
// the centre and stay inside the disc's radius of 120.
広域種類.binder.SetValue(時針図形, "終点", new Landero.CoreLibrary.配列(new object[]{0, -65}));
子キャンバス2 = ((Landero.PGraphics.子キャンバス)子キャンバス4).子キャンバスを作る();
分針図形 = ((Landero.PGraphics.子キャンバス)子キャンバス2).線を描く();
広域種類.binder.SetValue(分針図形, "終点", new Landero.CoreLibrary.配列(new object[]{0, -95}));
子キャンバス1 = ((Landero.PGraphics.子キャンバス)子キャンバス4).子キャンバスを作る();
秒針図形 = ((Landero.PGraphics.子キャンバス)子キャンバス1).線を描く();
広域種類.binder.SetValue(秒針図形, "終点", new Landero.CoreLibrary.配列(new object[]{0, -110}));
// Places the dial now: キャンバス1's events are bound only once this constructor has finished.
キャンバス1の大きさが変化した時(キャンバス1, EventArgs.Empty);
{
var タイマー１変数 = new Landero.PVariableNameIL<Landero.CoreLibrary.タイマー>(_scope, "タイマー１", タイマー１);
Landero.PConverter.CastTo<Landero.CoreLibrary.タイマー>(作る(タイマー１変数, _scope.CreatePTypeName<Landero.CoreLibrary.タイマー>(null)));
タイマー１ = タイマー１変数.Value;
}
// Every second the hands are set from the clock time and the canvas repainted (描画する時 also runs
// on each paint of the window, its own 描画する).
タイマー１.時間になった += 描画する時;
タイマー１.間隔 = 1000;
タイマー１.開始();
}
}
/// <summary>
/// The static constructor fills each array with the one particle its field is named after.
/// </summary>
internal class ParticleFields
{
public static string[] へ;
public static string[] に;

static ParticleFields()
{
へ = new string[]{"へ"};
に = new string[]{"に"};
}
}
}
