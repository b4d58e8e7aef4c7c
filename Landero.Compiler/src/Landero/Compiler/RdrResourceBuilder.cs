/*
 * Collects the plugin assemblies a compiled Landero program needs, embeds them and its resource
 * files in the generated module, and emits the IL that loads them again at run time. LoadPlugins
 * fills pluginFiles, either with every file in the plugin folders or with the assemblies
 * AssemblyDependencyCollector finds, passing each through AddAssembly, which appends a plugin
 * after its own dependencies. AttendResources then stores each plugin's bytes under its full name,
 * the key that the generated resolver and EmitPluginLoadingCode look up. MakeMainClassFields has
 * to run before MakeResolveMethod, WriteAssemblyLoad and EmitPluginLoadingCode, because these emit
 * loads of the fields it creates. BuildExecutable attaches a Win32 icon, version and manifest
 * resource, and Close deletes that temporary file and copies external dependencies next to the
 * output.
 */
using App.Text;
using CodeGen;
using Landero.Model;
using Landero.TypeModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Text;
using System.Xml;
using brirevo;

namespace Landero.Compiler
{
	public class RdrResourceBuilder
	{
		/// <summary>
		/// This is the type of the generated static field that maps assembly full names to loaded
		/// assemblies; every emitted indexer or ContainsKey call is resolved on it.
		/// </summary>
		static readonly Type dictType = typeof(Dictionary<string, Assembly>);
		/// <summary>
		/// This is the parameter list of the single-string constructors of the four plugin
		/// attributes set in ApplyAssemblyAttributes.
		/// </summary>
		static readonly Type[] STRING_TYPE = new Type[] { typeof(string) };
		public const string PApplication = "PApplication";

