/*
 * Represents a verb phrase built around a noun sentence. It holds the receiver phrase, the verb
 * token, the full phrase list and a scope type, and answers most complement questions by handing
 * them to the wrapped NounSentence. The constructor filters space and remark tokens out of the
 * phrase list once, so ActualPhrases holds only the meaningful phrases while Phrases keeps the
 * original sequence. PluginDefaultReceiverComplement is the one case handled locally: it counts as
 * contained and resolves to the receiver phrase's type.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
	public class ComplementNounVerbPhrase : PhraseContainer, IFunctionStylePhrase, IPrototypeExpression, IProcedurePrototype, IProtoComplement, IExpressionPhrase, IPhrase, IStatement, ICodeElement
	{
		private readonly IPhrase receiver;

		private readonly 動詞字句 verb;

		private readonly IPhrase[] allPhrases;

		private readonly IPhrase[] actualPhrases;

		private readonly NounSentence sentence;

		private PType scope;

		public IPhrase[] ActualPhrases => actualPhrases;

		public 動詞字句 動詞字句 => verb;

		public override IPhrase[] Phrases => allPhrases;

		public IPhrase ReceiverPhrase => receiver;

		/// <summary>
		/// Null when the phrase has no receiver; otherwise the receiver phrase's type is computed
		/// again on each read.
		/// </summary>
		public PType ReceiverType
		{
			get
			{
				if (receiver == null)
				{
					return null;
				}
				return receiver.GetPType();
			}
		}

		public 動詞定義 PVerb => verb.Verb;

		public int ComplementCount => sentence.ComplementCount;

		public int FormalComplementCount => sentence.FormalComplementCount;

		public override PhraseTypes PhraseType => PhraseTypes.ComplementNounVerbPhrase;

		public PType ScopeType => scope;

		internal ComplementNounVerbPhrase(NounSentence nounSentence, IPhrase receiverPhrase, 動詞字句 動詞, IPhrase[] phrases, PType scopeType)
		{
			receiver = receiverPhrase;
			verb = 動詞;
			sentence = nounSentence;
			allPhrases = phrases;
			scope = scopeType;
			// The full length is the upper bound for the capacity. For example, five phrases that
			// include two space or remark tokens give an ActualPhrases of three, in their original
			// order.
			List<IPhrase> list = new List<IPhrase>(phrases.Length);
			for (int i = 0; i < phrases.Length; i++)
			{
				IPhrase phrase = phrases[i];
				if (!(phrase is ISpaceRemarkToken))
				{
					list.Add(phrase);
				}
			}
			actualPhrases = list.ToArray();
		}

		public PType GetReceiverType(IReceiverComplement complement)
		{
			if (complement is PluginDefaultReceiverComplement)
			{
				return ReceiverType;
			}
			return sentence.GetReceiverType(complement);
		}

		public bool Contains(IComplement complement)
		{
			if (complement is PluginDefaultReceiverComplement)
			{
				return true;
			}
			return sentence.Contains(complement);
		}

		public PType GetParameterType(IParticleComplement complement)
		{
			return sentence.GetParameterType(complement);
		}

		public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
		{
			return sentence.TryGetPhrase(particle, out phrase);
		}

		public void EnumerateParticles(List<IPParticle> list)
		{
			sentence.EnumerateParticles(list);
		}

		public override string ToString()
		{
			return $"{Text}({GetType().Name})";
		}
	}
}
