/*
 * Holds child phrases either fixed at construction or, when none were given, taken from the
 * mutable Elements list; it always reports the array type.
 */
using Landero.TypeModel;
using Landero.CoreLibrary;
using System.Collections.Generic;
namespace Landero.Model.Phrase
{
	public class MultiplexParticleDummyPhrase : PhraseContainer
	{
		readonly public List<IPhrase> Elements = new List<IPhrase>();

		internal MultiplexParticleDummyPhrase() { }
		internal MultiplexParticleDummyPhrase(IPhrase[] c) { _Phrases = c; }
		
		IPhrase[] _Phrases;
		public override IPhrase[] Phrases
		{
			// Without a constructor array, each read copies Elements into a new array, so later
			// additions show up on the next read.
			get { return _Phrases == null ? Elements.ToArray() : _Phrases; }
		}
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.MultipleParticleDummy; }
		}
		public override PType GetPType() => 配列形.Type;
		public override string ToString() => string.Format("{0}({1})", Text, GetType().Name);
	}
}