		protected CompileOptions options;
		protected string asmFileName;
		protected string asmLabel;
		protected string asmDir;
		/// <summary>
		/// It stays null when the two-argument constructor is used, so the methods that define
		/// resources or unmanaged resources need the three-argument one.
		/// </summary>
		protected ModuleBuilder moduleBuilder;
		/// <summary>
		/// Both fields are created by MakeMainClassFields and stay null until then.
		/// </summary>
		protected FieldBuilder asmlistField;
		protected FieldBuilder resourceManagerField;
		/// <summary>
		/// Set by MakeResolveMethod or the MyResolverMethod setter; EmitPluginLoadingCode emits
		/// ldftn on it, so it must be set first.
		/// </summary>
		protected MethodBuilder resolveMethod;
		protected MethodBuilder handleExceptionMethod;
		public RdrResourceBuilder(ModuleBuilder moduleBuilder, string fullPath, CompileOptions parameter)
			: this(fullPath, parameter)
		{
			this.moduleBuilder = moduleBuilder;
		}
		/// <summary>
		/// Assemblies to embed or copy, in dependency order, each identified by full name.
		/// </summary>
		protected List<PluginFile> pluginFiles = new List<PluginFile>();
		/// <summary>
		/// Temporary files, such as the generated .res file, that Close deletes.
		/// </summary>
		protected List<string> createdFiles = new List<string>();
		/// <summary>
		/// On-disk paths of non-GAC references of the collected assemblies; it is filled only in
		/// required-only packaging and copied by Close.
		/// </summary>
		protected List<string> externalFileList = new List<string>();
		/// <summary>
		/// Full names of assemblies whose references AddAssembly is still recursing through.
		/// </summary>
		private HashSet<string> walkingAssemblies = new HashSet<string>();
		public RdrResourceBuilder(string fullPath, CompileOptions parameter)
		{
			// For "out\App.exe" this gives asmFileName "App.exe", asmLabel "App" and asmDir "out".
			asmFileName = Path.GetFileName(fullPath);
			asmLabel = Path.GetFileNameWithoutExtension(fullPath);
			asmDir = Path.GetDirectoryName(fullPath);
			options = parameter;
		}
		void AddPlugin(string filePath, PluginManager pm)
		{
			// A file whose name matches an already packed plugin is skipped before it is loaded,
			// and a null load result adds nothing; AddAssembly's own filters still apply
			// afterwards.
			if (containsPlugin(Path.GetFileName(filePath)))
			{
				return;
			}
			Assembly a = pm.LoadAssambly(filePath);
			if (a == null)
			{
				return;
			}
			AddAssembly(a);
		}
		bool containsPlugin(string fileName)
		{
			// Only the file name is compared, so two plugins with the same name in different
			// folders count as one.
			foreach (PluginFile pf in pluginFiles)
			{
				if (Path.GetFileName(pf.Location) == fileName)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The full name, which carries version, culture and public key token, is compared with the
		/// PluginFile.Key of each packed plugin.
		/// </summary>
		bool containsPlugin(Assembly assembly)
		{
			foreach (PluginFile pf in pluginFiles)
			{
				if (pf.Key == assembly.FullName)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Worked case: for plugin A whose plugin references include B, which references A again, A
		/// is marked as walking, then B; B's call for A is refused by walkingAssemblies.Add, so B
		/// is appended, then A, giving the order B, A.
		/// </summary>
		public void AddAssembly(Assembly assembly)
		{
			// Only the core library, the console debugger console programs are built with, and
			// assemblies that PluginManager recognizes as plugins are packed; any other assembly is ignored here.
			if (!assembly.FullName.StartsWith("Landero.Core") && !assembly.FullName.StartsWith("ConsoleDebugging,")
			 && !PluginManager.IsPlugin(assembly))
			{
				return;
			}
			// The duplicate check, which includes assemblies still being walked, runs before
			// recursion, so cyclic references end; the entry itself is added only after its
			// references, so dependencies come first in the list.
			if (containsPlugin(assembly) || !walkingAssemblies.Add(assembly.FullName)) { return; }
			//参照のPluginを再帰的に。
			foreach (PNamespacePlugin plugin in PluginManager.Load(assembly).ReferedPlugins)
			{
				// Plugin references that PluginManager reports are walked first, then the
				// assembly's ordinary metadata references.
				AddAssembly(plugin.Assembly);
			}
			foreach (AssemblyName an in assembly.GetReferencedAssemblies())
			{
				if (an.ContentType != AssemblyContentType.WindowsRuntime)
				{
					Assembly ra;
					// Only FileNotFoundException is caught, so any other load error goes out to
					// the caller; a reference that resolves from the GAC is not packed.
					try
					{
						ra = Assembly.Load(an);
						if (ra.GlobalAssemblyCache)
						{
							continue;
						}
					}
					catch (FileNotFoundException)
					{
						continue;
					}
					AddAssembly(ra);
				}
			}
			// Once the entry leaves the walking set, a later path to the same assembly is stopped
			// by containsPlugin instead.
			walkingAssemblies.Remove(assembly.FullName);
			pluginFiles.Add(new PluginFile(assembly));
		}
		public IResourceWriter AddResourceFile(string resourceName)
		{
			// With scope name "App.exe" and name "X", the resource is called
			// "App.exe.X.resources".
			return moduleBuilder.DefineResource(moduleBuilder.ScopeName + '.' + resourceName + ".resources", "");
		}
		internal string BuildExecutable()
		{
			// The icon is the configured file when it exists, otherwise a built-in console or
			// windowed icon; in Mono mode, or when CreateWin32ResourceFile throws
			// NotImplementedException, no .res file is made and null is returned.
			string fileName = options.IconFile;
			IconFile iconFile = new IconFile();
			if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
			{
				iconFile.Load(fileName);
			}
			else if (options.Kind == CompileKind.Console)
			{
				iconFile.Load(Properties.Resources.cpappli);
			}
			else
			{
				iconFile.Load(Properties.Resources.pappli);
			}
			Win32VersionResource v = new Win32VersionResource();
			v.Version = options.FormatProjectVersion();
			foreach (KeyValuePair<string, string> kvp in options.VersionInfo)
			{
				// Version entries with a null value are left out of the version resource.
				if (kvp.Value != null)
				{
					v[kvp.Key] = kvp.Value;
				}
			}
			if (!options.MonoMode)
			{
				try
				{
					return CreateWin32ResourceFile(iconFile, v, options.RunAsAdmin);
				}
				catch (NotImplementedException)
				{ }
			}
			return null;
		}
		internal string CreateWin32ResourceFile(IconFile iconFile, Win32VersionResource v, bool runAsAdmin)
		{
			v["LanderoVersion"] = ScriptEngine.Version;
			v["ジュール版"] = ScriptEngine.Version;
			v.InternalName = asmLabel;
			v.OriginalFilename = asmFileName;
			if (string.IsNullOrEmpty(v.ProductName))
			{
				v.ProductName = asmFileName;
			}
			if (string.IsNullOrEmpty(v.LegalCopyright))
			{
				v.LegalCopyright = "Copyright © " + DateTime.Today.Year;
			}

			string resultFileName = Path.Combine(asmDir, asmLabel + ".res");
			int counter = 0;
			// An existing file is never overwritten: if "App.res" exists, "App 1.res" is tried,
			// then "App 2.res", and so on.
			while (File.Exists(resultFileName))
			{
				counter++;
				resultFileName = Path.Combine(asmDir, asmLabel + " " + counter + ".res");
			}
			Win32ResourceManager rm = new Win32ResourceManager();
			rm.Icon = iconFile;
			rm.VersionInfo = v;
			rm.Manifest = MakeManifest(asmLabel, runAsAdmin);
			rm.MakeResourceFile(resultFileName);
			// Recording the file in createdFiles makes Close delete it.
			createdFiles.Add(resultFileName);
			moduleBuilder.DefineUnmanagedResource(resultFileName);
			return resultFileName;
		}
		/// <summary>
		/// Builds the application manifest as text, with an identity named appName plus ".myapp",
		/// trust info, per-monitor DPI awareness, a compatibility list of five supportedOS ids, and
		/// a further element whose names and values come from StringTable.
		/// </summary>
		public string MakeManifest(string appName, bool runAsAdmin)
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
			XmlElement asmv1 = doc.CreateElement("asmv1", "assembly", "urn:schemas-microsoft-com:asm.v1");
			asmv1.SetAttribute("manifestVersion", "1.0");
			doc.AppendChild(asmv1);
			XmlElement assemblyIdentity = doc.CreateElement("assemblyIdentity");
			asmv1.AppendChild(assemblyIdentity);
			assemblyIdentity.SetAttribute("version", "1.0.0.0");
			assemblyIdentity.SetAttribute("name", appName + ".myapp");
			XmlElement trustInfo = doc.CreateElement("trustInfo", "urn:schemas-microsoft-com:asm.v2");
			asmv1.AppendChild(trustInfo);
			XmlElement security = doc.CreateElement("security", "urn:schemas-microsoft-com:asm.v2");
			trustInfo.AppendChild(security);
			XmlElement requestedPrivileges = doc.CreateElement(StringTable.CachedString49(), "urn:schemas-microsoft-com:asm.v3");
			security.AppendChild(requestedPrivileges);
			// Without runAsAdmin the requested privileges element is left empty.
			if (runAsAdmin)
			{
				XmlElement requestedExecutionLevel = doc.CreateElement("requestedExecutionLevel", "urn:schemas-microsoft-com:asm.v3");
				requestedPrivileges.AppendChild(requestedExecutionLevel);
				requestedExecutionLevel.SetAttribute("level", "requireAdministrator");
				requestedExecutionLevel.SetAttribute("uiAccess", "false");
			}
			XmlElement application = doc.CreateElement("application", "urn:schemas-microsoft-com:asm.v3");
			asmv1.AppendChild(application);
			XmlElement windowsSettings = doc.CreateElement("windowsSettings", "urn:schemas-microsoft-com:asm.v3");
			application.AppendChild(windowsSettings);
			XmlElement dpiAware = doc.CreateElement("dpiAware", "http://schemas.microsoft.com/SMI/2005/WindowsSettings");
			dpiAware.InnerText = "true/PM";
			windowsSettings.AppendChild(dpiAware);
			XmlElement compatibility = doc.CreateElement("compatibility", "urn:schemas-microsoft-com:compatibility.v1");
			asmv1.AppendChild(compatibility);
			XmlElement application2 = doc.CreateElement("application", "urn:schemas-microsoft-com:compatibility.v1");
			compatibility.AppendChild(application2);
			XmlElement supportedOS;
			supportedOS = doc.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			supportedOS.SetAttribute("Id", "{35138b9a-5d96-4fbd-8e2d-a2440225f93a}");
			application2.AppendChild(supportedOS);
			supportedOS = doc.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			application2.AppendChild(supportedOS);
			supportedOS.SetAttribute("Id", "{e2011457-1546-43c5-a5fe-008deee3d3f0}");
			supportedOS = doc.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			application2.AppendChild(supportedOS);
			supportedOS.SetAttribute("Id", "{8e0f7a12-bfb3-4fe8-b9a5-48fd50a15a9a}");
			supportedOS = doc.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			application2.AppendChild(supportedOS);
			supportedOS.SetAttribute("Id", "{1f676c76-80e1-4239-95bb-83d0f6d0da78}");
			supportedOS = doc.CreateElement("supportedOS", "urn:schemas-microsoft-com:compatibility.v1");
			application2.AppendChild(supportedOS);
			supportedOS.SetAttribute("Id", "{4a2f28e3-53b9-4441-ba9c-d69d4a4a6e38}");
			XmlElement asmv3 = doc.CreateElement(StringTable.CachedString70());
			asmv1.AppendChild(asmv3);
			XmlElement assemblyIdentity2 = doc.CreateElement("assemblyIdentity");
			asmv3.AppendChild(assemblyIdentity2);
			assemblyIdentity2.SetAttribute(StringTable.CachedString71(), StringTable.CachedString72());
			assemblyIdentity2.SetAttribute("name", StringTable.CachedString73());
			assemblyIdentity2.SetAttribute("version", StringTable.CachedString74());
			assemblyIdentity2.SetAttribute(StringTable.CachedString75(), StringTable.CachedString76());
			assemblyIdentity2.SetAttribute(StringTable.CachedString77(), StringTable.CachedString78());
			assemblyIdentity2.SetAttribute(StringTable.CachedString79(), StringTable.CachedString76());

			MemoryStream ms = new MemoryStream();
			// UTF-8 is written without a byte order mark, and the stream is rewound so the reader
			// gets the whole document from its start.
			StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false));
			doc.Save(sw);
			ms.Position = 0;
			return new StreamReader(ms).ReadToEnd();
		}
		/// <summary>
		/// Files are keyed by name only, so when two designer resources hold the same file name,
		/// the one later in the list wins; each file's Resources must be a DesignerResource or the
		/// cast throws.
		/// </summary>
		internal Dictionary<string, FileInfo> CollectResourceFiles(List<LanderoFile> resources)
		{
			Dictionary<string, FileInfo> resultResources = new Dictionary<string, FileInfo>();
			foreach (LanderoFile file in resources)
			{
				foreach (FileInfo f in ((DesignerResource)file.Resources).GetFiles())
				{
					resultResources[f.Name] = f;
				}
			}
			return resultResources;
		}
		internal void WriteResourceFiles(Dictionary<string, FileInfo> resources)
		{
			// With no files at all, no resource container is defined.
			if (resources.Count == 0)
			{
				return;
			}
			// All files go into one container whose name comes from StringTable, each stored whole
			// as a byte array under its key.
			IResourceWriter res = this.AddResourceFile(StringTable.CachedString80());
			foreach (KeyValuePair<string, FileInfo> kvp in resources)
			{
				AddFileResource(kvp.Key, kvp.Value, res);
			}
		}
		private void AddFileResource(string fileKey, FileInfo file, IResourceWriter resWriter)
		{
			byte[] data = System.IO.File.ReadAllBytes(file.FullName);
			resWriter.AddResource(fileKey, data);
		}
		internal void LoadPlugins(List<LanderoFile> pFiles)
		{
			string libDir = FileUtils.OnlyDirectory(FileUtils.GetExecutablePath());
			// Each call starts over, with the two core assemblies first so they lead the list and
			// are never re-added by AddAssembly.
			pluginFiles.Clear();
			pluginFiles.Add(new PluginFile(typeof(ILanderoClass).Assembly));
			pluginFiles.Add(new PluginFile(typeof(ScriptEngine).Assembly));
			PluginManager pm = new PluginManager(new string[] 
			{
				libDir,
				libDir + "\\Plugin"
			});
			// Plugins each source file names explicitly are added in both packaging modes, before
			// the mode-specific ones.
			foreach (LanderoFile file in pFiles)
			{
				if (file.Plugins.Count != 0)
				{
					foreach (PluginReference refPluginName in file.Plugins)
					{
						AddPlugin(refPluginName.FileName, pm);
					}
				}
			}
			if (options.Packaging == PluginPackaging.All)
			{
				// All packaging takes every file in the library plugin folder and in each source
				// file's own Plugin folder; only the second loop ignores files that are not valid
				// assemblies.
				string[] list = FileUtils.GetFileList(libDir + StringTable.CachedString82(), FileFolderListResult.FileWithPath);
				foreach (string path in list)
				{
					this.AddPlugin(path, pm);
				}

				foreach (LanderoFile pf in pFiles)
				{
					string[] fileList = FileUtils.GetFileList(Path.GetDirectoryName(pf.FullPath) + "\\Plugin\\", FileFolderListResult.FileWithPath);
					foreach (string path in fileList)
					{
						try
						{
							this.AddPlugin(path, pm);
						}
						catch (BadImageFormatException)
						{ }
					}
				}
			}
			else // include required only
			{
				// Required-only packaging keeps just the assemblies the code model actually uses,
				// through static calls or plugin types, and then checks their direct references
				// for files to copy.
				AssemblyDependencyCollector walker = new AssemblyDependencyCollector();
				foreach (LanderoFile pf in pFiles)
				{
					walker.CollectAssembly(pf);
				}

				Assembly bclAssembly = typeof(System.String).Assembly;
				List<Assembly> refAssemblies = walker.GetCollectedAssemblies();
				foreach (Assembly ra in refAssemblies)
				{
					// AddAssembly drops assemblies that are neither core nor plugin, but their
					// references are still checked below.
					this.AddAssembly(ra);
					foreach (AssemblyName an in ra.GetReferencedAssemblies())
					{
						if (an.ContentType != AssemblyContentType.WindowsRuntime)
						{
							Assembly rar;
							try
							{
								rar = Assembly.Load(an);
							}
							catch (FileNotFoundException)
							{
								continue;
							}
							// GAC assemblies, the core library by identity or by name, packed
							// plugins and assemblies without a file on disk are left out; the list
							// holds each path once.
							if (rar.GlobalAssemblyCache || rar == bclAssembly || this.containsPlugin(rar))
							{
								continue;
							}
							string anName = an.FullName;
							if (anName.StartsWith("System.Private.CoreLib") || anName.StartsWith("mscorlib"))
							{
								continue;
							}
							if (string.IsNullOrEmpty(rar.Location) || !File.Exists(rar.Location))
							{
								continue;
							}
							if (!this.externalFileList.Contains(rar.Location))
							{
								this.externalFileList.Add(rar.Location);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// The comma in the prefix matches only the exact assembly name, so
		/// "Landero.WinControl.Extra" does not count.
		/// </summary>
		public bool ContainsWinControl()
		{
			foreach (PluginFile pf in pluginFiles)
			{
				if (pf.Key.StartsWith("Landero.WinControl,"))
				{
					return true;
				}
			}
			return false;
		}
		public IResourceWriter CreateAppResources()
		{
			// The name matches the PApplication constant, built the same way as in
			// AddResourceFile.
			return moduleBuilder.DefineResource(moduleBuilder.ScopeName + ".PApplication.resources", "");
		}
		public void AttendResources(IResourceWriter resourceWriter)
		{
			// Each plugin's whole file is stored under its full name, the key the generated code
			// later looks up.
			foreach (PluginFile pf in pluginFiles)
			{
				byte[] data = System.IO.File.ReadAllBytes(pf.Location);
				resourceWriter.AddResource(pf.Key, data);
			}
		}
		public void CopyPlugins()
		{
			// Existing files in the output folder are overwritten; a failed copy is passed over
			// with no message, and only successes are printed.
			foreach (PluginFile pf in pluginFiles)
			{
				try
				{
					System.IO.File.Copy(pf.Location, Path.Combine(asmDir, System.IO.Path.GetFileName(pf.Location)), true);
					Console.WriteLine("Copy is succeeded." + pf.Location);
				}
				catch (Exception)
				{ }
			}
		}
		private void CopyExternalFiles()
		{
			foreach (string pf in externalFileList)
			{
				try
				{
					System.IO.File.Copy(pf, Path.Combine(asmDir, System.IO.Path.GetFileName(pf)), true);
					Console.WriteLine("Copy is succeeded." + pf);
				}
				catch (Exception)
				{ }
			}
		}
		/// <summary>
		/// A failing delete throws before the external files are copied.
		/// </summary>
		public virtual void Close()
		{
			foreach (string f in createdFiles)
			{
				System.IO.File.Delete(f);
			}
			createdFiles.Clear();
			this.CopyExternalFiles();
		}
		internal LocalBuilder EmitPluginLoadingCode(ILGenerator il)
		{
			// The field value pushed here is GetResourceAssemblies' argument; its result is stored
			// back into the field below.
			il.Emit(OpCodes.Ldsfld, asmlistField);

			il.Emit(OpCodes.Call, typeof(PluginManager).GetMethod("GetResourceAssemblies"));
			il.Emit(OpCodes.Stsfld, asmlistField);

			il.Emit(OpCodes.Call, typeof(AppDomain).GetProperty("CurrentDomain").GetGetMethod());
			// The delegate target is null because resolveMethod is static.
			il.Emit(OpCodes.Ldnull);
			il.Emit(OpCodes.Ldftn, resolveMethod);
			il.Emit(OpCodes.Newobj, typeof(ResolveEventHandler).GetConstructor(new Type[] { typeof(object), typeof(IntPtr) }));
			// The delegate to resolveMethod is passed to the remove accessor of
			// AppDomain.CurrentDomain's AssemblyResolve event.
			il.Emit(OpCodes.Callvirt, typeof(AppDomain).GetEvent("AssemblyResolve").GetRemoveMethod());

			LocalBuilder pluginManagerLB = il.DeclareLocal(typeof(PluginManager));
			il.Emit(OpCodes.Newobj, typeof(PluginManager).GetConstructor(Type.EmptyTypes));
			il.Emit(OpCodes.Stloc, pluginManagerLB);
			PluginPackaging value = options.Packaging;
			if ((value == PluginPackaging.All) || (value == PluginPackaging.IncludeRequiredOnly))
			{
				System.Reflection.MethodInfo addPlugin = typeof(PluginManager).GetMethod("LoadAsStandard", new Type[] { typeof(Assembly), typeof(string) });
				// Loads follow pluginFiles order, so dependencies come before the plugins that use
				// them; at run time the indexer throws if a key is missing from the dictionary.
				foreach (PluginFile pf in pluginFiles)
				{
					il.Emit(OpCodes.Ldloc, pluginManagerLB);
					il.Emit(OpCodes.Ldsfld, asmlistField);
					il.Emit(OpCodes.Ldstr, pf.Key);
					il.Emit(OpCodes.Callvirt, dictType.GetProperty("Item").GetGetMethod());
					il.Emit(OpCodes.Ldstr, Path.GetFileName(pf.Location));
					il.Emit(OpCodes.Callvirt, addPlugin);
					// The return value of LoadAsStandard is discarded so the evaluation stack stays
					// balanced on every loop pass.
					il.Emit(OpCodes.Pop);
				}
			}
			// Every other packaging value calls UnpackPlugins instead of loading plugins one by
			// one.
			if ((value != PluginPackaging.All) && (value != PluginPackaging.IncludeRequiredOnly))
			{
				il.Emit(OpCodes.Call, typeof(PluginManager).GetMethod("UnpackPlugins"));
			}
			return pluginManagerLB;
		}
		/// <summary>
		/// TryGetValue leaves null when ProductName or FileDescription is absent, and the attribute
		/// is applied with that null; the accepted version is always "1.0".
		/// </summary>
		internal static void ApplyAssemblyAttributes(AssemblyBuilder asmBuilder, CompileOptions options)
		{
			string appName;
			options.VersionInfo.TryGetValue("ProductName", out appName);
			string appDescription;
			options.VersionInfo.TryGetValue("FileDescription", out appDescription);
			string appVersion = options.FormatProjectVersion();
			ConstructorInfo constructor = typeof(PluginNameAttribute).GetConstructor(STRING_TYPE);
			CustomAttributeBuilder name = new CustomAttributeBuilder(constructor, new object[] { appName });
			asmBuilder.SetCustomAttribute(name);
			ConstructorInfo constructor2 = typeof(PluginDescriptionAttribute).GetConstructor(STRING_TYPE);
			CustomAttributeBuilder description = new CustomAttributeBuilder(constructor2, new object[] { appDescription });
			asmBuilder.SetCustomAttribute(description);
			ConstructorInfo constructor3 = typeof(PluginVersionAttribute).GetConstructor(STRING_TYPE);
			CustomAttributeBuilder version = new CustomAttributeBuilder(constructor3, new object[] { appVersion });
			asmBuilder.SetCustomAttribute(version);
			ConstructorInfo constructor4 = typeof(PluginAcceptVersionAttribute).GetConstructor(STRING_TYPE);
			CustomAttributeBuilder ver = new CustomAttributeBuilder(constructor4, new object[] { "1.0" });
			asmBuilder.SetCustomAttribute(ver);
		}
		public void MakeResolveMethod(TypeBuilder mainClassType)
		{
			// Emitted logic: a requested name already in the dictionary returns its entry at once;
			// otherwise null is stored under it, the bytes are loaded from the resource manager
			// and registered under the loaded FullName, and the entry for the requested name is
			// returned.
			resolveMethod = mainClassType.DefineMethod("Resolveターナ", MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.HideBySig, typeof(Assembly), new Type[] { typeof(object), typeof(ResolveEventArgs) });
			resolveMethod.InitLocals = true;
			ILGenerator il = resolveMethod.GetILGenerator();
			il.DeclareLocal(typeof(string));
			il.DeclareLocal(typeof(Assembly));
			il.Emit(OpCodes.Ldarg_1);
			il.Emit(OpCodes.Callvirt, typeof(ResolveEventArgs).GetProperty("Name").GetGetMethod());
			il.Emit(OpCodes.Stloc_0);
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_0);
			il.Emit(OpCodes.Callvirt, dictType.GetMethod("ContainsKey", new Type[] { typeof(string) }));
			Label defaultRetValLabel = il.DefineLabel();
			il.Emit(OpCodes.Brtrue_S, defaultRetValLabel);
			//not exist
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_0);
			il.Emit(OpCodes.Ldnull);
			// The placeholder means a nested resolve of the same name during the load finds the
			// key and returns null rather than loading again.
			il.Emit(OpCodes.Callvirt, dictType.GetProperty("Item").GetSetMethod());
			il.BeginExceptionBlock();
			il.Emit(OpCodes.Ldsfld, resourceManagerField);
			il.Emit(OpCodes.Ldloc_0);
			il.Emit(OpCodes.Callvirt, typeof(ResourceManager).GetMethod("GetObject", new Type[] { typeof(string) }));
			il.Emit(OpCodes.Castclass, typeof(byte[]));
			il.Emit(OpCodes.Call, typeof(Assembly).GetMethod("Load", new Type[] { typeof(byte[]) }));
			il.Emit(OpCodes.Stloc_1);
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_1);
			il.Emit(OpCodes.Callvirt, typeof(Assembly).GetProperty("FullName").GetGetMethod());
			il.Emit(OpCodes.Ldloc_1);
			il.Emit(OpCodes.Callvirt, dictType.GetProperty("Item").GetSetMethod());
			// Any thrown object is caught and popped, so a missing or bad resource leaves the null
			// placeholder, and the method returns null; it also returns null when the loaded
			// FullName differs from the requested name.
			il.BeginCatchBlock(WKTypes.Object);
			il.Emit(OpCodes.Pop);
			il.EndExceptionBlock();
			il.MarkLabel(defaultRetValLabel);
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_0);
			il.Emit(OpCodes.Callvirt, dictType.GetProperty("Item").GetGetMethod());
			il.Emit(OpCodes.Ret);
		}
		public void MakeHandleExceptionMethod(TypeBuilder mainClassType)
		{
			// The emitted handler casts ExceptionObject to Exception, so castclass throws for any
			// other thrown object, and passes it to RuntimeHelper.SetHandlerException.
			handleExceptionMethod = mainClassType.DefineMethod("hulkcatch", MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.HideBySig, typeof(void), new Type[] { typeof(object), typeof(UnhandledExceptionEventArgs) });
			handleExceptionMethod.InitLocals = true;
			ILGenerator il = handleExceptionMethod.GetILGenerator();
			il.DeclareLocal(typeof(Exception));
			il.Emit(OpCodes.Ldarg_1);
			il.Emit(OpCodes.Callvirt, typeof(UnhandledExceptionEventArgs).GetProperty("ExceptionObject").GetGetMethod());
			il.Emit(OpCodes.Castclass, typeof(Exception));
			il.Emit(OpCodes.Stloc_0);
			il.Emit(OpCodes.Ldloc_0);
			il.Emit(OpCodes.Call, typeof(RuntimeHelper).GetMethod("SetHandlerException", new Type[] { typeof(Exception) }));
			il.Emit(OpCodes.Ret);
		}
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
		public MethodBuilder MyResolverMethod
		{
			get { return resolveMethod; }
			set { resolveMethod = value; }
		}
		public List<PluginFile> PluginFiles
		{
			get { return pluginFiles; }
		}
		/// <summary>
		/// Emits the same load and register steps as the resolver; it stores into local 1, so the
		/// method being built must declare a local at index 1 that can hold an Assembly.
		/// </summary>
		public void WriteAssemblyLoad(ILGenerator il, string resourceName, Type typeAssembly, Type typeDictionary)
		{
			il.Emit(OpCodes.Ldsfld, resourceManagerField);
			il.Emit(OpCodes.Ldstr, resourceName);
			il.Emit(OpCodes.Callvirt, typeof(ResourceManager).GetMethod("GetObject", new Type[] { typeof(string) }));
			il.Emit(OpCodes.Castclass, typeof(byte[]));
			il.Emit(OpCodes.Call, typeAssembly.GetMethod("Load", new Type[] { typeof(byte[]) }));
			il.Emit(OpCodes.Stloc_1);
			il.Emit(OpCodes.Ldsfld, asmlistField);
			il.Emit(OpCodes.Ldloc_1);
			il.Emit(OpCodes.Callvirt, typeAssembly.GetProperty("FullName").GetGetMethod());
			il.Emit(OpCodes.Ldloc_1);
			il.Emit(OpCodes.Callvirt, typeDictionary.GetProperty("Item").GetSetMethod());

		}

		public void MakeMainClassFields(TypeBuilder mainClassType)
		{
			// In the access mask, FamANDAssem (2) OR Family (4) gives 6, the value of Public.
			asmlistField = mainClassType.DefineField("加比斗列", dictType, FieldAttributes.FamANDAssem | FieldAttributes.Family | FieldAttributes.Static);
			resourceManagerField = mainClassType.DefineField("松茸", typeof(ResourceManager), FieldAttributes.Private | FieldAttributes.Static);
		}

		/// <summary>
		/// SetIcon is emitted only when an icon path is given; a null path emits nothing.
		/// </summary>
		internal void EmitStringArgument(ILGenerator il, string iconFile)
		{
			if (iconFile != null)
			{
				il.Emit(OpCodes.Ldstr, iconFile);
				il.Emit(OpCodes.Call, typeof(ScriptEngine).GetMethod("SetIcon", new Type[] { WKTypes.String }));
			}
		}
	}
	/// <summary>
	/// Key is the assembly full name used for duplicate checks and as the resource and dictionary
	/// key; Location is the file that is read and copied.
	/// </summary>
	public class PluginFile
	{
		public string Key;
		public string Location;
		public PluginFile(string location, string key)
		{
			Location = location;
			Key = key;
		}
		public PluginFile(Assembly assembly)
		{
			Location = assembly.Location;
			Key = assembly.FullName;
		}
	}
}
