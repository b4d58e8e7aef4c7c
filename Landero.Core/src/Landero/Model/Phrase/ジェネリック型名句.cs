/*
 * Pairs a type name with its raw child phrases and derives the element list by dropping whitespace
 * or newline phrases, commas and operators. GetElements builds that filtered array on first call
 * and caches it. GetElementCount returns the cached length when present and otherwise counts with
 * the same filter without caching.
 */
using Landero.TypeModel;
namespace Landero.Model.Phrase
{
	public class ジェネリック型名句 : PhraseContainer
	{
		readonly IPhrase[] Phrase;
		
		public readonly IPhrase TypeName;
		
		public ジェネリック型名句(IPhrase typeName, IPhrase[] phrases)
		{
			TypeName = typeName;
			Phrase = phrases;
		}

		public override IPhrase[] Phrases
		{
			get { return Phrase; }
		}
		public override PhraseTypes PhraseType 
		{
			get { return PhraseTypes.ジェネリック型名句; }
		}
		IPhrase[] Elements;
		public IPhrase[] GetElements()
		{
			if (Elements == null)
			{
				var pc = new PhraseCollection();
				foreach (IPhrase p in Phrase)
					if (!PPhrase.IsWhiteSpaceNewLine(p) && p.PhraseType != PhraseTypes.カンマ字句 && !(p is IOperator))
						pc.Add(p);
				Elements = pc.ToArray();
			}
			return Elements;
		}
		public int GetElementCount()
		{
			if (Elements != null)
				return Elements.Length;
			int c = 0;
			foreach (IPhrase p in Phrase)
				if (!PPhrase.IsWhiteSpaceNewLine(p) && p.PhraseType != PhraseTypes.カンマ字句 && !(p is IOperator))
					c++;
			return c;
		}
	}
}
