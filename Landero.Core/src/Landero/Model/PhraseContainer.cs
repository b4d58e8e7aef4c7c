/*
 * Base for phrases made of child phrases. Text, Range, position lookup, renaming and replacement
 * are all derived from the Phrases array that each subclass provides.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 複数の字句を持つ字句
    /// </summary>
    public abstract class PhraseContainer :
        PhraseBase,
        IPhraseContainer,
        ICodeElementContainer,
        IRefactorableElement
    {
        /// <summary>
        /// 全てのコード要素
        /// </summary>
        public abstract IPhrase[] Phrases { get; }

        /// <summary>
        /// 記述されている内容
        /// </summary>
        public override string Text
        {
            // Recomputed from Phrases on every read, so a subclass that builds Phrases on demand
            // builds it again here.
            get { return PPhrase.ToString(this.Phrases); }
        }

        /// <summary>
        /// スタートとエンド
        /// </summary>
        public override CodeRange Range
        {
            get { return PPhrase.GetRange(this.Phrases); }
        }

        /// <summary>
        /// 種類と値を文字化して返す。
        /// </summary>
        public override string ToString()
        {
            return string.Format(Strings.Properties.CodeElementContainer, this.Text, this.GetType().Name, this.Range);
        }

        /// <summary>
        /// ポジションが一致するものを探します。
        /// </summary>
        public virtual ICodeElement GetElementFromPosition(IPositionComparer comp)
        {
            return PPhrase.FindElementFromPosition(comp, this.Phrases);
        }

        /// <summary>
        /// 全ての名前を元の名前にリネームする。
        /// </summary>
        public virtual bool Rename(string oldName, INamedElement namedElement)
        {
            // Renames inside each refactorable child. The result is true when at least one child
            // is refactorable, whatever the child's own Rename returns.
            bool result = false;
            foreach (IPhrase phrase in this.Phrases)
            {
                if (phrase is IRefactorableElement)
                {
                    (phrase as IRefactorableElement).Rename(oldName, namedElement);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 字句を置換する。
        /// </summary>
        public virtual void Replace(IPhrase oldPhrase, IPhrase newPhrase)
        {
            // Writes into the array Phrases returns, so the change sticks only for subclasses that
            // return their stored array.
            PPhrase.Replace(this.Phrases, oldPhrase, newPhrase);
        }
    }
}
