/*
 * Two parser factories, each bound to one model object: a variable that produces a VariableToken,
 * and a type that produces a TypeToken with the matched text.
 */
using Landero.Model;
using Landero.TypeModel;

using Landero.Model.Phrase;

namespace Landero.Parser
{
    internal class VariableTokenFactory : IParser
    {
        private PVariable variable;

        internal VariableTokenFactory(PVariable variable)
        {
            this.variable = variable;
        }

        public Token CreateToken(ParseContext<IParser> context)
        {
            // The matched text is not passed on; the token is built from the variable alone.
            return new VariableToken(variable);
        }
    }

    internal class TypeTokenFactory : IParser
    {
        private IPType type;

        internal TypeTokenFactory(IPType type)
        {
            this.type = type;
        }

        public Token CreateToken(ParseContext<IParser> context)
        {
            return new TypeToken(context.Text, type);
        }
    }
}
