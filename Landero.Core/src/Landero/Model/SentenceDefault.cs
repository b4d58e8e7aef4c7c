/*
 * Represents a call sentence built from a verb and its phrase sequence, with the phrases also
 * indexed by particle for lookup. During construction, a run of plain phrases just before the end
 * of the sequence, with no particle or complement marker, is grouped into a default argument. If
 * no の-complement was written, that default argument is placed under の. Resolve then picks the
 * single verb overload matching the phrases, while the other members hand type and complement
 * queries to the particle index.
 */
using System;
using Landero.TypeModel;
using Landero.RuntimeModel;
using Landero.Model.Phrase;
using Landero.Lexical2;
using Landero.Parser;
using System.Diagnostics;

namespace Landero.Model
{
	public class SentenceDefault : PhraseContainer, ICallExpression
	{
		#region メンバ変数
		private ParticleIndexedPhrases phrases;
		private IPhrase[] phraseArray;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected IPhrase defaultArgument;
		private 動詞語 verb;
		#endregion

		#region コンストラクタ
		internal SentenceDefault (動詞語 verb, IPhrase[] phrases)
		{
			this.verb = verb;
			this.phraseArray = phrases;
			this.phrases = new ParticleIndexedPhrases (phraseArray);

			// An empty phrase array throws here, so every sentence has at least one phrase.
			if(phrases.Length == 0){ throw new ArgumentNullException ("parameters"); }

			// 主格補語が省略されている場合は、述語の近くの文脈補語を主格補語にする。
			PhraseCollection complements = new PhraseCollection();
			int count = 0;
			// Scans backwards, skipping spaces, remarks and line breaks, and stops at the first
			// particle, expression boundary, actual or formal complement or adnominal token. Each
			// phrase passed is inserted at the front, so the run keeps source order; a sequence
			// ending in [particle, A, B] collects the expression A B.
			for(int i = (phrases.Length) - 1; -1 < i; --i){
				var phrase = phrases[i];
				if(phrase is ISpaceRemarkToken || phrase is 改行字句) { continue; }
				if(phrase is 助詞字句 || phrase is ExpressionBoundaryToken || phrase is ActualComplementPhrase || phrase is 形式補語字句 || phrase is 連体詞の字句){
					break;
				}
				complements.Insert (0, phrase);
				count++;
			}
			if(count > 0){
				defaultArgument = complements.AsExpression();
			}

			InitAssign();
		}
		#endregion

		#region ローカルのメソッド

		private void InitAssign()
		{
			// An explicit の-complement takes precedence; the default argument fills の only when
			// none was written.
			if(defaultArgument != null && !phrases.HasParticle(PParticle.の)){
				phrases[PParticle.の] = defaultArgument;
			}
		}
		#endregion

		#region プロパティ

		/// <summary>表現に含まれる部分の配列です。
		/// </summary>
		public override IPhrase[]  Phrases
		{
			get { return phraseArray; }
		}

		/// <summary>文が持つ補語の数。自分自身の文章を含みません。</summary>
		public int ComplementCount
		{
			get
			{
				int count = phrases.ArgumentPartCount;
				// The particle index's argument count is raised by one when a default argument was
				// found.
				if(defaultArgument != null){
					count ++;
				}
				
				return count;
			}
		}

		public 動詞語 PVerb
		{
			get { return verb; }
		}

		public string VerbName
		{
			get{ return verb.Name; }
		}

		/// <summary>文から処理内容を解決して返します。</summary>
		public PMethodInfo Resolve ()
		{
			// Resolution succeeds only when exactly one overload matches; zero or several matches
			// yield null.
			PMethodInfo[] methods = verb.Overloads.FindByPhrases (Phrases);
			if (methods.Length == 1)
				return methods[0];
			return null;
		}
		#endregion

		#region パブリックメソッド
		/// <summary>指定された種類の補語を取得します。</summary>
		public bool TryGetPhrase (IPParticle particle, out IPhrase phrase)
		{
			return phrases.TryGetPhrase (particle, out phrase);
		}

		/// <summary>指定された補語を含むか判断します。</summary>
		public bool Contains (IComplement complement)
		{
			return phrases.MatchesComplement (complement);
		}

		/// <summary>指定した助詞・助動詞が持つ型を返します。</summary>
		/// <param name="particle">助詞種別。</param>
		public PType GetParameterType (IPParticle particle)
		{
			return phrases.GetPhraseType (particle);
		}

		/// <summary>指定した補語が持つ型を返します。</summary>
		/// <param name="ordinal">N枚目の補語を探す場合は true。</param>
		public PType GetReceiverType (IReceiverComplement complement, bool ordinal)
		{
			return phrases.GetReceiverPType (complement, ordinal);
		}

		/// <summary>仮引数の補語がいくつ含まれているかを取得します。今の所「<・・・>」という表現があったときに増えます。</summary>
		public int FormalComplementCount
		{
			get
			{
				return phrases.FormalComplementCount;
			}
		}

		/// <summary>対象となる型を取得します。</summary>
		public PType ReceiverType
		{
			get
			{
				return null;
			}
		}

		#endregion
		
	}
}
