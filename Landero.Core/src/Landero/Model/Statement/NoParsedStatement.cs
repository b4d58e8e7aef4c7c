/*
 * Two statement types that carry source text without a parsed structure. NoParsedStatement keeps
 * raw text and a settable position, built from a string, from a single token, or from a phrase
 * array through the PPhrase helpers. PreProcessorStatement keeps a type string and reports it with
 * a ※ prefix.
 */
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
    public class NoParsedStatement : IStatement, ICodeElement
    {
        private readonly string program;
        private CodePosition position;

        public NoParsedStatement(string program, CodePosition position)
        {
            this.program = program;
            this.position = position;
        }

        public NoParsedStatement(Token token)
            : this(token.Text, token.Position)
        {
        }

        public NoParsedStatement(IPhrase[] phrases)
            : this(PPhrase.ToString(phrases), PPhrase.GetPosition(phrases))
        {
        }

        public string Text
        {
            get { return program; }
        }

        public CodePosition Position
        {
            get { return position; }
            set { position = value; }
        }
    }

    public class PreProcessorStatement : IStatement, ICodeElement
    {
        private string typeString;
        private CodePosition position;

        public PreProcessorStatement(string text, CodePosition position)
        {
            this.position = position;
            this.typeString = text;
        }

        public string TypeString
        {
            get { return typeString; }
        }

        public string Text
        {
            // TypeString holds the text without the prefix, and Text adds "※" in front, so "abc"
            // is reported as "※abc".
            get { return "※" + typeString; }
        }

        public CodePosition Position
        {
            get { return position; }
        }

        public override string ToString()
        {
            return string.Format("({0}):{1}", GetType().Name, Position.LineNo);
        }
    }
}
