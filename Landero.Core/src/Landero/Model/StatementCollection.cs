/*
 * Holds a block's statements in source order, plus an optional BlockEnd that closes the block. The
 * range, text length, ToString and GetStatementFromPosition all append BlockEnd after the
 * statements; GetElementFromPosition and Walk go through the statements only. Lines are written
 * through AddLine, which prefixes Indent. Position lookups descend into nested containers to
 * return the innermost hit.
 */
using System.Collections.Generic;
using System.Text;
using Landero.Model.Statement;

namespace Landero.Model
{
    /// <summary>
    /// 手順やブロックの本体となる文の一覧です。
    /// </summary>
    public class StatementCollection : List<IStatement>, ICodeElementCollection
    {
        /// <summary>
        /// ブロックを閉じる文を取得または設定します。
        /// </summary>
        public ブロック終了文 BlockEnd { get; set; }

        /// <summary>
        /// 各行の前に置く字下げを取得または設定します。
        /// </summary>
        public string Indent { get; set; }

        /// <summary>
        /// コード要素 (字句や文) を加えます。文の一覧に加えるものは全て文です。
        /// </summary>
        void ICodeElementCollection.Add(ICodeElement value)
        {
            // Elements that are not IStatement fail the cast with InvalidCastException.
            Add((IStatement)value);
        }

        void ICodeElementCollection.AddRange(IEnumerable<ICodeElement> collection)
        {
            foreach (ICodeElement element in collection)
            {
                Add((IStatement)element);
            }
        }

        /// <summary>
        /// 一行を加えます。文を与えなければ空行を加えます。
        /// </summary>
        public void AddLine(IStatement statement = null)
        {
            // A null statement adds only a line break, so blank lines carry no indent.
            if (statement != null)
            {
                // Each written line starts with this collection's indent (see Indent).
                if (!string.IsNullOrEmpty(Indent))
                {
                    this.Add(new インデント空白(new 空白字句(Indent)));
                }
                this.Add(statement);
            }
            // The break uses Environment.NewLine, so the generated text depends on the platform.
            this.Add(改行字句.Create(System.Environment.NewLine));
        }

        /// <summary>
        /// 全ての文 (閉じる文を含む) の範囲を取得します。
        /// </summary>
        public CodeRange GetRange()
        {
            // An empty collection with no BlockEnd returns CodeRange.Empty.
            CodeRange range = CodeRange.Empty;
            foreach (IStatement statement in this)
            {
                range = CodeRange.Combine(range, statement.Range);
            }
            if (BlockEnd != null)
            {
                range = CodeRange.Combine(range, BlockEnd.Range);
            }
            return range;
        }

        /// <summary>
        /// 全ての文の文字数を取得します。
        /// </summary>
        public int GetTextLength()
        {
            int length = 0;
            foreach (IStatement statement in this)
            {
                length += statement.TextLength;
            }
            if (BlockEnd != null)
            {
                length += BlockEnd.TextLength;
            }
            return length;
        }

        public int TextLength
        {
            // Recomputed on every read by walking all statements.
            get { return GetTextLength(); }
        }

        /// <summary>
        /// 位置にある文を返します。
        /// </summary>
        public IStatement GetStatementFromPosition(IPositionComparer position)
        {
            // The first statement whose hit test succeeds wins. A container that has nothing
            // deeper at the position is itself returned, and BlockEnd is tested only when no
            // statement matched.
            foreach (IStatement statement in this)
            {
                if (position.HitTest(statement))
                {
                    if (statement is IStatementContainer)
                    {
                        IStatement inner = (statement as IStatementContainer).GetStatementFromPosition(position);
                        if (inner != null)
                        {
                            return inner;
                        }
                    }
                    return statement;
                }
            }
            if (BlockEnd != null && position.HitTest(BlockEnd))
            {
                return BlockEnd;
            }
            return null;
        }

        /// <summary>
        /// 位置にあるコード要素を返します。
        /// </summary>
        public ICodeElement GetElementFromPosition(IPositionComparer position)
        {
            // Like GetStatementFromPosition, but it descends through ICodeElementContainer and
            // does not test BlockEnd.
            foreach (IStatement statement in this)
            {
                if (position.HitTest(statement))
                {
                    if (statement is ICodeElementContainer)
                    {
                        ICodeElement inner = (statement as ICodeElementContainer).GetElementFromPosition(position);
                        if (inner != null)
                        {
                            return inner;
                        }
                    }
                    return statement;
                }
            }
            return null;
        }

        /// <summary>
        /// 全ての文を巡回者に渡します。一つでも扱われれば真を返します。
        /// </summary>
        public bool Walk<T>(ICodeModelWalker<T> walker, T element) where T : class
        {
            // Every statement is visited even after a match, as Construct.Treat does.
            bool treated = false;
            foreach (IStatement item in this)
            {
                // A statement whose source differs from the text it rebuilds (例外監視) is kept wrapped; its statement is walked.
                IStatement statement = item is GenerateIncompleteStatement ? ((GenerateIncompleteStatement)item).Statement : item;
                // Branches are tried in this order, so a statement that is both refactorable and a
                // phrase container is walked only as refactorable. ITreatElement statements are
                // treated only when walker.Visit approves them first.
                if (statement is IRefactorableElement)
                {
                    if (walker.Walk(statement as IRefactorableElement, element))
                    {
                        treated = true;
                    }
                }
                else if (statement is IPhraseContainer)
                {
                    if (walker.Walk((statement as IPhraseContainer).Phrases, element))
                    {
                        treated = true;
                    }
                }
                else if (statement is ITreatElement && walker.Visit(statement as ITreatElement, element))
                {
                    if ((statement as ITreatElement).Treat<T>(walker, element))
                    {
                        treated = true;
                    }
                }
            }
            return treated;
        }

        /// <summary>
        /// 巡回者にこの文の一覧を扱わせます。<see cref="Walk{T}"/> と同じです。
        /// </summary>
        public bool Treat<T>(ICodeModelWalker<T> walker, T element) where T : class
        {
            // Both names exist so the collection can serve wherever either entry point is called.
            return Walk<T>(walker, element);
        }

        /// <summary>
        /// 文を書かれたとおりに連ねた文字列を返します。
        /// </summary>
        public override string ToString()
        {
            // Concatenates each statement's Text with no separators, since line breaks and indents
            // are statements of their own; BlockEnd's text comes last.
            StringBuilder builder = new StringBuilder();
            foreach (IStatement statement in this)
            {
                builder.Append(statement.Text);
            }
            if (BlockEnd != null)
            {
                builder.Append(BlockEnd.Text);
            }
            return builder.ToString();
        }
    }
}
