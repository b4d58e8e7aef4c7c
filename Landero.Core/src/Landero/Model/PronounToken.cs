/*
 * Pronoun tokens それ代名詞字句, これ代名詞字句 and 自分代名詞字句, each taking its text from Words.代名詞 at a fixed
 * index. Their type is found in two stages. Bind records a type from the parsing context, and once
 * SetSentence attaches a sentence the type comes from that sentence instead: Subject for それ代名詞字句
 * and ActSubject for the other two.
 */
using Landero.Parser;

using Landero.TypeModel;

namespace Landero.Model
{
    public abstract class 代名詞字句 : StringsToken, IExpressionPhrase
    {
        internal abstract void SetSentence(Sentence sentence);

        /// <summary>
        /// Type recorded by Bind; it stays null if Bind is never called, and stays unchanged when
        /// the それ path finds no held phrase.
        /// </summary>
        private PType boundType;

        /// <summary>
        /// 解析中の文脈に結び付けます。「それ」は文脈が持つ直前の結果の句を指し (その句は参照されたものになります)、
        /// ほかの代名詞は解析中の種類を指します。文と結び付いていないときの型になります。
        /// </summary>
        internal void Bind(Rules.IVariableStore context)
        {
            App.Delegates.IReferredPhraseHolder holder = context as App.Delegates.IReferredPhraseHolder;
            // The test is by type, so subclasses of それ代名詞字句 also take the held-phrase path.
            if (this is それ代名詞字句)
            {
                // When the context is not a holder or holds no phrase, nothing is marked and the
                // earlier bound type is kept.
                if (holder != null && holder.Phrase != null)
                {
                    holder.Phrase.SetRefered();
                    boundType = holder.Phrase.GetPType();
                }
            }
            else
            {
                boundType = context.DefaultConstruct();
            }
        }

        /// <summary>
        /// Bind で結び付けた文脈から決まる型です。
        /// </summary>
        protected PType BoundType
        {
            get { return boundType; }
        }

        protected 代名詞字句(int index)
            : base(index)
        {
        }

        public override string this[int index]
        {
            get
            {
                // The index given by each subclass (0, 1 or 2) must match the order of
                // Words.代名詞.
                return Words.代名詞[index];
            }
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", this.Text, this.GetType().Name);
        }
    }

    public class それ代名詞字句 : 代名詞字句
    {
        private Sentence sentence;

        internal それ代名詞字句() : base(0)
        {
        }

        /// <summary>
        /// Lets a subclass reuse this behaviour with another index into Words.代名詞.
        /// </summary>
        protected それ代名詞字句(int index) : base(index)
        {
        }

        internal override void SetSentence(Sentence sentence)
        {
            this.sentence = sentence;
        }



        public override PType GetPType()
        {
            // Before SetSentence is called the type comes from the context given to Bind.
            if (sentence == null)
            {
                return BoundType;
            }
            // Once a sentence is attached, the bound type is no longer used, even if the
            // sentence's Subject is null.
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

    public class これ代名詞字句 : 代名詞字句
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
            // Same two-stage rule as それ代名詞字句, but the attached sentence supplies ActSubject.
            if (sentence == null)
            {
                return BoundType;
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

    public class 自分代名詞字句 : 代名詞字句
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
            // Resolves exactly like これ代名詞字句: the bound type until a sentence is attached, then its
            // ActSubject.
            if (sentence == null)
            {
                return BoundType;
            }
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
