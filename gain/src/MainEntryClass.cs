/*
 * Starts a Windows Forms application that runs on a script engine whose library assemblies are
 * stored as byte arrays in the gain.PApplication resources. The static constructor loads five of
 * them into the shared list dictionary. It also hooks AssemblyResolve so that other names are
 * served from the same resources. Main calls 起動, which sets up Windows Forms and then calls
 * RunCode. RunCode unhooks the resolver, registers the same five assemblies with a PluginManager,
 * configures the engine, and runs gain.rdrx if that file can be loaded.
 */
namespace gain
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using Landero;
    using Landero.TypeModel;
    public partial class メイン種類
    {
        internal void RunCode(string[] args)
        {
            list = PluginManager.GetResourceAssemblies(list);
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolve);
            var pluginManager = new PluginManager();
            // Each key must be present in the dictionary returned above, or the indexer throws
            // KeyNotFoundException.
            pluginManager.LoadAsStandard(list["brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"], "brirevo.Host.dll");
            pluginManager.LoadAsStandard(list["Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.Core.dll");
            pluginManager.LoadAsStandard(list["Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.WinControl.dll");
            pluginManager.LoadAsStandard(list["Landero.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.File.dll");
            pluginManager.LoadAsStandard(list["Landero.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.CoreLibrary.dll");
            var entryAssembly = Assembly.GetEntryAssembly();
            ScriptEngine.SetMessageNotifierName("Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            ScriptEngine.SetEngineEnvironmentName("Landero.WinFormAppEnvironment, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            var engine = new ScriptEngine();
            engine.ApplicationArguments = args;
            engine.SetDreamer();
            engine.LoadAppResource("gain.PApplication");
            var applicationFile = LanderoFile.Load(entryAssembly, "gain", "gain.rdrx");
            // The object cast makes this a reference check, so any overloaded == on the file type
            // is bypassed; if no file is loaded, nothing runs.
            if ((object)applicationFile != null)
            {
                engine.Run(applicationFile, pluginManager);
            }
        }
        public static Dictionary<string, Assembly> list;
        private static ResourceManager rm;
        static メイン種類()
        {
            list = new Dictionary<string, Assembly>();
            rm = new ResourceManager("gain.PApplication", typeof(メイン種類).Assembly);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleException);
            Assembly asm;
            // Entries are keyed by FullName, and RunCode looks them up by these same strings, so
            // each embedded assembly's FullName must equal its resource key. A missing resource
            // makes GetObject return null, Assembly.Load then throws, and type initialization
            // fails.
            asm = Assembly.Load((byte[])rm.GetObject("brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
            list[asm.FullName] = asm;
            asm = Assembly.Load((byte[])rm.GetObject("Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
            list[asm.FullName] = asm;
            asm = Assembly.Load((byte[])rm.GetObject("Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
            list[asm.FullName] = asm;
            asm = Assembly.Load((byte[])rm.GetObject("Landero.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
            list[asm.FullName] = asm;
            asm = Assembly.Load((byte[])rm.GetObject("Landero.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
            list[asm.FullName] = asm;
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Resolve);
        }
        private static Assembly Resolve(object sender, ResolveEventArgs e)
        {
            var name = e.Name;
            if (!list.ContainsKey(name))
            {
                // Storing null before loading means a nested request for the same name during the
                // load returns null instead of recursing. It also means a name that failed is
                // never retried.
                list[name] = null;
                try
                {
                    var asm = Assembly.Load((byte[])rm.GetObject(name));
                    list[asm.FullName] = asm;
                }
                catch { }
            }
            // This is null when the load failed or when the loaded assembly's FullName differs
            // from the requested name.
            return list[name];
        }
        public static void 起動(string[] args)
        {
            // Both calls must come before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            RuntimeHelper.InitApp();
            var main = new メイン種類();
            main.RunCode(args);
        }
        [STAThread()]
        public static void Main(string[] args)
        {
            起動(args);
        }
    }
}
