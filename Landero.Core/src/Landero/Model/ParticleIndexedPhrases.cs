/*
 * Wraps a sentence's phrases and indexes the actual-complement ones by particle, so callers can
 * fetch, test and type an argument by its particle. Particle lookups go through particleTable.
 * Formal-complement checks, counts and ActualText scan phraseArray in its original order instead.
 * MatchesComplement ties the two together when matching a procedure's declared complements against
 * the phrases actually written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model
{
	class ParticleIndexedPhrases : PhraseContainer
	{
		protected IPhrase[] phraseArray;
		protected ParticleTable<IPhrase> particleTable = new ParticleTable<IPhrase>();
		public ParticleIndexedPhrases( IPhrase[] sentences )
		{
			// Only ActualComplementPhrase entries go into the table, keyed by their particle text
			// and mapped to the expression before the particle. Every phrase, indexed or not,
			// stays in phraseArray.
			for( int i = 0; i < sentences.Length; i++ )
			{
				IPhrase phrase = sentences[i];
				if( phrase is ActualComplementPhrase )
				{
					/*
					 * 副詞が複数ついていた場合、どれが使われるのか定義する
					 */
					ActualComplementPhrase waPhrase = phrase as ActualComplementPhrase;
					string key = waPhrase.Particle.Text;
					particleTable[key] = waPhrase.PrefixExpression;
				}
			}
			this.phraseArray = sentences;
		}

		public IPhrase GetPhrase( string particleText )
		{
			return GetPhrase( PParticle.Create( particleText ) );
		}
		/// <summary>
		/// Returns null whenever the table has no entry for the particle.
		/// </summary>
		public IPhrase GetPhrase( IPParticle particle )
		{
			IPhrase phrase;
			if( particleTable.cak( particle, out phrase ) )
			{
				return phrase;
			}
			return null;
		}
		public bool TryGetPhrase( string particleText, out IPhrase phrase )
		{
			return TryGetPhrase( PParticle.Create( particleText ), out phrase );
		}
		public bool TryGetPhrase( IPParticle particle, out IPhrase phrase )
		{
			return particleTable.cak( particle, out phrase );
		}
		public bool HasParticle( string particleText )
		{
			return particleTable.ContainsKey( PParticle.Create( particleText ) );
		}
		public bool HasParticle( IPParticle particle )
		{
			return particleTable.ContainsKey( particle );
		}
		/// <summary>
		/// The type tests run in this order and the first one that matches returns. A formal
		/// complement matches by text against 形式補語字句 tokens in phraseArray. The two ordinal kinds
		/// need the indexed phrase to be of the matching phrase class and then defer to the
		/// complement's alp check. A particle complement only needs its particle present. Any other
		/// complement gives false.
		/// </summary>
		public bool MatchesComplement( IComplement comp )
		{
			bool exists = false;
			if( comp is FormalComplement )
			{
				FormalComplement fcomp = comp as FormalComplement;
				for( int j = 0; j < phraseArray.Length; j++ )
				{
					IPhrase sen = phraseArray[j];
					if( sen is 形式補語字句 )
					{
						形式補語字句 token = sen as 形式補語字句;
						if( fcomp.NamePart == token.ActualText )
						{
							exists = true;
							break;
						}
					}
				}
				return exists;


			}
			if( comp is ReceiverOrdinalComplement )
			{
				ReceiverOrdinalComplement roc = comp as ReceiverOrdinalComplement;
				IPhrase phrase;
				if( particleTable.cak( roc.Particle, out phrase ) && phrase is 主序数詞句 )
				{
					主序数詞句 rophrase = phrase as 主序数詞句;
					return roc.alp( rophrase );
				}
				return false;
			}
			if( comp is OrdinalComplement )
			{
				OrdinalComplement fcomp = comp as OrdinalComplement;
				IPhrase phrase;
				if( particleTable.cak( fcomp.Particle, out phrase ) && phrase is OrdinalPhrase )
				{
					OrdinalPhrase ophrase = phrase as OrdinalPhrase;
					return fcomp.alp( ophrase );
				}
				return false;
			}
			if( comp is ParticleComplement )
			{
				ParticleComplement fcomp = comp as ParticleComplement;
				return particleTable.ContainsKey( fcomp.Particle );
			}
			return exists;
		}
		/// <summary>
		/// Same text scan as the formal branch of MatchesComplement, with the formal name given
		/// directly.
		/// </summary>
		internal bool HasFormalComplement( string formalText )
		{
			bool exists = false;
			for( int j = 0; j < phraseArray.Length; j++ )
			{
				IPhrase sen = phraseArray[j];
				if( sen is 形式補語字句 )
				{
					形式補語字句 tk = sen as 形式補語字句;
					if( formalText == tk.ActualText )
					{
						exists = true;
						break;
					}
				}
			}
			return exists;
		}

		/// <summary>
		/// For a 主序数詞句 the type of its Index is returned rather than the phrase's own type. The "as
		/// PType" cast yields null when the phrase's type is not a PType.
		/// </summary>
		public PType GetPhraseType( IPParticle particle )
		{
			IPhrase phrase;
			if( particleTable.cak( particle, out phrase ) )
			{
				if( phrase != null )
				{
					if( phrase is 主序数詞句 )
						return ( phrase as 主序数詞句 ).Index.GetPType() as PType;
					return phrase.GetPType() as PType;
				}
			}
			return null;
		}
		/// <summary>
		/// The receiver's type replaces the phrase type only when both complement and phrase are
		/// the receiver-ordinal kinds and alp accepts the pair.
		/// </summary>
		public PType GetReceiverPType( IReceiverComplement comp, bool acceptSubNode )
		{
			IPhrase phrase;
			if( particleTable.cak( comp.Particle, out phrase ) )
			{
				if( phrase != null )
				{
					ReceiverOrdinalComplement roComp = comp as ReceiverOrdinalComplement;
					主序数詞句 roPhrase = phrase as 主序数詞句;
					if( roComp != null && roPhrase != null && roComp.alp( roPhrase ) )//序数をもつ引数をとるときは
					{
						return ( phrase as 主序数詞句 ).Receiver.GetPType() as PType;
					}
					return phrase.GetPType() as PType;
				}
			}
			return null;
		}

		public IPhrase this[string particle]
		{
			get
			{
				return this[PParticle.Create( particle )];
			}
			// The setter writes into the table alone, so Phrases, the counts and ActualText do not
			// see the new phrase.
			set
			{
				particleTable[particle] = value;
			}
		}
		public IPhrase this[IPParticle particle]
		{
			get
			{
				IPhrase phrase;
				if( particleTable.cak( particle, out phrase ) )
				{
					return phrase;
				}
				return null;
			}
		}
		public override IPhrase[] Phrases
		{
			get { return phraseArray; }
		}

		/// <summary>
		/// Counts particle tokens, actual-complement phrases and formal complement tokens. For
		/// example, two actual complements, one formal token and a space token give 3.
		/// </summary>
		public int ArgumentPartCount
		{
			get
			{
				int count = 0;
				for( int i = 0; i < phraseArray.Length; i++ )
				{
					IPhrase phrase = phraseArray[i];
					if( phrase is 助詞字句 )
						count++;
					else if( phrase is ActualComplementPhrase )
						count++;
					else if( phrase is 形式補語字句 )
						count++;
				}
				return count;
			}
		}
		public int FormalComplementCount
		{
			get
			{
				int count = 0;
				for( int i = 0; i < phraseArray.Length; i++ )
				{
					if( phraseArray[i] is 形式補語字句 )
						count++;
				}
				return count;
			}
		}

		/// <summary>
		/// Phrases that implement ParticleComplement are listed too, and each entry is the phrase's
		/// Text.
		/// </summary>
		public string[] GetFormalComplementNames()
		{
			List<string> list = new List<string>();
			for( int i = 0; i < phraseArray.Length; i++ )
			{
				IPhrase phrase = phraseArray[i];
				if( phrase is 形式補語字句 )
				{
					list.Add( phrase.Text );
					continue;
				}
				if( phrase is ParticleComplement )
				{
					list.Add( phrase.Text );
					continue;
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Joins the phrases' actual text while dropping space/remark tokens and line breaks.
		/// </summary>
		public override string ActualText
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				for( int i = 0; i < phraseArray.Length; i++ )
				{
					IPhrase phrase = phraseArray[i];
					if( phrase is ISpaceRemarkToken )
						continue;
					if( phrase is 改行字句 )
						continue;
					builder.Append( phrase.ActualText );
				}
				return builder.ToString();
			}
		}
		public override string ToString()
		{
			return string.Format( "{0}({1}):{2}",
										 Text,
										 GetType().Name,
										 Position.LineNo );
		}
	}
}
