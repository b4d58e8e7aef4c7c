/*
 * Loads the program's library assemblies from byte arrays in the "CSV2TEXT_FREE.PApplication"
 * resources and serves them through an AppDomain AssemblyResolve handler until the script engine
 * takes over. The static constructor preloads five assemblies into the shared `list` dictionary,
 * keyed by full name, before any instance code runs. RunCode then rebuilds `list` through
 * PluginManager, detaches the resolver, registers the same five assemblies as standard plugins,
 * and runs the embedded .rdrx script if it loads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Landero;
using Landero.CoreLibrary;
using Landero.TypeModel;
partial class MainClass
{/* メインクラス */
  
  public static Dictionary<string,Assembly> list;
  static ResourceManager rm;
  /// <summary>
  /// Looks up the requested name in `list` and only tries a resource load on the first miss, so
  /// later requests for the same name come from the cache.
  /// </summary>
  private static Assembly Resolve(object a,ResolveEventArgs b)
  {
    string n = b.Name;/* アセンブリ名取得 */
    if (list.ContainsKey(n)==false)
    {
      // The null entry is stored before loading, so a failed load, or a re-entrant request for the
      // same name, returns null instead of retrying.
      list [n] = null;
      try
      {
        Assembly asm = Assembly.Load((byte[])(rm.GetObject(n)));
        // The result is stored under the loaded assembly's own FullName, so if that differs from
        // the requested name, the requested entry stays null.
        list[asm.FullName] = asm;
      } catch {} /* アセンブリ解決 */
    }
    return list[n];
  }
  /// <summary>
  /// HandleException is attached before the preloads. Resolve is attached only after all five are
  /// in `list`.
  /// </summary>
  static MainClass()
  {
    list = new Dictionary<string,Assembly>();

    rm = new ResourceManager("CSV2TEXT_FREE.PApplication", typeof(MainClass).Assembly);
    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleException);



    Assembly asm;
      // Each key stored in `list` here must match the strings RunCode uses on it.
      asm = Assembly.Load((byte[])(rm.GetObject("brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null")));
      list[asm.FullName]=asm;
      asm = Assembly.Load((byte[])(rm.GetObject("Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null")));
      list[asm.FullName]=asm;
      asm = Assembly.Load((byte[])(rm.GetObject("Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")));
      list[asm.FullName]=asm;
      asm = Assembly.Load((byte[])(rm.GetObject("Landero.Data.Base, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")));
      list[asm.FullName]=asm;
      asm = Assembly.Load((byte[])(rm.GetObject("Landero.Data.Grid, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")));
      list[asm.FullName]=asm;
    AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Resolve);
  }
  internal void RunCode(string[] a)
  {
    list = PluginManager.GetResourceAssemblies(list); /* リソースから再構成 */
      // Removing a new delegate for the same static method detaches the handler added in the
      // static constructor.
      AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolve); /* ロードアセンブリ解決を解除 */
    PluginManager.LoadBaseLibrary(); /* 基本クラスロード */
    PluginManager pm = new PluginManager();

    // A missing key throws KeyNotFoundException.
    pm.LoadAsStandard(list["brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],"brirevo.Host.dll");
    pm.LoadAsStandard(list["Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.Core.dll");
    pm.LoadAsStandard(list["Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.WinControl.dll");
    pm.LoadAsStandard(list["Landero.Data.Base, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.Data.Base.dll");
    pm.LoadAsStandard(list["Landero.Data.Grid, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.Data.Grid.dll");
    Assembly main = Assembly.GetEntryAssembly();
    Landero.ScriptEngine.SetMessageNotifierName("Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
    Landero.ScriptEngine.SetEngineEnvironmentName("Landero.WinFormAppEnvironment, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
    ScriptEngine se = new ScriptEngine();
    se.ApplicationArguments = a;
    se.SetDreamer();
    se.LoadAppResource("CSV2TEXT_FREE.PApplication");
    Landero.LanderoFile pf = Landero.LanderoFile.Load(main,"CSV2TEXT_FREE", "CSV2TEXT_FREE.rdrx");
    // A null load result ends the program without running the script.
    if (pf!=null)
      se.Run(pf,pm);
  }
  public static void 起動(string[] a) /* RunCodeをここから呼び出す */
  {
    Application.EnableVisualStyles();
    Application.SetCompatibleTextRenderingDefault(false);
    RuntimeHelper.InitApp();
    MainClass m = new MainClass();
    m.RunCode(a); /* 実行 */
  }
  [System.STAThread] /* 起動時にメインスレッドをSTAに */
  public static void Main(string[] a)
  {
    起動(a);
  }
}
