/*
 * A phrase node that pairs a verb token with a noun sentence. It forwards nearly every question
 * about receivers, particles, complements, parameter types and counts to that noun sentence. The
 * verb comes from the token, and the scope type is held as given to the constructor.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Landero.Model.Phrase
{
	using Landero.Parser;
	using Landero.TypeModel;
	using Landero.RuntimeModel;
	
	
	public class DynamicObjectAccessPhrase : ObjectAccessPhrase, IFunctionStylePhrase, IPrototypeExpression
	{
		readonly 動詞字句 解析器識別子;
		readonly NounSentence 名詞句;
		PType scopeType;
		
		public DynamicObjectAccessPhrase(動詞字句 verbToken, NounSentence nounSentence, IPhrase[] phrases, PType scopeType):base(phrases)
		{
			this.解析器識別子 = verbToken;
			this.名詞句 = nounSentence;
			this.scopeType = scopeType;
		}
		
		public PType GetReceiverType(IReceiverComplement complement)
		{
			return this.名詞句.GetReceiverType(complement);
		}
		
		public void EnumerateParticles(List<IPParticle> list)
		{
			this.名詞句.EnumerateParticles(list);
		}
		
		public override PhraseTypes PhraseType
		{
			get {return PhraseTypes.DynamicObjectAccessPhrase;}
		}
		
		public 動詞字句 動詞字句
		{
			get { return 解析器識別子; }
		}
		
		/// <summary>
		/// Always null. Receiver types are resolved per complement through GetReceiverType instead.
		/// </summary>
		public PType ReceiverType
		{
			get {return null;}
		}
		
		public PType ScopeType
		{
			get { return scopeType; }
		}
		
		/// <summary>
		/// Read from the token on every access, so it reflects whatever verb the token currently
		/// carries.
		/// </summary>
		public 動詞定義 PVerb
		{
			get {return 解析器識別子.Verb;}
		}
		
		public bool Contains(IComplement complement)
		{
			return 名詞句.Contains(complement);
		}
		
		public PType GetParameterType(IParticleComplement complement)
		{
			return 名詞句.GetParameterType(complement);
		}
		
		public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
		{
			return 名詞句.TryGetPhrase(particle, out phrase);
		}
		
		public int ComplementCount
		{
			get { return 名詞句.ComplementCount; }
		}

		
		public int FormalComplementCount
		{
			get { return 名詞句.FormalComplementCount; }
		}
	}
}
