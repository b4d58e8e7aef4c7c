/*
 * Base for walkers that traverse a tree of phrases and report whether anything matched.
 * Walk(IPhrase) dispatches by type. Refactorable elements go to the abstract overload, containers
 * recurse through their child arrays, and treat elements call back through Treat with this walker.
 * Results are OR-ed across siblings, so one true child makes the whole walk true.
 */
using Landero.Debugger;
using Landero.Model.Phrase;

namespace Landero.Model
{
    /// <summary>
    /// CodeModelを走査する機能を提供する基底クラス
    /// </summary>
    public abstract class CodeModelWalker<T> : ICodeModelWalker<T> where T: class
    {

        /// <summary>
        /// Refactoring支援要素に対して実行する
        /// </summary>
        /// <param name="refactorableElement"></param>
        public abstract bool Walk(IRefactorableElement refactorableElement, T element);

        /// <summary>
        /// 走査する
        /// </summary>
        /// <param name="phrase"></param>
        public virtual bool Walk(IPhrase phrase, T element)
        {
            // The checks run in order, so a phrase that implements several of these interfaces
            // takes the first matching branch. A phrase that matches none yields false.
            if (phrase is IRefactorableElement)
                return this.Walk(phrase as IRefactorableElement, element);
            else if (phrase is IPhraseContainer)
                return this.Walk((phrase as IPhraseContainer).Phrases, element);
            else if (phrase is ITreatElement)
                return (phrase as ITreatElement).Treat(this, element);
            return false;
        }

        /// <summary>句配列を走査する</summary>
        /// <param name="phrases"></param>
        public bool Walk(IPhrase[] phrases, T element)
        {
            bool result = false;
            // Every phrase is walked even after a true result, so each sibling is visited. An
            // empty array gives false.
            for (int i = 0; i < phrases.Length; i++)
            {
                if (Walk(phrases[i], element))
                    result = true;
            }
            return result;
        }

        /// <summary>文集合句を巡る</summary>
        /// <param name="statements">文集合句</param>
        public bool Walk(StatementCollection statements, T element)
        {
            // A statement collection drives its own traversal through Treat, passing this walker
            // back.
            return statements.Treat(this, element);
        }

        /// <summary>
        /// 扱い要素を訪れる
        /// </summary>
        /// <param name="treatElement"></param>
        public virtual bool Visit(ITreatElement treatElement, T element)
        {
            // The default reports true for every treat element; override it to filter.
            return true;
        }
    }
}
