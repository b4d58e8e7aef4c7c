using Landero.Model.Phrase;
using Landero.Parser;

namespace Landero.Model
{
    public class 特別変数字句 : StringsToken , IExpressionPhrase , IPhrase
    {
        internal 特別変数字句(int index) : base(index)
        {
        }
        public override string this[int index]
        {
            // The index is a position in Words.特別変数, so this token only holds values
            // that fall within that table's range.
            get { return Words.特別変数[index]; }
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.SpecialVariableToken; }
        }
        public override string ToString()
        {
            // The text is followed by the runtime type name, so debugger output tells tokens of
            // different kinds apart.
            return string.Format("{0}({1})",Text,this.GetType().Name);
        }

    }
}
