/*
 * Token for the 無 literal: its text is fixed rather than taken from the source, it counts as a
 * constant phrase, and ToString gives 無(無字句).
 */
using Landero.Parser;

namespace Landero.Model
{
    public class 無字句 : Token, IConstantPhrase
    {
        public 無字句()
        {
        }

        public override string Text
        {
            get
            {
                return "無";
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.NullToken;
            }
        }


        public override string ToString()
        {
            return string.Format("{0}({1})", this.Text, this.GetType().Name);
        }
    }
}
