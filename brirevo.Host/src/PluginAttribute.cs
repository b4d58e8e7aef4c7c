/*
 * Three assembly-level attributes carry a plugin's description, name and category name as plain
 * strings. Each one only stores its constructor argument in a public readonly field.
 * AttributeUsage limits each to the assembly target, and AllowMultiple keeps its default of false,
 * so each can appear at most once per assembly.
 */
using System;

namespace Landero
{
    /// <summary>
    /// プラグインとして機能させるために引数として指定するアトリビュートのクラスです。
    /// </summary>
    [AttributeUsage( AttributeTargets.Assembly )]
    public class PluginDescriptionAttribute : Attribute
    {
        /// <summary>
        /// プラグインの説明文
        /// </summary>
        public readonly string Description;

        /// <param name="description">プラグインの説明文</param>
        public PluginDescriptionAttribute(string description)
        {
            // Stored as given; a null or empty description is not rejected here.
            this.Description = description;
        }
    }

    /// <summary>
    /// プラグインとして機能させるために引数として指定するアトリビュートのクラスです。
    /// </summary>
    [AttributeUsage( AttributeTargets.Assembly )]
    public class PluginNameAttribute : Attribute
    {
        /// <summary>
        /// プラグインの名前
        /// </summary>
        public readonly string PluginName;
      
        /// <param name="pluginName">プラグインの名前</param>
        public PluginNameAttribute(string pluginName)
        {
            // Stored as given, with no check for null or duplicates across assemblies.
            this.PluginName = pluginName;
        }
    }

    /// <summary>
    /// プラグインとして機能させるために引数として指定するアトリビュートのクラスです。
    /// </summary>
    [AttributeUsage( AttributeTargets.Assembly )]
    public class PluginCategoryAttribute : Attribute
    {
      /// <summary>
      /// プラグインを格納するカテゴリ名
      /// </summary>
      public readonly string CategoryName;
      
      /// <param name="categoryName">プラグインを格納するカテゴリ名</param>
      public PluginCategoryAttribute( string categoryName )
      {
        // Stored as given, with no check on the category string.
        CategoryName = categoryName;
      }
    }
}
