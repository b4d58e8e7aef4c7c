/*
 * Keeps the process-wide record of script plugin namespaces. Plugins holds each namespace under
 * its assembly's full name, Files maps loaded file names to namespaces, and Types maps CLR types
 * to script types once LoadBaseLibrary has run. Each Load overload checks Plugins first and only
 * creates, registers and initializes a PNamespacePlugin for an unseen assembly, so repeated loads
 * return the same namespace. LoadFolder and LoadVirtual build namespace lists for a whole folder,
 * the latter from a cached index file, while GetPType and AreSameType use the registry to resolve
 * and compare types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using brirevo;

using Landero.TypeModel;
using Landero.RuntimeModel;

namespace Landero
{
    /// <summary>
    /// プラグインを管理する静的クラスです。
    /// </summary>
    /// <remarks>
    /// .NET Frameworkのプラグイン機構を利用して外部プログラムによる機能拡張を可能にします。
    /// プラグインはDLL形式で配布され、同じフォルダに置かれているDLLファイル全てが読み込まれます。
    /// </remarks>
    public static class PluginManager
    {
        /// <summary>
        /// LoadFolder appends these to every folder list unless already present; AddStandard
        /// ignores repeats.
        /// </summary>
        static readonly List<IPNamespace> Standard = new List<IPNamespace>();
        public static readonly PNamespaceCollection Plugins = new PNamespaceCollection();
        public static readonly Dictionary<Type, Type> EnumTable = new Dictionary<Type, Type>();
        /// <summary>
        /// Keys compare without regard to case, using the current culture.
        /// </summary>
        static readonly Dictionary<string, IPNamespace> Files = new Dictionary<string, IPNamespace>(StringComparer.CurrentCultureIgnoreCase);
        static readonly Dictionary<Type, PType> Types = new Dictionary<Type, PType>();

        public static void AddStandard(IPNamespace pNamespace)
        {
            if (pNamespace == null) throw new ArgumentNullException("pNamespace");
            if (!Standard.Contains(pNamespace))
            {
                Standard.Add(pNamespace);
            }
        }

        /// <summary>
        /// An assembly already registered is returned without recording filename. Otherwise the
        /// plugin is added to Plugins before Initialize runs, and then the file name is recorded.
        /// </summary>
        public static IPNamespace Load(Assembly assembly, string filename)
        {
            IPNamespace space;
            if (!Plugins.TryGetValue(assembly.FullName, out space))
            {
                var plugin = new PNamespacePlugin(assembly);
                Plugins.Add(plugin);
                plugin.Initialize();
                space = plugin;
                Files.Add(filename, plugin);
            }
            return space;
        }

        /// <summary>
        /// Checks the file-name cache first, then the assembly's full name. FileNotFoundException
        /// is thrown when no search path holds the file or when loading it failed.
        /// </summary>
        public static IPNamespace Load(string filename, string[] searchPath)
        {
            IPNamespace pn;
            if (Files.TryGetValue(filename, out pn))
                return pn;

            Assembly assembly = LoadAssambly(filename, searchPath);
            if (assembly == null)
            {
                throw new FileNotFoundException(filename + "が見つかりません。");
            }

            if (Plugins.TryGetValue(assembly.FullName, out pn))
                return pn;

            return Load(assembly, Path.GetFileName(filename));
        }

        public static Assembly LoadAssambly(string filename, string[] searchPath)
        {
            var foundAssembly = (Assembly)null;

            // Without search paths, the name is tried as given, relative to the current directory,
            // and then in the executable's folder.
            if (searchPath == null)
            {
                searchPath = new string[]{
                    string.Empty, 
                    Path.GetDirectoryName(Application.ExecutablePath),
                };
            }

            foreach (var path in searchPath)
            {
                var p = Path.Combine(path, filename);
                if (File.Exists(p))
                {
                    try
                    {
                        foundAssembly = Assembly.LoadFrom(p);
                    }
                    catch (ReflectionTypeLoadException)
                    {
                    }
                    // The search stops at the first path where the file exists. If loading raised
                    // ReflectionTypeLoadException, null is returned.
                    break;
                }
            }
            return foundAssembly;
        }

        /// <summary>
        /// Always throws. The message is info plus fixed text, followed by each loader exception's
        /// message with a line break.
        /// </summary>
        static internal void ThrowLoadError(string info, ReflectionTypeLoadException ex)
        {
            var builder = new StringBuilder();
            builder.Append(info + "が読み込めませんでした。");
            foreach (var exception in ex.LoaderExceptions)
            {
                builder.AppendLine(exception.Message);
            }
            throw new PluginException(builder.ToString(), info);
        }

        static internal void ThrowLoadError(string info, MethodInfo method)
        {
            throw new PluginException(info, method);
        }

        /// <summary>
        /// The first call registers the base library under ScriptEngine's assembly name and maps
        /// string to PString, int and long to PLong, double and bool to PNumeric, Hashtable to
        /// PStructure, and ArrayList and string[] to PList. Later calls return the namespace
        /// without touching Types.
        /// </summary>
        public static IPNamespace LoadBaseLibrary()
        {
            IPNamespace space;
            if (!Plugins.TryGetValue(typeof(ScriptEngine).Assembly.FullName, out space))
            {
                var plugin = new PNamespaceBaseLibary();
                Plugins.Add(plugin);
                plugin.Initialize();
                space = plugin;

                Types.Add(typeof(string), GetPType(typeof(PString)));

                Types.Add(typeof(int), GetPType(typeof(PLong)));
                Types.Add(typeof(long), GetPType(typeof(PLong)));
                Types.Add(typeof(double), GetPType(typeof(PNumeric)));
                Types.Add(typeof(bool), GetPType(typeof(PNumeric)));

                Types.Add(typeof(Hashtable), GetPType(typeof(PStructure)));
                Types.Add(typeof(ArrayList), GetPType(typeof(PList)));
                Types.Add(typeof(string[]), GetPType(typeof(PList)));
            }

            return space;
        }

        public static IPNamespace Load(Type type)
        {
            var asm = type.Assembly;
            IPNamespace space;
            if (!Plugins.TryGetValue(asm.FullName, out space))
            {
                var plugin = new PNamespacePlugin(asm);
                Plugins.Add(plugin);
                plugin.Initialize();
                space = plugin;
            }

            // DefineType runs on every call, including for an assembly already registered, but
            // only when its namespace is a PNamespacePlugin.
            if (space is PNamespacePlugin)
            {
                var plugin = space as PNamespacePlugin;
                plugin.DefineType(type);
            }

            return space;
        }

        /// <summary>
        /// プラグインを読み込みます。
        /// </summary>
        public static List<IPNamespace> LoadVirtual(string pluginPath)
        {
            bool updateRequired = false;
            if (!Directory.Exists(pluginPath))
            {
                return null;
            }
            List<IPNamespace> namespaces = new List<IPNamespace>();

            string indexFileName = Path.Combine(pluginPath, "index.config");
            // The folder's own index.config is preferred, with the one in AppPaths.IndexFolder as
            // fallback.
            if (!File.Exists(indexFileName))
            {
                indexFileName = Path.Combine(AppPaths.IndexFolder, "index.config");
            }
            XmlElement unit = null;
            if (File.Exists(indexFileName))
            {
                XmlDocument indexFile = new XmlDocument();
                indexFile.XmlResolver = null;
                indexFile.Load(indexFileName);
                unit = indexFile["Landero"];
                if (unit == null)
                {
                    updateRequired = true;
                }
                string[] files = FileUtils.GetFileList(Path.Combine(pluginPath, "*.dll"), FileFolderListResult.FileName);
                // The index is reused only when its "Landero" root exists and "個数" equals the
                // folder's DLL count. Each child must also name an existing file in "位置" whose
                // last write time string equals "更新日", and must have a non-empty "アセンブリ". Any
                // mismatch rebuilds the index with PluginLister.
                if (unit == null || unit.GetAttribute("個数") != files.Length.ToString())
                {
                    updateRequired = true;
                }
                else
                {
                    foreach (XmlElement node in unit.ChildNodes)
                    {
                        string filePath = Path.Combine(pluginPath, node.GetAttribute("位置"));
                        if (File.Exists(filePath))
                        {
                            if (node.GetAttribute("更新日") != File.GetLastWriteTime(filePath).ToString())
                            {
                                updateRequired = true;
                                break;
                            }
                        }
                        else
                        {
                            updateRequired = true;
                            break;
                        }
                        string assemblyName = node.GetAttribute("アセンブリ");
                        if (assemblyName.Length == 0)
                        {
                            updateRequired = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                updateRequired = true;
            }
            if (updateRequired)
            {
                PluginLister lister = new PluginLister();
                XmlDocument xmlDocument = lister.MakeList(pluginPath);
                unit = xmlDocument["Landero"];
            }
            IPNamespace space;
            foreach (XmlElement child in unit.ChildNodes)
            {
                string filePath = Path.Combine(pluginPath, child.GetAttribute("位置"));
                string assemblyName = child.GetAttribute("アセンブリ");
                // A plugin already registered under the recorded assembly name is reused as it is.
                if (!Plugins.TryGetValue(assemblyName, out space))
                {
                    List<PluginEntry> types = new List<PluginEntry>();
                    foreach (XmlNode node in child.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            PluginEntry type = new PluginEntry();
                            XmlElement element = node as XmlElement;
                            type.Name = element.GetAttribute("名前");
                            string spaceName = element.GetAttribute("空間");
                            string typeName = element.GetAttribute("型名");
                            // The type name joins "空間" with "型名", or with "名前" when "型名" is empty;
                            // for example, 空間 "A" and 名前 "B" give "A.B".
                            if (typeName.Length != 0)
                            {
                                type.TypeName = spaceName + "." + typeName;
                            }
                            else
                            {
                                type.TypeName = spaceName + "." + type.Name;
                            }
                            type.Static = element.GetAttribute("静的") == "○";
                            types.Add(type);
                        }
                    }
                    // Built from the recorded path, assembly name and entries, and added without
                    // Initialize being called here.
                    space = new PNamespacePlugin(filePath, assemblyName, types.ToArray());
                    Plugins.Add(space);
                }
                namespaces.Add(space);
            }
            return namespaces;
        }

        /// <summary>
        /// An unknown assembly is loaded first. If the namespace does not yet know the type,
        /// Load(Type) defines the type in it and the lookup is retried. A namespace that is not a
        /// PNamespacePlugin gives null.
        /// </summary>
        internal static PType GetPType(Type type)
        {
            PType pType = null;
            var assembly = type.Assembly;
            IPNamespace space;
            if (!Plugins.TryGetValue(assembly.FullName, out space))
            {
                space = PluginManager.Load(type);
            }
            if (space is PNamespacePlugin)
            {
                var plugin = space as PNamespacePlugin;
                pType = plugin.GetPType(type);
            }
            if (pType == null)
            {
                space = PluginManager.Load(type);
                if (space is PNamespacePlugin)
                {
                    var plugin = space as PNamespacePlugin;
                    pType = plugin.GetPType(type);
                }
            }
            return pType;
        }

        internal static List<IPNamespace> LoadFolder(string engineFolder)
        {
            List<IPNamespace> list;
            // A "plugins" subfolder switches to the indexed LoadVirtual path. Otherwise every DLL
            // directly in engineFolder is loaded and recorded in Files under its full path.
            string pluginFoldeName = Path.Combine(engineFolder, "plugins");
            if (Directory.Exists(pluginFoldeName))
            {
                list = LoadVirtual(pluginFoldeName);
            }
            else
            {
                list = new List<IPNamespace>();
                var fileNames = FileUtils.GetFileList(Path.Combine(engineFolder, "*.dll"), FileFolderListResult.FileName);
                foreach (var fileName in fileNames)
                {
                    var filePath = Path.Combine(engineFolder, fileName);
                    var assembly = Assembly.LoadFile(filePath);
                    list.Add(PluginManager.Load(assembly, filePath));
                }
            }
            foreach (IPNamespace ns in Standard)
            {
                if (!list.Contains(ns))
                {
                    list.Add(ns);
                }
            }
            return list;
        }

        internal static PType FindType(Type managedType)
        {
            PType pType;
            Types.TryGetValue(managedType, out pType);
            return pType;
        }

        /// <summary>
        /// Returns the script type registered for the wrapper's CLR type, or the wrapper itself
        /// when none is registered.
        /// </summary>
        static IPType FindType(PTypeManaged type)
        {
            PType pType;
            if (Types.TryGetValue(type.ManagedType, out pType))
            {
                return pType;
            }
            return type;
        }

        /// <summary>
        /// Types match when they are the same object, directly or after mapping managed wrappers,
        /// or when their names are equal with "整数" counted as "数値". A null on one side only gives
        /// false.
        /// </summary>
        internal static bool AreSameType(IPType thisType, IPType otherType)
        {
            if (thisType == otherType)
                return true;

            if (thisType is PTypeManaged)
                thisType = FindType(thisType as PTypeManaged);

            if (otherType is PTypeManaged)
                otherType = FindType(otherType as PTypeManaged);

            if (thisType == otherType)
                return true;

            if (thisType == null || otherType == null)
                return false;

            var thisName = thisType.Name;
            var otherName = otherType.Name;

            if (thisName == "整数")
            {
                thisName = "数値";
            }

            if (otherName == "整数")
            {
                otherName = "数値";
            }

            return thisName == otherName;
        }
    }
}
