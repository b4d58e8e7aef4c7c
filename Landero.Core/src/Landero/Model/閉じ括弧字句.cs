namespace Landero.Model
{
    public class 閉じ括弧字句 : 括弧字句
    {
        internal 閉じ括弧字句(int code) : base(code)
        {
        }

        internal 閉じ括弧字句(App.Delegates.NodeKind bracketType, bool variant) : base(括弧字句.GetIndex(bracketType, variant))
        {
        }

        /// <summary>
        /// Characters come from CharacterTables.CloseBracketChars, the set TokenMatcher registers; an index outside its length
        /// throws.
        /// </summary>
        public override char this[int index] => App.Delegates.CharacterTables.CloseBracketChars[index];

        public override bool IsOpen => false;
        public override PhraseTypes PhraseType => PhraseTypes.閉じ括弧字句;
    }
}
