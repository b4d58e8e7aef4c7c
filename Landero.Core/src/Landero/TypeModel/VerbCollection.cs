using System.Collections;
using System.Collections.Generic;

namespace Landero.TypeModel
{
    /// <summary>
    /// The verbs a file can use, keyed by their full names: the reserved verbs and the verbs of the
    /// procedures of the types the file refers to.
    /// </summary>
    internal class VerbCollection : IEnumerable<動詞語>
    {
        readonly Dictionary<string, 動詞語> verbs = new Dictionary<string, 動詞語>();

        /// <summary>
        /// A verb registered again under the same name replaces the earlier one.
        /// </summary>
        internal void Add(動詞語 verb)
        {
            verbs[Key(verb.FullName)] = verb;
        }

        internal 動詞語 AddVerb(string name, string yomigana)
        {
            動詞語 verb = new 動詞語(name, Conjugation.GetStem(name), yomigana);
            Add(verb);
            return verb;
        }

        /// <summary>
        /// Each procedure of the type joins the overloads of the verb of each of its names; verbs not
        /// yet known are created.
        /// </summary>
        internal void AddVerbs(PType type)
        {
            foreach (手順定義 method in type.Methods)
            {
                IPName names = method.Verbs;
                for (int i = 0; i < names.Length; i++)
                {
                    動詞語 verb;
                    if (!verbs.TryGetValue(Key(names[i]), out verb))
                    {
                        verb = AddVerb(names[i], method.Yomigana);
                    }
                    verb.AddOverload(method);
                }
            }
        }

        internal bool TryGetVerb(string name, out 動詞語 verb)
        {
            return verbs.TryGetValue(Key(name), out verb);
        }

        /// <summary>
        /// Finds the verbs of each of the procedure's names (名詞手順("SIN", "サイン") is called by either).
        /// </summary>
        internal IEnumerable<動詞語> GetVerbs(手順定義 method)
        {
            for (int i = 0; i < method.Verbs.Length; i++)
            {
                動詞語 verb;
                if (verbs.TryGetValue(Key(method.Verbs[i]), out verb)) yield return verb;
            }
        }

        /// <summary>
        /// "取得する" and "取得" are one verb (plug-ins name it either way): a name ending in する is keyed by its stem.
        /// </summary>
        static string Key(string name)
        {
            return name.Length > 2 && name.EndsWith("する") ? name.Substring(0, name.Length - 2) : name;
        }

        public IEnumerator<動詞語> GetEnumerator()
        {
            return verbs.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
