/*
 * Loads plug-in assemblies and maps .NET types to Landero types. The static tables (Namespaces,
 * standards, files, EnumTable) are shared by every instance, while each instance keeps only its
 * own search folders, which the file lookups use through FindFile. Load(string) finds a file, may
 * reuse an assembly named in the folder's index.config, and otherwise ends in Load(Assembly),
 * which creates and initializes one namespace per assembly full name under the Namespaces lock,
 * the same lock PTypePlugin.SetMembers takes. ConvertType turns a .NET type into a PType, loading
 * the base library or the type's own assembly when needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using brirevo;

namespace Landero.TypeModel
{
	/// <summary>
	/// プラグイン（ILanderoClass を実装したクラスを持つアセンブリ）を読み込み、.NET の型と種類の対応を管理します。
	/// 読み込んだプラグインと変換器の表はすべてのインスタンスで共有します。インスタンスはプラグインを探すフォルダを持ちます。
	/// </summary>
	public class PluginManager
	{
		/// <summary>読み込んだ名前空間と変換器の表。</summary>
		internal static readonly PNamespaceCollection Namespaces = new PNamespaceCollection();
		/// <summary>
		/// Namespaces registered as standard, kept free of duplicates and read only as a copy, both
		/// under a lock on this list.
		/// </summary>
		static readonly List<IPNamespace> standards = new List<IPNamespace>();

		/// <summary>列挙体属性を持たない .NET の列挙型と、それに結び付ける列挙体の表です。</summary>
		public static readonly Dictionary<Type, Type> EnumTable = new Dictionary<Type, Type>();

		/// <summary>
		/// 読み込んだプラグインをファイル名で引く表です。大文字小文字を区別しないので "Foo.dll" と "foo.DLL" は同じものです。
		/// </summary>
		static readonly Dictionary<string, PNamespacePlugin> files = new Dictionary<string, PNamespacePlugin>(StringComparer.CurrentCultureIgnoreCase);

		/// <summary>プラグインを探すフォルダ（最後に設定したもの）を取得します。</summary>
		public static string PluginsPath { get; private set; }

		/// <summary>
		/// Search folders of this instance only, in the order added; FindFile tries them before the
		/// runtime's base directory.
		/// </summary>
		readonly List<string> pluginPaths = new List<string>();

		public PluginManager()
		{
		}

		/// <summary>指定したフォルダからプラグインを探す管理を作成します。</summary>
		public PluginManager(string[] paths)
		{
			foreach (var path in paths)
			{
				AddPluginPath(path);
			}
		}

		/// <summary>プラグインを探すフォルダを加えます。</summary>
		public void AddPluginPath(string path)
		{
			if (!pluginPaths.Contains(path))
			{
				pluginPaths.Add(path);
			}
			// Set even when the path was already listed, so PluginsPath follows the most recent
			// call rather than the first folder added.
			PluginsPath = path;
		}

		/// <summary>
		/// 読み込み済みのアセンブリを標準のプラグインとして登録します。
		/// </summary>
		public IPNamespace LoadAsStandard(Assembly assembly, string fileName)
		{
			var plugin = Load(assembly);
			AddStandard(plugin);
			return plugin;
		}

		/// <summary>
		/// プラグインのファイルを探して読み込みます。同じファイル名なら二度目からは読み込んだものを返します。
		/// lateLoad なら、ファイルのあるフォルダの一覧（index.config）に載ったアセンブリが読み込み済みのとき、それを返します。
		/// ファイルが見つからなければ例外です。
		/// </summary>
		public PNamespacePlugin Load(string fileName, bool lateLoad)
		{
			PNamespacePlugin space;
			// The cache key is the file name without its folder, so "lib\a.dll" and "a.dll" share
			// one entry whichever folder the file came from.
			if (files.TryGetValue(Path.GetFileName(fileName), out space))
			{
				return space;
			}
			string filePath = FindFile(fileName);
			if (filePath == null)
			{
				throw new FileNotFoundException(fileName + "が見つかりません。", fileName);
			}
			if (lateLoad)
			{
				// The index maps a DLL file to an assembly full name; if that assembly's namespace
				// is already registered it is reused, and the file is not loaded again through
				// LoadFrom.
				string assemblyName = FindListedAssembly(filePath);
				if (assemblyName != null)
				{
					space = Namespaces[assemblyName] as PNamespacePlugin;
				}
			}
			if (space == null)
			{
				var assembly = Assembly.LoadFrom(filePath);
				space = Load(assembly);
			}
			lock (files)
			{
				// Stored under the lock; a later call with the same file name returns this
				// namespace at the first lookup.
				files[Path.GetFileName(fileName)] = space;
			}
			return space;
		}

		/// <summary>
		/// 名前（ファイル名、拡張子の無いアセンブリ名でも可）でプラグインを探して読み込みます。見つからなければ false です。
		/// </summary>
		internal bool TryLoad(string name)
		{
			// A name not found as given is retried with ".dll", so "Foo" becomes "Foo.dll"; the
			// second FindFile checks whichever name was chosen.
			string fileName = FindFile(name) != null ? name : name + ".dll";
			if (FindFile(fileName) == null)
			{
				return false;
			}
			return Load(fileName, false) != null;
		}

		/// <summary>
		/// 参照するライブラリのファイルを、プラグインと同じ順（そのままの場所、プラグインを探す各フォルダ、実行環境のフォルダ）で探します。見つからなければ null です。
		/// </summary>
		internal string FindLibrary(string name)
		{
			return FindFile(name);
		}

		/// <summary>
		/// 名前空間付きの名前で .NET の型を、読み込み済みのアセンブリから探します。見つからなければ null です。
		/// </summary>
		internal Type FindType(string typeName)
		{
			// Without an assembly-qualified name, Type.GetType searches only the calling assembly
			// and mscorlib, so every loaded assembly is tried next and the first match in load
			// order wins.
			Type type = Type.GetType(typeName, false);
			if (type != null)
			{
				return type;
			}
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(typeName, false);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}

		/// <summary>
		/// 名前空間付きの名前（「`」と型引数の数を除いたもの）でジェネリック型の定義を、読み込み済みのアセンブリから探します。見つからなければ null です。
		/// </summary>
		internal Type FindGenericType(string typeName)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException ex)
				{
					// A partly loadable assembly still gives the types it could load; that array
					// can hold nulls, which the check below skips.
					types = ex.Types;
				}
				foreach (var type in types)
				{
					if (type != null && type.IsGenericTypeDefinition && type.FullName != null)
					{
						// A generic definition's full name looks like "Ns.Stack`1"; only the part
						// before the backtick is compared, so "Ns.Stack" matches any arity and the
						// first one found wins.
						int mark = type.FullName.IndexOf('`');
						if (mark > 0 && type.FullName.Substring(0, mark) == typeName)
						{
							return type;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// プラグインのファイルを探して読み込みます。見つからないか読み込めなければ null です。
		/// </summary>
		public Assembly LoadAssambly(string fileName)
		{
			string filePath = FindFile(fileName);
			if (filePath == null)
			{
				return null;
			}
			try
			{
				return Assembly.LoadFrom(filePath);
			}
			catch (ReflectionTypeLoadException)
			{
				return null;
			}
		}

		/// <summary>
		/// ファイルをそのままの場所、プラグインを探す各フォルダとその plugins フォルダ、
		/// 実行環境のフォルダとその plugins フォルダの順に探します。見つからなければ null です。
		/// </summary>
		string FindFile(string fileName)
		{
			// A name that exists relative to the current directory, or as an absolute path, is
			// returned as a full path; the folder search below returns the combined path as built.
			if (File.Exists(fileName))
			{
				return Path.GetFullPath(fileName);
			}
			// With one search folder P, "a.dll" is tried as P\a.dll, P\plugins\a.dll, then the
			// same two under the base directory; the copy keeps the base directory out of
			// pluginPaths.
			var paths = new List<string>(pluginPaths);
			paths.Add(AppDomain.CurrentDomain.BaseDirectory);
			foreach (var path in paths)
			{
				foreach (var folder in new string[] { path, Path.Combine(path, "plugins") })
				{
					var p = Path.Combine(folder, fileName);
					if (File.Exists(p))
					{
						return p;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// プラグインのフォルダの一覧（index.config、無ければ利用者の実行環境のフォルダのもの）から、ファイルのアセンブリ名を引きます。
		/// 一覧が無いか、DLL の個数・更新日が一覧と違うときは PluginLister で一覧を作り直します。載っていなければ null です。
		/// </summary>
		static string FindListedAssembly(string filePath)
		{
			string pluginPath = Path.GetDirectoryName(filePath);
			string indexFileName = Path.Combine(pluginPath, PluginLister.ConfigFileName);
			// An index file in the DLL's own folder takes precedence; otherwise the one in
			// AppPaths.IndexFolder is read, though the DLL count below still comes from the DLL's
			// folder.
			if (!File.Exists(indexFileName))
			{
				indexFileName = Path.Combine(AppPaths.IndexFolder, PluginLister.ConfigFileName);
			}
			bool updateRequired = true;
			XmlElement unit = null;
			if (File.Exists(indexFileName))
			{
				XmlDocument indexFile = new XmlDocument();
				// With a null resolver, external resources referenced by the index file are not fetched.
				indexFile.XmlResolver = null;
				indexFile.Load(indexFileName);
				// Without a root element named Landero, unit stays null and the list is rebuilt.
				unit = indexFile["Landero"];
				string[] dlls = FileUtils.GetFileList(Path.Combine(pluginPath, "*.dll"), FileFolderListResult.FileName);
				// The stored count must equal the number of DLLs now in the folder; adding or
				// removing one forces a rebuild, and so does a changed timestamp or a missing name.
				updateRequired = unit == null || unit.GetAttribute("個数") != dlls.Length.ToString();
				if (!updateRequired)
				{
					foreach (XmlElement node in unit.ChildNodes)
					{
						string listed = Path.Combine(pluginPath, node.GetAttribute("位置"));
						// && binds before ||: a rebuild is forced by an existing listed file whose
						// 更新日 differs from its last write time, or by any entry with an empty
						// アセンブリ; a listed file that no longer exists does not force one by itself.
						if (File.Exists(listed) && node.GetAttribute("更新日") != File.GetLastWriteTime(listed).ToString()
							|| node.GetAttribute("アセンブリ").Length == 0)
						{
							updateRequired = true;
							break;
						}
					}
				}
			}
			if (updateRequired)
			{
				unit = new PluginLister().MakeList(pluginPath)["Landero"];
			}
			foreach (XmlElement child in unit.ChildNodes)
			{
				// Matching uses the file name only and ignores case, so "Foo.DLL" finds an entry
				// whose 位置 is "foo.dll".
				if (string.Equals(child.GetAttribute("位置"), Path.GetFileName(filePath), StringComparison.CurrentCultureIgnoreCase))
				{
					return child.GetAttribute("アセンブリ");
				}
			}
			return null;
		}

		/// <summary>アセンブリをプラグインとして読み込みます。読み込み済みならその名前空間を返します。</summary>
		public static PNamespacePlugin Load(Assembly assembly)
		{
			// A program's bundled copy of this engine (same full name, loaded from bytes) is this base library.
			if (assembly.FullName == typeof(PluginManager).Assembly.FullName)
			{
				assembly = typeof(PluginManager).Assembly;
			}
			lock (Namespaces)
			{
				// One namespace per assembly full name: a second Load of the same assembly returns
				// the registered one.
				var space = Namespaces[assembly.FullName] as PNamespacePlugin;
				if (space == null)
				{
					space = assembly == typeof(PluginManager).Assembly ? new PNamespaceBaseLibary() : new PNamespacePlugin(assembly);
					// Registered before Initialize, so if initialization leads back to Load for
					// this assembly on the same thread (the lock is reentrant), it finds this
					// namespace instead of creating another.
					Namespaces.AddNamespace(space);
					space.Initialize();
				}
				return space;
			}
		}

		/// <summary>この基本ライブラリ（Landero.Core）を読み込みます。</summary>
		public static IPNamespace LoadBaseLibrary()
		{
			return Load(typeof(PluginManager).Assembly);
		}

		/// <summary>標準のプラグインとして登録します。</summary>
		public static void AddStandard(IPNamespace pNamespace)
		{
			if (pNamespace == null) throw new ArgumentNullException("pNamespace");
			lock (standards)
			{
				if (!standards.Contains(pNamespace))
				{
					standards.Add(pNamespace);
				}
			}
		}

		/// <summary>標準のプラグインの一覧を取得します。</summary>
		public static IPNamespace[] GetStandards()
		{
			lock (standards)
			{
				return standards.ToArray();
			}
		}

		/// <summary>
		/// アセンブリがプラグインかどうかを判定します。PluginAcceptVersion が "1.0" で、ILanderoClass を実装した型を持つものです。
		/// </summary>
		public static bool IsPlugin(Assembly assembly)
		{
			bool accepted = false;
			foreach (PluginAcceptVersionAttribute attr in assembly.GetCustomAttributes(typeof(PluginAcceptVersionAttribute), false))
			{
				// One attribute whose Version is exactly "1.0" is enough; a value such as "1.1"
				// does not count.
				accepted |= attr.Version == "1.0";
			}
			if (!accepted) return false;
			try
			{
				// If GetTypes throws ReflectionTypeLoadException, the assembly counts as no
				// plug-in even when some of its types would qualify.
				foreach (var t in assembly.GetTypes())
				{
					// Interfaces derived from ILanderoClass do not count; an abstract class does.
					if (typeof(ILanderoClass).IsAssignableFrom(t) && !t.IsInterface)
					{
						return true;
					}
				}
			}
			catch (ReflectionTypeLoadException)
			{
			}
			return false;
		}

		/// <summary>
		/// .NET の型に対応するプラグインの種類を取得します。プラグインの型でなければ null です。
		/// </summary>
		public static PType ConvertType(Type type)
		{
			if (type == null) return null;
			PType ptype;
			if (Namespaces.TryGetDirectType(type, out ptype))
			{
				return ptype;
			}
			if (!typeof(ILanderoClass).IsAssignableFrom(type))
			{
				// string, int, DateTime ... stand for the base library's types marked [対応型].
				LoadBaseLibrary();
				Namespaces.TryGetDirectType(type, out ptype);
				return ptype;
			}
			// The type's own assembly is loaded or reused as a plug-in, and a type not yet listed
			// there is added.
			var plugin = Load(type.Assembly);
			return plugin.GetPType(type) ?? plugin.AddType(type);
		}

		/// <summary>
		/// .NET の型に対応するプラグインの種類を取得します。プラグインの種類が無ければ、managed なら .NET の型を包んだ種類、そうでなければ null です。
		/// </summary>
		public static PType ConvertType(Type type, bool managed)
		{
			PType ptype = ConvertType(type);
			// Only a null result falls back to the wrapping type; a null type gives null even when
			// managed is true.
			if (ptype == null && managed && type != null)
			{
				ptype = GetLanderoType(type);
			}
			return ptype;
		}

		/// <summary>プラグインの定義の誤りのうち、読み込みを止めないものを知らせます。</summary>
		internal static void ReportWarning(string info, MemberInfo member)
		{
			// Written only to trace listeners; loading goes on.
			System.Diagnostics.Trace.WriteLine(string.Format("Landero plug-in warning: {0} {1}.{2}", info, member.DeclaringType, member.Name));
		}

		/// <summary>.NET の型に対応する種類を取得します。プラグインの種類がなければ .NET の型を包んだ種類です。</summary>
		public static PType GetLanderoType(Type type)
		{
			return PTypeManaged.GetInstance(type);
		}

		/// <summary>.NET の型に対応するプラグインの種類を取得します。</summary>
		public static PType GetPType(Type type)
		{
			return ConvertType(type);
		}

		/// <summary>読み込まれたプラグインの種類を名前で探します。なければ null です。</summary>
		public static PType GetPType(string typeName)
		{
			PType ptype;
			foreach (IPNamespace space in Namespaces.GetList())
			{
				// Namespaces are searched in GetList order and the first match is returned, so a
				// name found in two plug-ins resolves to the earlier one.
				if (space.Types.TryGetValue(typeName, out ptype))
				{
					return ptype;
				}
			}
			return null;
		}

		/// <summary>指定した型の値を作る変換器を探します。</summary>
		public static bool TryGetConverter(Type type, out IPConverter converter)
		{
			return Namespaces.TryGetConverter(type, out converter);
		}

		/// <summary>
		/// 読み込み済みのアセンブリを完全名で引ける表に加えて返します。表が null なら新しく作ります。
		/// </summary>
		public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> list)
		{
			if (list == null)
			{
				list = new Dictionary<string, Assembly>();
			}
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				// Existing non-null entries are kept; missing keys and null values are filled from
				// the current AppDomain.
				if (!list.ContainsKey(assembly.FullName) || list[assembly.FullName] == null)
				{
					list[assembly.FullName] = assembly;
				}
			}
			return list;
		}
	}
}
