/*
 * Describes one plug-in assembly for the plug-in list. IsPlugin decides whether an assembly
 * qualifies by scanning its types. GetPluginInfo then starts from Empty and fills the name,
 * version, description and required core version from assembly-level attributes, so any attribute
 * that is absent leaves an empty string. The core library is recognised by its file name and
 * marked BasePlugin. Using is set only through the constructor and stays false on both paths shown
 * here.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;

using brirevo;
using Landero.TypeModel;

namespace Landero
{
    public struct PluginInfo
    {
        public string Name;
        public string Version;
        public string Description;
        /// <summary>
        /// Required core version as declared by PluginAcceptVersionAttribute; PluginLister indexes
        /// a plug-in only when this is exactly "1.0".
        /// </summary>
        public string LanderoRequire;
        public string FileName;
        public bool Using;
        public bool BasePlugin;

        private PluginInfo(string name, string version, string description, string landeroRequire, string fileName, bool usingFlag, bool basePlugin)
        {
            this.Name = name;
            this.Version = version;
            this.Description = description;
            this.LanderoRequire = landeroRequire;
            this.FileName = fileName;
            this.Using = usingFlag;
            this.BasePlugin = basePlugin;
        }
        /// <summary>
        /// Builds a new value on each read, with every string empty and both flags false.
        /// </summary>
        public static PluginInfo Empty
        {
            get
            {
                PluginInfo dest = new PluginInfo("", "", "", "", "", false, false);
                return dest;
            }
        }
        public static PluginInfo GetPluginInfo(Assembly asm, string filename)
        {
            PluginInfo p = PluginInfo.Empty;
            object[] attrs = asm.GetCustomAttributes(false);
            p.FileName = filename;
            // Attributes of other types are ignored; if one kind appears more than once, the last
            // one read wins.
            foreach (Attribute attr in attrs)
            {
                if (attr is PluginNameAttribute)
                {
                    PluginNameAttribute name = attr as PluginNameAttribute;
                    p.Name = name.PluginName;
                }
                else if (attr is PluginVersionAttribute)
                {
                    PluginVersionAttribute v = attr as PluginVersionAttribute;
                    p.Version = v.Version;
                }
                else if (attr is PluginDescriptionAttribute)
                {
                    PluginDescriptionAttribute d = attr as PluginDescriptionAttribute;
                    p.Description = d.Description;
                }
                else if (attr is PluginAcceptVersionAttribute)
                {
                    PluginAcceptVersionAttribute req = attr as PluginAcceptVersionAttribute;
                    p.LanderoRequire = req.Version;
                }
            }
            // Compares the whole string after lower-casing both sides, so "landero.core.dll"
            // matches but a path ending in that name does not.
            if (filename.ToLower() == "Landero.Core.dll".ToLower())
            {
                p.BasePlugin = true;
            }
            return p;
        }

        /// <summary>
        /// An assembly counts as a plugin when at least one of its types implements ILanderoClass.
        /// </summary>
        public static bool IsPlugin(Assembly asm, string filename)
        {
            bool exist = false;
            // Any exception from GetTypes, for example a ReflectionTypeLoadException when a
            // dependency is missing, is swallowed and yields false, even if some types did load.
            try
            {
                Type[] types = asm.GetTypes();
                foreach (Type t in types)
                {
                    // IsAssignableFrom is also true for ILanderoClass itself, so the assembly
                    // declaring the interface qualifies as well. There is no break, so every type
                    // is checked.
                    if (typeof(ILanderoClass).IsAssignableFrom(t))
                    {
                        exist = true;
                    }
                }
            }
            catch (Exception) { }
            return exist;
        }
    }
}
