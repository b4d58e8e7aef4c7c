/*
 * Token types for whitespace and remarks. Both are marked with ISpaceRemarkToken and return the
 * text they store.
 */
using Landero.Model.Phrase;

namespace Landero.Parser
{
    public class SpaceToken : Token, ISpaceRemarkToken
    {
        private string text;

        internal SpaceToken(string text)
        {
            // Interned, so equal whitespace texts share one string instance.
            this.text = string.Intern(text);
        }

        public override string Text
        {
            get { return text; }
        }
    }

    public class RemarkToken : Token, ISpaceRemarkToken
    {
        protected string text;

        internal RemarkToken(string text)
        {
            this.text = text;
        }

        public override string Text
        {
            get { return text; }
        }
    }
}
