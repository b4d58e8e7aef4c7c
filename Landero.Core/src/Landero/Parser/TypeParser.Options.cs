/*
 * Three parser factories that build a token from the matched text: a VerbToken tied to a stored
 * verb object, a ParticleToken, and a PlainToken.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Parser
{
    internal class VerbTokenFactory : IParser
    {
        private 動詞語 verb;

        internal VerbTokenFactory(動詞語 verb)
        {
            this.verb = verb;
        }

        public Token CreateToken(ParseContext<IParser> context)
        {
            return new VerbToken(context.Text, verb);
        }
    }

    internal class WordTokenFactory : IParser
    {
        /// <summary>
        /// Protected, so outside subclasses the shared Instance is the only object; the tokenizer
        /// registers particle words with it.
        /// </summary>
        protected WordTokenFactory()
        {
        }

        public Token CreateToken(ParseContext<IParser> context)
        {
            return new ParticleToken(context.Text);
        }

        public static readonly WordTokenFactory Instance = new WordTokenFactory();
    }

    internal class PlainTokenFactory : IParser
    {
        internal PlainTokenFactory()
        {
        }

        public Token CreateToken(ParseContext<IParser> context)
        {
            return new PlainToken(context.Text);
        }
    }
}
