/*
 * Holds the elements written in a type body, in order, plus an indent string, and answers position
 * queries by scanning the items in list order. The first item hit wins. If that item is a
 * container, its innermost answer is preferred, and the item itself is the fallback. Find sees
 * through CodeElementBlock wrappers, and GetRange merges every item's range through
 * CodeRange.Combine.
 */
using System.Collections.Generic;

namespace Landero.Model
{
    /// <summary>
    /// 種類の中に書かれたコード要素 (手順、設定項目、文、空行 ...) の一覧です。
    /// </summary>
    public class CodeElementCollection : List<ICodeElement>, ICodeElementCollection
    {
        /// <summary>
        /// 各行の前に置く字下げを取得または設定します。
        /// </summary>
        public string Indent { get; set; }

        /// <summary>
        /// 要素が (字下げ付きの要素の中も含めて) 一覧にあるかどうかを判定します。
        /// </summary>
        public bool Find(ICodeElement element)
        {
            foreach (ICodeElement item in this)
            {
                // Reference comparison that matches the element itself or a block directly
                // wrapping it, one level deep only.
                if (item == element || (item is CodeElementBlock && (item as CodeElementBlock).Element == element))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 全ての要素の範囲を取得します。
        /// </summary>
        public CodeRange GetRange()
        {
            // Starting from Empty lets Combine take the first item's range unchanged, and an empty
            // list gives Empty.
            CodeRange range = CodeRange.Empty;
            foreach (ICodeElement item in this)
            {
                range = CodeRange.Combine(range, item.Range);
            }
            return range;
        }

        /// <summary>
        /// 位置にある最も内側のコード要素を返します。なければ null です。
        /// </summary>
        public ICodeElement GetElementAt(IPositionComparer position)
        {
            foreach (ICodeElement item in this)
            {
                // Only the first item hit in list order is considered; later overlapping items are
                // never reached.
                if (position.HitTest(item))
                {
                    if (item is ICodeElementContainer)
                    {
                        ICodeElement inner = (item as ICodeElementContainer).GetElementFromPosition(position);
                        // A container that finds nothing inside still counts as the hit, so the
                        // container itself is returned.
                        if (inner != null)
                        {
                            return inner;
                        }
                    }
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 位置にある最も内側の文を返します。なければ null です。
        /// </summary>
        public IStatement GetStatementAt(IPositionComparer position)
        {
            foreach (ICodeElement item in this)
            {
                if (position.HitTest(item))
                {
                    if (item is IStatementContainer)
                    {
                        IStatement inner = (item as IStatementContainer).GetStatementFromPosition(position);
                        if (inner != null)
                        {
                            return inner;
                        }
                    }
                    // With no inner statement, the hit item is returned only if it is itself a
                    // statement; otherwise null, and the scan does not go on to later items.
                    return item as IStatement;
                }
            }
            return null;
        }
    }
}
