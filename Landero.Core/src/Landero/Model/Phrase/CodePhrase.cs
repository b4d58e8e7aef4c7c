/*
 * Phrase holding a list of statements written between 『 and 』. Its text, length and position are
 * derived from the statement collection on demand. Position lookups and walker traversal are
 * handed straight to that collection.
 */
namespace Landero.Model.Phrase
{
    /// <summary>
    /// 「『』」で囚われた複数文のプロダイア.
    /// </summary>
    public class CodePhrase : PhraseBase, IExpressionPhrase,
        IConstantPhrase, IStatementContainer
    {
        public readonly StatementCollection Statements;

        internal CodePhrase(StatementCollection statements)
        {
            Statements = statements;
        }

        #region Phrase members

        public override CodePosition Position
        {
            get
            {
                // Stays 0, 0, 0 when there are no statements or none has a real position.
                int lineNo = 0;
                int row = 0;
                int start = 0;

                if (Statements.Count > 0)
                {
                    foreach (IStatement statement in Statements)
                    {
                        if (statement == null)
                        {
                            continue;
                        }

                        var pos = statement.Position;
                        // Skips statements whose position is the shared CodePosition.Empty
                        // instance; the test is by reference, so an equal but separate object is
                        // not skipped.
                        if (ReferenceEquals(pos, CodePosition.Empty))
                        {
                            continue;
                        }

                        lineNo = pos.LineNo;
                        if (start == 0)
                        {
                            start = pos.StartPosition;
                        }
                        row = pos.Row;
                        // The first usable statement supplies the line, row and start; later
                        // statements are not examined.
                        break;
                    }
                }

                return new CodePosition(lineNo, row, start);
            }
        }

        public override string Text
        {
            get
            {
                // For example, if ProgramString is abc the text is 『abc』.
                string text = string.Format("『{0}』", ProgramString);
                return text;
            }
        }

        public string ProgramString
        {
            get
            {
                return Statements.ToString();
            }
        }

        public override int TextLength
        {
            //カッコの分
            get
            {
                return Statements.TextLength() + 2;
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.CodePhrase;
            }
        }

        #endregion

        public override string ToString()
        {
            return string.Format("{0}({1})", this.Text, this.GetType().Name);
        }


        public ICodeElement GetElementFromPosition(int position)
        {
            return Statements.GetElementFromPosition(position);
        }


        public IStatement GetStatementFromPosition(int position)
        {
            return Statements.GetStatementFromPosition(position);
        }

        /// <summary>
        /// Visiting a code phrase visits its statements; this method does not pass the phrase
        /// itself to the walker.
        /// </summary>
        public bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class
        {
            return Statements.Treat(walker, namedElement);
        }
    }
}
