/*
 * Base for phrase types that supply their own Text, Range and PhraseType. ActualText and
 * DisplayText default to Text, the length comes from the range, and the type defaults to null.
 */
using Landero.TypeModel;

namespace Landero.Model
{

    /// <summary>
    /// 字句と句の基底クラス
    /// </summary>
    public abstract class PhraseBase :
        IPhrase
    {
        #region プロパティ

        /// <summary>
        /// 記述されている内容を返します。
        /// 他の言語で言うパースされた文字列に相当します。
        /// </summary>
        public abstract string Text { get; }

        /// <summary>
        /// スタートとエンドを返します。
        /// </summary>
        public abstract CodeRange Range { get; }

        /// <summary>
        /// 内容をよき変換した文字列を返します。
        /// </summary>
        public virtual string ActualText
        {
            get { return this.Text; }
        }

        /// <summary>
        /// 内容をより見栄えが良いように整形した文字列を返します。
        /// </summary>
        public virtual string DisplayText
        {
            get { return this.Text; }
        }

        /// <summary>
        /// 現在の文字列の長さを返します。
        /// </summary>
        public int TextLength
        {
            // Uses the range length rather than Text.Length, so a phrase whose text differs from
            // its source span reports the span.
            get { return this.Range.Length; }
        }

        #endregion プロパティ

        /// <summary>
        /// 文字列の種類を返します。
        /// </summary>
        public abstract PhraseTypes PhraseType { get; }

        /// <summary>
        /// 字句の型を返します。既定ではnullを返します。
        /// </summary>
        public virtual PType GetPType()
        {
            // Subclasses with a known type override this; null means no type is known.
            return null;
        }

        /// <summary>
        /// 内容と種類を文字列化して返します。
        /// </summary>
        public override string ToString()
        {
            // Formats Text, the runtime class name and Range through the
            // Strings.Properties.PhraseBase pattern.
            return string.Format(Strings.Properties.PhraseBase, Text, this.GetType().Name, Range);
        }
    }
}
