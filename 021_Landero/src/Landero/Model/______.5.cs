namespace Landero.Model
{
    public class 開き括弧字句 : 括弧字句
    {
        internal 開き括弧字句(int code) : base(code)
        {
        }

        internal 開き括弧字句(BracketTypes bracketType, bool variant) : base(括弧字句.A(bracketType, variant))
        {
        }

        /// <summary>
        /// Characters come from the string returned by oa.pi.hs(); an index outside its length
        /// throws.
        /// </summary>
        public override char this[int index] => oa.pi.hs()[index];
        
        /// <summary>
        /// IsOpen lets callers tell opening from closing brackets through the shared base type.
        /// </summary>
        public override bool IsOpen => true;
        public override PhraseTypes PhraseType => PhraseTypes.開き括弧字句;
    }
}
