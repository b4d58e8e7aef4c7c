/*
 * Wraps an identifier name and its source range as a phrase. The constructors accept an existing
 * name, a string with a range, or a run of phrases joined into one name. When the name is
 * surrounded by quote characters, ActualText and DisplayText drop the first and last characters.
 */
using System;
using System.Collections.Generic;

namespace Landero.Model
{
    public class 名前句 : PhraseBase
    {
        private readonly IdentName _phrase;

        internal 名前句(IdentName value)
        {
            _phrase = value;
        }

        /// <summary>
        /// Builds the name from plain text and the given range.
        /// </summary>
        internal 名前句(string value, CodeRange range)
        {
            _phrase = new IdentName(value, range);
        }

        internal 名前句(IList<IPhrase> value)
        {
            // Joins the texts of the phrases and spans their combined range.
            _phrase = new IdentName(PPhrase.ToString(value), PPhrase.GetRange(value));
        }

        public bool IsQuoted
        {
            get
            {
                string text = _phrase.Text;
                // Either quote character may open or close, so mixed pairs such as "x' also count
                // as quoted. A lone quote character is not quoted.
                return text.Length >= 2 && (text.StartsWith(@"""") || text.StartsWith(@"'")) && (text.EndsWith(@"""") || text.EndsWith(@"'"));
            }
        }

        public override CodeRange Range
        {
            get
            {
                return _phrase.Range;
            }
        }

        public override string ActualText
        {
            get
            {
                // Whether the name counts as quoted is judged from Text, but the characters are
                // stripped from Name. Example: a quoted Text "'abc'" whose Name is the same gives
                // abc.
                string text = _phrase.Name;
                if (IsQuoted)
                {
                    return text.Substring(1, text.Length - 2);
                }
                return text;
            }
        }

        public override string DisplayText
        {
            get
            {
                return this.ActualText;
            }
        }

        public override string Text
        {
            get
            {
                return _phrase.Text;
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.名前句;
            }
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", this.Text, GetType().Name);
        }
    }
}
