using Landero.Model;
using Landero;

using Resources;

namespace KeywordRules
{
    /// <summary>
    /// でない条件末尾字句
    /// </summary>
    class NotConditionEndToken : Token
    {
        public override string Text
        {
            get
            {
                // The text comes from the string table and not from the source, so every instance
                // reports the same text.
                return StringTable.GetNotConditionEndText();
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.でない条件末尾字句;
            }
        }
    }
}
