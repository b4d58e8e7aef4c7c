/*
 * Statement that groups an already-built StatementCollection under one settable position. It has
 * no source text of its own, so Text is always empty.
 */
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
    public class PartsNoParsedLines : IStatement
    {
        private readonly StatementCollection statements;
        private CodePosition position;

        public PartsNoParsedLines(StatementCollection statements, CodePosition position)
        {
            this.statements = statements;
            this.position = position;
        }

        public StatementCollection Statements
        {
            get { return this.statements; }
        }

        public string Text
        {
            get { return ""; }
        }

        public CodePosition Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Reports the type name and the stored position's LineNo, for debugging output.
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0}):{1}", GetType().Name, position.LineNo);
        }
    }
}
