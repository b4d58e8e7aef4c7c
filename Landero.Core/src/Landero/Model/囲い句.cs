/*
 * Base for enclosures such as parentheses and blocks: an opening phrase, inner phrases and a
 * closing phrase. On construction the inner phrases are reduced to one ActualPhrase by dropping
 * comments, spaces, indents and line breaks. The actual text, display text and type then come from
 * that phrase, while Text and Range still span the delimiters. SetActualPhrase can later swap
 * ActualPhrase for a more specific phrase.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 囲いを定義するクラス
    /// 例：
    /// "(ExpressionList"
    /// "(if 1=2 Then abc"
    /// "{function(a){return a;}"
    /// 
    /// "(ExpressionList"：丸囲い句(Inner="ExpressionList",Open="(")
    /// "(if 1=2 Then abc"：丸囲い句(Inner="if 1=2 Then abc",Open="(")
    /// "{function(a){return a;}"：Block(Inner="function(a){return a;}",Open="{")
    /// </summary>
    public abstract class 囲い句 :
        PhraseContainer,
        ILanderoClass
    {
        /// <summary>
        /// 中身の字句
        /// </summary>
        public IPhrase ActualPhrase;
        /// <summary>
        /// 開き記号
        /// </summary>
        internal readonly IPhrase StartPhrase;
        /// <summary>
        /// Kept as given, layout phrases included, so Phrases and Text reproduce the source
        /// exactly.
        /// </summary>
        internal readonly IPhrase[] InnerPhrases;
        /// <summary>
        /// 閉じ記号
        /// </summary>
        internal readonly IPhrase EndPhrase;

        /// <summary>
        /// 中身の句を、解析で分かった句 (動詞字句、種類字句など) に置き換えます。
        /// </summary>
        internal void SetActualPhrase(IPhrase phrase)
        {
            this.ActualPhrase = phrase;
        }

        protected 囲い句(IPhrase start, IPhrase end)
            : this(start, new IPhrase[0], end)
        {
        }
        /// <summary>
        /// カッコの初期化。
        /// Endは絶対使われる！
        /// </summary>
        protected 囲い句(IPhrase start, IPhrase[] innerPhrases, IPhrase end)
        {
            this.StartPhrase = start;
            this.InnerPhrases = innerPhrases;
            // Computed once here. For "( a )" with inner phrases [space, a, space], ActualPhrase
            // is a; with no inner phrases it is null; with several meaningful phrases it is
            // whatever PPhrase.CreatePhrase builds.
            this.ActualPhrase = PPhrase.CreateActualPhrase(this.InnerPhrases);
            this.EndPhrase = end;
        }


        #region IPhrase メンバ

        public override IPhrase[] Phrases
        {
            get
            {
                // A fresh array sized to the inner count plus two: the start at index 0, the inner
                // phrases next, and the end last. With no inner phrases it is just [start, end].
                IPhrase[] result = new IPhrase[this.InnerPhrases.Length + 2];
                result[0] = this.StartPhrase;
                if (this.InnerPhrases.Length == 1)
                {
                    result[1] = this.InnerPhrases[0];
                }
                else if (this.InnerPhrases.Length != 0)
                {
                    System.Array.Copy(this.InnerPhrases, 0, result, 1, this.InnerPhrases.Length);
                }
                result[result.Length - 1] = this.EndPhrase;
                return result;
            }
        }

        public override string ActualText
        {
            get
            {
                IPhrase ap = this.ActualPhrase;
                if (ap == null) return Strings.Common.EmptyStr;
                return ap.ActualText;
            }
        }

        public override string DisplayText
        {
            get
            {
                IPhrase ap = this.ActualPhrase;
                // Shows only the inner phrase's display text, without the delimiters, and is empty
                // when there is no inner phrase.
                if (ap == null) return Strings.Common.EmptyStr;
                return ap.DisplayText;
            }
        }

        public override PType GetPType()
        {
            IPhrase ap = this.ActualPhrase;
            if (ap == null) return null;
            return this.ActualPhrase.GetPType();
        }
        #endregion
        /// <summary>
        /// 中身の文字列。"という「」やtry{}catch{}も対象となる。
        /// </summary>
        [設定項目]
        public IPhrase 中身
        {
            get
            {
                IPhrase r = this.ActualPhrase;
                // A DoubleQuotedPhrase found inside is unwrapped one level, to its own 中身.
                if (r is DoubleQuotedPhrase)
                {
                    r = (r as DoubleQuotedPhrase).中身;
                }
                return r;
            }
        }

        public override string ToString()
        {
            return Text;
        }

        internal static bool IsSuitable(IPhrase phrase)
        {
            // Decides by PhraseType, so 文字列定数句 also qualifies even though it is not a 囲い句; null
            // gives false.
            if (phrase == null) return false;
            PhraseTypes t = phrase.PhraseType;
            switch (t)
            {
                case PhraseTypes.丸囲い句:
                case PhraseTypes.BlockPhrase:
                case PhraseTypes.文字列定数句:
                    {
                        return true;
                    }
                default:
                    return false;
            }
        }
    }
}
