/*
 * Starts a WinForms script application whose library assemblies are embedded as byte arrays in a
 * resource set rather than loaded from disk. The static constructor registers an assembly-resolve
 * handler and loads six named libraries into a shared dictionary keyed by full assembly name. Main
 * then calls RunCode, which passes that dictionary to the plugin manager and unhooks the handler.
 * It then configures a ScriptEngine and runs the embedded "MakePlayList.rdrx" file if it loads.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Collections.Generic;
using System.Windows.Forms;
using Landero;

partial class MainClass
{
	private static Landero.ScriptEngine se;

	/// <summary>
	/// Maps an assembly name to its loaded assembly; a null value records a name that was requested
	/// but could not be loaded from resources.
	/// </summary>
	public static Dictionary<string, Assembly> list = new Dictionary<string, Assembly>();
	static ResourceManager rm = new ResourceManager("MakePlayList.PApplication",
		typeof(MainClass).Assembly);

	private static Assembly Resolve(object sender, ResolveEventArgs args) {
		string name = args.Name;
		if (!list.ContainsKey (name)) {
			// The requested name is stored as null before loading, so a nested resolve of the same
			// name during Assembly.Load returns null instead of recursing. On failure it stays
			// null, and returning null tells the runtime the assembly was not found.
			list [name] = null;
			try {
				Assembly assembly = Assembly.Load((byte[])rm.GetObject(name));
				list [assembly.FullName] = assembly;
			}
			catch {
			}
		}
		return list [name];
	}

	static MainClass()
	{
		// The handler is registered before the loads below, so references between the embedded
		// assemblies can be resolved from the same resources.
		AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler (Resolve);
		AppDomain.CurrentDomain.UnhandledException +=
			new UnhandledExceptionEventHandler (HandleException);
		Assembly assembly = Assembly.Load ((byte[])rm.GetObject (
			"brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
		list [assembly.FullName] = assembly;
		assembly = Assembly.Load ((byte[])rm.GetObject (
			"Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"));
		list [assembly.FullName] = assembly;
		assembly = Assembly.Load ((byte[])rm.GetObject (
			"Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
		list [assembly.FullName] = assembly;
		assembly = Assembly.Load ((byte[])rm.GetObject (
			"brirevo.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
		list [assembly.FullName] = assembly;
		assembly = Assembly.Load ((byte[])rm.GetObject (
			"Landero.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
		list [assembly.FullName] = assembly;
		assembly = Assembly.Load ((byte[])rm.GetObject (
			"Landero.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"));
		list [assembly.FullName] = assembly;
	}

	[STAThread]
	public static void Main (string[] args)
	{
		Application.EnableVisualStyles ();
		Application.SetCompatibleTextRenderingDefault (false);
		MainClass main = new MainClass ();
		main.RunCode (args);
	}

	internal void RunCode (string[] args)
	{
		// The dictionary is replaced with the manager's result before the handler is removed, so
		// later lookups by full name use the returned map.
		list = Landero.TypeModel.PluginManager.GetResourceAssemblies (list);
		AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler (Resolve);
		Landero.TypeModel.PluginManager.LoadBaseLibrary ();
		Landero.TypeModel.PluginManager manager = new Landero.TypeModel.PluginManager ();
		manager.LoadAsStandard (list[
			"brirevo.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],
			"brirevo.Host.dll");
		manager.LoadAsStandard (list[
			"Landero.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=null"],
			"Landero.Core.dll");
		manager.LoadAsStandard (list[
			"Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],
			"Landero.WinControl.dll");
		manager.LoadAsStandard (list[
			"brirevo.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],
			"brirevo.Control.dll");
		manager.LoadAsStandard (list[
			"Landero.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],
			"Landero.File.dll");
		manager.LoadAsStandard (list[
			"Landero.Crypto, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"],
			"Landero.Crypto.dll");
		Assembly entry = Assembly.GetEntryAssembly ();
		ScriptEngine.SetMessageNotifierName (
			"Landero.CoreLibrary.WinFormMessageNotifier, Landero.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
		se = new ScriptEngine ();
		ScriptEngine local = se;
		local.ApplicationArguments = args;
		local.SetDreamer ();
		local.SetInvokeControl ();
		Landero.LanderoFile file =
			Landero.LanderoFile.Load (entry, "MakePlayList", "MakePlayList.rdrx");
		// When Load returns null, RunCode returns and the application exits without running a
		// script.
		if(file != null)
		{
			local.Run (file, manager);
		}
	}
}
