/*
 * Finds the procedure definitions, or the verb words, whose names match a given verb string and
 * gathers their positions. Noun-form entries are compared with NamingComparer.Default and all
 * others with JapaneseTextHelper.SameReadingChars on the verb's characters. CollectMatches runs
 * the definition search over its own list and adds each hit to an OverloadCollection.
 */
using System.Collections.Generic;
using App.Delegates;

namespace Landero.TypeModel
{
    /// <summary>
    /// 手順定義のコレクションを表します。
    /// </summary>
    public class 手順定義Collection : List<手順定義>
    {
        /// <summary>
        /// 指定した文字列に一致する手順を検索し、対象のコレクションに追加します。
        /// </summary>
        /// <param name="verb"> 手順を識別する文字列です。</param>
        /// <param name="targetCollection"> 見つかった手順を追加するコレクションです。</param>
        /// <returns>
        /// 一致する手順が見つかった場合は true、
        /// それ以外の場合は false を返します。
        /// </returns>
        internal bool CollectMatches(string verb, OverloadCollection targetCollection)
        {
            // The cast to the base list type selects the 手順定義 overload of MatchIndices rather than
            // the 動詞語 one.
            System.Collections.Generic.List<int> indices = MatchIndices((System.Collections.Generic.List<手順定義>)this, verb);
            if (indices.Count == 0)
            {
                // With no match, targetCollection is left untouched.
                return false;
            }

            for (int index = 0; index < indices.Count; index++)
            {
                手順定義 definition = this[indices[index]];
                // The definition is added only when ContainsOverload returns false for it, so no definition goes
                // in twice.
                if (!targetCollection.ContainsOverload(definition))
                {
                    targetCollection.Add(definition);
                }
            }

            // This returns true whenever a match was found, even if every match was already in
            // targetCollection, so true means "found" rather than "added".
            return true;
        }

        /// <summary>
        /// 手順定義のリストから、指定した文字列に一致する手順を検索します。
        /// </summary>
        /// <param name="definitions"> 対象とする手順定義のリストです。</param>
        /// <param name="verb"> 手順を識別する文字列です。</param>
        /// <returns>
        /// 一致した手順のリスト内での位置の一覧を返します。
        /// </returns>
        internal static System.Collections.Generic.List<int> MatchIndices(System.Collections.Generic.List<手順定義> definitions, string verb)
        {
            bool matched = false;
            System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();
            // The verb's characters are taken once and reused for every reading comparison; a null
            // verb throws NullReferenceException here.
            char[] verbChars = verb.ToCharArray();
            for (int index = 0; index < definitions.Count; index++)
            {
                手順定義 definition = definitions[index];
                // A definition can carry several verbs. The first one that matches adds its index
                // and breaks out, so each definition is listed at most once and indices stay in
                // ascending order.
                for (int verbIndex = 0; verbIndex < definition.Verbs.Length; verbIndex++)
                {
                    string candidate = definition.Verbs[verbIndex];
                    // IsNounForm belongs to the definition, not to the candidate, so all verbs of
                    // one definition take the same branch: exact naming equality instead of a
                    // reading comparison.
                    if (definition.IsNounForm)
                    {
                        if (!NamingComparer.Default.Equals(candidate, verb))
                        {
                            continue;
                        }
                        if (!matched)
                        {
                            indices.Clear();
                        }
                        indices.Add(index);
                        matched = true;
                        break;
                    }
                    // After the first match, later definitions whose reading matches are still
                    // appended. For example, if only definitions 1 and 2 match, the result is [1,
                    // 2].
                    if (matched)
                    {
                        if (!JapaneseTextHelper.SameReadingChars(verbChars, candidate))
                        {
                            continue;
                        }
                        indices.Add(index);
                        break;
                    }
                    if (JapaneseTextHelper.SameReadingChars(verbChars, candidate))
                    {
                        indices.Clear();
                        indices.Add(index);
                        matched = true;
                        break;
                    }
                }
            }
            return indices;
        }

        /// <summary>
        /// 動詞語のリストから、指定した文字列に一致する動詞語を検索します。
        /// </summary>
        /// <param name="verbs"> 対象とする動詞語のリストです。</param>
        /// <param name="verb"> 手順を識別する文字列です。</param>
        /// <returns>
        /// 一致した動詞語のリスト内での位置の一覧を返します。
        /// </returns>
        internal static System.Collections.Generic.List<int> MatchIndices(System.Collections.Generic.List<動詞語> verbs, string verb)
        {
            bool matched = false;
            System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();
            char[] verbChars = verb.ToCharArray();
            for (int index = 0; index < verbs.Count; index++)
            {
                動詞語 word = verbs[index];
                // Each word has a single ShortName, so no inner loop or break is needed. The
                // noun-form flag is read from the word's Overloads.
                if (word.Overloads.IsNounForm)
                {
                    if (NamingComparer.Default.Equals(word.ShortName, verb))
                    {
                        if (!matched)
                        {
                            indices.Clear();
                        }
                        indices.Add(index);
                        matched = true;
                    }
                }
                else if (matched)
                {
                    if (JapaneseTextHelper.SameReadingChars(verbChars, word.ShortName))
                    {
                        indices.Add(index);
                    }
                }
                else if (JapaneseTextHelper.SameReadingChars(verbChars, word.ShortName))
                {
                    indices.Clear();
                    indices.Add(index);
                    matched = true;
                }
            }
            // The list is empty when verbs is empty or nothing matched.
            return indices;
        }
    }
}
