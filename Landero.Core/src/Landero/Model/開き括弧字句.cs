namespace Landero.Model
{
    public class 開き括弧字句 : 括弧字句
    {
        internal 開き括弧字句(int code) : base(code)
        {
        }

        internal 開き括弧字句(App.Delegates.NodeKind bracketType, bool variant) : base(括弧字句.GetIndex(bracketType, variant))
        {
        }

        /// <summary>
        /// Characters come from CharacterTables.OpenBracketChars, the set TokenMatcher registers; an index outside its length
        /// throws.
        /// </summary>
        public override char this[int index] => App.Delegates.CharacterTables.OpenBracketChars[index];
        
        /// <summary>
        /// IsOpen lets callers tell opening from closing brackets through the shared base type.
        /// </summary>
        public override bool IsOpen => true;
        public override PhraseTypes PhraseType => PhraseTypes.開き括弧字句;
    }
}
