/*
 * Represents a statement that sets a property value, keeping the target and content phrases from
 * its constructor in read-only fields and reporting the matching phrase type.
 */
using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.Model.Statement{
	public class SetPropertyValueStatement : SpecialStatement{
		public readonly IPhrase 対象;
		public readonly IPhrase 内容;
		
		internal SetPropertyValueStatement(Sentence sentence,IPhrase target,IPhrase content):base(sentence){
			対象 = target;
			内容 = content;
		}


		public override PhraseTypes PhraseType{
			get{
				return PhraseTypes.SetPropertyValueStatement;
			}
		}
	}
}
