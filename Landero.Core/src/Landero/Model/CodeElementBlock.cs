/*
 * Wraps one code element together with an indent string so that it can sit in a code list. Range,
 * text length and phrase type all come straight from the wrapped element. Position lookups are
 * handed to the element when it is itself a container. Otherwise the element is hit-tested
 * directly for element lookups, and statement lookups give null.
 */
namespace Landero.Model
{
    /// <summary>
    /// 字下げを付けてコード一覧に置く要素 (手順など) を包みます。
    /// </summary>
    public class CodeElementBlock : ICodeElementContainer, IStatementContainer
    {
        private readonly string indent;
        private readonly ICodeElement element;

        public CodeElementBlock(string indent, ICodeElement element)
        {
            this.indent = indent;
            this.element = element;
        }

        /// <summary>
        /// 字下げを取得します。
        /// </summary>
        public string Indent
        {
            get { return indent; }
        }

        /// <summary>
        /// 包んでいる要素を取得します。
        /// </summary>
        public ICodeElement Element
        {
            get { return element; }
        }

        public CodeRange Range
        {
            get { return element.Range; }
        }

        public int TextLength
        {
            get { return element.TextLength; }
        }

        public PhraseTypes PhraseType
        {
            get { return element.PhraseType; }
        }

        public ICodeElement GetElementFromPosition(IPositionComparer position)
        {
            // A container's own answer is returned as it is, even null; the block itself is never
            // returned and the container is not hit-tested first.
            if (element is ICodeElementContainer)
            {
                return (element as ICodeElementContainer).GetElementFromPosition(position);
            }
            return position.HitTest(element) ? element : null;
        }

        public IStatement GetStatementFromPosition(IPositionComparer position)
        {
            // Only a wrapped statement container can yield a statement here.
            if (element is IStatementContainer)
            {
                return (element as IStatementContainer).GetStatementFromPosition(position);
            }
            return null;
        }
    }
}
