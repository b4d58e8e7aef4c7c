/*
 * Holds what a script can refer to: the namespaces it uses, a name-to-type registry, and the verb
 * list the parser matches against. The constructor seeds the verb list with the reserved verbs and
 * the particles each one accepts; Add(PType) and AddVerbs extend it from referenced types. Name
 * lookups try the registry, then each namespace, then the .NET type system, and a hit from a
 * namespace is written back into the registry. Lookups by managed type go through a static cache,
 * and FindGenericType searches plug-in assemblies directly.
 */
using System;

using Landero.Model;
using Landero.TypeModel;
using Landero.Parser;

namespace Landero
{
    public class ReferenceCollection : System.Collections.Generic.IEnumerable<IPNamespace>
    {
        /// <summary>
        /// Verb table the parser matches against. It starts with the reserved verbs and grows with
        /// the procedure verbs of each type passed to Add(PType) or AddVerbs.
        /// </summary>
        internal readonly VerbCollection VerbList = new VerbCollection();
        /// <summary>
        /// The types the file refers to, by name.
        /// </summary>
        internal readonly PTypeCollection Registry = new PTypeCollection();
        /// <summary>
        /// Referenced namespaces; name lookups scan them and stop at the first one that has the
        /// type.
        /// </summary>
        PNamespaceCollection modules = new PNamespaceCollection();
        /// <summary>
        /// Static, so one cache serves every ReferenceCollection in the process; each access locks
        /// the dictionary itself.
        /// </summary>
        static System.Collections.Generic.Dictionary<Type, PType> managedPTypeCache = new System.Collections.Generic.Dictionary<Type, PType>();
        /// <summary>
        /// Each reserved verb is registered with the particles allowed before it, for example 作る
        /// accepts を, として or という. 継承 is added under two spellings, 受け継 and 継承, and both map to
        /// ReservedVerbs.継承. 繰り返す likewise gets two RepeatVerbSpelling words and それぞれ繰り返す gets the
        /// third. Verbs with an empty particle array, such as 続ける and the block ends, take no
        /// argument phrase.
        /// </summary>
        public ReferenceCollection()
        {
            VerbList.Add(new 予約動詞語(ReservedVerbs.作る, "作る", null, new string[] { "を", "として", "という" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.とする, "とする", null, new string[] { "を", "って", "して", "番目を" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.持つ, "持つ", null, new string[] { "を" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.継承, "受け継", null, new string[] { "を" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.継承, "継承", null, new string[] { "を" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.実装, "実装", null, new string[] { "を" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.繰り返す, RepeatVerbSpelling.RepeatWords[0], null, RepeatVerbSpelling.ParticleWords));
            VerbList.Add(new 予約動詞語(ReservedVerbs.繰り返す, RepeatVerbSpelling.RepeatWords[1], null, RepeatVerbSpelling.ParticleWords));
            VerbList.Add(new 予約動詞語(ReservedVerbs.それぞれ繰り返す, RepeatVerbSpelling.RepeatWords[2], null, RepeatVerbSpelling.ParticleWords));
            VerbList.Add(new 予約動詞語(ReservedVerbs.利用, "利用", null, new string[] { "を" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.抜ける, "抜ける", null, new string[] { "を", "で", "から" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.返す, "返す", null, new string[] { "を" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.抜け出す, Words.抜け出す, null, new string[] { "を", "で", "から" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.続ける, Words.続ける, null, new string[0]));
            VerbList.Add(new 予約動詞語(ReservedVerbs.使う, "使う", null, new string[] { "を" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.発生, Words.発生, null, new string[] { "を" }));
            VerbList.Add(new 予約動詞語(ReservedVerbs.変える, Words.変える, null, new string[] { "を", "に" }));
            // Block ends: 終わり (both spellings) and the ends named after their block.
            foreach (string end in Words.終わり予約語)
            {
                VerbList.Add(new 予約動詞語(ReservedVerbs.終わり, end, null, new string[0]));
            }
            VerbList.Add(new 予約動詞語(ReservedVerbs.もし終わり, "もし終わり", null, new string[0]));
            VerbList.Add(new 予約動詞語(ReservedVerbs.繰り返し終わり, Words.繰り返し終わり, null, new string[0]));
            VerbList.Add(new 予約動詞語(ReservedVerbs.監視終わり, "監視終わり", null, new string[0]));
            VerbList.Add(new 予約動詞語(ReservedVerbs.分岐終わり, Words.分岐終わり, null, new string[0]));
        }

        /// <summary>
        /// Registers the namespace and passes each of its types to the registry through
        /// AddOrReplace.
        /// </summary>
        public void Add(IPNamespace pNamespace)
        {
            this.modules.AddNamespace(pNamespace);
            foreach (PType pType in pNamespace.Types.Values)
            {
                Registry.AddOrReplace(pType);
            }
        }

        /// <summary>
        /// Looks up in three steps. First the registry; on a registry miss, each namespace in turn,
        /// stopping at the first match; if both fail, Type.GetType with throwOnError false and
        /// ignoreCase true, wrapped by PTypeManaged.GetInstance. Returns null when all three fail.
        /// A type from the registry or a namespace is completed and written back, but a type found
        /// through Type.GetType is returned without being registered.
        /// </summary>
        public PType GetLanderoType(string typeFullName)
        {
            PType dest = null;
            // The foreach below is this if's only body, so the namespaces are scanned only when
            // the registry has no entry.
            if (!Registry.TryGetValue(typeFullName, out dest))
            foreach (IPNamespace module in modules.Values)
            {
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
                // A plug-in type can be registered before its members are read. The first lookup
                // that sees IsComplete false calls SetMembers, while incomplete types of other
                // kinds are returned as they are.
                if (!dest.IsComplete)
                {
                    PTypePlugin plugin = dest as PTypePlugin;
                    if(plugin != null)
                        plugin.SetMembers();
                }
                // Written back even when the type came from the registry, so a type found in a
                // namespace is found at the first step next time.
                Registry.AddOrReplace(dest);
            }
            return dest;
        }
        /// <summary>
        /// Matches a PTypePlugin whose ManagedTypeName equals managedType.FullName, so only plug-in
        /// types can be returned, and null means no match. A cache hit returns at once without
        /// touching this instance's registry. Because the cache is static, a hit can return a type
        /// that was found through another instance's namespaces.
        /// </summary>
        public PType GetLanderoType(Type managedType)
        {
            PType ret = null;
            // Only successful lookups are cached, so a miss scans every namespace again on each
            // call.
            // The cache is shared by engines running at once (the web server's).
            lock (managedPTypeCache) if (managedPTypeCache.TryGetValue(managedType, out ret)) return ret;
            foreach (IPNamespace module in modules.Values)
            {
                foreach (PType type in module.Types.Values)
                {
                    PTypePlugin ptypePlugin = type as PTypePlugin;
                    if (ptypePlugin != null && ptypePlugin.ManagedTypeName == managedType.FullName)
                    {
                        // Cached and registered together, so the next call for the same managed
                        // type hits the cache and a later name lookup hits the registry.
                        lock (managedPTypeCache) managedPTypeCache[managedType] = type;
                        Registry.AddOrReplace(type);
                        ret = type;
                        break;
                    }
                }
                if (ret != null) break;
            }
            return ret;
        }
        /// <summary>
        /// Registers a type the file refers to, so that it is found by name and its procedures' verbs
        /// are known.
        /// </summary>
        internal void Add(PType type)
        {
            Registry.AddOrReplace(type);
            VerbList.AddVerbs(type);
        }

        /// <summary>
        /// Adds only the type's verbs and leaves the registry as it is; Add(PType) does both.
        /// </summary>
        internal void AddVerbs(PType type)
        {
            VerbList.AddVerbs(type);
        }

        /// <summary>
        /// Finds, in the referenced plug-in namespaces, the generic type definition with the given script
        /// name (its [種類] name, or its .NET name without the arity mark) and number of type parameters.
        /// </summary>
        internal Type FindGenericType(string name, int typeParameterCount)
        {
            foreach (IPNamespace module in modules.Values)
            {
                PNamespacePlugin plugin = module as PNamespacePlugin;
                if (plugin == null) continue;
                // A compiled window program carries WinControl without brirevo.Control, which some of its types derive from.
                Type[] types;
                try
                {
                    types = plugin.Assembly.GetExportedTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException ex)
                {
                    // ex.Types holds the types that did load, with null in place of each one that
                    // failed, so the scan carries on over a partial list; the null check below
                    // relies on this.
                    types = ex.Types;
                }
                foreach (Type type in types)
                {
                    if (type == null || !type.IsGenericTypeDefinition || type.GetGenericArguments().Length != typeParameterCount) continue;
                    種類Attribute attribute = PTypePlugin.GetAttribute<種類Attribute>(type);
                    string typeName = attribute != null && attribute.Name != null ? attribute.Name : type.Name.Substring(0, type.Name.IndexOf('`'));
                    if (typeName == name)
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Hands out the live collection itself, so namespaces added through it are seen by every
        /// lookup here.
        /// </summary>
        internal PNamespaceCollection Namespaces
        {
            get { return this.modules; }
        }

        /// <summary>参照している名前空間（プラグイン、ファイル）を順に返します。</summary>
        public System.Collections.Generic.IEnumerator<IPNamespace> GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<IPNamespace>)this.modules.GetList()).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
