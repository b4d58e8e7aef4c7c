/*
 * Keeps the phrases that form a name-only complement in a procedure heading. The base class gets
 * the phrases' actual text as its name. Text, range and position lookup are worked out from the
 * stored phrases on each call.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// スクリプトの手順の見出しに書かれた形式補語 (名前だけの補語) です。
    /// </summary>
    public class ユーザ形式補語定義 : 形式補語定義, IUserParameter
    {
        private readonly IPhrase[] phrases;

        public ユーザ形式補語定義(IPhrase[] phrases)
            : base(PPhrase.CreateActualPhrase(phrases).ActualText)
        {
            this.phrases = phrases;
        }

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
            // Returns the base's NamePart, which is fixed at construction, rather than rebuilding
            // text from the phrases as Text does.
            get { return NamePart; }
        }

        public string DisplayText
        {
            get { return Text; }
        }

        public CodeRange Range
        {
            get { return PPhrase.GetRange(phrases); }
        }

        public int TextLength
        {
            // This is the length of the range the phrases cover, not the length of Text.
            get { return Range.Length; }
        }

        /// <summary>
        /// 形式補語は値を受け取らないので型を持ちません。
        /// </summary>
        public PType GetPType()
        {
            return null;
        }

        public ICodeElement GetElementFromPosition(IPositionComparer position)
        {
            return PPhrase.FindElementFromPosition(position, phrases);
        }
    }
}
