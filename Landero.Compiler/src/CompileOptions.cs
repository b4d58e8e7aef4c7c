/*
 * Holds the settings for one compilation: version numbers and version-info strings, plugin
 * packaging, output kind, platform and elevation flags, icon and key paths, and a developer
 * phrase. The message notifier type is stored as an assembly-qualified name, which
 * ResolveMessageNotifierType turns back into a Type.
 */
using System;
using System.Collections.Generic;

namespace Landero.Compiler
{
    public class CompileOptions
    {
        public readonly Dictionary<string, string> VersionInfo = new Dictionary<string, string>();
        public int[] ProjectVersion = new int[] { 1, 0, 0, 0 };

        internal string VersionString()
        {
            return string.Format("{0}.{1}.{2}.{3}",
                this.ProjectVersion[0],
                this.ProjectVersion[1],
                this.ProjectVersion[2],
                this.ProjectVersion[3]);
            
        }
        public PluginPackaging Packaging = PluginPackaging.IncludeRequiredOnly;
        public CompileKind Kind;
        public bool X86ModeOnly;
        public bool RunAsAdmin;
        
        public string DreamerPhrase;
        public string IconFile;
        public string KeyContainer;
        public string KeyFile;

        public string MessageNotifierName = typeof(ConsoleMessageNotifier).AssemblyQualifiedName; // メッセージ通知機構のアセンブリ修飾名

        public void SetVersionInfo(Dictionary<string, string> versionInfo)
        {
            foreach (var kv in versionInfo)
            {
                // Assigning through the indexer merges the input: matching keys are overwritten
                // and all other existing entries stay.
                VersionInfo[kv.Key] = kv.Value;
            }
        }
        public void SetMessageNotifier(Type type)
        {
            MessageNotifierName = type.AssemblyQualifiedName;
        }
        internal Type ResolveMessageNotifierType()
        {
            // Passing true makes GetType throw when the name cannot be resolved, instead of
            // returning null.
            return System.Type.GetType(MessageNotifierName, true);
        }
    }
}
