using System;

using Landero.Model;
using Landero.TypeModel;
using Landero.Parser;

namespace Landero
{
    public class ReferenceCollection
    {
        /// <summary>
        /// The reserved verbs are registered first, before any namespace types are added.
        /// </summary>
        internal readonly TypeRegistry Registry;
        PNamespaceCollection modules = new PNamespaceCollection();
        /// <summary>
        /// This cache is static, so it is shared across all collections and persists for the whole
        /// process.
        /// </summary>
        static System.Collections.Generic.Dictionary<Type, PType> managedPTypeCache = new System.Collections.Generic.Dictionary<Type, PType>();
        public ReferenceCollection()
        {
            this.Registry = new TypeRegistry();
            Registry.Add(new ReservedPVerb(Keywords.作る, "作る", new string[] { "を", "として", "という" }));
            Registry.Add(new ReservedPVerb(Keywords.とする, "とする", new string[] { "を", "って", "して", "番目を" }));
            Registry.Add(new ReservedPVerb(Keywords.持つ, "持つ", new string[] { "を" }));
            // 受け継 and 継承 are two spellings that map to the same keyword.
            Registry.Add(new ReservedPVerb(Keywords.継承, "受け継", new string[] { "を" }));
            Registry.Add(new ReservedPVerb(Keywords.継承, "継承", new string[] { "を" }));
            Registry.Add(new ReservedPVerb(Keywords.実装, "実装", new string[] { "を" }));
            Registry.Add(new ReservedPVerb(Keywords.繰り返す, RepeatVerbSpelling.RepeatWords[0], RepeatVerbSpelling.ParticleWords));
            Registry.Add(new ReservedPVerb(Keywords.繰り返す, RepeatVerbSpelling.RepeatWords[1], RepeatVerbSpelling.ParticleWords));
            Registry.Add(new ReservedPVerb(Keywords.それぞれ繰り返す, RepeatVerbSpelling.RepeatWords[2], RepeatVerbSpelling.ParticleWords));
            Registry.Add(new ReservedPVerb(Keywords.利用, "利用", new string[] { "を" }));
            Registry.Add(new ReservedPVerb(Keywords.抜ける, "抜ける", new string[] { "を", "で", "から" }));
            Registry.Add(new ReservedPVerb(Keywords.返す, "返す", new string[] { "を" }));
        }

        public void Add(IPNamespace pNamespace)
        {
            this.modules.Add(pNamespace);
            foreach (PType pType in pNamespace.Types.Values)
            {
                Registry.Add(pType);
            }
        }

        /// <summary>
        /// Looks through the loaded namespaces first and only then falls back to a managed type
        /// looked up case-insensitively.
        /// </summary>
        internal PType FindType(string typeFullName)
        {
            PType dest = null;
            foreach (IPNamespace module in modules.Values)
            {
                // The first namespace that defines the name wins when several do.
                if (module.Types.TryGetValue(typeFullName, out dest)) break;
            }
            if (dest == null)
            {
                Type managedType = Type.GetType(typeFullName, false, true);
                if (managedType != null)
                    dest = PTypeManaged.GetInstance(managedType);
            }
            else
            {
                // A plugin type may have been indexed without its members, so they are loaded on
                // first lookup.
                if (!dest.IsComplete)
                {
                    PTypePlugin plugin = dest as PTypePlugin;
                    if(plugin != null)
                        plugin.SetMembers();
                }
                // Only types found in a namespace are added to the registry here, managed
                // fallbacks are not.
                Registry.Add(dest);
            }
            return dest;
        }
        internal PType FindType(Type managedType)
        {
            PType ret = null;
            // Only successful lookups are cached, so a miss scans every namespace again on each
            // call.
            if (managedPTypeCache.TryGetValue(managedType, out ret)) return ret;
            foreach (IPNamespace module in modules.Values)
            {
                foreach (PType type in module.Types.List)
                {
                    PTypePlugin ptypePlugin = type as PTypePlugin;
                    // Matching is by full type name, so two plugins exposing the same name resolve
                    // to the first one found.
                    if (ptypePlugin != null && ptypePlugin.ManagedTypeName == managedType.FullName)
                    {
                        managedPTypeCache[managedType] = type;
                        Registry.Add(type);
                        ret = type;
                        break;
                    }
                }
                if (ret != null) break;
            }
            return ret;
        }
        internal PNamespaceCollection Namespaces
        {
            get { return this.modules; }
        }
    }
}
