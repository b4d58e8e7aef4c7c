/*
 * Represents an auxiliary word written between an opening and a closing phrase, optionally with
 * one inner phrase. Its text and range span all the stored phrases, while its actual text is the
 * inner phrase's text alone.
 */
namespace Landero.Model
{
    /// <summary>
    /// 補助語を表す字句
    /// </summary>
    public class AssistWordToken :
        PhraseBase
    {
        #region メンバ

        /// <summary>
        /// Holds start and end, or start, inner and end, in source order. Text and Range are
        /// recomputed from this array on every read.
        /// </summary>
        private IPhrase[] phrases;
        private IPhrase actualPhrase;
        #endregion

        public AssistWordToken(IPhrase start, IPhrase end)
        {
            this.phrases = new IPhrase[] { start, end };
        }

        public AssistWordToken(IPhrase start, IPhrase innerPhrase, IPhrase end)
        {
            this.phrases = new IPhrase[] { start, innerPhrase, end };
            // Only this constructor sets the inner phrase; after the two-argument constructor,
            // ActualText yields the empty string.
            this.actualPhrase = innerPhrase;
        }

        /// <summary>
        /// 文字列
        /// </summary>
        public override string Text
        {
            get { return PPhrase.ToString(this.phrases); }
        }

        public override CodeRange Range
        {
            get { return PPhrase.GetRange(this.phrases); }
        }

        public override string ActualText
        {
            get
            {
                if (actualPhrase != null)
                    return actualPhrase.Text;
                return Strings.Common.EmptyStr;
            }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.AssistWordToken; }
        }
    }
}
