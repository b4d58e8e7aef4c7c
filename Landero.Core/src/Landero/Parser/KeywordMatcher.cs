/*
 * Token rule that recognizes registered words through a KeywordTrie whose values are IParser
 * factories. Words are registered with the Add, AddGroup and AddAll overloads. The tokenizer asks
 * MatchLength whether a word starts at a position. CreateToken and CollectPhrases then walk the
 * trie result, let the stored factory build the token and move the cursor past the match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.Parser
{
    internal class KeywordMatcher : TokenRule
    {
        private KeywordTrie<IParser> trie;

        public KeywordMatcher()
            : this(new KeywordTrie<IParser>())
        {
        }

        public KeywordMatcher(KeywordTrie<IParser> trie)
        {
            this.trie = trie;
        }

        public void Add(IParser parser, string word)
        {
            trie.Add(word, parser);
        }

        internal void Add(KeywordEntry entry)
        {
            trie.Add(entry.Text, entry);
        }

        internal void AddGroup(KeywordGroup group)
        {
            string[] words = group.Words;
            for (int i = 0; i < words.Length; i++)
            {
                // Each group word is stored with a ValueHolder that carries both the group and the
                // word's index in Words.
                trie.Add(words[i], new ValueHolder<int>(group, i));
            }
        }

        internal void Add(Keywords keyword, string word)
        {
            IParser parser = KeywordTokenFactory.GetInstance(keyword);
            trie.Add(word, parser);
        }

        internal void AddAll(IParser parser, params string[] words)
        {
            for (int i = 0; i < words.Length; i++)
            {
                // This overload skips words already in the trie, so an earlier registration keeps
                // its parser. The Keywords overload below adds without this check.
                if (!trie.Contains(words[i]))
                {
                    trie.Add(words[i], parser);
                }
            }
        }

        internal void AddAll(Keywords keyword, params string[] words)
        {
            IParser parser = KeywordTokenFactory.GetInstance(keyword);
            for (int i = 0; i < words.Length; i++)
            {
                trie.Add(words[i], parser);
            }
        }

        internal bool Contains(string word)
        {
            return trie.Contains(word);
        }

        internal void Remove(string word)
        {
            trie.Remove(word);
        }

        internal void RemoveAll(string[] words)
        {
            for (int i = 0; i < words.Length; i++)
            {
                trie.Remove(words[i]);
            }
        }

        public Token CreateToken(string text, TokenCursor cursor)
        {
            // Find moves end past the matched text. The context is used without a null check, so
            // this is meant to follow a positive MatchLength at the same index.
            int end = cursor.Index;
            ParseContext<IParser> context = trie.Find(text, ref end);
            Token token = context.Value.CreateToken(context);
            cursor.SetToken(token, end);
            return token;
        }

        public int MatchLength(string text, int index)
        {
            int end = index;
            ParseContext<IParser> context = trie.Find(text, ref end);
            int length = end - index;
            // A context without a value counts as no match, even if end has moved.
            if (context == null || !context.HasValue)
            {
                return 0;
            }
            return length;
        }

        public void CollectPhrases(string text, TokenCursor cursor, List<TokenCursor> results)
        {
            int end = cursor.Index;
            ParseContext<IParser> context = trie.Find(text, ref end);
            // Each context in the Next chain that has a value yields its own cloned cursor, ending
            // at that context's text length from the start. One position can therefore offer
            // several keyword candidates of different lengths.
            while (context != null)
            {
                if (context.HasValue)
                {
                    TokenCursor branch = cursor.Clone();
                    results.Add(branch);
                    Token token = context.Value.CreateToken(context);
                    branch.SetToken(token, cursor.Index + context.Text.Length);
                }
                context = context.Next;
            }
        }
    }
}
