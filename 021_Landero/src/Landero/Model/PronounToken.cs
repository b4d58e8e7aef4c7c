using Landero.Parser;

using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// Pronoun whose type depends on the sentence it is bound to through SetSentence.
    /// </summary>
    public abstract class PronounToken : StringsToken, IExpressionPhrase
    {
        internal abstract void SetSentence(Sentence sentence);

        protected PronounToken(int index)
            : base(index)
        {
        }

        public override string this[int index]
        {
            get
            {
                // The index given by each subclass (0, 1 or 2) must match the order of
                // Words.Pronous.
                return Words.Pronous[index];
            }
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", this.Text, this.GetType().Name);
        }
    }

    public class それ代名詞字句 : PronounToken
    {
        private Sentence sentence;

        internal それ代名詞字句() : base(0)
        {
        }

        protected それ代名詞字句(int index) : base(index)
        {
        }

        internal override void SetSentence(Sentence sentence)
        {
            this.sentence = sentence;
        }



        public override PType GetPType()
        {
            // Before SetSentence is called the type is unknown, so null is returned.
            if (sentence == null)
            {
                return null;
            }
            // Resolves to the sentence subject, while the other two pronouns use ActSubject.
            return sentence.Subject;
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.ItPronounToken;
            }
        }
    }

    public class これ代名詞字句 : PronounToken
    {
        private Sentence sentence;

        internal これ代名詞字句()
            : base(1)
        {
        }

        internal override void SetSentence(Sentence sentence)
        {
            this.sentence = sentence;
        }



        public override PType GetPType()
        {
            if (sentence == null)
            {
                return null;
            }
            return sentence.ActSubject;
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.ThisPronounToken;
            }
        }
    }

    public class 自分代名詞字句 : PronounToken
    {
        private Sentence sentence;

        internal 自分代名詞字句()
            : base(2)
        {
        }

        internal override void SetSentence(Sentence sentence)
        {
            this.sentence = sentence;
        }



        public override PType GetPType()
        {
            if (sentence == null)
            {
                return null;
            }
            // Same resolution as ThisPronounToken; the two differ only in spelling and PhraseType.
            return sentence.ActSubject;
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.SelfPronounToken;
            }
        }
    }
}
