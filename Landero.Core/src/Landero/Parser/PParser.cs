/*
 * Two token kinds for the parser: PlainToken carries only its text, and KeywordToken also carries
 * the keyword it matched, which Is compares against.
 */
using Landero.TypeModel;
using Landero.Parser;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;

namespace Landero.Parser
{
    internal class PlainToken : ParseErrorBase
    {
        internal PlainToken(string text) : base(text) { }
    }
    internal class KeywordToken : ParseErrorBase
    {
        private Keywords keyword;
        public KeywordToken(string text, Keywords keyword) : base(text) { this.keyword = keyword; }
        public bool Is(Keywords keyword) { return this.keyword == keyword; }
        public Keywords Keyword
        {
            get { return this.keyword; }
        }
    }
}
