/*
 * Maps words to phrase resolvers in one ScopeTable, which the registration methods fill and trim
 * and every lookup reads. The lookups ask the table, through GetRules, for the groups of entries
 * the text at the cursor runs through. They search those groups from the last one collected back
 * to the first, walking each group's NextElement chain, for an entry that accepts a type, keyword
 * or phrase kind. The scan methods then have that entry's resolver build a token from the matched
 * span and set it on the cursor. Registration order matters, because an entry nearer the head of a
 * chain is found first.
 */
using System;
using System.Collections.Generic;

using Landero;
using Landero.Model;
using App.Delegates;
using Converters;


namespace Rules
{
    internal sealed class ScopeRegistry : IOperandMatcher
    {
        /// <summary>
        /// The only state of the registry; every method reads or changes this table, and a table
        /// passed to the second constructor is used as given.
        /// </summary>
        private ScopeTable<IPhraseResolver> _XTreeManager;

        #region ScopeRegistry

        public ScopeRegistry()
            : this(new ScopeTable<IPhraseResolver>())
        {
        }

        public ScopeRegistry(ScopeTable<IPhraseResolver> table)
        {
            this._XTreeManager = table;
        }

        #endregion


        #region 登録メソッド

        /// <summary>
        /// A VariableTokenFactory goes to the front of the word's entries through RegisterFirst;
        /// any other resolver goes through Register.
        /// </summary>
        public void Add(IPhraseResolver value, string key)
        {
            // A variable shadows a word of the same name that a plug-in registered (データセット's 名詞手順 一覧).
            if (value is VariableTokenFactory)
            {
                _XTreeManager.RegisterFirst(key, value);
                return;
            }
            _XTreeManager.Register(key, value);
        }
        /// <summary>
        /// Unlike Add, this never puts an entry first; a PMultiName is registered under each of its
        /// names and any other name under its Text.
        /// </summary>
        public void AddPhraseName(IPhraseResolver value, IPName name)
        {
            if (name is PMultiName)
            {
                foreach (string key in ((PMultiName)name).Names)
                {
                    _XTreeManager.Register(key, value);
                }
                return;
            }
            _XTreeManager.Register(name.Text, value);
        }
        internal void AddStringMatcher(StringMatcher matcher)
        {
            // The matcher is keyed by its own text, so it is found only where that exact word
            // occurs.
            _XTreeManager.Register(matcher.GetText(), matcher);
        }
        internal void AddTypedToken<T>(string key) where T : Token, new()
        {
            // Each call creates a new TokenRule2<T> carrying the key.
            _XTreeManager.Register(key, new TokenRule2<T>(key));
        }
        internal void AddKeywordMatcher(KeywordMatcher matcher)
        {
            string[] keys = matcher.GetKeywords();
            // Each word gets its own TaggedRule wrapping the same matcher with the word's index,
            // so the matcher can tell which of its words matched; the third keyword is tagged 2.
            for (int i = 0; i < keys.Length; i++)
            {
                _XTreeManager.Register(keys[i], new TaggedRule<int>(matcher, i));
            }
        }
        internal void AddKeyword(Keywords kwd, string key)
        {
            IPhraseResolver element = KeywordRule.ForKeyword(kwd);
            _XTreeManager.Register(key, element);
        }
        /// <summary>
        /// For each key there are three outcomes: an unknown key is registered normally; a known
        /// key whose first entry is a MemberNameTokenFactory gains value as another source; a known
        /// key with any other first entry is left untouched, and value is dropped for that key.
        /// </summary>
        internal void AddToExisting(IPhraseResolver value, params string[] keys)
        {
            foreach (string key in keys)
            {
                ParseContext<IPhraseResolver> group;
                if (_XTreeManager.TryGetXTreeGroup(key, out group))
                {
                    if (group.Value is MemberNameTokenFactory)
                    {
                        (group.Value as MemberNameTokenFactory).AddSource(value);
                    }
                }
                else
                {
                    _XTreeManager.Register(key, value);
                }
            }
        }
        /// <summary>
        /// A multi-name phrase is merged under every one of its names.
        /// </summary>
        internal void AddToExisting(IPhraseResolver value, IPName name)
        {
            if (name is PMultiName)
            {
                AddToExisting(value, ((PMultiName)name).Names);
                return;
            }
            AddToExisting(value, name.Text);
        }
        /// <summary>
        /// One resolver object from KeywordRule.ForKeyword is shared by every key.
        /// </summary>
        internal void AddKeywords(Keywords kwd, params string[] keys)
        {
            IPhraseResolver element = KeywordRule.ForKeyword(kwd);
            for (int i = 0; i < keys.Length; i++)
            {
                _XTreeManager.Register(keys[i], element);
            }
        }
        internal bool Contains(string value)
        {
            return _XTreeManager.Contains(value);
        }
        /// <summary>
        /// Walks the word's entries from the head and stops at the first one whose resolver accepts
        /// T; false when no entry does or the lookup gives no group.
        /// </summary>
        internal bool Contains<T字句型>(string 文脈単語)
        {
            ParseContext<IPhraseResolver> v;
            _XTreeManager.TryGetXTreeGroup(文脈単語, out v);

            bool ret = false;
            while (v != null)
            {
                if (v.HasValue)
                {
                    ret = v.Value.IsType(typeof(T字句型));
                    if (ret) break;
                }
                if (v.NextElement == null) break;
                v = v.NextElement;
            }
            return ret;
        }
        /// <summary>
        /// The first entry of type T registered under the word, or null.
        /// </summary>
        internal T Find<T>(string key) where T : class
        {
            ParseContext<IPhraseResolver> v;
            _XTreeManager.TryGetXTreeGroup(key, out v);
            for (; v != null; v = v.NextElement)
            {
                if (v.HasValue && v.Value is T) return (T)v.Value;
            }
            return null;
        }
        internal void Remove(string key)
        {
            _XTreeManager.Remove(key);
        }
        /// <summary>
        /// Undoes one registration (Write/Clear and Register/Unregister pairs nest) when the first entry is a T: the newest T
        /// goes, the older ones stay (the word 作る of every script, after a window 種類 registered ウィンドウ's 作る again).
        /// </summary>
        internal void RemoveIfType<T>(string key)
        {
            if (_XTreeManager.TryGetElement(key) is T)
                RemoveTyped<T>(key);
        }
        /// <summary>
        /// Only the newest entry of type T goes (Add puts a variable first, any other word last); a verb or variable
        /// registered under the same word stays (the event 閉じる of a window, removed after 「窓の…」, left the verb
        /// 閉じる unknown), and so does an older registration of the same word (a field of the 種類, after 「自分の…」).
        /// </summary>
        internal void RemoveTyped<T>(string key)
        {
            // The flag is false when T is VariableTokenFactory or derives from it and true for
            // every other T, matching Add, which puts variables first and any other resolver last.
            _XTreeManager.Remove(key, value => value is T, !typeof(VariableTokenFactory).IsAssignableFrom(typeof(T)));
        }
        /// <summary>
        /// Each key is removed through the same table call as Remove.
        /// </summary>
        internal void RemoveAll(string[] keys)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                _XTreeManager.Remove(keys[i]);
            }
        }
        /// <summary>
        /// Mirrors AddPhraseName: a PMultiName is unregistered under each of its names, any other
        /// name under its Text.
        /// </summary>
        internal void RemoveTypedPhrase<T>(IPName name)
        {
            if (name is PMultiName)
            {
                foreach (string key in ((PMultiName)name).Names)
                {
                    RemoveTyped<T>(key);
                }
                return;
            }
            RemoveTyped<T>(name.Text);
        }

        #endregion

        #region 照合メソッド

        /// <summary>
        /// A maxlength of -1 puts no limit on the length of the word matched.
        /// </summary>
        public bool CanAccept(ParseCursor XT, Type type)
        {
            return MatchesWithin(XT, type, -1);
        }

        /// <summary>
        /// False when the table matches nothing at the cursor, since GetRules then returns null.
        /// </summary>
        public bool MatchesWithin(ParseCursor XT, Type type, int maxlength)
        {
            List<ParseContext<IPhraseResolver>> groups = GetRules(XT);
            if (groups == null) return false;
            bool ret = false;
            ParseContext<IPhraseResolver> e = getXTreeGroup(type, groups, maxlength); ret = (e != null);
            return ret;
        }
        /// <summary>
        /// Starts at the last group and walks its chain; when a chain ends, it moves to the
        /// previous group, and it gives up after the first one. A maxlength of 0 or less means no
        /// limit; otherwise entries whose XT is longer are skipped, so with maxlength 2 a
        /// three-character word is passed over. It returns the first accepting entry, or null,
        /// including for an empty list.
        /// </summary>
        private ParseContext<IPhraseResolver> getXTreeGroup(Type type, List<ParseContext<IPhraseResolver>> groups, int maxlength)
        {
            if (groups.Count == 0) return null;
            bool ret = false;
            int index = groups.Count - 1;
            ParseContext<IPhraseResolver> e = groups[index];
            while (true)
            {
                if (e.HasValue && (maxlength <= 0 || e.XT.Length <= maxlength))
                {
                    ret = e.Value.IsType(type);
                    if (ret) break;
                }
                if (e.NextElement == null)
                {
                    if (index <= 0) break;
                    index--;
                    e = groups[index];
                    continue;
                }
                e = e.NextElement;
                if (e == null) break;
            }
            if (!ret) return null;
            return e;
        }
        /// <summary>
        /// Searches the same way without a length limit; for each entry the types are tried in
        /// array order, so an earlier type wins on the same entry. type stays null when false.
        /// </summary>
        internal bool MatchAny(ParseCursor XT, Type[] types, out Type type)
        {
            List<ParseContext<IPhraseResolver>> groups = GetRules(XT);
            type = null;
            if (groups == null) return false;

            bool ret = false;
            int index = groups.Count - 1;
            ParseContext<IPhraseResolver> e = groups[index];
            while (true)
            {
                if (e.HasValue)
                {
                    for (int i = 0; i < types.Length; i++)
                    {
                        ret = e.Value.IsType(types[i]);
                        if (ret)
                        {
                            type = types[i];
                            break;
                        }
                    }
                    if (ret) break;
                }
                if (e.NextElement != null)
                {
                    e = e.NextElement;
                    continue;
                }
                if (index <= 0) break;
                index--;
                e = groups[index];
            }
            return ret;
        }
        public bool MatchesKeywords(ParseCursor XT, Keywords keyword, int maxlength)
        {
            return FindKeywordGroup(XT, keyword, maxlength) != null;
        }
        /// <summary>
        /// Only entries whose resolver is an IKeywordMatcher are asked; the walk and the maxlength
        /// rule match getXTreeGroup.
        /// </summary>
        private ParseContext<IPhraseResolver> FindKeywordGroup(ParseCursor XT, Keywords keyword, int maxlength)
        {
            List<ParseContext<IPhraseResolver>> groups = GetRules(XT);
            if (groups == null) return null;
            bool ret = false;
            int index = groups.Count - 1;
            ParseContext<IPhraseResolver> e = groups[index];
            while (true)
            {
                if (e.HasValue && e.Value is IKeywordMatcher)
                {
                    if (maxlength <= 0 || e.XT.Length <= maxlength)
                    {
                        ret = (e.Value as IKeywordMatcher).Matches(keyword);
                        if (ret) break;
                    }
                }
                if (e.NextElement == null)
                {
                    if (index <= 0) break;
                    index--;
                    e = groups[index];
                    continue;
                }
                e = e.NextElement;
                if (e == null) break;
            }
            if (!ret) return null;
            return e;
        }
        public bool MatchesPhrase(ParseCursor XT, PhraseTypes phraseType, int maxlength)
        {
            return FindPhraseGroup(XT, phraseType, maxlength) != null;
        }
        /// <summary>
        /// Also considers only IKeywordMatcher entries, but asks them IsPhraseType instead of
        /// Matches.
        /// </summary>
        private ParseContext<IPhraseResolver> FindPhraseGroup(ParseCursor XT, PhraseTypes phraseType, int maxlength)
        {
            List<ParseContext<IPhraseResolver>> groups = GetRules(XT);
            if (groups == null) return null;
            bool ret = false;
            int index = groups.Count - 1;
            ParseContext<IPhraseResolver> e = groups[index];
            while (true)
            {
                if (e.HasValue && e.Value is IKeywordMatcher)
                {
                    if (maxlength <= 0 || e.XT.Length <= maxlength)
                    {
                        ret = e.Value.IsPhraseType(phraseType);
                        if (ret) break;
                    }
                }
                if (e.NextElement == null)
                {
                    if (index <= 0) break;
                    index--;
                    e = groups[index];
                    continue;
                }
                e = e.NextElement;
                if (e == null) break;
            }
            if (!ret) return null;
            return e;
        }

        #endregion


        #region 文解析メソッド

        /// <summary>
        /// Total advances position past the word it matches, and that span is the text handed to
        /// the resolver; the method expects a word at the cursor and always returns true.
        /// </summary>
        public bool Accepts(ParseCursor cursor)
        {
            string source = cursor.Source;
            int position = cursor.Position();
            int start = position;
            ParseContext<IPhraseResolver> group = _XTreeManager.Total(source, ref position);
            Token token = group.Value.FindToken(group, source.Substring(start, position - start));
            cursor.SetCurrentToken(token);
            return true;
        }
        public bool CanAcceptAs(ParseCursor cursor, Type type)
        {
            return ScanWithin(cursor, type, -1);
        }
        /// <summary>
        /// The token text takes its length from the chosen entry's XT, so a shorter word can win
        /// over a longer one at the same position when only it accepts the type.
        /// </summary>
        public bool ScanWithin(ParseCursor cursor, Type type, int maxlength)
        {
            List<ParseContext<IPhraseResolver>> groups = GetRules(cursor);
            if (groups == null) return false;
            ParseContext<IPhraseResolver> group = getXTreeGroup(type, groups, maxlength);
            if (group == null) return false;
            Token token = group.Value.FindToken(group, cursor.Source.Substring(cursor.Position(), group.XT.Length));
            cursor.SetCurrentToken(token);
            return true;
        }
        /// <summary>
        /// When nothing matches, the cursor's current token is left as it was.
        /// </summary>
        internal void ScanKeywords(ParseCursor cursor, Keywords keyword, int maxlength)
        {
            ParseContext<IPhraseResolver> group = FindKeywordGroup(cursor, keyword, maxlength);
            if (group == null) return;
            Token token = group.Value.FindToken(group, cursor.Source.Substring(cursor.Position(), group.XT.Length));
            cursor.SetCurrentToken(token);
        }
        internal void ScanPhrase(ParseCursor cursor, PhraseTypes phraseType, int maxlength)
        {
            ParseContext<IPhraseResolver> group = FindPhraseGroup(cursor, phraseType, maxlength);
            if (group != null)
            {
                Token token = group.Value.FindToken(group, cursor.Source.Substring(cursor.Position(), group.XT.Length));
                cursor.SetCurrentToken(token);
            }
        }
        /// <summary>
        /// With a null type, the length comes from the entry Total returned; otherwise the
        /// collected groups are searched for one accepting the type. An entry without a value gives
        /// 0, like no match.
        /// </summary>
        public int IndexOfOperand(string XT, int index, Type type)
        {
            List<ParseContext<IPhraseResolver>> added = new List<ParseContext<IPhraseResolver>>();
            ParseContext<IPhraseResolver> current = _XTreeManager.Total(XT, ref index, added);
            if (current == null) return 0;

            ParseContext<IPhraseResolver> t;

            if (type == null)
            {
                t = current;
            }
            else
            {
                t = getXTreeGroup(type, added, -1);
            }

            if (t != null)
            {
                int ret = t.XT.Length;
                return (t != null && t.HasValue)
                    ? ret
                    : 0;
            }
            return 0;
        }
        /// <summary>
        /// Returns null rather than an empty list when the table matches nothing at the cursor, so
        /// callers test for null before using the list.
        /// </summary>
        internal List<ParseContext<IPhraseResolver>> GetRules(ParseCursor cursor)
        {
            List<ParseContext<IPhraseResolver>> groups = new List<ParseContext<IPhraseResolver>>();
            int position = cursor.Position();
            if (_XTreeManager.Total(cursor.Source, ref position, groups) == null) return null;
            return groups;
        }

        #endregion
    }
}
