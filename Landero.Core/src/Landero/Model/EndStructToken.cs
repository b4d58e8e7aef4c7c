/*
 * Token for a struct-ending keyword, whose text variants come from the shared Words.EndsOfStruct
 * table; it counts as a constant phrase of kind EndStructToken.
 */
using Landero.Parser;

namespace Landero.Model
{
    public class EndStructToken : StringsToken, IConstantPhrase
    {
        internal EndStructToken(int index)
            : base(index)
        {
        }

        public override string this[int index]
        {
            get
            {
                return Words.EndsOfStruct[index];
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.EndStructToken;
            }
        }
    }
}
