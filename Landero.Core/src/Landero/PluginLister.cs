/*
 * Builds and saves an XML index of the plug-in DLLs in a folder. MakeList loads the base library,
 * tries to load each DLL, and keeps only non-base plug-ins that require version 1.0. For each one
 * it writes a プラグイン element with a 種類 child for every script type SetPTypes reads from it. The
 * document lives in a field that SetPTypes uses to create elements, so SetPTypes only works during
 * MakeList. The index is saved as index.config beside the plug-ins, or in the local runtime
 * directory when that save fails.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Xml;

using brirevo;
using Landero.TypeModel;

namespace Landero
{
    public class PluginLister
    {
        internal const string ConfigFileName = "index.config";
        private XmlDocument document;
        public XmlDocument MakeList(string pluginPath)
        {
			PluginManager.LoadBaseLibrary();
            document = new XmlDocument();
            string[] plugins = brirevo.FileUtils.GetFileList(Path.Combine(pluginPath,"*.dll"), FileFolderListResult.FullPath);
            XmlElement root = document.CreateElement("Landero");
            // 個数 counts every DLL file found, including files skipped later, not the number of
            // プラグイン elements.
            root.SetAttribute("個数", plugins.Length.ToString());
            document.AppendChild(root);
            foreach (string f in plugins)
            {
				string fullpath = Path.Combine(pluginPath,f);
				Assembly asm;
				// A file that is not a .NET assembly raises BadImageFormatException and is
				// skipped; other load failures are not caught here and propagate.
				try
				{
					asm = Assembly.LoadFile(fullpath);
				}
				catch(System.Reflection.ReflectionTypeLoadException)
				{
					continue;
				}
				catch(BadImageFormatException)
				{
					continue;
				}
                if (PluginInfo.IsPlugin(asm, f))
                {
					// プラグインの指定してあるバージョンを確認する
                    PluginInfo pinfo = PluginInfo.GetPluginInfo(asm, f);
					
					// The base library, and plug-ins declaring any other required version or none
					// at all, are left out of the index.
					if (!pinfo.BasePlugin && pinfo.LanderoRequire == "1.0")
					{
                        XmlElement plugin = document.CreateElement("プラグイン");
                        plugin.SetAttribute("位置", f);
                        // The last write time is written in the current culture's default date
                        // format.
                        plugin.SetAttribute("更新日", File.GetLastWriteTime(fullpath).ToString());
                        plugin.SetAttribute("アセンブリ", asm.FullName);
                        root.AppendChild(plugin);
                        SetPTypes(asm, plugin);
                    }
                }
            }
            // Any exception from the first save falls back to the local runtime directory; an
            // exception from that second save propagates to the caller.
            try
            {
                document.Save(Path.Combine(pluginPath, ConfigFileName));
            }
            catch (Exception)
            {
                document.Save(Path.Combine(AppPaths.LocalRuntimeDirectory, ConfigFileName));
            }
            return document;
        }
        /// <summary>
        /// Initialize must run before Types is read. For 型名, a managed type A.B.Outer+Inner in
        /// namespace A.B gives Outer+Inner, and a type with no namespace uses its full name. 型名 is
        /// stored only when it differs from the script name, and static types get 静的 set to ○.
        /// </summary>
        private void SetPTypes(Assembly asm, XmlElement pluginElement)
        {
            Landero.TypeModel.PNamespacePlugin plugin = new Landero.TypeModel.PNamespacePlugin(asm);
			plugin.Initialize();
            foreach (Landero.TypeModel.PTypePlugin t in plugin.Types.Values)
            {
                XmlElement ptypeElem = document.CreateElement("種類");
                ptypeElem.SetAttribute("名前", t.Name);
                Type type = t.ManagedType;
                ptypeElem.SetAttribute("空間", type.Namespace);
                string typeName = type.Namespace == null ? type.FullName : type.FullName.Substring(type.Namespace.Length + 1);
                if (t.Name != typeName) ptypeElem.SetAttribute("型名", typeName);
                if (t.IsStatic)
                    ptypeElem.SetAttribute("静的", "○");

                pluginElement.AppendChild(ptypeElem);
            }
        }
        /// <summary>
        /// Always throws a PluginException and never returns normally.
        /// </summary>
        internal static void ThrowPluginError(string text, MethodInfo method)
        {
            throw new PluginException(text, method);
        }
    }
}
