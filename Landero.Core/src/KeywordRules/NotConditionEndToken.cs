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
                // The text is the word itself and not taken from the source, so every instance
                // reports the same text.
                return App.Delegates.CharacterTables.NotBeWord;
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
