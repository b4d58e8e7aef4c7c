/*
 * Starts a Windows Forms app that runs a script engine from assemblies packed in the
 * "youtube-save.PApplication" resource set. The static constructor runs before Main, loads five
 * assemblies from that resource set into `list` under their full names, and hooks `Resolve` so
 * that any other requested assembly is also looked up there. Main goes through 起動, which sets up
 * Windows Forms and creates an instance to call RunCode. RunCode passes the dictionary on, unhooks
 * `Resolve`, registers the five assemblies with a plugin manager, and runs the "youtube-save.rdrx"
 * file from the entry assembly.
 */
#pragma warning disable
namespace YoutubeSave{
public partial class メイン種類
{
  /// <summary>
  /// Keys are full assembly names. A null value marks a name that was already tried and could not
  /// be loaded.
  /// </summary>
  public static System.Collections.Generic.Dictionary<string,System.Reflection.Assembly> list;
  static メイン種類()
  {
    list = new System.Collections.Generic.Dictionary<string,System.Reflection.Assembly>();
    rm = new System.Resources.ResourceManager("youtube-save.PApplication",typeof(メイン種類).Assembly);
    System.AppDomain.CurrentDomain.UnhandledException += HandleException;
    System.Reflection.Assembly asm;
    // The resource key is the full display name, and RunCode indexes `list` with these same
    // strings, so the resource keys must match `asm.FullName` exactly.
    asm = System.Reflection.Assembly.Load((byte[])rm.GetObject("brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
    list[asm.FullName] = asm;
    asm = System.Reflection.Assembly.Load((byte[])rm.GetObject("Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
    list[asm.FullName] = asm;
    asm = System.Reflection.Assembly.Load((byte[])rm.GetObject("Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
    list[asm.FullName] = asm;
    asm = System.Reflection.Assembly.Load((byte[])rm.GetObject("Landero.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
    list[asm.FullName] = asm;
    asm = System.Reflection.Assembly.Load((byte[])rm.GetObject("Landero.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
    list[asm.FullName] = asm;
    // This is hooked only after the five preloads, so those loads never pass through `Resolve`.
    System.AppDomain.CurrentDomain.AssemblyResolve += Resolve;
  }
  private static System.Resources.ResourceManager rm;
  private static System.Reflection.Assembly Resolve(object o, System.ResolveEventArgs e)
  {
    string an = e.Name;
    if (!list.ContainsKey(an)) {
      // The null entry is stored before loading, so a repeat request for the same name, even
      // during the load or after it fails, returns null at once instead of retrying.
      list[an] = null;
      try {
        System.Reflection.Assembly asm = System.Reflection.Assembly.Load((byte[])rm.GetObject(an));
        list[asm.FullName] = asm;
      } catch {}
    }
    // This returns null if the loaded assembly's FullName differs from the requested name, because
    // the assembly was stored under a different key.
    return list[an];
  }
internal void RunCode(string[] args)
{
// `list` is replaced here, and the lookups below expect the returned dictionary to still hold all
// five names.
list = Landero.TypeModel.PluginManager.GetResourceAssemblies(list);
System.AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
Landero.TypeModel.PluginManager pluginManager;
pluginManager = new Landero.TypeModel.PluginManager();
pluginManager.LoadAsStandard(list["brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],"brirevo.Host.dll");
pluginManager.LoadAsStandard(list["Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.Core.dll");
pluginManager.LoadAsStandard(list["Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.WinControl.dll");
pluginManager.LoadAsStandard(list["Landero.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.File.dll");
pluginManager.LoadAsStandard(list["Landero.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],"Landero.CoreLibrary.dll");
System.Reflection.Assembly entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
// Both names are set before the engine is constructed and point at types in Landero.WinControl,
// giving the engine a windowed environment.
Landero.ScriptEngine.SetMessageNotifierName("Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
Landero.ScriptEngine.SetEngineEnvironmentName("Landero.WinFormAppEnvironment, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
Landero.ScriptEngine engine;
engine = new Landero.ScriptEngine();
engine.ApplicationArguments = args;
engine.SetDreamer();
engine.LoadAppResource("youtube-save.PApplication");
Landero.LanderoFile mainAsmFile;
mainAsmFile = Landero.LanderoFile.Load(entryAssembly,"youtube-save","youtube-save.rdrx");
// If no file was loaded, the method returns without running the engine.
if((object)mainAsmFile != null){
engine.Run(mainAsmFile,pluginManager);
}
}
public static void 起動(string[] args)
{
// These settings must be made before any window is created.
System.Windows.Forms.Application.EnableVisualStyles();
System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
Landero.RuntimeHelper.InitApp();
メイン種類 m;
m = new メイン種類();
m.RunCode(args);
}
/// <summary>
/// Windows Forms needs a single-threaded apartment on the UI thread.
/// </summary>
[System.STAThreadAttribute()]
public static void Main(string[] args)
{
起動(args);
}
}
}
