/*
 * A parse error for an incomplete statement that always carries the no-identifier reason; position
 * lookup descends into the wrapped phrases as in its base class.
 */
namespace Landero.Model
{

    /// <summary>
    /// 不完全な文を表す句
    /// </summary>
    public class IncompleteStatement :
        ParseErrorPhrase
    {
        /// <summary>
        /// Only code in this assembly can create it.
        /// </summary>
        internal IncompleteStatement(string instance, params IPhrase[] phrases)
            : base(instance, ParseErrorPhrase.NoIdentifierReason, phrases)
        {
        }

        public override ICodeElement GetElementFromPosition(IPositionComparer comp)
        {
            return PPhrase.FindElementFromPosition(comp, this.Phrases);
        }

        /// <summary>
        /// 字句の種類
        /// </summary>
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.IncompleteStatement; }
        }
    }
}
