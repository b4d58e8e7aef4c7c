/*
 * An ordinal phrase that also keeps the phrase it indexes, resolved through PPhrase.GetActual. Its
 * type is the value type of the receiver type's ordinal property for MeasureWord, or null when
 * either lookup gives null.
 */
using Landero.TypeModel;
namespace Landero.Model.Phrase
{
	public class 主序数詞句 : 序数詞句, IAssignablePhrase
	{
		public 主序数詞句(IPhrase receiver, IPhrase index, IPhrase measureToken, IPhrase[] phrases) : base(index, measureToken, phrases)
		{
			this.receiver = PPhrase.GetActual(receiver);
		}
		
		readonly IPhrase receiver;
		
		public IPhrase ReceiverPhrase
		{
			get { return receiver; }
		}
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.主序数詞句; }
		}
		public override PType GetPType()
		{
			PType t = ReceiverPhrase.GetPType();
			if (t == null) return null;
			var p = (POrdinalIndexerInfoPlugin)t.GetOrdinalProperty(MeasureWord);
			return p == null ? null : p.ValueType;
		}
	}
}
