/*
 * Gives a particle parameter its phrase view: the phrases passed in are kept as given, and its
 * text, range and element lookup are all computed from them through PPhrase on each access.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// スクリプトの手順の、助詞で受け取る仮引数 (「～を」「～へ」など) の基底です。
    /// </summary>
    public abstract class UserParticleParameter : 実補語定義, IUserParameter
    {
        private readonly IPhrase[] phrases;

        protected UserParticleParameter(IPParticle particle, IPhrase[] phrases)
            : base(particle)
        {
            this.phrases = phrases;
        }

        /// <summary>
        /// 見出しの中でこの仮引数を構成する句を取得します。
        /// </summary>
        public IPhrase[] Phrases
        {
            get { return phrases; }
        }

        public string Text
        {
            get { return PPhrase.ToString(phrases); }
        }

        public string ActualText
        {
            get { return Text; }
        }

        public string DisplayText
        {
            get { return Text; }
        }

        public CodeRange Range
        {
            // Recomputed from the phrases on every read rather than stored.
            get { return PPhrase.GetRange(phrases); }
        }

        public int TextLength
        {
            // Taken from Range.Length, not from the length of Text.
            get { return Range.Length; }
        }

        public virtual PhraseTypes PhraseType
        {
            get { return PhraseTypes.UserComplement; }
        }

        /// <summary>
        /// 仮引数の句の型は、受け取る値の型です。
        /// </summary>
        public PType GetPType()
        {
            // ValueType comes from 実補語定義, so the phrase's type is the type the parameter receives,
            // not a type worked out from its phrases.
            return ValueType;
        }

        public ICodeElement GetElementFromPosition(IPositionComparer position)
        {
            return PPhrase.FindElementFromPosition(position, phrases);
        }
    }
}
