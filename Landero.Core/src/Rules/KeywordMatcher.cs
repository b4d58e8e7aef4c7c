/*
 * Base class for resolvers that stand for a fixed list of keywords. Subclasses decide which types
 * and phrase kinds they match and how they build tokens. ScopeRegistry.AddKeywordMatcher reads the
 * list and registers each word with its position.
 */
namespace Rules
{
    using System;
    using Landero;
    using Landero.Model;
    using App.Delegates;

    internal abstract class KeywordMatcher : IPhraseResolver
    {
        /// <summary>
        /// The position of each word matters: AddKeywordMatcher tags each word's registration with
        /// its array index.
        /// </summary>
        protected string[] keywords;

        public abstract bool IsType(Type type);
        public abstract bool IsPhraseType(PhraseTypes phraseType);
        public abstract Token FindToken(ParseContext<IPhraseResolver> context, string text);

        protected KeywordMatcher(params string[] values)
        {
            this.keywords = values;
        }

        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public string[] GetKeywords()
        {
            return this.keywords;
        }
    }
}
