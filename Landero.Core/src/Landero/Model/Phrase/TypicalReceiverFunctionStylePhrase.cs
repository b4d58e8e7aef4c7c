/*
 * A typical function-style phrase that also keeps an explicit receiver and reports its own phrase
 * type.
 */
namespace Landero.Model.Phrase
{
    public class TypicalReceiverFunctionStylePhrase : TypicalFunctionStylePhrase
    {
        /// <summary>
        /// Set once in the constructor, separately from the name, verb and arguments held by the
        /// base.
        /// </summary>
        public readonly IPhrase Receiver;

        internal TypicalReceiverFunctionStylePhrase(IPhrase receiver,
            IPhrase functionName, IPhrase verbPhrase, IPhrase[] actualParameters) :
            base(functionName, verbPhrase, actualParameters)
        {
            this.Receiver = receiver;
        }
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.TypicalReceiverFunctionStyle; }
        }
    }
}
