using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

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
		static readonly List<IPNamespace> standards = new List<IPNamespace>();

		/// <summary>プラグインを探すフォルダ（最後に設定したもの）を取得します。</summary>
		public static string PluginsPath { get; private set; }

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
		/// プラグインのファイルを探して読み込みます。見つからなければ、throwsOnError なら例外、そうでなければ null です。
		/// </summary>
		public PNamespacePlugin Load(string fileName, bool throwsOnError)
		{
			var assembly = LoadAssambly(fileName);
			if (assembly == null)
			{
				if (throwsOnError)
				{
					throw new FileNotFoundException(fileName);
				}
				return null;
			}
			return Load(assembly);
		}

		/// <summary>
		/// プラグインを探すフォルダ、実行ファイルのフォルダの順にファイルを探して読み込みます。見つからなければ null です。
		/// </summary>
		public Assembly LoadAssambly(string fileName)
		{
			if (File.Exists(fileName))
			{
				return Assembly.LoadFrom(fileName);
			}
			var paths = new List<string>(pluginPaths);
			paths.Add(AppDomain.CurrentDomain.BaseDirectory);
			foreach (var path in paths)
			{
				var p = Path.Combine(path, fileName);
				if (File.Exists(p))
				{
					return Assembly.LoadFrom(p);
				}
			}
			return null;
		}

		/// <summary>アセンブリをプラグインとして読み込みます。読み込み済みならその名前空間を返します。</summary>
		public static PNamespacePlugin Load(Assembly assembly)
		{
			lock (Namespaces)
			{
				var space = Namespaces[assembly.FullName] as PNamespacePlugin;
				if (space == null)
				{
					space = assembly == typeof(PluginManager).Assembly ? new PNamespaceBaseLibary() : new PNamespacePlugin(assembly);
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
				accepted |= attr.Version == "1.0";
			}
			if (!accepted) return false;
			try
			{
				foreach (var t in assembly.GetTypes())
				{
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
				return null;
			}
			var plugin = Load(type.Assembly);
			return plugin.GetPType(type) ?? plugin.AddType(type);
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
				if (!list.ContainsKey(assembly.FullName) || list[assembly.FullName] == null)
				{
					list[assembly.FullName] = assembly;
				}
			}
			return list;
		}
	}
}
