/*
 * Starts the program and supplies its runtime libraries from embedded resources. The static
 * constructor loads three assemblies from the resource set into list and hooks Resolve, which
 * serves later assembly requests from the same resources. MakeBinder registers the assemblies with
 * PluginManager and builds the shared binder in 広域種類. Main runs 起動, which prepares Windows Forms,
 * runs the global code and disposes objects once that code returns.
 */
namespace ストップウォッチ
{
using System;
using Landero;


internal class メイン種類
{
    public static System.Collections.Generic.Dictionary<string, System.Reflection.Assembly> list;
    private static System.Resources.ResourceManager rm;

    private static System.Reflection.Assembly Resolve (object a, System.ResolveEventArgs b)
    {
        string name = b.Name;
        // A name is recorded with null before loading. A failed load, or a request that arrives
        // during the load, then returns null instead of retrying.
        if (list.ContainsKey(name) == false)
        {
            list[name] = null;
            try {
                System.Reflection.Assembly loadassembly = System.Reflection.Assembly.Load((byte[])rm.GetObject(name));
                // The assembly is stored under its own FullName, but the value returned is
                // whatever sits under the requested name.
                list[loadassembly.FullName] = loadassembly;
            }
            catch {
            }
        }
        return list[name];
    }
    private static void HandleException(object a, System.UnhandledExceptionEventArgs b)
    {
        System.Exception e = (System.Exception)b.ExceptionObject;
        Landero.RuntimeHelper.SetHandlerException(e);
    }

    public static void MakeBinder()
    {
        // Both static constructors shown call this, so only the first call that finds binder null
        // builds it.
        if (広域種類.binder != null)
            return;
        list = Landero.TypeModel.PluginManager.GetResourceAssemblies(list);
        System.AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
        var manager = new Landero.TypeModel.PluginManager();
        manager.LoadAsStandard(list["brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"], "brirevo.Host.dll");
        manager.LoadAsStandard(list["Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.Core.dll");
        manager.LoadAsStandard(list["Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.WinControl.dll");
        Landero.ScriptEngine.SetEngineEnvironmentName("Landero.WinFormAppEnvironment, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
        広域種類.binder = new Landero.RdrCallSite();
        広域種類.binder.ImportSelf();
        広域種類.binder.SetRemoteDebugger();
        広域種類.binder.SetMessageNotifierName("Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
        広域種類.binder.LoadAppResource("ストップウォッチ.PApplication");
        広域種類.binder.SetUnhandledException();
        広域種類.binder.IreRevision = 1388;
    }

    static メイン種類()
    {
        list = new System.Collections.Generic.Dictionary<string, System.Reflection.Assembly>();
        rm = new System.Resources.ResourceManager("ストップウォッチ.PApplication", typeof(メイン種類).Assembly);
        var loadasm = System.Reflection.Assembly.Load((byte[])rm.GetObject("brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
        list[loadasm.FullName] = loadasm;
        loadasm = System.Reflection.Assembly.Load((byte[])rm.GetObject("Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
        list[loadasm.FullName] = loadasm;
        // Resolve is hooked before the third load, so any dependency requested while loading it
        // goes through Resolve.
        System.AppDomain.CurrentDomain.AssemblyResolve += Resolve;
        loadasm = System.Reflection.Assembly.Load((byte[])rm.GetObject("Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
        list[loadasm.FullName] = loadasm;
    }

    public static void 起動()
    {
        System.Windows.Forms.Application.EnableVisualStyles();
        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        RuntimeHelper.InitApp();
        var glob = new 広域種類();
        glob.MainCode();
        広域種類.binder.DisposeObjects();
    }

    /// <summary>
    /// Windows Forms needs the single-threaded apartment on the UI thread.
    /// </summary>
    [STAThread]
    public static void Main()
    {
        起動();
    }
}
} // end of namespace ストップウォッチ
