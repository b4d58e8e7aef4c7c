/*
 * A string constant made of a first enclosure, the inner text and a second enclosure. Text
 * rebuilds the source form, and ActualText turns the inner text into its value through
 * 文字列字句片.GetActualText. The type is always the String type from PluginManager.
 */
using Landero.TypeModel;
using Landero.CoreLibrary;

namespace Landero.Model
{
    /// <summary>
    /// 文字列トークンを定義するクラス
    /// 例：
    /// "SmallClass"
    /// "'"
    /// "#"
    /// "_Test"
    /// 
    /// ""SmallClass""：StringToken(Inner="SmallClass",FirstEnclosure=""",SecondEnclosure=""")
    /// "'"：StringToken(Inner="",FirstEnclosure="'",SecondEnclosure="'")
    /// "#"：StringToken(Inner="#",FirstEnclosure="",SecondEnclosure="")
    /// "_Test"：StringToken(Inner="_Test",FirstEnclosure="",SecondEnclosure="")
    /// </summary>
    public class 文字列定数句 :
        PhraseBase,
        IConstantPhrase
    {
        internal readonly IPhrase FirstEnclosure;
        public readonly string inner;
        internal readonly IPhrase SecondEnclosure;
        private readonly CodeRange range;
        private string actual = null;

        public 文字列定数句(IPhrase start, IPhrase inner, IPhrase end)
            : this(start, end)
        {
            // Only the inner phrase's Text is kept, not the phrase itself.
            this.inner = inner.Text;
        }

        public 文字列定数句(IPhrase start, string inner, IPhrase end)
            : this(start, end)
        {
            this.inner = inner;
        }
        public 文字列定数句(IPhrase start, IPhrase end)
        {
            this.FirstEnclosure = start;
            this.inner = null;
            this.SecondEnclosure = end;
            // The range is fixed here by combining the two enclosure ranges; the inner text plays
            // no part in it.
            this.range = CodeRange.Combine(start.Range, end.Range);
        }

        /// <summary>
        /// 中の字句
        /// </summary>
        public override string ActualText
        {
            get
            {
                // Computed on the first read and cached; a null result is computed again on the
                // next read.
                if (actual == null)
                    actual = 文字列字句片.GetActualText(inner);
                return actual;
            }
        }

        public override string Text
        {
            get
            {
                // Example: enclosures " and " around abc give "abc" with its quotes. With no inner
                // text, only the two enclosures are joined.
                if (inner != null)
                    return FirstEnclosure.Text + inner + SecondEnclosure.Text;
                return FirstEnclosure.Text + SecondEnclosure.Text;
            }
        }

        public override CodeRange Range
        {
            get { return this.range; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.文字列定数句; }
        }
        public override PType GetPType()
        {
            return Landero.TypeModel.PluginManager.ConvertType( WKTypes.String);
        }
        #region IPhrase メンバ

        public override string ToString()
        {
            return string.Format(Strings.Properties.Plus, Text, GetType().Name);
        }

        #endregion
    }
}
