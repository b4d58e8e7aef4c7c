/*
 * Collects the plugin assemblies a compiled program depends on and embeds them, plus designer item
 * files, as managed resources in a dynamic module. It also writes a temporary Win32 resource file
 * (icon, version info, manifest) and emits IL into the generated main class so that embedded
 * assemblies are resolved from resources at run time. EnumPlugins fills pluginFiles and
 * externalFileList, which AttendResources, CopyPlugins, EmitAssemblyResolverSetup and Close
 * consume afterwards. MakeMainClassFields must run before MakeResolveMethod, WriteAssemblyLoad and
 * EmitAssemblyResolverSetup, because these emit references to its fields. MakeResolveMethod must
 * run before EmitAssemblyResolverSetup, which takes the address of the Resolve method. Close
 * deletes the temporary .res files recorded by MakeWin32Resource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Xml;
using Landero.Model;
using Landero.TypeModel;
using brirevo;

namespace Landero.Compiler
{
	/// <summary>
	/// RDRリソースビルダクラス
	/// </summary>
	public class RdrResourceBuilder
	{
		/// <summary>
		/// Base name of the managed resource that AttendResources fills with plugin bytes; the
		/// module scope name is prefixed and ".resources" appended, e.g.
		/// "App.exe.PApplication.resources".
		/// </summary>
		public const string PApplication = "PApplication";
		/// <summary>
		/// アセンブラ出力先フルパス
		/// </summary>
		protected string asmFileName;
		/// <summary>
		/// File name without extension, e.g. "App" for "C:\out\App.exe"; used for the .res file
		/// name, the manifest identity and the version InternalName.
		/// </summary>
		protected string asmLabel;
		/// <summary>
		/// Output directory; temporary .res files are written here, and plugins and external DLLs
		/// are copied here.
		/// </summary>
		protected string asmDir;
		/// <summary>
		/// Set only by the two-argument constructor; every method that defines resources goes
		/// through it.
		/// </summary>
		protected ModuleBuilder moduleBuilder;
		/// <summary>
		/// Static Dictionary&lt;string, Assembly&gt; field on the generated main class, defined by
		/// MakeMainClassFields; the emitted code caches loaded assemblies in it, keyed by name.
		/// </summary>
		protected FieldBuilder	asmlistField;
		/// <summary>
		/// Static ResourceManager field on the generated class; the emitted code reads assembly
		/// bytes from it by name.
		/// </summary>
		protected FieldBuilder resourceManagerField;
		protected MethodBuilder resolveMethod;
		protected MethodBuilder handleExceptionMethod;

		/// <summary>
		/// Runs the path-splitting constructor first, then stores the module that resources are
		/// defined in.
		/// </summary>
		public RdrResourceBuilder(ModuleBuilder moduleBuilder, string fullPath)
			:this(fullPath)
		{
			this.moduleBuilder = moduleBuilder;
		}

		/// <summary>
		/// Assemblies to embed or copy, in registration order; EnumPlugins resets it and places the
		/// two core assemblies first.
		/// </summary>
		protected List<PluginFile> pluginFiles= new List<PluginFile>();

		/// <summary>
		/// Temporary files that Close deletes.
		/// </summary>
		protected List<string> createdFiles = new List<string>();
		/// <summary>
		/// Paths of referenced, non-GAC DLLs found in required-only mode; Close copies them to
		/// asmDir, and duplicates are skipped when added.
		/// </summary>
		protected List<string> externalFileList = new List<string>();

		/// <summary>
		/// E.g. "C:\out\App.exe" gives asmFileName "App.exe", asmLabel "App" and asmDir "C:\out".
		/// </summary>
		public RdrResourceBuilder(string fullPath)
		{
			asmFileName = Path.GetFileName(fullPath);
			asmLabel = Path.GetFileNameWithoutExtension(fullPath);
			asmDir = Path.GetDirectoryName(fullPath);
		}

		/// <summary>
		/// Path overload: it deduplicates by bare file name before loading anything, then hands a
		/// loaded assembly to the Assembly overload.
		/// </summary>
		void AddAssembly(string pluginFile, PluginManager pluginManager)
		{
			//もしプラグインに登録済みならば何もしない
			if (FindPlugin(Path.GetFileName(pluginFile)))
				return;
			//ファイルをロードしてみるが、失敗すると、nullが返却される
			Assembly asm = pluginManager.LoadAssambly(pluginFile);

			if (asm == null)
				return;  //プラグインでは無かったので終了

			AddAssembly(asm);
		}

		/// <summary>
		/// Compares bare file names only, so two plugins with the same file name in different
		/// folders count as one.
		/// </summary>
		bool FindPlugin(string fileName)
		{
			foreach(var p in pluginFiles)
			{
				if (Path.GetFileName(p.Location) == fileName)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Matches a registered entry whose Key equals the assembly's full name.
		/// </summary>
		private bool FindPlugin(Assembly asm)
		{
			foreach (var p in pluginFiles)
			{
				if (p.Key == asm.FullName)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Accepts only assemblies whose name starts with "brirevo.Control" or that
		/// PluginManager.IsPlugin recognises. Referenced plugins and non-GAC references are added
		/// recursively first, and the assembly itself is appended last, so dependencies come before
		/// dependents in pluginFiles.
		/// </summary>
		public void AddAssembly(Assembly assembly)
		{
			//プロデュセットでなければ何もしない
			if (!assembly.FullName.StartsWith("brirevo.Control") && !PluginManager.IsPlugin(assembly))
				return;
			//もし登録済なら何もしない
			if (FindPlugin(assembly))
				return;

			//もしプロデュースクラスが参照しているプロデュセットがあるならば、
			//再帰的に再登録する。(共通アセンブラとして登録することにより、GACやsystem32のCAに登録される
			PNamespacePlugin nspluginClass = PluginManager.Load(assembly);
			// Referenced plugins that fail the name or IsPlugin test are dropped by the first
			// check of the recursive call.
			foreach(PNamespacePlugin nsp in nspluginClass.ReferedPlugins)
				AddAssembly(nsp.Assembly);

			//次に参照されているアセンブリを再帰的に調べ、あるならば、追加する
			foreach (AssemblyName an in assembly.GetReferencedAssemblies())
			{
				//もし取得に失敗(FileNotFountException)したならば、もう何もしない
				Assembly asm;
				// A reference that cannot be found, or that sits in the GAC, is skipped rather
				// than registered.
				try
				{
					asm = Assembly.Load(an);
					//もしGACに登録されているアセンブリだったならば、もう何もしない
					if (asm.GlobalAssemblyCache)
						continue;
				}
				catch(FileNotFoundException)
				{
					continue;
				}
				AddAssembly(asm);
			}

			//最後に、最初に指定したアセンブラを再帰ぷらぐイン列は追加する
			pluginFiles.Add(new PluginFile(assembly));
		}


		/// <summary>
		/// リソースファイルの出力先を設定したResourceWriterを返却する。
		/// </summary>
		/// <param name="resourceName"></param>
		/// <returns></returns>
		public IResourceWriter AddResourceFile(string resourceName)
		{
			// E.g. scope "App.exe" and name "Items" give "App.exe.Items.resources"; the
			// description is empty.
			return moduleBuilder.DefineResource(moduleBuilder.ScopeName + "." + resourceName + ".resources", "");
		}

		/// <summary>
		/// 一時Win32リソースファイルを作成し、リンクリストに登録し、ファイル名を返却する。
		/// </summary>
		/// <param name="icon"></param>
		/// <param name="version"></param>
		///<param name="runAsAdmin">true to run the application as the Administrator，false run the applicatoin normally.</param>
		/// <returns></returns>
		public string MakeWin32Resource(IconFile icon, Win32VersionResource version, bool runAsAdmin)
		{
			// The version keys are overwritten on every call, while ProductName and LegalCopyright
			// are filled in only when they are empty.
			version["RdrVersion"] = ScriptEngine.Version;
			version["Assembly Version"] = ScriptEngine.Version;
			version.InternalName = asmLabel;
			version.OriginalFilename = asmFileName;
			if (string.IsNullOrEmpty(version.ProductName))
				version.ProductName = asmFileName;
			if (string.IsNullOrEmpty(version.LegalCopyright))
				version.LegalCopyright = "Copyright(C) " + System.DateTime.Today.Year;

			//出力ファイル名
			string resFile = Path.Combine(asmDir, asmLabel + ".res");
			//存在するか
			int Count = 0;
			// Picks the first unused name, App.res, then App1.res, App2.res and so on, so an
			// existing file is never overwritten.
			while (File.Exists(resFile))
			{
				Count++;
				resFile = Path.Combine(asmDir, asmLabel + Count.ToString() + ".res");
			}

			Win32ResourceManager manager = new Win32ResourceManager();
			manager.Icon = icon;
			manager.VersionInfo = version;
			manager.Manifest = MakeManifest(asmLabel, runAsAdmin);
			// The file is written before being attached as the module's unmanaged resource, and it
			// is recorded so that Close deletes it.
			manager.MakeResourceFile(resFile);
			createdFiles.Add(resFile);
			moduleBuilder.DefineUnmanagedResource(resFile);
			return resFile;
		}

		/// <summary>
		/// Make a Manifest resource for a Win32 application.
		/// see. https://msdn.microsoft.com/ja-jp/library/windows/desktop/ee656540(v=vs.85).aspx
		/// </summary>
		/// <param name="appName">Word for application name part.</param>
		/// <param name="runAsAdmin">true to run the application as the Administrator，false run the applicatoin normally.</param>
		/// <returns></returns>
		public string MakeManifest(string appName, bool runAsAdmin)
		{
			// Builds the manifest as XML: assembly identity, an optional elevation request,
			// dpiAware, a supported-OS list and a common-controls dependency, then returns it as
			// text.
			XmlDocument manifest = new XmlDocument();
			manifest.AppendChild(manifest.CreateXmlDeclaration("1.0","utf-8",null));

			XmlElement ass = manifest.CreateElement("asmv1","assembly", "urn:schemas-microsoft-com:asm.v1");
			ass.SetAttribute("manifestVersion", "1.0");
			manifest.AppendChild(ass);

			//指定はここから始まる
			XmlElement ai = manifest.CreateElement("assemblyIdentity");
			ass.AppendChild(ai);
			ai.SetAttribute("version", "1.0.0.0");
			// E.g. appName "App" gives the identity name "App.app".
			ai.SetAttribute("name", appName + ".app");			

			XmlElement ti = manifest.CreateElement("trustInfo", "urn:schemas-microsoft-com:asm.v2");
			ass.AppendChild(ti);
			XmlElement sty = manifest.CreateElement("security", "urn:schemas-microsoft-com:asm.v2");
			ti.AppendChild(sty);
			XmlElement rp = manifest.CreateElement("requestedPrivileges", "urn:schemas-microsoft-com:asm.v3");
			sty.AppendChild(rp);
			//実行レベル、管理者として実行
			if (runAsAdmin)
			{
				XmlElement el = manifest.CreateElement("requestedExecutionLevel", "urn:schemas-microsoft-com:asm.v3");
				rp.AppendChild(el);
				el.SetAttribute("level", "requireAdministrator");
				el.SetAttribute("uiAccess", "false");
			}

			//application controlを登録
			XmlElement app = manifest.CreateElement("application", "urn:schemas-microsoft-com:asm.v3");
			ass.AppendChild(app);
			//unamaged activationいらない

			//WindowsのVistaユーザーインターフェースガイドライン登録
			XmlElement win = manifest.CreateElement("windowsSettings", "urn:schemas-microsoft-com:asm.v3");
			app.AppendChild(win);
			XmlElement dpi = manifest.CreateElement("dpiAware", "http://schemas.microsoft.com/SMI/2005/WindowsSettings");
			dpi.InnerText = "true";
			win.AppendChild(dpi);

			//実行OSオプション登録。
			XmlElement coT = manifest.CreateElement("compatibility", "urn:schemas-microsoft-com:compatibility.v1");
			ass.AppendChild(coT);
			XmlElement app2 = manifest.CreateElement("application", "urn:schemas-microsoft-com:compatibility.v1");
			coT.AppendChild(app2);
			// Five supportedOS entries follow, each with a fixed Id; whether the attribute is set
			// before or after AppendChild makes no difference.
			XmlElement os = manifest.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			os.SetAttribute("Id", "{e2011457-1546-43c5-a5fe-008deee3d3f0}");
			app2.AppendChild(os);
			os = manifest.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			app2.AppendChild(os);
			os.SetAttribute("Id", "{35138b9a-5d96-4fbd-8e2d-a2440225f93a}");
			os = manifest.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			app2.AppendChild(os);
			os.SetAttribute("Id", "{4a2f28e3-53b9-4441-ba9c-d69d4a4a6e38}");
			os = manifest.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			app2.AppendChild(os);
			os.SetAttribute("Id", "{1f676c76-80e1-4239-95bb-83d0f6d0da78}");
			os = manifest.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			app2.AppendChild(os);
			os.SetAttribute("Id", "{8e0f7a12-bfb3-4fe8-b9a5-48fd50a15a9a}");
			//new Windows common controlの宣言
			XmlElement dep = manifest.CreateElement("dependentAssembly");
			ass.AppendChild(dep);
			XmlElement asi = manifest.CreateElement("assemblyIdentity");
			dep.AppendChild(asi);
			asi.SetAttribute("type", "win32");
			asi.SetAttribute("name", "Microsoft.Windows.Common-Controls");
			asi.SetAttribute("version", "6.0.0.0");
			asi.SetAttribute("processorArchitecture", "*");
			asi.SetAttribute("publicKeyToken", "6595b64144ccf1df");
			asi.SetAttribute("language", "*");

			MemoryStream ms = new MemoryStream();
			// UTF8Encoding(false) writes no byte-order mark; the declaration still names utf-8.
			StreamWriter sw = new StreamWriter(ms, new System.Text.UTF8Encoding(false));
			manifest.Save(sw);
			// Rewinds the stream so that ReadToEnd returns the whole document.
			ms.Position = 0;
			return new StreamReader(ms).ReadToEnd();
		}

		/// <summary>
		/// Itemモデルのリソースファイル(Items.resources)を作成する
		/// </summary>
		/// <param name="rdrList"></param>
		public void MakeItemResource(List<LanderoFile> rdrList)
		{
			List<FileInfo> itemList = new List<FileInfo>();
			foreach (LanderoFile rdr in rdrList)
			{
				DesignerResource dre = (DesignerResource)rdr.Resources;
				itemList.AddRange(dre.GetFiles());
			}
			//ファイルが作成されていたならば、Resourceに割り当てる
			if (itemList.Count > 0)
			{
				IResourceWriter rwriter = AddResourceFile("Items");
				// Every file goes into the same writer under its bare file name, so names must be
				// unique across all LanderoFiles.
				foreach (var f in itemList)
				{
					MakeItemResource(f, rwriter);
				}
			}
		}

		/// <summary>
		/// Stores the whole file content as a byte array under the file's name.
		/// </summary>
		private void MakeItemResource(FileInfo file, IResourceWriter rwriter)
		{
			//リソースファイルに登録する
			FileStream eFile = File.OpenRead(file.FullName);
			byte[] asmb = new byte[eFile.Length];
			eFile.Read(asmb, 0, asmb.Length);

			rwriter.AddResource(file.Name, asmb);
		}

		/// <summary>
		/// プラグインの列挙とプラグインルートのチェック
		/// </summary>
		/// <param name="landeroFileList"></param>
		/// <param name="packaging"></param>
		public void EnumPlugins(List<LanderoFile> landeroFileList, PluginPackaging packaging)
		{
			// The plugin search roots are the running executable's directory and baseDir +
			// "plugins".
			string baseDir = FileUtils.OnlyDirectory(FileUtils.GetExecutablePath());
			//各プロデュースファイルから共通アセンブリを列挙する
			pluginFiles.Clear();
			//Landero.Coreをデフォルトでパッケージに含める事とし、第一位に配置する
			pluginFiles.Add(new PluginFile(typeof(ILanderoClass).Assembly));
			pluginFiles.Add(new PluginFile(typeof(ScriptEngine).Assembly));

			//pluginManagerを新規で作成
			PluginManager pm = new PluginManager(new string[] { baseDir, baseDir + "plugins" });

			foreach (LanderoFile landeroFile in landeroFileList)
			{
				if (landeroFile.Plugins.Count != 0)
				{
					foreach (PluginReference plItem in landeroFile.Plugins)
						AddAssembly(plItem.FileName, pm);
				}
			}

			//プラグイン書式にしたがってアセンブリをプラグインリストに登録する
			if (packaging == PluginPackaging.All)
			{
				//プラグインフォルダにあるもの全て
				foreach (string f in FileUtils.GetFileList(baseDir + @"plugins\*.dll", FileFolderListResult.FileFullPath))
				{
					AddAssembly(f, pm);
				}

				//プロデュースファイル外に置いてあるもの全て
				foreach (LanderoFile landeroFile in landeroFileList)
				{
					// Files beside a LanderoFile that are not .NET images throw
					// BadImageFormatException and are skipped.
					foreach (string f in FileUtils.GetFileList(Path.GetDirectoryName(landeroFile.FullPath) + @"\*.dll", FileFolderListResult.FileFullPath))
					{
						try
						{
							AddAssembly(f, pm);
						}
						catch (BadImageFormatException)
						{
							continue;
						}
					}
				}
			}
			else
			{
				//実際に使われているプロデュセットのみ取り出す
				AssemblyCollector collector = new AssemblyCollector();
				//プロデュースファイルで使っているどのプロデュセットが内部的に参照しているか調べる
				foreach (LanderoFile prf in landeroFileList)
				{
					collector.CollectAssemblies(prf);
				}

				foreach (Assembly asm in collector.ReferencedAssemblies)
				{
					//プロデュセットを登録する
					AddAssembly(asm);

					//プロデュセットが参照しているアセンブリを取り出す
					foreach (AssemblyName asmn in asm.GetReferencedAssemblies())
					{
						Assembly asm2;
						//もし取得に失敗した(FilenotFoundException)ならば、何もしない
						try
						{
							asm2 = Assembly.Load(asmn);
						}
						catch (FileNotFoundException)
						{
							continue;
						}
						//もしGACにあるならば、何もしない
						if (asm2.GlobalAssemblyCache == true)
							continue;
						//登録済ならば、何もしない
						if (FindPlugin(asm2))
							continue;
						//また、brirevo.Control.Host系であれば、外部参照しない
						string fullName = asmn.FullName;
						// Host, control and core assemblies are left out of externalFileList.
						if (fullName.StartsWith("brirevo.Host") || fullName.StartsWith("brirevo.Control") || fullName.StartsWith("Landero.Core"))
							continue;

						//ファイルが存在しないクラスは、登録しない
						if (string.IsNullOrEmpty(asm2.Location) || !File.Exists(asm2.Location))
							continue;
						//もし登録済ならば、何もしない
						if (externalFileList.Contains(asm2.Location))
							continue;

						externalFileList.Add(asm2.Location);
					}
				}
			}
		}


		/// <summary>
		/// Embeds the bytes of each pluginFiles entry into the PApplication resource under pl.Key,
		/// the same key the emitted code uses to look them up; run it after EnumPlugins.
		/// </summary>
		public void AttendResources()
		{
			//ResourceWriterを取得する
			IResourceWriter irwrite = moduleBuilder.DefineResource(moduleBuilder.ScopeName + "."+ PApplication+ ".resources", "");
			//リソースファイルに登録する
			foreach (PluginFile pl in pluginFiles)
			{
				FileStream eFile = System.IO.File.OpenRead(pl.Location);
				byte[] asmb = new byte[eFile.Length];
				eFile.Read(asmb, 0, asmb.Length);
				eFile.Close();

				irwrite.AddResource(pl.Key, asmb);
			}
		}
        /// <summary>
        /// Copies each plugin into asmDir, overwriting existing files; an exception on one file is
        /// swallowed and the loop continues.
        /// </summary>
        public void CopyPlugins()
        {
			//プラグインファイルを全てコピーする
			foreach (PluginFile pl in pluginFiles)
			{
				try
				{
					File.Copy(pl.Location, Path.Combine(asmDir, Path.GetFileName(pl.Location)), true);
				}
				catch(Exception)
				{
				}
			}
		}

		/// <summary>
		/// 一時ファイルを削除し、外部参照のDLLを出力先にコピーする。
		/// </summary>
		public virtual void Close()
		{
			//一時ファイルを削除する
			foreach (string f in createdFiles)
				System.IO.File.Delete(f);
			// Cleared so that a repeated Close has nothing left to delete.
			createdFiles.Clear();

			//RDR出力先ディレクトリにDLLがロードしたDLLファイルを上書きコピーする
			CopyExternalReference();
		}

		/// <summary>
		/// ロードしたプロデュースファイルのDLLを出力先ディレクトリにコピーする
		/// </summary>
		private void CopyExternalReference()
		{
			foreach(string s in externalFileList)
			{
				File.Copy(s, Path.Combine(asmDir, Path.GetFileName(s)), true);
			}
		}

		/// <summary>
		/// Emits module-initialisation IL: it stores the GetResourceAssemblies result in the list
		/// field and hooks AssemblyResolve to Resolve before any plugin loads, so failed loads fall
		/// back to the embedded resources. It then creates a PluginManager local, loads each plugin
		/// through LoadAsStandard in All and IncludeRequiredOnly modes, and returns the local for
		/// later IL.
		/// </summary>
		internal LocalBuilder EmitAssemblyResolverSetup(System.Reflection.Emit.ILGenerator il, PluginPackaging packaging)
		{
			//プロデュセットをロードするロジック,Moduleコンストラクタ
			//リソースの登録
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Call, typeof(PluginManager).GetMethod("GetResourceAssemblies"));
			il.Emit(OpCodes.Stsfld, asmlistField);

			//AppDomain.CurrentDomain.AssemblyResolve += Resolve;
			//イベントハンドラにラムダ式を登録する
			il.Emit(OpCodes.Call, typeof(AppDomain).GetProperty("CurrentDomain").GetGetMethod());
			// Standard delegate creation for a static method: a null target, the function pointer,
			// then the (object, IntPtr) constructor.
			il.Emit(OpCodes.Ldnull);
			il.Emit(OpCodes.Ldftn, resolveMethod);
			il.Emit(OpCodes.Newobj, typeof(ResolveEventHandler).GetConstructor(new System.Type[] { typeof(object), typeof(System.IntPtr) }));
			il.Emit(OpCodes.Callvirt, typeof(AppDomain).GetEvent("AssemblyResolve").GetAddMethod());

			//プロデュセットのロード//汎用ロード
			il.Emit(OpCodes.Call, typeof(PluginManager).GetMethod("LoadBaseLibrary"));
			// Discards LoadBaseLibrary's return value so the evaluation stack stays balanced.
			il.Emit(OpCodes.Pop);

			//プロデュセットをすべて読み込む
			LocalBuilder pluginManagerLocal = il.DeclareLocal(typeof(PluginManager));
			il.Emit(OpCodes.Newobj, typeof(PluginManager).GetConstructor(new System.Type[] { }));
			il.Emit(OpCodes.Stloc, pluginManagerLocal);

			// For any other packaging value, no plugin load calls are emitted.
			if(packaging == PluginPackaging.All || packaging == PluginPackaging.IncludeRequiredOnly)
			{

				MethodInfo mi = typeof(PluginManager).GetMethod("LoadAsStandard", new Type[] { typeof(Assembly), typeof(string) });
				foreach (PluginFile f in pluginFiles)
				{
					il.Emit(OpCodes.Ldloc, pluginManagerLocal);
					il.Emit(OpCodes.Ldsfld, asmlistField);
					il.Emit(OpCodes.Ldstr, f.Key);
					// At run time this is list[f.Key]; the dictionary indexer throws if that key
					// was not filled by GetResourceAssemblies.
					ILEmitHelper.EmitGetter(il, tDictionary, "Item");
					il.Emit(OpCodes.Ldstr, Path.GetFileName(f.Location));

					il.Emit(OpCodes.Callvirt, mi);
					il.Emit(OpCodes.Pop);
				}
			}
			return pluginManagerLocal;

		}


		/// <summary>
		/// TryGetValue leaves the string null when a key is absent, so the attribute is then built
		/// with null; the accepted version is fixed at "1.0".
		/// </summary>
		internal static void SetAssemblyAttributes(AssemblyBuilder asmb, CompileOptions option)
		{
			//プロダクト名(PluginName)
			string productName;
			option.VersionInfo.TryGetValue("ProductName", out productName);
			string productDescription;
			option.VersionInfo.TryGetValue("FileDescription", out productDescription);
			//バージョン文字列
			string verspec = option.VersionString();

			//PluginName属性
			CustomAttributeBuilder PluginNameAttributeBuilder = new CustomAttributeBuilder(
				typeof(PluginNameAttribute).GetConstructor(singleString), new object[] { productName });
			asmb.SetCustomAttribute(PluginNameAttributeBuilder);

			//PluginDescription属性
			CustomAttributeBuilder PluginDescriptionAttributeBuilder = new CustomAttributeBuilder(
				typeof(PluginDescriptionAttribute).GetConstructor(singleString), new object[] { productDescription });
			asmb.SetCustomAttribute(PluginDescriptionAttributeBuilder);

			CustomAttributeBuilder versionAttributeBuidler = new CustomAttributeBuilder(
				typeof(PluginVersionAttribute).GetConstructor(singleString), new object[] { verspec });
			asmb.SetCustomAttribute(versionAttributeBuidler);

			//プラグインの互換性パラメータ
			CustomAttributeBuilder compatibleAttributeBuidler = new CustomAttributeBuilder(
				typeof(PluginAcceptVersionAttribute).GetConstructor(singleString), new object[] { "1.0" });
			asmb.SetCustomAttribute(compatibleAttributeBuidler);
		}



		/// <summary>
		/// Emits static Resolve(object, ResolveEventArgs). An unknown name is first cached as null,
		/// so a nested resolve of the same name returns null instead of recursing. It then loads
		/// the bytes from rm into an assembly stored under its FullName, swallowing any exception,
		/// and finally returns list[name]. If the requested name differs from FullName, this call
		/// returns null.
		/// </summary>
		public void MakeResolveMethod(TypeBuilder mainClassType)
		{
			resolveMethod = mainClassType.DefineMethod("Resolve",
				MethodAttributes.Static | MethodAttributes.Private | MethodAttributes.HideBySig,
				typeof(System.Reflection.Assembly), new Type[] { typeof(object), typeof(ResolveEventArgs) });

			//これは、ゲートウェイアセンブリを読み込むときに発生する。
			//(内部的に GetTheCompiledAssembly()がよばれる）
			resolveMethod.InitLocals = true;
			ILGenerator il = resolveMethod.GetILGenerator();

			il.DeclareLocal(typeof(string));
			il.DeclareLocal(typeof(Assembly));
			il.Emit(OpCodes.Ldarg_1);
			ILEmitHelper.EmitGetter(il, typeof(ResolveEventArgs), "Name");
			il.Emit(OpCodes.Stloc_0);
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_0);
			ILEmitHelper.EmitMethodCall(il, tDictionary, "ContainsKey", new Type[] { typeof(string) });
			//もしアセンブリを含んでいたら、jump to label2
			var label2 = il.DefineLabel();
			// Short-form branch: the try/catch between here and label2 must stay within a signed
			// one-byte offset.
			il.Emit(OpCodes.Brtrue_S, label2);

			//そうでなければ、アセンブリにnullを登録する
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_0);
			il.Emit(OpCodes.Ldnull);
			il.Emit(OpCodes.Callvirt, tDictionary.GetProperty("Item").GetSetMethod());

			//リソースを読み込む
			il.BeginExceptionBlock();

			il.Emit(OpCodes.Ldsfld, resourceManagerField);
			il.Emit(OpCodes.Ldloc_0);
			ILEmitHelper.EmitMethodCall(il, typeof(ResourceManager), "GetObject", new Type[] { typeof(string) });
			il.Emit(OpCodes.Castclass, typeof(byte[]));
			il.Emit(OpCodes.Call, typeof(System.Reflection.Assembly).GetMethod("Load", new Type[] { typeof(byte[]) }));
			il.Emit(OpCodes.Stloc_1);
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_1);
			ILEmitHelper.EmitGetter(il, typeof(Assembly), "FullName");
			il.Emit(OpCodes.Ldloc_1);
			ILEmitHelper.EmitSetter(il, tDictionary, "Item");

			il.BeginCatchBlock(WKTypes.Object);
			// Pops the caught object and leaves, keeping the null entry so this name is not
			// retried.
			il.Emit(OpCodes.Pop);
			il.EndExceptionBlock();


			il.MarkLabel(label2);
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_0);
			ILEmitHelper.EmitGetter(il, tDictionary, "Item");
			il.Emit(OpCodes.Ret);

		}

		/// <summary>
		/// Emits static HandleException(object, UnhandledExceptionEventArgs), which casts
		/// ExceptionObject to Exception and passes it to RuntimeHelper.SetHandlerException; the
		/// cast throws if a non-Exception object was thrown.
		/// </summary>
		public void MakeHandleExceptionMethod(TypeBuilder mainClassType)
		{
			handleExceptionMethod = mainClassType.DefineMethod("HandleException",
				MethodAttributes.Static | MethodAttributes.Private | MethodAttributes.HideBySig,
				typeof(void), new Type[] { typeof(object), typeof(UnhandledExceptionEventArgs) });

			handleExceptionMethod.InitLocals = true;
			ILGenerator il = handleExceptionMethod.GetILGenerator();

			il.DeclareLocal(typeof(Exception));
			il.Emit(OpCodes.Ldarg_1);
			ILEmitHelper.EmitGetter(il, typeof(UnhandledExceptionEventArgs), "ExceptionObject");
			il.Emit(OpCodes.Castclass, typeof(Exception));
			il.Emit(OpCodes.Stloc_0);
			il.Emit(OpCodes.Ldnull);
			il.Emit(OpCodes.Ldloc_0);
			ILEmitHelper.EmitMethodCall(il, typeof(Landero.RuntimeHelper), "SetHandlerException", new Type[] { typeof(Exception) });
			il.Emit(OpCodes.Ret);

		}



		//プロパティ


		public ModuleBuilder ModuleBuilder
		{
			get { return moduleBuilder; }
		}
		public FieldBuilder AssemblyListField
		{
			get { return asmlistField; }
		}

		public FieldBuilder ResourceManagerField
		{
			get { return resourceManagerField; }
		}


		/// <summary>
		/// Replacing this changes which method EmitAssemblyResolverSetup hooks to AssemblyResolve.
		/// </summary>
		public MethodBuilder MyResolverMethod
		{
			get { return resolveMethod; }
			set { resolveMethod = value; }
		}




		/// <summary>
		/// Must match the type of the list field, because the emitted indexer and ContainsKey calls
		/// are bound to it.
		/// </summary>
		static readonly Type tDictionary = typeof(Dictionary<string, Assembly>);
		/// <summary>
		/// Parameter list used to find the attributes' single-string constructors.
		/// </summary>
		static readonly Type[] singleString = new Type[] {typeof(string)};

		//プロパティ
		public List<PluginFile> PluginFiles
		{
			get
			{
				return pluginFiles;
			}
		}


		/// <summary>
		/// Emits an eager load of one named resource into the list. It stores through Stloc_1, so
		/// the target method must declare local 1 of an Assembly-compatible type, as Resolve does.
		/// A missing resource makes Load receive null.
		/// </summary>
		public void WriteAssemblyLoad(ILGenerator il, string resourceName, Type typeAssembly, Type typeDictionary)
		{
			//リソースからバイナリを取り出す
			il.Emit(OpCodes.Ldsfld, resourceManagerField);		//フィールドからリスソースマネージャを呼ぶ出す
			il.Emit(OpCodes.Ldstr, resourceName);
			ILEmitHelper.EmitMethodCall(il, typeof(ResourceManager), "GetObject", new Type[] { typeof(string) });
			il.Emit(OpCodes.Castclass, typeof(byte[]));
			il.Emit(OpCodes.Call, typeAssembly.GetMethod("Load", new Type[] { typeof(byte[]) }));
			il.Emit(OpCodes.Stloc_1);
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_1);
			ILEmitHelper.EmitGetter(il, typeAssembly, "FullName");
			il.Emit(OpCodes.Ldloc_1);
			ILEmitHelper.EmitSetter(il, typeDictionary, "Item");
		}

		//アセンブリリストのフィールドを作成する
		public void MakeMainClassFields(TypeBuilder mainClassType)
		{
			// Both fields are static on the main class and must exist before any IL that
			// references them is emitted.
			asmlistField = mainClassType.DefineField("list", tDictionary,
				System.Reflection.FieldAttributes.FamANDAssem | System.Reflection.FieldAttributes.Family | System.Reflection.FieldAttributes.Static);
			resourceManagerField = mainClassType.DefineField("rm", typeof(ResourceManager),
				System.Reflection.FieldAttributes.Private | System.Reflection.FieldAttributes.Static);
		}

	}
}
