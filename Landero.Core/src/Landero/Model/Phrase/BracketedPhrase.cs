/*
 * Base for phrases enclosed by a start tag and an end tag. It keeps the tags and the inner phrases
 * apart and exposes them flattened in source order. It answers ActualText, DisplayText and
 * GetPType from the single phrase that PPhrase.CreateActualPhrase builds out of the inner phrases.
 */
using System;

using Landero.TypeModel;

namespace Landero.Model.Phrase
{
    public abstract class BracketedPhrase : PhraseContainer
    {
        internal readonly IPhrase StartTag;
        internal readonly IPhrase[] ContentPhrases;
        internal readonly IPhrase EndTag;

        /// <summary>
        /// With no inner phrases the content is an empty array rather than null, so Phrases still
        /// yields just the two tags.
        /// </summary>
        protected BracketedPhrase(IPhrase start, IPhrase end)
            : this(start, new IPhrase[0], end)
        {
        }

        protected BracketedPhrase(IPhrase start, IPhrase[] innerPhrases, IPhrase end)
        {
            this.StartTag = start;
            this.ContentPhrases = innerPhrases;
            this.EndTag = end;
        }

        public override IPhrase[] Phrases
        {
            get
            {
                IPhrase[] phrases;
                // Two extra slots are for the tags; for example, three inner phrases give a
                // five-element array: start, the three in order, end.
                phrases = new IPhrase[ContentPhrases.Length + 2];

                phrases[0] = StartTag;
                // A single inner phrase is stored directly and several are block-copied; both give
                // the same layout. A new array is built on each call, so changing it leaves the
                // fields intact.
                if (ContentPhrases.Length == 1)
                {
                    phrases[1] = ContentPhrases[0];
                }
                else if (ContentPhrases.Length != 0)
                {
                    Array.Copy(ContentPhrases, 0, phrases, 1, ContentPhrases.Length);
                }
                phrases[phrases.Length - 1] = EndTag;

                return phrases;
            }
        }

        /// <summary>
        /// 括弧内の実際の句を返します。
        /// </summary>
        public IPhrase ActualPhrase
        {
            get
            {
                return PPhrase.CreateActualPhrase(this.ContentPhrases);
            }
        }

        public override string ActualText
        {
            get
            {
                IPhrase item = this.ActualPhrase;
                // When CreateActualPhrase yields nothing, ActualText and DisplayText become empty
                // strings and GetPType returns null.
                if (item == null)
                {
                    return "";
                }
                return item.ActualText;
            }
        }

        public override string DisplayText
        {
            get
            {
                IPhrase item = this.ActualPhrase;
                if (item == null)
                {
                    return "";
                }
                return item.DisplayText;
            }
        }

        public override PType GetPType()
        {
            IPhrase item = this.ActualPhrase;
            if (item == null)
            {
                return null;
            }
            return item.GetPType();
        }

        public override string ToString()
        {
            return this.Text;
        }

        internal static bool IsContainer(IPhrase phrase)
        {
            // Only these three phrase kinds count as containers; any other kind returns false.
            switch (phrase.PhraseType)
            {
                case PhraseTypes.DoubleQuotedPhrase:
                case PhraseTypes.CircleBracketed:
                case PhraseTypes.SquareBracketed:
                    return true;
                default:
                    return false;
            }
        }
    }
}
