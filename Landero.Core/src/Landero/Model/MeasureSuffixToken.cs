/*
 * Terminal tokens for a measure suffix, a verb suffix and a formal complement. The measure suffix
 * can be built from any parsed phrase. The formal complement keeps the text it stands for apart
 * from its source text, and once its sentence has a resolved call it can show the procedure that
 * it feeds.
 */
using Landero.Model.Phrase;
using Landero.Parser;

using Landero.TypeModel;


namespace Landero.Model
{
    public class 助数詞字句 : TerminalToken
    {
        public 助数詞字句(string value)
            : base(value)
        {
        }

        public 助数詞字句(string value, CodePosition position)
            : base(value, position)
        {
        }

        public static 助数詞字句 Create(IPhrase phrase)
        {
            string text = phrase.Text;
            // Copies only the text and the start of the phrase's range; the phrase's type and
            // inner structure are dropped.
            return new 助数詞字句(text)
            {
                Position = phrase.Range.Start,
            };
        }

        public override string DisplayText
        {
            get
            {
                return Text + " [助数詞]";
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.MeasureSuffixToken;
            }
        }
    }


    public class 送りがな字句 : TerminalToken
    {
        public 送りがな字句(string value)
            : base(value)
        {
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.VerbSuffixToken;
            }
        }
    }


    public class 形式補語字句 : TerminalToken
    {
        /// <summary>
        /// Text reported by ActualText; it equals the source text except when built from a quoted
        /// phrase, where it holds the inner phrase's text.
        /// </summary>
        private string actualText;
        private Sentence parentSentence;

        internal 形式補語字句(string text)
            : base(text)
        {
            actualText = text;
        }

        internal 形式補語字句(DoubleQuotedPhrase phrase, Sentence sentence)
            : base(phrase.Text)
        {
            // The base text is the whole quoted phrase's Text, while actualText comes from its
            // ActualPhrase, so Text and ActualText can differ.
            parentSentence = sentence;
            actualText = phrase.ActualPhrase.Text;
        }

        internal 形式補語字句(string text, CodePosition position)
            : base(text, position)
        {
            actualText = text;
        }

        public Sentence ParentSentence
        {
            get
            {
                return parentSentence;
            }
            set
            {
                parentSentence = value;
            }
        }

        public override string ActualText
        {
            get
            {
                return actualText;
            }
        }

        public override string DisplayText
        {
            get
            {
                // Falls back to the plain text until a parent sentence is set whose call
                // expression has a resolved MethodInfo; with a method named X it then shows 「X」手順
                // [形式補語].
                if (parentSentence != null && parentSentence.CallExpression != null)
                {
                    手順定義 methodInfo = parentSentence.CallExpression.MethodInfo;
                    if (methodInfo != null)
                    {
                        return "「" + methodInfo.Name + "」手順 [形式補語]";
                    }
                }
                return actualText + " [形式補語]";
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.FormalComplementToken;
            }
        }
    }

}
