/*
 * Parser factory that turns a matched word into a PropertyToken carrying the matched text and the
 * property info given at construction.
 */
using Landero.Model;
using Landero.TypeModel;

using Landero.Model.Phrase;

namespace Landero.Parser
{
    internal class PropertyTokenFactory : IParser
    {
        private IPPropertyInfo pi;

        internal PropertyTokenFactory(IPPropertyInfo pi)
        {
            this.pi = pi;
        }

        public Token CreateToken(ParseContext<IParser> context)
        {
            return new PropertyToken(context.Text, pi);
        }
    }
}
