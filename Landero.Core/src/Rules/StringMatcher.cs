/*
 * Base class for a resolver tied to one word, which ScopeRegistry.AddStringMatcher registers under
 * that word. Subclasses decide the types and phrase kinds they match and how the token is built.
 */
namespace Rules
{
    using System;
    using Landero;
    using Landero.Model;
    using App.Delegates;

    internal abstract class StringMatcher : IPhraseResolver
    {
        /// <summary>
        /// The word is fixed at construction; GetText is how the registry learns the key.
        /// </summary>
        private string text;

        public abstract bool IsType(Type type);
        public abstract bool IsPhraseType(PhraseTypes phraseType);
        public abstract Token FindToken(ParseContext<IPhraseResolver> context, string text);

        protected StringMatcher(string text)
        {
            this.text = text;
        }

        public string GetText()
        {
            return this.text;
        }
    }
}
