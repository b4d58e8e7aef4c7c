/*
 * Token for a line break. Its text is interned so equal texts share one string instance, and
 * instances come only from Create.
 */
using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.Parser
{
    public class NewLineToken : Token
    {
        private readonly string text;
        private NewLineToken(string text)
        {
            this.text = string.Intern(text);
        }

        public override string Text
        {
            get { return this.text; }
        }

        internal static NewLineToken Create(string line)
        {
            return new NewLineToken(line);
        }
    }
}
