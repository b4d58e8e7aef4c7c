/*
 * Starts a Windows Forms application whose library assemblies are stored as resource bytes. The
 * static constructor loads seven of them into the shared dictionary and hooks Resolve, so later
 * lookups are served from the same resources. Main prepares Windows Forms and calls RunCode, which
 * unhooks Resolve, registers the seven assemblies with a PluginManager, configures a ScriptEngine
 * and runs the script file if one is found.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;

using System.Resources;
using Landero;
using System.Collections.Concurrent;
using Landero.TypeModel;

internal partial class MainClass
{
	internal void RunCode(string[] args)
	{
		list = PluginManager.GetResourceAssemblies(list);
		// After this, names not yet in the dictionary are no longer loaded from the resources by
		// this class.
		AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(Resolve);
		PluginManager.LoadBaseLibrary();

		PluginManager plm_final = new PluginManager();
		// The dictionary indexer throws KeyNotFoundException if a name is absent.
		plm_final.LoadAsStandard(list["brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"], "brirevo.Host.dll");

		plm_final.LoadAsStandard(list["Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.Core.dll");

		plm_final.LoadAsStandard(list["Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.WinControl.dll");

		plm_final.LoadAsStandard(list["Landero.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.File.dll");

		plm_final.LoadAsStandard(list["Landero.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.PGraphics.dll");

		plm_final.LoadAsStandard(list["Landero.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.CoreLibrary.dll");

		plm_final.LoadAsStandard(list["Landero.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"], "Landero.Network.dll");

		Assembly MyAsm = Assembly.GetEntryAssembly();
		ScriptEngine.SetMessageNotifierName("Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
		se = new ScriptEngine();

		ScriptEngine engine = se;
		engine.ApplicationArguments = args;
		engine.SetDreamer();
		engine.SetInvokeControl();
		engine.LoadAppResource("スクショマスター.PApplication");

		LanderoFile file = LanderoFile.Load(MyAsm, "スクショマスター", "スクショマスター.rdrx");
		// A null file skips the run and the method simply returns.
		if (file != null)
			engine.Run(file, plm_final);
	}

	/// <summary>
	/// Static field initializers, including rm, run before this body, so the resource manager is
	/// ready here.
	/// </summary>
	static MainClass()
	{
		list = new Dictionary<string, Assembly>();
		AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleException);

			Assembly assembly;
			// A missing resource makes Assembly.Load throw on null bytes, which surfaces as a
			// TypeInitializationException.
			assembly = Assembly.Load((byte[]) rm.GetObject("brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
			list[assembly.FullName] = assembly;

			assembly = Assembly.Load((byte[]) rm.GetObject("Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
			list[assembly.FullName] = assembly;

			assembly = Assembly.Load((byte[]) rm.GetObject("Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
			list[assembly.FullName] = assembly;

			assembly = Assembly.Load((byte[]) rm.GetObject("Landero.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
			list[assembly.FullName] = assembly;

			assembly = Assembly.Load((byte[]) rm.GetObject("Landero.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
			list[assembly.FullName] = assembly;

			assembly = Assembly.Load((byte[]) rm.GetObject("Landero.CoreLibrary, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
			list[assembly.FullName] = assembly;

			assembly = Assembly.Load((byte[]) rm.GetObject("Landero.Network, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
			list[assembly.FullName] = assembly;

		AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(Resolve);
	}

	static System.Reflection.Assembly Resolve(object a, ResolveEventArgs b)
	{
		string name = b.Name;
		if (!list.ContainsKey(name))
		{
			// The null placeholder goes in before loading, so a nested request for the same name
			// finds the key and returns null instead of recursing; load failures are swallowed.
			list[name] = null;
			try
			{
				Assembly MyAssembly = Assembly.Load((byte[]) MainClass.rm.GetObject(name));
				list[MyAssembly.FullName] = MyAssembly;
			}
			catch
			{
			}
		}
		// This is null when loading failed or when the loaded FullName differs from the requested
		// name, e.g. a request for "Foo" stored under "Foo, Version=...".
		return list[name];
	}

	/// <summary>
	/// Both Application settings must be made before any window is created.
	/// </summary>
	[STAThread]
	public static void Main(string[] a)
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		RuntimeHelper.InitApp();
		MainClass mc = new MainClass();
		mc.RunCode(a);
	}

	private static ScriptEngine se;
	public static Dictionary<string, Assembly> list;
	private static ResourceManager rm = new ResourceManager("スクショマスター.PApplication", typeof(MainClass).Assembly);
}
