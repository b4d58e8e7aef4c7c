namespace Landero.Model
{
    public class 閉じ括弧字句 : 括弧字句
    {
        internal 閉じ括弧字句(int code) : base(code)
        {
        }

        internal 閉じ括弧字句(BracketTypes bracketType, bool variant) : base(括弧字句.A(bracketType, variant))
        {
        }

        /// <summary>
        /// Characters come from the string returned by oa.pi.hT(); an index outside its length
        /// throws.
        /// </summary>
        public override char this[int index] => oa.pi.hT()[index];

        public override bool IsOpen => false;
        public override PhraseTypes PhraseType => PhraseTypes.閉じ括弧字句;
    }
}
